using System;
using System.IO;
using System.Text;
using System.Xml;
using Base;

namespace Messaging
{
    /// <summary>
    /// Encodes each message as a &lt;message&gt; element inside a single &lt;messages&gt; root. The
    /// writer opens that root on construction and Close ends it.
    /// </summary>
    public class XmlMessageEncoder: IMessageEncoder
    {
        XmlMessageWriter _w;

        public XmlMessageEncoder(Stream s)
        {
            this._w = new XmlMessageWriter(s);
        }

        public XmlMessageEncoder(Stream s, Encoding e)
        {
            this._w = new XmlMessageWriter(s, e);
        }

        public XmlMessageEncoder(TextWriter w)
        {
            this._w = new XmlMessageWriter(w);
        }


        /// <summary>
        /// Each message is flushed at EndMessage, so a reader can decode it before Close is called.
        /// </summary>
        public void EncodeResponse(IMessage m, bool isFinal, int requestId)
        {
            this._w.BeginMessage(m.MessageTypeName, isFinal, requestId);
            m.Serialize(this._w);
            this._w.EndMessage();
        }

        public void EncodeRequest(IMessage m, int requestId)
        {
            // Requests are always final, so no nonfinal attribute is written.
            this._w.BeginMessage(m.MessageTypeName, true, requestId);
            m.Serialize(this._w);
            this._w.EndMessage();
        }

        public void EncodeMessage(IMessage m)
        {
            // Final with id 0, so the element carries only the type attribute.
            this._w.BeginMessage(m.MessageTypeName, true, 0);
            m.Serialize(this._w);
            this._w.EndMessage();
        }

        public void Close()
        {
            this._w.Close();
        }
    }
    
    public class XmlMessageWriter: IMessageWriter
    {
        XmlTextWriter _xw;

        internal void BeginMessage(string typename, bool isFinal, int requestId)
        {
            _xw.WriteStartElement("message");
            _xw.WriteAttributeString("type", typename.ToString());
            // Written only when not final; the decoder treats a missing attribute as final.
            if(!isFinal)
            {
                _xw.WriteAttributeString("nonfinal", "true");
            }
            // Omitted for 0. The decoder maps a missing requestid back to 0, so 0 round-trips.
            if(requestId!=0)
            {
                _xw.WriteAttributeString("requestid", ""+requestId);
            }
        }
        public void BeginArray(string name)
        {
            // not supported in xml format
        }
        public void EndArray(string name)
        {
            // not supported in xml format
        }

        public void Close()
        {
            // Ends the <messages> root opened in the constructor, so this must come after the last
            // EndMessage.
            _xw.WriteEndElement();
            _xw.Close();
        }

        internal void EndMessage()
        {
            this._xw.WriteEndElement();
            // Flush makes each message available on the stream as soon as it is complete.
            this._xw.Flush();
        }

        public XmlMessageWriter(Stream s)
        {
            this._xw = new XmlTextWriter(s, System.Text.Encoding.UTF8);
            // Attribute values are quoted with single quotes.
            this._xw.QuoteChar = '\'';
            this._xw.WriteStartElement("messages");
        }

        public XmlMessageWriter(Stream s, Encoding e)
        {
            this._xw = new XmlTextWriter(s, e);
            this._xw.QuoteChar = '\'';
            this._xw.WriteStartElement("messages");
        }

        public XmlMessageWriter(TextWriter w)
        {
            this._xw = new XmlTextWriter(w);
            this._xw.QuoteChar = '\'';
            this._xw.WriteStartElement("messages");
        }

        /// <summary>
        /// Typed fields carry their value in an attribute named after the type. The decoder picks
        /// the type from whichever attribute is present.
        /// </summary>
        public void WriteField(string name, int value)
        {
            this._xw.WriteStartElement(name);
            this._xw.WriteAttributeString("integer", ""+value);
            this._xw.WriteEndElement();
        }

