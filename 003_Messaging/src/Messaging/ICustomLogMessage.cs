/*
 * Lets a message supply its own text for log output.
 */
namespace Messaging
{
	public interface ICustomLogMessage
	{
		string ToStringForLog();
	}
} // Messaging
