using UnityEngine;

/// <summary>What the fire and the ice character share: the arrow, dying on an enemy, reviving.</summary>
public class PlayerController<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
{
    public GameObject arrow;
    public GameObject sang;
    public Animator anim;
    public bool Die;

    public void hoisinh()
    {
        Die = false;
        Time.timeScale = 1;
        UIManager.Instance.ShowDefaultPage();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Enemy") && !Die)
        {
            Die = true;
            GameManager.Instance.die();
        }
    }
}
