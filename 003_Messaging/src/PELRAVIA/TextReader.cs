/*
 * Pull parser for the text form that TextWriter produces: tokens from _Lexer are read one at a
 * time, and each Read leaves one current element whose type, name and value the properties expose.
 * Open containers (the root, the document and each element list) are kept on a stack, while scalar
 * values and the end-of-list marker only replace _state and are never pushed. A closing brace is
 * reported as an EndOfElementList element, and the container is popped on the following Read, so
 * callers see the end before moving up a level. Skip and the Mark/ReadUntilMarker pair build on
 * this stack depth to pass over whole lists.
 */
namespace PELRAVIA
{
	using System;
	using System.IO;
	using System.Collections.Generic;

	public class TextReader : IReader
	{
		/// <summary>
		/// One parsed element; only the field matching DataType holds a value, and MarkCount only
		/// matters on states that sit on the stack.
		/// </summary>
		private class _ParseState
		{
			public DataType DataType;
			public string Name;
			public int MarkCount;

			public uint DocumentVersion;
			public int IntData;
			public long LongData;
			public double DoubleData;
			public Guid GuidData;
			public Sooid SooidData;
			public bool BoolData;
			public string StringData;
			public byte[] BytesData;
		}

		/// <summary>
		/// Current element: the top of the stack right after a push, otherwise a scalar or end
		/// marker that belongs to the container on top of the stack.
		/// </summary>
		_ParseState _state;
		void _Push(_ParseState s) { _state = s; _states.Push(s); }
		/// <summary>
		/// Popping also makes the new top current, so after a pop _state is the enclosing
		/// container; the root state keeps the stack non-empty for Peek.
		/// </summary>
		_ParseState _Pop() { _states.Pop(); _state = _states.Peek(); return _state; }
		Stack<_ParseState> _states = new Stack<_ParseState>();

		IEnumerator<_Token> _tokens;
		bool _done;

		/// <summary>
		/// Starts with only the root state on the stack, so the first Read must see the version
		/// token and the opening brace.
		/// </summary>
		public TextReader(Stream s)
		{
			_tokens = new _Lexer(s).Tokens;
			_Push(new _ParseState { Name = "", DocumentVersion = 0, DataType = DataType.Root });
		}

		/// <summary>
		/// Running out of tokens is only allowed when just the root remains on the stack; inside
		/// any open container it is a parse error.
		/// </summary>
		_Token _Advance()
		{
			bool has_tokens = _tokens.MoveNext();

			if (!has_tokens && _states.Count != 1)
			{
				throw new ParseException("Document ended prematurely");
			}
			return _tokens.Current;
		}

