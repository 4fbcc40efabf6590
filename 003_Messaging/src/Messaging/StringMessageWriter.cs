/*
 * Renders a message as readable text for logs and debugging by acting as an IMessageWriter. The
 * static helpers construct a writer, which writes the type name first; they then let the message
 * Serialize itself into it, call Finish, and read back the text. Compact mode puts everything on
 * one line as name=value pairs inside braces and quotes strings. Verbose mode puts each field on
 * its own line, indented by nesting depth. Nested messages and objects reuse the same writer
 * recursively and raise the depth for their fields. All text goes through a length-capped builder,
 * so long messages end in "..." unless logging goes to the console.
 */
using System;
using System.Text;
using Base;

namespace Messaging
{
    /// <summary>
    /// class that writes messages to strings
    /// </summary>
    public class StringMessageWriter: IMessageWriter
    {
        /// <summary>
        /// String builder which stops appending text once |maxleng| is reached.
        /// </summary>
        class LimitedStringBuilder
        {
            /// <summary>
            /// Appends a string representation to this builder.
            /// </summary>
            /// <param name="b">Value to append.</param>
            public void Append(bool b)
            {
                // Once truncated, every overload returns at once, so nothing follows the "..."
                // marker.
                if (_done)
                    return;

                // Numbers and booleans go through ToString with the current culture and then
                // through the string path, so the same length cap applies to them.
                Append(b.ToString());
            }

            /// <summary>
            /// Appends a string representation to this builder.
            /// </summary>
            /// <param name="f">Value to append.</param>
            public void Append(float f)
            {
                if (_done)
                    return;

                Append(f.ToString());
            }

            /// <summary>
            /// Appends a string representation to this builder.
            /// </summary>
            /// <param name="d">Value to append.</param>
            public void Append(double d)
            {
                if (_done)
                    return;

                Append(d.ToString());
            }

            /// <summary>
            /// Appends a string representation to this builder.
            /// </summary>
            /// <param name="i">Value to append.</param>
            public void Append(int i)
            {
                if (_done)
                    return;

                Append(i.ToString());
            }

            /// <summary>
            /// Appends a string to this builder.
            /// </summary>
            /// <param name="s">Value to append.</param>
            public void Append(string s)
            {
                if (_done)
                    return;

                // Appending is all or nothing: a string that would bring the length to _maxlen or
                // beyond is dropped whole and replaced by "...". With a cap of 1024 and 1019
                // characters held, appending "hello" would give 1024, which is not below 1024, so
                // the text ends in "..." at 1022 characters.
                if ((_sb.Length + s.Length) < _maxlen)
                {
                    _sb.Append(s);
                    return;
                }

                _done = true;
                _sb.Append("...");
            }

            /// <summary>
            /// Appends a single character to this builder.
            /// </summary>
            /// <param name="c">Value to append.</param>
            public void Append(char c)
            {
                if (_done)
                    return;

                // The same rule applies to a single character: it is kept only while the length
                // stays below _maxlen.
                if ((_sb.Length + 1) < _maxlen)
                {
                    _sb.Append(c);
                    return;
                }

                _done = true;
                _sb.Append("...");
            }

            /// <summary>
            /// Overridden final string size (to avoid overloading whatever is calling). 
            /// </summary>
            public override string ToString()
            {
                return _sb.ToString();
            }


            /// <summary>
            /// Use a string builder of no more than 2 GB -- basically unlimited.
            /// </summary>
            public LimitedStringBuilder()
                : this(int.MaxValue)
            {
            }

            /// <summary>
            /// Use a string builder of a fixed size.  Will copy no more than |maxLen|
            /// appended characters before prematurely truncating.
            /// </summary>
            /// <param name="maxlen">Maximum size.</param>
            public LimitedStringBuilder(int maxlen)
            {
                // The cap counts appended characters only; the "..." marker can carry the finished
                // text up to two characters past maxlen.
                _maxlen = maxlen;
            }


            StringBuilder _sb = new StringBuilder();
            int _maxlen;
            bool _done;
        }

