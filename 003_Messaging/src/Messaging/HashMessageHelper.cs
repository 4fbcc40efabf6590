/*
 * Hashes a message by serializing it through a HashMessageWriter and returns the bits as a long.
 */
namespace Messaging
{
	public static class HashMessageHelper
	{
		public static long		HashMessage(IMessage m)
		{
			var w = new HashMessageWriter();
			m.Serialize(w);
			return (long)w.Hash;
		}
	}
}