		/// <summary>
		/// Returns true when a new current element was produced, and false once the document's
		/// closing brace has been popped back to the root or a non-identifier token appears where a
		/// name is expected.
		/// </summary>
		bool _Read()
		{
			if (_done)
			{
				return false;
			}

			// The brace seen on the previous call is acted on now: popping the closed container
			// makes its parent current, and reaching the root means the whole document is
			// finished.
			if (_state.DataType == DataType.EndOfElementList)
			{
				_Pop();

				if (_state.DataType == DataType.Root)
				{
					_done = true;
					return false;
				}
			}

			_Token t = _Advance();

			// Only the first Read gets here; it pushes the Document state, so DocumentVersion can
			// be read straight after it returns true.
			if (_state.DataType == DataType.Root)
			{
				if (t.Type != _TokenType.Identifier)
				{
					throw new ParseException("Expected 'V1' at start of document", t.StartLine, t.StartOff);
				}

				// A FormatException from reading the version token is reported as the same
				// missing-'V1' parse error.
				try
				{
					_Push(new _ParseState
					{
						DocumentVersion = t.VersionValue,
						DataType = DataType.Document
					});

					// The Document state is pushed before the check, so the exception can take the
					// version from _state.
					if (t.VersionValue != 1)
					{
						throw new InvalidDocumentVersionException(_state.DocumentVersion);
					}

					t = _Advance();

					if (t.Type != _TokenType.LCurly)
					{
						throw new ParseException("Expected '{' after document version", t.StartLine, t.StartOff);
					}

					return true;
				}
				catch (FormatException)
				{
					throw new ParseException("Expected 'V1' at start of document", t.StartLine, t.StartOff);
				}
			}
			else
			{
				// The end marker is not pushed, which leaves the closed container on top of the
				// stack so that Skip and ReadUntilMarker can compare depths and find the
				// container's mark count.
				if (t.Type == _TokenType.RCurly)
				{
					// a private hack by the parser - we store the fact that we 
					// saw a '}' in the EOE element list to pop the parse stack on
					// the next read
					_state = new _ParseState { DataType = DataType.EndOfElementList };
					return true;
				}

				if (t.Type != _TokenType.Identifier)
				{
					// no more elements in the element list, so we're finished
					return false;
				}

				// Every element is a name identifier followed by a value token, whose kind decides
				// the DataType; for example, a name followed by an Int token becomes an Int32
				// element.
				_Token v = _Advance();

				switch (v.Type)
				{
					case _TokenType.Identifier:
						bool bval;

						// Bare identifiers are only accepted as t, f or nan, the forms TextWriter
						// uses for booleans and NaN.
						if (v.IdentifierValue == "t")
						{
							bval = true;
						}
						else if (v.IdentifierValue == "f")
						{
							bval = false;
						}
						else if (v.IdentifierValue == "nan")
						{
							_state = new _ParseState
							{
								DataType = DataType.Double,
								DoubleData = double.NaN,
								Name = t.IdentifierValue,
							};
							break;
						}
						else if (v.IdentifierValue.StartsWith("V"))
						{
							// A value starting with V would be a nested document header, which
							// this reader rejects.
							throw new NotSupportedException("Embedded documents not supported yet");
						}
						else
						{
							throw new ParseException("Invalid boolean value: " + v.IdentifierValue, t.StartLine, t.StartOff);
						}

						_state = new _ParseState
						{
							DataType = DataType.Boolean,
							BoolData = bval,
							Name = t.IdentifierValue
						};
						break;

					case _TokenType.Double:
						_state = new _ParseState
						{
							DataType = DataType.Double,
							DoubleData = v.DoubleValue,
							Name = t.IdentifierValue,
						};
						break;

					case _TokenType.Base64Blob:
						_state = new _ParseState
						{
							DataType = DataType.ByteStream,
							BytesData = v.Base64Value,
							Name = t.IdentifierValue,
						};
						break;

					case _TokenType.Int:
						_state = new _ParseState
						{
							DataType = DataType.Int32,
							IntData = v.IntValue,
							Name = t.IdentifierValue
						};
						break;

					case _TokenType.Sooid:
						_state = new _ParseState
						{
							DataType = DataType.Sooid,
							SooidData = v.SooidValue,
							Name = t.IdentifierValue
						};
						break;

					case _TokenType.Guid:
						_state = new _ParseState
						{
							DataType = DataType.Guid,
							GuidData = v.GuidValue,
							Name = t.IdentifierValue
						};
						break;

					case _TokenType.Int64:
						_state = new _ParseState
						{
							DataType = DataType.Int64,
							LongData = v.Int64Value,
							Name = t.IdentifierValue
						};
						break;

					case _TokenType.String:
						_state = new _ParseState
						{
							DataType = DataType.String,
							StringData = v.StringValue,
							Name = t.IdentifierValue
						};
						break;

					case _TokenType.LCurly:
						// an element list: the next identifier/value is the first value of this element list
						_Push(new _ParseState
						{
							DataType = DataType.ElementList,
							Name = t.IdentifierValue
						});
						break;

					default:
						throw new ParseException("Unexpected token: " + v.Type.ToString(), t.StartLine, t.StartOff);
				}

				return true;
			}
		}

		public bool Read()
		{
			return _Read();
		}

