/*
 * Abstract base for HTTP responses. Subclasses supply the status, the headers and a body stream
 * through GetStream. The shared helpers read that stream as bytes, as text or as decoded JSON.
 * Read failures are wrapped in IOException and parse failures in FormatException. Each helper
 * calls GetStream itself.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Base
{
	public abstract class HttpResultBase : IHttpResult, IDisposable
	{
		#region abstract
		public abstract void Dispose();
		#endregion

		#region IHttpResult
		public abstract int StatusCode { get; }
		public abstract Uri ResponseUri { get; }
		public abstract WebHeaderCollection Headers { get; }
		public abstract long ContentLength { get; }
		public abstract string ContentType { get; }
		public abstract Stream GetStream();

		public async Task<ByteBuffer> GetByteBufferAsync(CancellationToken ct = default)
		{
			try
			{
				// The synchronous stream read runs on a thread-pool thread, so the caller's thread
				// is not blocked.
				return await Task.Run(() => ByteBuffer.FromStream(GetStream()));
			}
			catch (Exception err)
			{
				throw new IOException("Failed while reading web response stream", err);
			}
		}

		public async Task<string> GetStringAsync()
		{
			try
			{
				// Disposing the StreamReader also disposes the stream that GetStream returned.
				using var reader = new StreamReader(GetStream());
				return await reader.ReadToEndAsync();
			}
			catch (Exception err)
			{
				throw new IOException("Failed while reading web response stream", err);
			}
		}

		public async Task<JDictionary> GetJDictionaryAsync()
		{
			// This read sits outside the try, so its IOException passes through unwrapped.
			string json = await GetStringAsync();
			try
			{
				// If the decoded value is not a JDictionary, the cast throws, and that is reported
				// as FormatException as well.
				return (JDictionary)JSON.JsonDecode(json);
			}
			catch (Exception err)
			{
				throw new FormatException("Failed while parsing JDictionary from web response stream", err);
			}
		}

		public async Task<JList> GetJListAsync()
		{
			string json = await GetStringAsync();
			try
			{
				return (JList)JSON.JsonDecode(json);
			}
			catch (Exception err)
			{
				throw new FormatException("Failed while parsing JList from web response stream", err);
			}
		}
		#endregion
	}
}