        /// <summary>
        /// Keeps ASCII letters, digits and whitespace, and turns every other character into a
        /// decimal character reference. For example, "a&lt;b" becomes "a&amp;#60;b", so markup
        /// characters such as &lt; and &amp; cannot break the element.
        /// </summary>
        static string fix(string s)
        {
            var sb = new StringBuilder();
            foreach(var c in s)
            {
                if((c>='a' && c<='z') ||
                    (c>='A' && c<='Z') ||
                   (Char.IsWhiteSpace(c)) ||
                   (c>='0' && c<='9'))
                {
                    sb.Append(c);
                }
                else
                {
                    sb.Append("&#");
                    sb.Append((int)c);
                    sb.Append(';');
                }
            }
            return sb.ToString();
        }
        static void _WriteElementString(XmlWriter xw, string name, string val)
        {
            xw.WriteStartElement(name);
            // WriteRaw is used because fix already produced the references; WriteString would
            // escape their ampersands a second time.
            xw.WriteRaw(fix(val));
            xw.WriteEndElement();
        }

        public void WriteField(string name, string value)
        {
            _WriteElementString(_xw, name, value);
        }

        public void WriteField(string name, double value)
        {
            this._xw.WriteStartElement(name);
            this._xw.WriteAttributeString("real", ""+value);
            this._xw.WriteEndElement();
        }

        public void WriteField(string name, byte[] value)
        {
            this._xw.WriteStartElement(name);
            this._xw.WriteAttributeString("binary", "true");
            // Base64 text; the binary attribute tells the decoder to expect it.
            this._xw.WriteString(System.Convert.ToBase64String(value));
            this._xw.WriteEndElement();
        }

        public void WriteField(string name, bool value)
        {
            this._xw.WriteStartElement(name);
            // ""+true gives "True", and Boolean.Parse on the decoding side accepts it
            // case-insensitively.
            this._xw.WriteAttributeString("boolean", ""+value);
            this._xw.WriteEndElement();
        }
        
        public void WriteField(string name, System.Sooid value)
        {
            this._xw.WriteStartElement(name);
            this._xw.WriteAttributeString("sooid", ""+value);
            this._xw.WriteEndElement();
        }

        public void WriteField(string name, System.Guid value)
        {
            this._xw.WriteStartElement(name);
            this._xw.WriteAttributeString("guid", ""+value);
            this._xw.WriteEndElement();
        }

        public void WriteField(string name, long value)
        {
            this._xw.WriteStartElement(name);
            this._xw.WriteAttributeString("integer64", ""+value);
            this._xw.WriteEndElement();
        }

        /// <summary>
        /// The object attribute makes the decoder create the child through MakeObjectField. Its
        /// fields nest directly inside this element.
        /// </summary>
        public void WriteObject(string name, IMessage value)
        {
            this._xw.WriteStartElement(name);
            this._xw.WriteAttributeString("object", "true");
            value.Serialize(this);
            this._xw.WriteEndElement();
        }

        public void WriteMessage(string name, IMessage value)
        {
            this._xw.WriteStartElement(name);
            // The messagetype attribute names the type that MessageTypeManager looks up when
            // decoding.
            this._xw.WriteAttributeString("messagetype", value.MessageTypeName);
            value.Serialize(this);
            this._xw.WriteEndElement();
        }
    }

    public class XmlMessageDecoder: IMessageDecoder
    {
        XmlTextReader _r;

        public XmlMessageDecoder(Stream s)
        {
            this._r = new XmlTextReader(s);
            this._Init();
        }

        public XmlMessageDecoder(Stream s, Encoding e)
        {
            this._r = new XmlTextReader(new StreamReader(s, e));
            this._Init();
        }

        public XmlMessageDecoder(TextReader r)
        {
            this._r = new XmlTextReader(r);
            this._Init();
        }

        void _Init()
        {
            // With Prohibit, a document containing a DTD raises an XmlException instead of being
            // processed.
            this._r.DtdProcessing = DtdProcessing.Prohibit;
            // The first node read must be the <messages> element itself. Nothing may come before
            // it, not even an XML declaration, and empty input fails too.
            if(!this._r.Read())
            {
                throw new MessageFormatException();
            }
            if(this._r.Name != "messages")
            {
                throw new MessageFormatException();
            }
        }

