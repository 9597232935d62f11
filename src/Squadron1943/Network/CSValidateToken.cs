/*
 * Sends the cached token and code on "validate_token"; SCValidateToken reads the status of the
 * reply on that event.
 */
using UnityEngine;

namespace Squadron1943.Network
{
    public class CSValidateToken : LanleFen.CSMessage
    {
        public string token;
        public string code;

        public CSValidateToken(string token, string code)
        {
            this.token = token;
            this.code = code;
        }

        public override string GetEvent()
        {
            return "validate_token";
        }

    }
}
