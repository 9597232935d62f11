// Stand-in for ZUI: ZUIManager shows one Menu at a time and stacks Popups (ZUIPopupStack) over it;
// a Menu or Popup shows while its GameObject is active.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Menu : MonoBehaviour
{
    public Menu PreviousMenu;
}

public class Popup : MonoBehaviour { }

public class ZUIManager : MonoBehaviour
{
    static ZUIManager instance;
    internal readonly ZUIPopupStack stack = new ZUIPopupStack();
    Menu current;

    public static ZUIManager Instance => instance ? instance : instance = FindObjectOfType<ZUIManager>();
    /// <summary>Opening a menu records the one it replaces as its PreviousMenu, which Back returns to.</summary>
    public bool ForceToBack;
    /// <summary>Escape calls Back; there is no keyboard here, so the flag is only kept.</summary>
    public bool EscIsBack = true;

    /// <summary>The menu shown; before any OpenMenu, the first active Menu under this object.</summary>
    public Menu CurActiveMenu => current ? current : current = GetComponentsInChildren<Menu>(true).FirstOrDefault(m => m.gameObject.activeSelf);
    public Popup CurActivePopup => stack.mAllStack.LastOrDefault();

    void Awake() => instance = this;

    T Named<T>(string name) where T : Component
    {
        T found = GetComponentsInChildren<T>(true).FirstOrDefault(c => c.name == name);
        if (!found) Debug.LogError("ZUI: no " + typeof(T).Name + " named " + name);
        return found;
    }

    public void OpenMenu(string name) => OpenMenu(Named<Menu>(name));
    public void OpenMenu(Menu menu) => Show(menu, ForceToBack);

    void Show(Menu menu, bool recordPrevious)
    {
        Menu left = CurActiveMenu;
        if (!menu || menu == left) return;
        if (recordPrevious && left) menu.PreviousMenu = left;
        if (left) left.gameObject.SetActive(false);
        current = menu;
        menu.gameObject.SetActive(true);
    }

    public void OpenPopup(string name) => stack.Open(Named<Popup>(name));
    public void OpenPopup(Popup popup) => stack.Open(popup);
    public void ClosePopup() => stack.Close(CurActivePopup);
    public void ClosePopup(string name) => stack.Close(Named<Popup>(name));
    public void ClosePopup(Popup popup) => stack.Close(popup);

    /// <summary>Closes the top popup; with none open and ForceToBack, returns to the current menu's PreviousMenu.</summary>
    public void Back()
    {
        if (stack.mAllStack.Count > 0) ClosePopup();
        else if (ForceToBack && CurActiveMenu) Show(CurActiveMenu.PreviousMenu, false);
    }
}

/// <summary>The open popups of the scene's ZUIManager, top last.</summary>
public class ZUIPopupStack
{
    public static ZUIPopupStack Instance => ZUIManager.Instance ? ZUIManager.Instance.stack : null;

    public readonly List<Popup> mAllStack = new List<Popup>();
    public readonly List<GameObject> mAllUIStackSite = new List<GameObject>();

    internal void Open(Popup popup)
    {
        if (!popup) return;
        Forget(popup);
        mAllStack.Add(popup);
        mAllUIStackSite.Add(popup.gameObject);
        popup.transform.SetAsLastSibling();
        popup.gameObject.SetActive(true);
    }

    internal void Close(Popup popup)
    {
        if (!popup) return;
        Forget(popup);
        popup.gameObject.SetActive(false);
    }

    void Forget(Popup popup)
    {
        int i = mAllStack.IndexOf(popup);
        if (i < 0) return;
        mAllStack.RemoveAt(i);
        mAllUIStackSite.RemoveAt(i);
    }

    public void CloseAllStack()
    {
        foreach (Popup popup in mAllStack.AsEnumerable().Reverse().ToList()) Close(popup);
        ClearStack();
    }

    public void ClearStack()
    {
        mAllStack.Clear();
        mAllUIStackSite.Clear();
    }
}
