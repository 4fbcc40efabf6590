/*
 * Writes the text form that TextReader parses: each element is one "name value" item, with lists
 * as "name {" … "}". Every write first calls _Indent, which emits the configured newline and one
 * indent string per open level, so layout is controlled only by TextWriterOptions. The writer
 * starts at depth 1 inside the prologue's "V1 {", and the caller's last WriteEndElementList, at
 * depth 1, writes the document's closing brace. WriteElement reads a flat list of type, name and
 * value items and turns them into these same calls.
 */
namespace PELRAVIA
{
	using System;
	using System.IO;
	using System.Text;
	using System.Globalization;

	/// <summary>
	/// Layout settings; the defaults give the Pretty layout: newline, four spaces per level and the
	/// V1 prologue.
	/// </summary>
	public class TextWriterOptions
	{
		bool _indent = true;
		string _newline = "\n";
		string _indentstring = "    ";
		bool _prologue = true;

		public TextWriterOptions()
		{

		}

		/// <summary>
		/// Compact keeps Indent on but uses a single space as the newline and no indent string, so
		/// with the prologue, one Int32 a of 5 and the closing call gives "V1 { a 5 }". Both static
		/// instances are shared by every writer that uses them, so setting a property on one
		/// affects each such writer.
		/// </summary>
		static TextWriterOptions __compact = new TextWriterOptions { Newline = " ", IndentString = "" };
		static TextWriterOptions __pretty = new TextWriterOptions();

		/// <summary>
		/// Whether or not to emit the 'V1 {' at the start of the doc.
		/// </summary>
		public bool Prologue
		{
			get { return _prologue; }
			set { _prologue = value; }
		}

		/// <summary>
		/// This is what gets emitted when it is time to indent
		/// </summary>
		public string Newline
		{
			get { return _newline; }
			set { _newline = value; }
		}

		public bool Indent
		{
			get { return _indent; }
			set { _indent = value; }
		}

		public string IndentString
		{
			get { return _indentstring; }
			set { _indentstring = value; }
		}

		public static TextWriterOptions Compact
		{
			get { return __compact; }
		}

		public static TextWriterOptions Pretty
		{
			get { return __pretty; }
		}
	}

	public class TextWriter : IWriter
	{
		Stream _s;
		StreamWriter _tw;
		TextWriterOptions _conf;
		/// <summary>
		/// Starts at 1 because the prologue opens the top-level block; the closing call that takes
		/// it to 0 writes that block's brace, and any further one throws.
		/// </summary>
		int _depth = 1;

		public TextWriter(Stream s)
			: this(s, TextWriterOptions.Pretty)
		{
		}

		/// <summary>
		/// Disposing the StreamWriter also closes the stream passed to the constructor.
		/// </summary>
		public void Close()
		{
			_tw.Dispose();
		}

		public void Flush()
		{
			_tw.Flush();
		}

		public TextWriter(Stream s, TextWriterOptions conf)
		{
			_s = s;
			_conf = conf;
			_tw = new StreamWriter(_s);
			// Each Write is pushed through to the stream right away, so output is visible without
			// calling Flush.
			_tw.AutoFlush = true;

			if (conf.Prologue)
			{
				_tw.Write("V1 {");
			}
		}

		/// <summary>
		/// With Indent off nothing is written between items, not even a separator.
		/// </summary>
		void _Indent()
		{
			if (_conf.Indent)
			{
				_tw.Write(_conf.Newline);

				for (int i = 0; i < _depth; i++)
				{
					_tw.Write(_conf.IndentString);
				}
			}
		}

		public void WriteBeginElementList(string name)
		{
			_Indent();
			_tw.Write(name + " {");
			_depth++;
		}

		public void WriteBeginDocument(string name, uint version)
		{
			_Indent();
			// The name and version are joined with no space, so name "d" and version 2 give "dV2
			// {".
			_tw.Write(name + "V" + version.ToString() + " {");
			_depth++;
		}

		/// <summary>
		/// The depth is lowered before indenting, so the closing brace lines up with the line that
		/// opened the list.
		/// </summary>
		public void WriteEndElementList()
		{
			if (_depth == 0)
			{
				throw new InvalidOperationException();
			}
			_depth--;

			_Indent();
			_tw.Write("}");
		}

		public void WriteInt32(string name, int v)
		{
			_Indent();
			_tw.Write(name + " " + v.ToString());
		}

		public void WriteInt64(string name, Int64 v)
		{
			_Indent();
			// The trailing l marks a 64-bit value, so 42 is written as "42l" and stays distinct
			// from an Int32.
			_tw.Write(name + " " + v.ToString(NumberFormatInfo.InvariantInfo) + "l");
		}

		public void WriteUInt64(string name, UInt64 v)
		{
			_Indent();
			_tw.Write(name + " " + v.ToString(NumberFormatInfo.InvariantInfo) + "l");
		}

		public void WriteSooid(string name, Sooid v)
		{
			_Indent();
			// The Sooid's string form is written in single quotes after a 0s prefix, escaped the
			// same way as strings.
			_tw.Write(name + " 0s" + _EscapeString(v.ToString(), '\''));
		}

		public void WriteGuid(string name, Guid v)
		{
			_Indent();
			// The Guid's default string form follows a 0g prefix.
			_tw.Write(name + " 0g" + v.ToString());
		}

