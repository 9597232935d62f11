// Stand-in for the page-flip book package: a book of papers and the flipper that turns them.
using System;
using UnityEngine;

[Serializable]
public class Paper
{
    public GameObject Front;
}

public class BookPro : MonoBehaviour
{
    public Paper[] papers;
    public int CurrentPaper { get; set; }
}

public class AutoFlip : MonoBehaviour
{
    public BookPro ControledBook;
    public float PageFlipTime = 1f;

    public void FlipRightPage() => ControledBook.CurrentPaper = Math.Min(ControledBook.CurrentPaper + 1, ControledBook.papers.Length - 1);
    public void FlipLeftPage() => ControledBook.CurrentPaper = Math.Max(ControledBook.CurrentPaper - 1, 0);
}
