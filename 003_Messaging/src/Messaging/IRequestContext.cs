/*
 * Sends responses to a request, with an optional final flag, and raises Died with itself as the
 * argument.
 */
namespace Messaging
{
public interface IRequestContext
{
	void SendResponse(IMessage m, bool isFinal);
	void SendResponse(IMessage m);

	event RequestContextDiedDelegate Died;
}

public delegate void RequestContextDiedDelegate(IRequestContext cx);
}
