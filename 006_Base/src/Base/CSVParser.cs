/*
 * Splits comma-separated text into records, one character at a time, using a state machine, and
 * yields each record lazily as a string array. The filename and Stream overloads wrap the input in
 * a StreamReader, pass it to the TextReader overload, and dispose it when enumeration ends. Quoted
 * fields can hold doubled quotes, commas and newlines, and a backslash before a comma keeps the
 * comma as text.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Base
{
	public static class CSVParser
	{
		private enum State {
			ReadAny,
			ReadNonQuoted,
			ReadQuoted,
			ReadQuotedQuote,
			AfterCloseQuote,
			ReadEscaped,
		};

		public static IEnumerable<string[]> Parse(string filename)
		{
			using (var sr = new System.IO.StreamReader(filename)) {
				foreach(var b in Parse(sr)) {
					yield return b;
				}
			}
		}

		public static IEnumerable<string[]> Parse(System.IO.Stream s)
		{
			using (var sr = new System.IO.StreamReader(s)) {
				foreach(var b in Parse(sr)) {
					yield return b;
				}
			}
		}

		public static IEnumerable<string[]> Parse(System.IO.TextReader sr)
		{
			State state = State.ReadAny;
			var line = new List<string>();

			var sb = new StringBuilder();
			int lnum = 1;
			int cnum = 1;

			while(true) {
				var b = sr.Read();

				// Read returns -1 at the end of input, and this check also stops on a zero
				// character. The last record is yielded only if it has content or a field is open,
				// so a trailing newline adds no empty record.
				if(b <= 0) 
				{
					if(line.Count > 0 || sb.Length > 0 || state != State.ReadAny)
					{
						line.Add(sb.ToString());
						yield return line.ToArray();
					}
					break;
				}

				if(b == '\n') {
					lnum++;
					cnum = 1;
				}
				else
					cnum++;
				
			// A state that changes its mind jumps back here, so the same character is handled
			// again under the new state.
			again:
				switch(state)
				{				
					case State.ReadAny:
						if(b == '"') 
							state = State.ReadQuoted;
						else if(b == '\\')
							state = State.ReadEscaped;
						else if(b == '\n')
						{
							line.Add(sb.ToString());
							sb.Clear();
							yield return line.ToArray();
							line.Clear();
						}
						else if(b == ',')
							line.Add("");
						else
						{
							state = State.ReadNonQuoted;
							sb.Append((char)b);
						}
						break;
					
					// A backslash followed by a comma gives a literal comma. Any other character
					// keeps the backslash, so the input a\b stays a\b.
					case State.ReadEscaped:
						if(b == ',')
						{
							state = State.ReadNonQuoted;
							sb.Append((char)b);
						}
						else
						{
							state = State.ReadNonQuoted;
							sb.Append('\\');
							sb.Append((char)b);
						}						
						break;
					
					case State.ReadNonQuoted:
						if(b == '\n')
						{
							line.Add(sb.ToString());
							sb.Clear();

							yield return line.ToArray();
							line.Clear();

							state = State.ReadAny;
						}
						else if(b == '\\')
							state = State.ReadEscaped;
						else if(b == ',')
						{
							line.Add(sb.ToString());
							sb.Clear();
							state = State.ReadAny;
						}
						else
							sb.Append((char)b);

						break;
					
					case State.ReadQuoted:
						if(b == '"') 
							state = State.ReadQuotedQuote;
						else
							sb.Append((char)b);
						break;
					
					// A second quote here stands for one literal quote. Any other character closes
					// the field and is handled again under AfterCloseQuote.
					case State.ReadQuotedQuote:
						if(b == '"')
						{
							sb.Append((char)b);
							state = State.ReadQuoted;
						}
						else
						{
							state = State.AfterCloseQuote;
							goto again;
						}
						break;
					
					case State.AfterCloseQuote:
						if(b == '\n')
						{
							line.Add(sb.ToString());
							sb.Clear();

							yield return line.ToArray();
							line.Clear();
							
							state = State.ReadAny;
						}
						else if(b == ',')
						{
							line.Add(sb.ToString());
							sb.Clear();
							state = State.ReadAny;
						}
						else if(b == '\r')
							break;
						else
						{
							// Oops! We didn't really have a closing quote.
							for(int i = 0; i < sb.Length; i++)
							{
								// Inserting at i++ steps past the new quote so it is not doubled
								// again. For example, a"b becomes a""b, and the whole field is
								// then wrapped in quotes.
								if(sb[i] == '"') sb.Insert(i++, '"');
							}

							sb.Insert(0, '"');
							sb.Append('"');

							state = State.ReadNonQuoted;
							goto again;
						}
						break;					
				}
			}
		}
	}
}
