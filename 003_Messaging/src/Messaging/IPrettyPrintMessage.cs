/*
 * Lets a message render itself as human-readable text.
 */
namespace Messaging
{
	public interface IPrettyPrintMessage
	{
		string ToPrettyString();
	}
} // Messaging
