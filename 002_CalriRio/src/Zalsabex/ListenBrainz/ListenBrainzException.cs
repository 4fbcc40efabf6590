using System;

namespace Zalsabex.ListenBrainz
{
    /// <summary>
    /// Exception thrown when ListenBrainz API returns an error response.
    /// </summary>
    public class ListenBrainzException : ApplicationException
    {
        /// <summary>
        /// HTTP status code from the response.
        /// </summary>
        public int StatusCode { get; private set; }

        /// <summary>
        /// Error message from ListenBrainz.
        /// </summary>
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Message gets the status appended, e.g. "Invalid token (status 401)", while ErrorMessage
        /// keeps only the bare text.
        /// </summary>
        public ListenBrainzException(int statusCode, string message) : base($"{message} (status {statusCode})")
        {
            this.StatusCode = statusCode;
            this.ErrorMessage = message;
        }
    }
}
