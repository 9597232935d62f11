using Elite.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One aircraft slot of a mode popup: its art, whether it was played today, the highlight and
/// the lock.
/// </summary>
public class RequiredAircarftItem : MonoBehaviour
{
    public Image image;
    public GameObject playedMark;
    public GameObject highlight;
    public GameObject lockMark;

    public int ID { get; private set; }

    /// <summary>
    /// Played today (SetUsed, SetUnused); the highlight is apart.
    /// </summary>
    public bool IsSelected { get; private set; }

    public bool IsUnlocked { get; private set; }

    public void Init(int id, Sprite art)
    {
        ID = id;
        image.sprite = art;
        IsUnlocked = AirCraftHandler.Instance.GetAirCraft((AirCraftKind)id).isUnlocked;
        lockMark.SetActive(!IsUnlocked);
    }

    public void SetUsed()
    {
        IsSelected = true;
        playedMark.SetActive(true);
    }

    public void SetUnused()
    {
        IsSelected = false;
        playedMark.SetActive(false);
    }

    public void SetSelect(bool selected)
    {
        highlight.SetActive(selected);
    }
}
