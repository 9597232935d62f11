/*
 * Reply under the same FACEBOOK_FRIENDS event as CSFacebookFriends. It has only the base fields,
 * and OnData only logs.
 */
using LanleFen;
using UnityEngine;

namespace Squadron1943.Network
{
    public class SCFacebookFriends : LanleFen.SCMessage
    {
        public SCFacebookFriends()
        {

        }

        public override string GetEvent()
        {
            return Events.FACEBOOK_FRIENDS;
        }

        public override void OnData()
        {
            Debug.Log("SCFacebookFriends");
        }
    }
}
