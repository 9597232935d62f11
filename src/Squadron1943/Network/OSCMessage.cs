/*
 * Base types for socket messages. A CSMessage sends itself through NetManager under its own event
 * name. An SCMessage carries a status and a text message and acts on them in OnData.
 */
using UnityEngine;
using LanleFen;

namespace Squadron1943.Network
{
    public abstract class CSMessage : IMessage
    {
        public abstract string GetEvent();

        protected CSMessage()
        {
        }

        public void Send()
        {
            NetManager.Instance.Send(GetEvent(), this);
        }
    }

    public abstract class SCMessage : IMessage
    {
        public const int SUCCESS = 0;
        public const int ERROR = 1;

        public const string MESSAGE_SUCCESS = "Success";
        public const string MESSAGE_ERROR = "Error";

        public int status;
        public string message;

        public abstract string GetEvent();
        public abstract void OnData();

        protected SCMessage()
        {
        }

        /// <summary>
        /// Gives the concrete type name followed by the message text, for logging.
        /// </summary>
        public override string ToString()
        {
            return this.GetType() + ": " + message;
        }
    }
}
