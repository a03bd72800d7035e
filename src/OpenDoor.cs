using UnityEngine;

/// <summary>The fire door's trigger: openFire is true while the fire character stands in it.</summary>
public class OpenDoor : MonoBehaviour
{
    public static bool openFire;
    public static OpenDoor Instance;

    public GameObject FireDoor;

    private void Awake()
    {
        Instance = this;
        openFire = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            openFire = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            openFire = false;
        }
    }
}