        /// <summary>
        /// Returns null both at end of input and when the message type is unknown. In the unknown
        /// case the &lt;message&gt; element is read past so the next call starts at the following
        /// one.
        /// </summary>
        IMessage DecodeCommon(out int requestId, out bool isFinal)
        {
            isFinal = false;
            requestId = 0;

            // get to <message>
            bool more;
            while((more = this._r.Read()) && this._r.NodeType != XmlNodeType.Element);
            // The loop skips text, whitespace and end tags, including the closing </messages>, so
            // running out of nodes means there are no more messages.
            if(!more)
            {
                return null;
            }
            if(this._r.NodeType != XmlNodeType.Element)
            {
                throw new MessageFormatException();
            }
            if(this._r.Name != "message")
            {
                // this means the other side of the parser is out of sync: handling exepction already caused exceptions...
                Log.WriteWarning("_r.Name != Message. Instead is: " + this._r.Name);
                throw new MessageFormatException();
            }

            // Any value other than exactly "true" counts as final.
            isFinal = this._r.GetAttribute("nonfinal") != "true";

            string ctemp = this._r.GetAttribute("requestid");
            // A missing requestid means 0; a non-numeric one throws from Int32.Parse.
            requestId = ctemp==null ? 0 : Int32.Parse(ctemp);

            IMessage m = MessageTypeManager.GetInstance(this._r.GetAttribute("type"));
            if(m==null)
            {
                string s = this._r.Name;
                int depth = this._r.Depth;
                Log.WriteError(string.Format("Invalid Type while decoding message: {0}", this._r.GetAttribute("type")));
                // Reads up to the end tag matching this element's name and depth.
                while(this._r.Read())
                {
                    if(this._r.NodeType == XmlNodeType.EndElement &&
                       this._r.Name==s &&
                       this._r.Depth==depth)
                    {
                        break;
                    }
                }
                return null;
            }
            this.DecodeIntoMessage(m);

            return m;
        }

