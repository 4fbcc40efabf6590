/*
 * Writes requests, responses with a final flag, and plain messages, tagged with a request id where
 * one is taken, and can be closed.
 */
namespace Messaging
{
	public interface IMessageEncoder
	{
		void EncodeResponse(IMessage m, bool isFinal, int requestId);
		void EncodeRequest(IMessage m, int requestId);
		void EncodeMessage(IMessage m);
		void Close();
	}
}
