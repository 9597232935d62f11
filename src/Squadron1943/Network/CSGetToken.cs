/*
 * Empty request for a new session token, sent when no token or code is cached.
 */
using UnityEngine;

namespace Squadron1943.Network
{
    public class CSGetToken : LanleFen.CSMessage
    {
        public CSGetToken()
        {

        }

        public override string GetEvent()
        {
            return "get_token";
        }

    }
}
