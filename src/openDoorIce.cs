using UnityEngine;

/// <summary>The ice door's trigger: openIce is true while the ice character stands in it.</summary>
public class openDoorIce : MonoBehaviour
{
    public static bool openIce;
    public static openDoorIce Instance;

    public GameObject IceDoor;

    private void Awake()
    {
        Instance = this;
        openIce = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("PlayerIce"))
        {
            openIce = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("PlayerIce"))
        {
            openIce = false;
        }
    }
}
