/*
 * Request carrying Facebook ids as one string, sent under Events.FACEBOOK_FRIENDS. The caller
 * decides how the ids are joined.
 */
using LanleFen;

namespace Squadron1943.Network
{
    public class CSFacebookFriends : LanleFen.CSMessage
    {
        public string facebookIds;

        public CSFacebookFriends(string facebookIds)
        {
            this.facebookIds = facebookIds;
        }

        public override string GetEvent()
        {
            return Events.FACEBOOK_FRIENDS;
        }
    }
}
