/*
 * Callback for a received log message and the address it came from.
 */
namespace Eldelin
{
	public delegate void LogMessageReceivedDelegate(LogMessage msg, System.Net.IPAddress source);
}
