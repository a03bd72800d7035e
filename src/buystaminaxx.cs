/*
 * Handles the stamina popup: close hides this object, the shop button loads the scene at build
 * index 1, and OK does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class buystaminaxx : MonoBehaviour
{
    public void xOutStamina()
    {
        gameObject.SetActive(false);
    }
    public void okOutStamina()
    {
    }
    public void goShop()
    {
        SceneManager.LoadScene(1);
    }
}