        /// <summary>
        /// Fills m from the children of the current element until its end tag. On return the reader
        /// sits on that end tag, or on the element itself when it is empty, and the caller's next
        /// Read moves past it.
        /// </summary>
        private void DecodeIntoMessage(IMessage m)
        {
            string s = this._r.Name;
            // A self-closing element has no children and no end tag to wait for.
            if(this._r.IsEmptyElement) { return; }
            if(!this._r.Read())
            {
                throw new MessageFormatException();
            }
            // Each child is decoded by the first attribute it carries, in this order: object,
            // messagetype, integer, real, binary, integer64, guid, sooid, boolean. A child with
            // none of them is a string.
            for(; ; )
            {
                if(this._r.NodeType == XmlNodeType.Element)
                {
                    string temp;
                    if((temp = this._r.GetAttribute("object"))!=null)
                    {
                        // this is an object: create it and decode recursively
                        IMessage oif = null;
                        try
                        {
                            oif = m.MakeObjectField(this._r.Name);
                        }
                        catch(UnknownFieldException)
                        {
                            //
                            // This is not an error: it allows us to have backwards or forwards compatibility in the field
                            // if we ever remove a field, remote clients can still send it, but we will just throw it away
                            // if we add a new field, remote clients can just not send it and we will set every field.
                            //
                        }
                        if(oif!=null)
                        {
                            this.DecodeIntoMessage(oif);
                        }
                        else
                        {
                            // do nothing: we just throw away the unknown data
                        }
                        // goto next skips the end-tag check below, because the reader now sits on
                        // the child's end tag, not on the parent's.
                        goto next;
                    }
                    if((temp = this._r.GetAttribute("messagetype"))!=null)
                    {
                        // this is an message: create it it and decode recursively
                        IMessage child = MessageTypeManager.GetInstance(temp);
                        if(child==null)
                        {
                            string ss = this._r.Name;
                            int depth = this._r.Depth;
                            Log.WriteError(string.Format("Invalid Type while decoding message: {0}", temp));
                            while(this._r.Read())
                            {
                                if(this._r.NodeType == XmlNodeType.EndElement &&
                                   this._r.Name==ss &&
                                   this._r.Depth==depth)
                                {
                                    break;
                                }
                            }
                            goto next;
                        }
                        this.DecodeIntoMessage(child);
                        goto next;
                    }
                    if((temp = this._r.GetAttribute("integer"))!=null)
                    {
                        try
                        {
                            m.SetField(this._r.Name, Int32.Parse(temp));
                        }
                        catch(UnknownFieldException)
                        {
                            //
                            // This is not an error: it allows us to have backwards or forwards compatibility in the field
                            // if we ever remove a field, remote clients can still send it, but we will just throw it away
                            // if we add a new field, remote clients can just not send it and we will set every field.
                            //
                        }

                        goto next;
                    }
                    if((temp = this._r.GetAttribute("real"))!=null)
                    {
                        try
                        {
                            m.SetField(this._r.Name, Double.Parse(temp));
                        }
                        catch(UnknownFieldException)
                        {
                            //
                            // This is not an error: it allows us to have backwards or forwards compatibility in the field
                            // if we ever remove a field, remote clients can still send it, but we will just throw it away
                            // if we add a new field, remote clients can just not send it and we will set every field.
                            //
                        }
                        goto next;
                    }
                    if((temp = this._r.GetAttribute("binary"))!=null)
                    {
                        // The name is saved because reading the text node moves the reader off the
                        // element.
                        string oldname = this._r.Name;
                        // Both <f binary='true'/> and an element with no text give an empty array,
                        // not null.
                        if(this._r.IsEmptyElement)
                        {
                            try
                            {
                                m.SetField(this._r.Name, new byte[0]);
                            }
                            catch(UnknownFieldException)
                            {
                                //
                                // This is not an error: it allows us to have backwards or forwards compatibility in the field
                                // if we ever remove a field, remote clients can still send it, but we will just throw it away
                                // if we add a new field, remote clients can just not send it and we will set every field.
                                //
                            }

                        }
                        else
                        {
                            // advance
                            if(this._r.Read() && this._r.NodeType == XmlNodeType.Text)
                            {
                                try
                                {
                                    // Invalid base64 throws FormatException, which is not caught
                                    // here.
                                    m.SetField(oldname, System.Convert.FromBase64String(this._r.Value));
                                }                                
                                catch(UnknownFieldException)
                                {
                                    //
                                    // This is not an error: it allows us to have backwards or forwards compatibility in the field
                                    // if we ever remove a field, remote clients can still send it, but we will just throw it away
                                    // if we add a new field, remote clients can just not send it and we will set every field.
                                    //
                                }
                            }
                            else
                            {
                                try
                                {
                                    m.SetField(oldname, new byte[0]);
                                }
                                catch(UnknownFieldException)
                                {
                                    //
                                    // This is not an error: it allows us to have backwards or forwards compatibility in the field
                                    // if we ever remove a field, remote clients can still send it, but we will just throw it away
                                    // if we add a new field, remote clients can just not send it and we will set every field.
                                    //
                                }
                            }
                        }
                        goto next;
                    }
                    if((temp = this._r.GetAttribute("integer64"))!=null)
                    {
                        try
                        {
                            m.SetField(this._r.Name, Int64.Parse(temp));
                        }
                        catch(UnknownFieldException)
                        {
                            //
                            // This is not an error: it allows us to have backwards or forwards compatibility in the field
                            // if we ever remove a field, remote clients can still send it, but we will just throw it away
                            // if we add a new field, remote clients can just not send it and we will set every field.
                            //
                        }

                        goto next;
                    }
                    if((temp = this._r.GetAttribute("guid"))!=null)
                    {
                        try
                        {
                            m.SetField(this._r.Name, new System.Guid(temp));
                        }
                        catch(UnknownFieldException)
                        {
                            //
                            // This is not an error: it allows us to have backwards or forwards compatibility in the field
                            // if we ever remove a field, remote clients can still send it, but we will just throw it away
                            // if we add a new field, remote clients can just not send it and we will set every field.
                            //
                        }
                        goto next;
                    }
                    if((temp = this._r.GetAttribute("sooid"))!=null)
                    {
                        try
                        {
                            m.SetField(this._r.Name, Sooid.Parse(temp));
                        }
                        catch(UnknownFieldException)
                        {
                            //
                            // This is not an error: it allows us to have backwards or forwards compatibility in the field
                            // if we ever remove a field, remote clients can still send it, but we will just throw it away
                            // if we add a new field, remote clients can just not send it and we will set every field.
                            //
                        }
                        goto next;
                    }
                    if((temp = this._r.GetAttribute("boolean"))!=null)
                    {
                        try
                        {
                            m.SetField(this._r.Name, Boolean.Parse(temp));
                        }
                        catch(UnknownFieldException)
                        {
                            //
                            // This is not an error: it allows us to have backwards or forwards compatibility in the field
                            // if we ever remove a field, remote clients can still send it, but we will just throw it away
                            // if we add a new field, remote clients can just not send it and we will set every field.
                            //
                        }
                        goto next;
                    }
                    // no attribute, just a string
                    string oldstrname = this._r.Name;
                    // With no typed attribute, the element's text is the value. An empty or
                    // self-closing element gives "" rather than null.
                    if(this._r.IsEmptyElement)
                    {
                        try
                        {
                            m.SetField(this._r.Name, "");
                        }
                        catch(UnknownFieldException)
                        {
                            //
                            // This is not an error: it allows us to have backwards or forwards compatibility in the field
                            // if we ever remove a field, remote clients can still send it, but we will just throw it away
                            // if we add a new field, remote clients can just not send it and we will set every field.
                            //
                        }
                    }
                    else
                    {
                        // advance
                        if(this._r.Read() && this._r.NodeType == XmlNodeType.Text)
                        {
                            try
                            {
                                m.SetField(oldstrname, this._r.Value);
                            }
                            catch(UnknownFieldException)
                            {
                                //
                                // This is not an error: it allows us to have backwards or forwards compatibility in the field
                                // if we ever remove a field, remote clients can still send it, but we will just throw it away
                                // if we add a new field, remote clients can just not send it and we will set every field.
                                //
                            }
                        }
                        else
                        {
                            try
                            {
                                m.SetField(oldstrname, "");
                            }
                            catch(UnknownFieldException)
                            {
                                //
                                // This is not an error: it allows us to have backwards or forwards compatibility in the field
                                // if we ever remove a field, remote clients can still send it, but we will just throw it away
                                // if we add a new field, remote clients can just not send it and we will set every field.
                                //
                            }
                        }
                    }
                }
                // Only the end tag carrying the parent's name ends the loop. String fields fall
                // through to here with the reader on their element or text node.
                if(this._r.NodeType == XmlNodeType.EndElement && this._r.Name == s)
                {
                    break;
                }
        next:
                if(!this._r.Read())
                {
                    // Input that ends before the parent's end tag is a format error.
                    throw new MessageFormatException();
                }
            }
        }

