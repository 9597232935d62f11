/*
 * Request carrying a Facebook id and a list of friend strings. Its event string equals
 * Events.CS_CONNECT_FACEBOOK but is written out literally.
 */
using LanleFen;
using System.Collections.Generic;

namespace Squadron1943.Network
{
    public class CSConnectFacebook : LanleFen.CSMessage
    {
        public string fbId;
        public List<string> friends;

        public CSConnectFacebook(string fbId, List<string> friends)
        {
            this.fbId = fbId;
            this.friends = friends;
        }

        public override string GetEvent()
        {
            return "cs_connect_facebook";
        }
    }
}
