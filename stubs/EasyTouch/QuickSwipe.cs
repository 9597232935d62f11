// Stand-in for EasyTouch's QuickSwipe component: the game only holds a reference to it.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class QuickSwipe : MonoBehaviour { }
}
