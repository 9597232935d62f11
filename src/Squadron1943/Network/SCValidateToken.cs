/*
 * Handles the validate_token reply by status. Success sends the current player with
 * CSUpdatePlayer. TOKEN_INVALID requests a new token with CSGetToken. Any other status does
 * nothing beyond the log line.
 */
using UnityEngine;
using MyOSCMsg = Squadron1943.Network.SCValidateToken;

namespace Squadron1943.Network
{
    public class SCValidateToken : LanleFen.SCMessage
    {
        public const int TOKEN_INVALID = 2;

        public override string GetEvent()
        {
            return "validate_token";
        }

        public override void OnData()
        {
            Debug.Log("validateTocken");
            if (status == MyOSCMsg.SUCCESS)
            {
                new CSUpdatePlayer(Player.GetCurPlayer()).Send();
            } else if (status == TOKEN_INVALID)
            {
                new CSGetToken().Send();
            }
        }

    }
}