        LimitedStringBuilder _sb;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="msgname"></param>
        public StringMessageWriter(string msgname): this(msgname, false)
        {
        }
        /// <summary>
        /// Nesting level used by Indent. The constructor raises it to 1 so top-level fields are
        /// already indented, and WriteMessage and WriteObject raise and restore it around a nested
        /// body.
        /// </summary>
        int depth;

        /// <summary>
        /// Array boundaries leave no mark in the text.
        /// </summary>
        public void BeginArray(string name)
        {
            // intentionally empty
        }

        public void EndArray(string name)
        {
            // intentionally empty
        }

        public void Close()
        {
            // intentionally empty
        }

        bool _compact;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="msgname"></param>
        /// <param name="compact"></param>
        public StringMessageWriter(string msgname, bool compact)
        {
            // Console logging gets an unlimited builder; any other logging caps the text at 1024
            // characters.
            if (Log.IsLoggingToConsole)
                _sb = new LimitedStringBuilder(); // use default
            else
                _sb = new LimitedStringBuilder(1024); // limited

            this._compact = compact;
            // In compact mode the 12-character namespace prefix is dropped from the type name,
            // which shortens the line; verbose output keeps the full name.
            if(msgname.StartsWith("Eldelin.Msg.") && this._compact)
            {
                msgname = msgname.Substring(12);
            }
            this._sb.Append(msgname);
            this._WriteColon();
            if(this._compact)
            {
                this._sb.Append('{');
            }
            // For a type "T" with an int field A of 5, compact output starts "T={", the field adds
            // " A=5", and Finish adds " }", giving "T={ A=5 }". Verbose output gives "T: "
            // followed by a newline, four spaces and "A: 5".
            this.depth++; 
        }
        /// <summary>
        /// get the string that was built
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return this._sb.ToString();
        }
        /// <summary>
        /// helper method to write a message to a string
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        public static string VerboseMessageToString(IMessage m)
        {
            StringMessageWriter mw = new StringMessageWriter(m.MessageTypeName);
            m.Serialize(mw);
            mw.Finish();
            return mw.ToString();
        }

        /// <summary>
        /// Closes the brace the constructor opened in compact mode; verbose text has nothing to
        /// close.
        /// </summary>
        void Finish()
        {
            if(this._compact)
            {
                this._sb.Append(" }");
            }
        }

        public static string MessageToStringForLog(IMessage m)
        {
            // Messages that render themselves skip serialization entirely, so their text is
            // neither capped nor formatted by this writer.
            if (m is ICustomLogMessage message)
            {
                return message.ToStringForLog();
            }

            StringMessageWriter mw = new StringMessageWriter(m.MessageTypeName, true);
            m.Serialize(mw);
            mw.Finish();
            return mw.ToString();
        }

        /// <summary>
        /// default to non compact
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        public static string MessageToString(IMessage m)
        {
            return VerboseMessageToString(m);
        }

        public void WriteField(string name, int value)
        {
            this.Indent(this.depth);
            this._sb.Append(name);
            this._WriteColon();
            this._sb.Append(value);
        }

        /// <summary>
        /// Compact mode separates fields with one space. Verbose mode starts a new line with three
        /// spaces per level plus one, so depth 1 gives four spaces and depth 2 gives seven.
        /// </summary>
        void Indent(int depth)
        {
            if(this._compact)
            {
                this._sb.Append(' ');
            }
            else
            {
                this._sb.Append('\n');
                for(int i=0; i< depth; i++)
                {
                    this._sb.Append("   ");
                }
                this._sb.Append(' ');
            }
        }

        public void WriteField(string name, string value)
        {
            // The mask is applied before the null check, so a null Password field also prints as
            // <hidden>.
            if(name=="Password")
            {
                value = "<hidden>";
            }
            if(value==null)
            {
                value = "<null>";
            }
            this.Indent(this.depth);
            this._sb.Append(name);
            this._WriteColon();
            // Newlines and carriage returns are escaped so the whole message stays on one line.
            if(this._compact)
            {
                this._sb.Append('\'');
                this._sb.Append(value.Replace("\n", "\\n").Replace("\r", "\\r"));
                this._sb.Append('\'');
            }
            else if(!value.Contains("\n"))
            {
                this._sb.Append(value);
            }
            else
            {
                // In verbose mode, each line of a multi-line string goes on its own line, one
                // level deeper than the field name.
                string[] lines = value.Split('\n');
                foreach(string line in lines)
                {
                    this.Indent(this.depth+1);
                    this._sb.Append(line);
                }
            }
        }

