/*
 * Contract for caching HTTP response content by URL, with ETag and optional maximum age.
 */
using System;

namespace Base
{
	public interface IHttpCache
	{
		bool TryGetCachedRequest(string url, out string etag, out ByteBuffer content);
		void PutCachedRequest(string url, string etag, TimeSpan? max_age, ByteBuffer content);
	}
}
