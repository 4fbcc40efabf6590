using System;

namespace Messaging
{    
    /// <summary>
    /// Exception indicating that there has been a problem with the format of the message
    /// in the data stream
    /// </summary>
    public class MessageFormatException: Exception
    {
        /// <summary>
        /// constructor
        /// </summary>
        public MessageFormatException()
        {}
    }
}
