using System;
using System.Threading.Tasks;

using Eldelin;
using Base;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;

namespace Zalsabex
{
    public class RemoteSupportUploader
    {
        readonly string _filename;
        readonly string _uploadurl;

        public RemoteSupportUploader(string filename, string uploadurl)
        {
            _filename = filename;
            _uploadurl = uploadurl;
        }

        /// <summary>
        /// Sends the init POST carrying the file name. The response is disposed unread, and
        /// failures reach the caller, unlike in Finish.
        /// </summary>
        public async Task Start()
        {
            // Tracing is on whenever the pushtrace option is present on the command line, whatever
            // its value.
            using (await EasyHttp.QueryAsync(HttpMethod.Post, new EasyHttp.Params
            {
                Trace = (EldelinCommandLine.Get("pushtrace") != null),
                Url = _uploadurl,
                UrlQueryString = new Dictionary<string, string>
                {
                    {  "action", "init" },
                    { "filename", _filename }
                }
            }, CancellationToken.None))
            {
            }
        }

        /// <summary>
        /// The "starting" POST must go before the PUT that carries the body. Any exception is only
        /// logged, so callers cannot tell whether the upload happened.
        /// </summary>
        public async Task Finish(Stream stream)
        {
            try
            {
                var uqs = new Dictionary<string, string>
                {
                    {"action", "starting" },
                };

                // Length is read only on seekable streams, since other streams throw
                // NotSupportedException for it.
                if (stream.CanSeek)
                    uqs["size"] = stream.Length.ToString();

                using (await EasyHttp.QueryAsync(HttpMethod.Post, new EasyHttp.Params
                {
                    Trace = (EldelinCommandLine.Get("pushtrace") != null),
                    Url = _uploadurl,
                    UrlQueryString = uqs
                }, CancellationToken.None))
                    // this is just to absorb the response
                    ;

                using (await EasyHttp.QueryAsync(HttpMethod.Put, new EasyHttp.Params
                {
                    Trace = (EldelinCommandLine.Get("pushtrace") != null),
                    Url = _uploadurl,
                    UrlQueryString = new Dictionary<string, string>
                    {
                        {  "action", "upload" }
                    },
                    Content = EasyHttp.ContentFromStream(stream, "application/octet-stream")
                }, CancellationToken.None))
                    // again just absorb the response,
                    ;
            }
            catch (Exception e)
            {
                Log.WriteError(e.ToString());
            }
        }
    }
}
