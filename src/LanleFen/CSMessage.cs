/*
 * Base for client-to-server messages. Each subclass supplies its event name, clientTime is stamped
 * at construction as milliseconds since 1970-01-01 on the local clock, and Send passes the message
 * to NetManager under that event name.
 */
using System;
using Squadron1943.Network;

namespace LanleFen
{
    [Serializable]
    public abstract class CSMessage : IMessage
    {
        public abstract string GetEvent();

        public long clientTime = (long)DateTime.Now.Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds;

        protected CSMessage()
        {
        }

        public void Send(bool isImportant = false)
        {
            NetManager.Instance.Send(this.GetEvent(), this, isImportant);
        }
    }
}
