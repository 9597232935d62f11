/*
 * Shared contract: each message names the socket event it travels on.
 */
using UnityEngine;

namespace Squadron1943.Network
{
    public interface IMessage
    {
        string GetEvent();
    }
}
