/*
 * Reads the next request, response or plain message, giving back the request id and, for
 * responses, the final flag through out parameters.
 */
namespace Messaging
{
	public interface IMessageDecoder
	{
		IMessage DecodeRequest(out int requestId);
		IMessage DecodeResponse(out int requestId, out bool isFinal);
		IMessage DecodeMessage();
	}
}
