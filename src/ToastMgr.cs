using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Shows a short message for two real seconds; a newer message replaces the one showing.</summary>
public class ToastMgr : SingletonMonoBehaviour<ToastMgr>
{
    public Text text;

    private int shown;

    public override void Awake()
    {
        base.Awake();
        text.gameObject.SetActive(false);
    }

    public void Show(string message)
    {
        shown++;
        text.text = message;
        text.gameObject.SetActive(true);
        Debug.Log("Toast: " + message);
        StartCoroutine(Hide(shown));
    }

    private IEnumerator Hide(int number)
    {
        yield return new WaitForSecondsRealtime(2f);
        if (number == shown)
        {
            text.gameObject.SetActive(false);
        }
    }
}
