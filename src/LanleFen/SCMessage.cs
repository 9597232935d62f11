/*
 * Base for server-to-client messages. It carries a status code (SUCCESS 0 or ERROR 1), a text
 * message and server time, and each subclass names its event and reacts in OnData.
 */
using Squadron1943.Network;

namespace LanleFen
{
	public abstract class SCMessage : IMessage
	{
		public const int SUCCESS = 0;

		public const int ERROR = 1;

		public const string MESSAGE_SUCCESS = "Success";

		public const string MESSAGE_ERROR = "Error";

		public int status;

		public string message;

		public long timeServer;

		public string localTimeString;

		public abstract string GetEvent();

		public abstract void OnData();

		public override string ToString()
		{
			return this.GetType() + ": " + this.message;
		}
	}
}
