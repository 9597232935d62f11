// Stand-in for the UI Extensions horizontal scroll snap: a paged scroll view; going to a page
// raises the page-changed event the scene wires.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        [Serializable] public class SelectionPageChangedEvent : UnityEvent<int> { }

        public int CurrentPage { get; private set; }
        public SelectionPageChangedEvent OnSelectionPageChangedEvent = new SelectionPageChangedEvent();

        public void GoToScreen(int screenIndex)
        {
            CurrentPage = screenIndex;
            OnSelectionPageChangedEvent.Invoke(screenIndex);
        }
    }
}