        public void WriteField(string name, double value)
        {
            this.Indent(this.depth);
            this._sb.Append(name);
            this._WriteColon();
            this._sb.Append(value);
        }

        public void WriteField(string name, byte[] value)
        {
            this.Indent(this.depth);
            this._sb.Append(name);
            this._WriteColon();
            // Only the length of a byte array is shown, never its contents.
            if(value==null)
            {
                this._sb.Append("<null bytearray>");
            }
            else
            {
                this._sb.Append(value.Length);
                this._sb.Append(" bytes");
            }
        }

        public void WriteField(string name, bool value)
        {
            this.Indent(this.depth);
            this._sb.Append(name);
            this._WriteColon();
            this._sb.Append(value);
        }

        public void WriteField(string name, Sooid value)
        {
            this.Indent(this.depth);
            this._sb.Append(name);
            this._WriteColon();
            this._sb.Append(value.ToStringSafe());
        }

        public void WriteField(string name, System.Guid value)
        {
            this.Indent(this.depth);
            this._sb.Append(name);
            this._WriteColon();
            this._sb.Append(value.ToString());
        }
        /// <summary>
        /// Separator between a name and its value: = when compact, a colon and a space otherwise.
        /// </summary>
        void _WriteColon()
        {
            if(this._compact)
            {
                this._sb.Append('=');
            }
            else
            {
                this._sb.Append(": ");
            }
        }

        public void WriteField(string name, long value)
        {
            this.Indent(this.depth);
            this._sb.Append(name);
            this._WriteColon();
            this._sb.Append(value.ToString());
        }

        public void WriteMessage(string name, IMessage value)
        {
            this.Indent(this.depth);
            this._sb.Append(name);
            // A nested message is labelled name[Type] before the separator, with the same prefix
            // stripping as the constructor; a null value prints the placeholder both as the type
            // and as the body.
            this._sb.Append('[');
            if(value==null)
            {
                this._sb.Append("<null message--should not happen>");
            }
            else 
            {
                if(this._compact && value.MessageTypeName.StartsWith("Eldelin.Msg."))
                {
                    this._sb.Append(value.MessageTypeName.Substring(12));
                }
                else
                {
                    this._sb.Append(value.MessageTypeName);
                }
            }
            this._sb.Append(']');
            this._WriteColon();
            if(this._compact)
            {
                this._sb.Append('{');
            }
            // Depth rises only around the nested body, so the child's fields indent one level
            // deeper and the following sibling fields return to this level.
            this.depth++;
            if(value==null)
            {
                this._sb.Append("<null message--should not happen>");
            }
            else
            {
                value.Serialize(this);
            }
            this.depth--;
            if(this._compact)
            {
                this._sb.Append(" }");
            }
        }

        public void WriteObject(string name, IMessage value)
        {
            this.Indent(this.depth);
            this._sb.Append(name);
            this._WriteColon();
            // In compact mode a pretty-printable object is shown as its own short text in
            // parentheses instead of being serialized field by field; verbose mode serializes it
            // fully.
            if(this._compact && value is IPrettyPrintMessage ppmsg)
            {
                this._sb.Append('(');
                this._sb.Append(ppmsg.ToPrettyString());
                this._sb.Append(')');
            }
            else
            {
                if(this._compact)
                {
                    this._sb.Append('{');
                }
                this.depth++;
                // A null object fails the pattern match above, so it reaches here and prints <null
                // message> as its body.
                if(value==null)
                {
                    this._sb.Append("<null message>");
                }
                else
                {
                    value.Serialize(this);
                }
                this.depth--;
                if(this._compact)
                {
                    this._sb.Append(" }");
                }
            }
        }
    }
}
