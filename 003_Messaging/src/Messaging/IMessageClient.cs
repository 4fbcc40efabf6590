/*
 * Sends request messages, either with no response handling or with a typed or a raw response
 * callback.
 */
using System;

namespace Messaging
{
	public interface IMessageClient
	{
		void SendRequest(IMessage m);
		void SendRequest<T>(IMessage m, Action<T> cb) where T : class, IMessage;
		void SendRequest(IMessage m, MessageResponseCallback cb);
	}
}
