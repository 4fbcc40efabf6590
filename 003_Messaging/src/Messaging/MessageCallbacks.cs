/*
 * Delegate types for dispatching a request with its context, creating a message, receiving a
 * response with its final flag, and reporting server death or a failed write.
 */
using System;

namespace Messaging
{
	public delegate void MessageDispatchCallback(IRequestContext md, IMessage m);
	public delegate IMessage MessageInstantiateFunction();
	public delegate void MessageResponseCallback(IMessage m, bool isFinal);
	public delegate void MessageServerDiedDelegate();
	public delegate void MessageWriteFailure(Exception e);
}
