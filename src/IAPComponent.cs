using UnityEngine;

/// <summary>
/// Opens the store book's notes.
/// </summary>
public class IAPComponent : MonoBehaviour
{
    public UiIAPHandler uiIAPHandler;

    public void OpenNotesExtend()
    {
        uiIAPHandler.gameObject.SetActive(true);
        uiIAPHandler.ShowNotes();
    }
}
