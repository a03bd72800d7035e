/*
 * Tracks whether the fire (Player) and ice (PlayerIce) characters are inside this trigger, and
 * sets openVa only while both are.
 */
using UnityEngine;

/// <summary>The shared door's trigger: openVa is true while both characters stand in it.</summary>
public class openDoorVa : MonoBehaviour
{
    public static bool openVa;

    private bool fireInside;
    private bool iceInside;

    private void Awake()
    {
        openVa = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Track(other, true);
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        Track(other, false);
    }

    private void Track(Collider2D other, bool inside)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            fireInside = inside;
        }
        else if (other.gameObject.CompareTag("PlayerIce"))
        {
            iceInside = inside;
        }
        // Recomputed on every enter and exit: fire enters (false), ice enters (true), fire leaves
        // (false).
        openVa = fireInside && iceInside;
    }
}
