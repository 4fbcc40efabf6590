namespace Messaging
{
    /// <summary>
    /// helper methods for messages
    /// </summary>
    public static class MessageHelper
    {
        public static bool IsMuted(IMessage m)
        {
            // True only when the runtime type implements IMutedMessage; null gives false.
            return m is IMutedMessage;
        }
    }
}