        public IMessage DecodeResponse(out int requestId, out bool isFinal)
        {
            return DecodeCommon(out requestId, out isFinal);
        }

        public IMessage DecodeRequest(out int requestId)
        {
            bool isf;
            return DecodeCommon(out requestId, out isf);
        }
        public IMessage DecodeMessage()
        {
            bool isf;
            int id;
            return DecodeCommon(out id, out isf);
        }
    }
    
    /// <summary>
    /// Simple helper methods for encoding and decoding xml messages
    /// </summary>
    public static class XmlMessageHelper
    {
        /// <summary>
        /// decode a message from string s
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        static public IMessage DecodeTextMessage(string s)
        {
            XmlMessageDecoder xmldec = new XmlMessageDecoder(new StringReader(s));
            // Only the first message in the string is decoded; any later ones are ignored.
            return xmldec.DecodeMessage();
        }

        /// <summary>
        /// encode message m into a string
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        static public string EncodeTextMessage(IMessage m)
        {
            StringWriter sw = new StringWriter();
            XmlMessageEncoder xmlenc = new XmlMessageEncoder(sw);
            xmlenc.EncodeMessage(m);
            // Close writes the </messages> end tag, so it must run before the text is read.
            xmlenc.Close();
            return sw.ToString();
        }
    }
}
