using System;
using System.Net;
using System.IO;
using System.Threading.Tasks;
using System.Threading;

namespace Base
{
	/// <summary>
	/// Result of a HTTP request. These results *MUST* be disposed!
	/// </summary>
	public interface IHttpResult : IDisposable
	{
		/// <summary>
		/// Returns the Http result code
		/// </summary>
		int StatusCode { get; }

		/// <summary>
		/// Returns the resolved Uri of the response
		/// </summary>
		Uri ResponseUri { get; }

		/// <summary>
		/// Returns the headers of the response
		/// </summary>
		WebHeaderCollection Headers { get; }

		/// <summary>
		/// Returns the length of the content, if known
		/// </summary>
		long ContentLength { get; }

		/// <summary>
		/// Returns the stream with the received content
		/// </summary>
		Stream GetStream();

		/// <summary>
		/// Returns the content of the response in a ByteBuffer
		/// </summary>
		Task<ByteBuffer> GetByteBufferAsync(CancellationToken ct = default);

		/// <summary>
		/// Returns the value of the Content-Type header, if any
		/// </summary>
		string ContentType { get; }

		/// <summary>
		/// Returns the content of the response as text, as per the Content-Type header.
		/// </summary>
		Task<string> GetStringAsync();

		/// <summary>
		/// Returns the content of the response as a JDictionary
		/// </summary>
		Task<JDictionary> GetJDictionaryAsync();

		/// <summary>
		/// Returns the content of the response as a JList
		/// </summary>
		Task<JList> GetJListAsync();
	}

}
