using System;

namespace Messaging
{    
    /// <summary>
    /// Exception thrown when an unknown field is encountered while decoding a message
    /// </summary>
    public class UnknownFieldException: Exception
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="s"></param>
        public UnknownFieldException(string s): base(s)
        {}
    }
}
