using UnityEngine;

/// <summary>The ice character (tagged PlayerIce).</summary>
public class IceController : PlayerController<IceController>
{
    public void OpenDoor()
    {
        openDoorIce.Instance.IceDoor.GetComponent<Animator>().Play("Open");
    }
}
