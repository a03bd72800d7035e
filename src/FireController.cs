using UnityEngine;

/// <summary>The fire character (tagged Player).</summary>
public class FireController : PlayerController<FireController>
{
    public void OpenDoor()
    {
        global::OpenDoor.Instance.FireDoor.GetComponent<Animator>().Play("Open");
    }
}