		public void WriteDouble(string name, double v)
		{
			_Indent();
			string str;

			// Infinities and NaN get fixed words; nan matches the identifier that TextReader turns
			// back into double.NaN.
			if (v == System.Double.PositiveInfinity)
			{
				str = "+inf";
			}
			else if (v == System.Double.NegativeInfinity)
			{
				str = "-inf";
			}
			else if (System.Double.IsNaN(v))
			{
				str = "nan";
			}
			else
			{
				// Lowercasing turns the invariant exponent marker E into e, for example 1E+20
				// becomes 1e+20.
				str = v.ToString(NumberFormatInfo.InvariantInfo).ToLower();
				// A whole number such as 3 would look the same as an Int32, so ".0" is appended to
				// give 3.0; values with a point or an exponent are left as they are.
				if (!str.Contains('.') && !str.Contains('e'))
				{
					str += ".0";
				}
			}
			_tw.Write(name + " " + str);
		}

		public void WriteBoolean(string name, bool v)
		{
			_Indent();
			char c = v ? 't' : 'f';
			_tw.Write(name + " " + c);
		}

		public void WriteString(string name, string v)
		{
			_Indent();
			_tw.Write(name + " " + _EscapeString(v, '\"'));
		}

		/// <summary>
		/// Wraps the text in the given quote and escapes newline, carriage return, tab, backslash
		/// and that quote only, so x"y with a double quote gives "x\"y", while a double quote
		/// inside single quotes is left alone.
		/// </summary>
		public string _EscapeString(string s, char quote)
		{
			StringBuilder buf = new StringBuilder();
			buf.Append(quote);

			foreach (char c in s)
			{
				switch (c)
				{
					case '\n':
						buf.Append("\\n");
						break;

					case '\r':
						buf.Append("\\r");
						break;

					case '\t':
						buf.Append("\\t");
						break;

					case '\\':
						buf.Append("\\\\");
						break;

					default:
						// Only the quote that wraps the string is escaped; the other quote
						// character passes through unchanged.
						if (c == quote)
						{
							buf.Append('\\');
						}
						buf.Append(c);
						break;
				}
			}

			buf.Append(quote);
			return buf.ToString();
		}

		public void WriteByteStream(string name, byte[] v, int offset, int length)
		{
			_Indent();
			_tw.Write(name + " <");

			if (_conf.Indent)
			{
				_tw.Write(_conf.Newline);
			}

			// With Indent on, which includes Compact, the Base64 text is broken into lines with
			// CRLF breaks that get no indentation, between the configured newlines inside the
			// angle brackets.
			Base64FormattingOptions o = _conf.Indent ? Base64FormattingOptions.InsertLineBreaks : Base64FormattingOptions.None;
			_tw.Write(Convert.ToBase64String(v, offset, length, o));

			if (_conf.Indent)
			{
				_tw.Write(_conf.Newline);
			}

			_tw.Write(">");
		}

		public void WriteByteStream(string name, byte[] v)
		{
			WriteByteStream(name, v, 0, v.Length);
		}

		/// <summary>
		/// Writes exactly one element from the arguments; an ElementList or Document item also
		/// takes its children up to the matching EndOfElementList, and a bare EndOfElementList
		/// closes the current list.
		/// </summary>
		public void WriteElement(params object[] l)
		{
			_WriteElement(l.GetEnumerator(), false);
		}

		/// <summary>
		/// Items come as type, name and value, except that ElementList has no value and Document
		/// takes a version; the casts unbox, so each value must be boxed as exactly the expected
		/// type. Inside a list it loops until the closing marker, and at top level it runs once.
		/// </summary>
		public void _WriteElement(System.Collections.IEnumerator l, bool is_element_list)
		{
			do
			{
				l.MoveNext();
				DataType type = (DataType)l.Current;

				// Inside a list the marker only ends the loop, and the caller writes the closing
				// brace; at top level it closes a list that is already open.
				if (type == DataType.EndOfElementList)
				{
					if (!is_element_list)
					{
						WriteEndElementList();
					}
					return;
				}

				l.MoveNext();
				string name = (string)l.Current;

				switch (type)
				{
					case DataType.Int32:
						l.MoveNext();
						WriteInt32(name, (int)l.Current);
						break;

					case DataType.Int64:
						l.MoveNext();
						// A boxed UInt64 is accepted as well, because unboxing it as Int64 would
						// throw.
						if (l.Current is UInt64)
						{
							WriteUInt64(name, (UInt64)l.Current);
						}
						else
						{
							WriteInt64(name, (Int64)l.Current);
						}
						break;

					case DataType.Boolean:
						l.MoveNext();
						WriteBoolean(name, (bool)l.Current);
						break;

					case DataType.Double:
						l.MoveNext();
						WriteDouble(name, (double)l.Current);
						break;

					case DataType.Sooid:
						l.MoveNext();
						WriteSooid(name, (Sooid)l.Current);
						break;

					case DataType.Guid:
						l.MoveNext();
						WriteGuid(name, (Guid)l.Current);
						break;

					case DataType.String:
						l.MoveNext();
						WriteString(name, (string)l.Current);
						break;

					case DataType.ByteStream:
						l.MoveNext();
						WriteByteStream(name, (byte[])l.Current);
						break;

					// For example, ElementList, "p", Int32, "x", 1, EndOfElementList writes p { x
					// 1 }.
					case DataType.ElementList:
						WriteBeginElementList(name);
						_WriteElement(l, true);
						WriteEndElementList();
						break;

					case DataType.Document:
						l.MoveNext();
						// The version can be given as an int literal or as a uint, because each
						// must be unboxed as its own type.
						if (l.Current is int)
						{
							WriteBeginDocument(name, (uint)(int)l.Current);
						}
						else
						{
							WriteBeginDocument(name, (uint)l.Current);
						}
						_WriteElement(l, true);
						WriteEndElementList();
						break;
				}
			} while (is_element_list);
		}
	}
}