		/// <summary>
		/// Moves past the current element: a scalar or end marker is already fully read, so nothing
		/// is consumed, while a list or document is read through to its own closing brace.
		/// </summary>
		public bool Skip()
		{
			if (_state.DataType == DataType.Root)
			{
				throw new Exception("Attempting to Skip() at the root");
			}

			if (_state.DataType == DataType.ElementList ||
				_state.DataType == DataType.Document)
			{
				// The opened container is on top of the stack here, and its end marker appears
				// while the stack is still this deep; nested lists push deeper first, so their end
				// markers fail the count test.
				for (int count = _states.Count; ; )
				{
					if (!Read())
					{
						return false;
					}
					// Returning on the end marker leaves the pop for the next Read, which makes
					// the enclosing container current.
					if (_state.DataType == DataType.EndOfElementList && _states.Count == count)
					{
						return true;
					}
				}
			}
			else if (_state.DataType == DataType.EndOfElementList)
			{
				/*
				 * skipping an element list because we're reading until a marker -
				 * see ReadUntilMarker()
				 */
				return true;
			}
			else if ((_state.DataType & (DataType)0x80) > 0)
			{
				/*
				 * skipping a value of a scalar type.
				 */
				return true;
			}
			else
			{
				throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Counts the mark on the top container, which is the list just entered if the current
		/// element is its opening.
		/// </summary>
		public void Mark()
		{
			_states.Peek().MarkCount++;
		}

		/// <summary>
		/// Returns false once for each mark when the marked container's end marker is current, and
		/// leaves that marker in place, so a later Read still pops the container; otherwise it
		/// behaves like Read.
		/// </summary>
		public bool ReadUntilMarker()
		{
			// The marked container is still on top while its end marker is current, so Peek finds
			// its count; for example, one Mark gives exactly one false here at that brace.
			if (_state.DataType == DataType.EndOfElementList && _states.Peek().MarkCount > 0)
			{
				_states.Peek().MarkCount--;
				return false;
			}

			return _Read();
		}

		/// <summary>
		/// Each typed value accessor throws InvalidOperationException unless the current element
		/// has exactly that DataType.
		/// </summary>
		public int Int32
		{
			get
			{
				if (_state.DataType != DataType.Int32)
				{
					throw new InvalidOperationException();
				}
				return _state.IntData;
			}
		}

		public long Int64
		{
			get
			{
				if (_state.DataType != DataType.Int64)
				{
					throw new InvalidOperationException();
				}
				return _state.LongData;
			}
		}

		public string String
		{
			get
			{
				if (_state.DataType != DataType.String)
				{
					throw new InvalidOperationException();
				}
				return _state.StringData;
			}
		}

		public Sooid Sooid
		{
			get
			{
				if (_state.DataType != DataType.Sooid)
				{
					throw new InvalidOperationException();
				}
				return _state.SooidData;
			}
		}

		public Guid Guid
		{
			get
			{
				if (_state.DataType != DataType.Guid)
				{
					throw new InvalidOperationException();
				}
				return _state.GuidData;
			}
		}

		public byte[] Bytes
		{
			get
			{
				if (_state.DataType != DataType.ByteStream)
				{
					throw new InvalidOperationException();
				}
				return _state.BytesData;
			}
		}

		public bool Boolean
		{
			get
			{
				if (_state.DataType != DataType.Boolean)
				{
					throw new InvalidOperationException();
				}
				return _state.BoolData;
			}
		}

		public double Double
		{
			get
			{
				if (_state.DataType != DataType.Double)
				{
					throw new InvalidOperationException();
				}
				return _state.DoubleData;
			}
		}

		/// <summary>
		/// Name and DataType have no type check; the root's name is empty, and end markers and the
		/// Document state carry no name.
		/// </summary>
		public string Name
		{
			get
			{
				return _state.Name;
			}
		}

		/// <summary>
		/// Only valid straight after the first Read, while the Document state is current.
		/// </summary>
		public uint DocumentVersion
		{
			get
			{
				if (_state.DataType != DataType.Document)
				{
					throw new InvalidOperationException();
				}
				return _state.DocumentVersion;
			}
		}

		public DataType DataType
		{
			get
			{
				return _state.DataType;
			}
		}
	}
}
