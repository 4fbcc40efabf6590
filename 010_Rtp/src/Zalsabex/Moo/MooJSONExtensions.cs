using System;
using Base;

namespace Zalsabex.Moo
{
    public static class MooJSONExtensions
    {
        public static JDictionary GetJDictionaryContent(this MooMessage msg)
        {
            // Exact ordinal match only, so a value with parameters such as a charset is rejected.
            // A null type reads as NULL in the message.
            if (msg.ContentType != "application/json")
                throw new Exception($"invalid content type {msg.ContentType ?? "NULL"}");

            string str;
            try
            {
                str = msg.Content.AsString();
            }
            catch (Exception e)
            {
                throw new Exception($"could not parse content into a JSON object: {msg.Content.AsString()}", e);
            }

            try
            {
                // The cast throws when the decoded value is not a JDictionary, and that failure is
                // wrapped as well.
                return (JDictionary)JSON.JsonDecode(str);
            }
            catch (Exception e)
            {
                throw new Exception($"could not get content from moo message", e);
            }
        }

        public static void Complete(this MooRequestContext rcx, string name, JDictionary jd = null)
        {
            rcx.Complete(MakeResponse(name, jd));
        }

        public static void Continue(this MooRequestContext rcx, string name, JDictionary jd = null)
        {
            rcx.Continue(MakeResponse(name, jd));
        }

        /// <summary>
        /// Without jd the message carries only the name, with no content type and no body.
        /// </summary>
        static MooMessage MakeResponse(string name, JDictionary jd = null)
        {
            var r = new MooMessage { Name = name };

            if (jd != null)
            {
                r.ContentType = "application/json";
                r.Content.Set(jd.ToOneLine());
            }

            return r;
        }
    }
}
