/*
 * Pages are direct children matched by GameObject name: showing one activates it and deactivates
 * every other child. A stack of names feeds ShowPreviousPage, and ShowDefaultPage clears it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Shows one page (a child of this object) at a time and remembers the pages left behind.</summary>
public class UIManager : SingletonMonoBehaviour<UIManager>
{
    public string defaultPage;

    private readonly Stack<string> history = new Stack<string>();
    private string currentPage;

    public override void Awake()
    {
        base.Awake();
        ShowDefaultPage();
    }

    public void ShowPage(string name)
    {
        ShowPage(name, true);
    }

    public void ShowPage(string name, bool rememberCurrent)
    {
        // Re-showing the current page pushes nothing: showing Home, then Shop, then Shop leaves
        // only Home on the stack.
        if (rememberCurrent && currentPage != null && currentPage != name)
        {
            history.Push(currentPage);
        }
        Show(name);
    }

    public void ShowPreviousPage()
    {
        // With an empty stack, going back shows the default page, and the page being left is not
        // pushed.
        Show(history.Count > 0 ? history.Pop() : defaultPage);
    }

    public void ShowDefaultPage()
    {
        history.Clear();
        Show(defaultPage);
    }

    public string GetDefaultPage()
    {
        return defaultPage;
    }

    private void Show(string name)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject page = transform.GetChild(i).gameObject;
            // A name that matches no child deactivates every page, yet still becomes currentPage.
            page.SetActive(page.name == name);
        }
        currentPage = name;
    }
}
