// Stand-in for Coffee's UIEffect: the grey look of a card or button, on while the component is enabled.
using UnityEngine;

namespace Coffee.UIExtensions
{
    public class UIEffect : MonoBehaviour { }
}
