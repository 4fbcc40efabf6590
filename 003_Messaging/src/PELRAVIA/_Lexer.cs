/*
 * Turns a character stream into _Token values on demand: the Tokens iterator reads one character
 * at a time through _Read, which also keeps the line and offset that tokens record. Braces,
 * identifiers, base64 blobs in angle brackets, strings in any of four quote characters, and
 * numbers each get their own branch. Numbers cover decimal, 0x hex, 0g GUID, 0s sooid, l-suffixed
 * 64-bit, doubles and ±inf. Tokens that end only by reading one character too far hand that
 * character back through the reuse flag. End of input and read errors both appear as '\0', which
 * ends the sequence.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Globalization;

namespace PELRAVIA
{
   // Simple lexer that separates source text into tokens that are then used by
   // the parser.
   internal class _Lexer
   {
      System.IO.StreamReader _tr;
      int _line = 1;
      /// <summary>
      /// Starts at -1 so the first character read gets offset 0.
      /// </summary>
      int _off = -1;
      public _Lexer(Stream s)
      {
         _tr = new StreamReader(s);
      }


      /// <summary>
      /// Maps both end of input (-1) and an IOException to '\0', and counts offset and line only
      /// for characters actually returned; a NUL character in the text looks the same as end of
      /// input.
      /// </summary>
      char _Read()
      {
         int c;
         try
         {
            c = _tr.Read();
         }
         catch (IOException)
         {
            return '\x00';
         }

         if (c == -1)
            return '\x00';
         UInt16 c16 = (UInt16)c;

         _off++;

         // Advance line information aswell.
         if (c16 == '\n')
            _line++;

         return (char)c16;
      }

      bool IsHexDigit(char c)
      {
         switch (c)
         {
            case 'a':
            case 'A':
            case 'b':
            case 'B':
            case 'c':
            case 'C':
            case 'd':
            case 'D':
            case 'e':
            case 'E':
            case 'f':
            case 'F':
               return true;
         }
         return Char.IsDigit(c);
      }

      /// <summary>
      /// Braces are accepted so a GUID may be written as 0g{...}; they are later left out of the
      /// text handed to the Guid constructor.
      /// </summary>
      public bool IsGuidChar(char c)
      {
         return IsHexDigit(c) || c == '{' || c == '}' || c == '-';
      }

      public IEnumerator<_Token> Tokens
      {
         get
         {
            char c = '\x00';
            // Set when the character that ended the last token has to be looked at again.
            bool reuse = false;

            while (true)
            {
               if (!reuse)
                  c = _Read();
               reuse = false;
               if (c == '\x00')
                  yield break;

               if (Char.IsWhiteSpace(c)) continue;
               if (c == '{') { yield return new _Token() { Type = _TokenType.LCurly, StartOff = _off, StartLine = _line }; continue; }
               if (c == '}') { yield return new _Token() { Type = _TokenType.RCurly, StartOff = _off, StartLine = _line }; continue; }
               
               // Identifiers start with a letter, '_' or ':' and may then also contain digits and
               // '.'. A character that no branch matches, such as '#', yields nothing and is
               // skipped.
               if ((Char.IsLetter(c)) || (c == '_') || (c == ':'))
               {
                  StringBuilder str = new StringBuilder();

                  int num_chars = 1;
                  _Token it = new _Token();
                  it.Type = _TokenType.Identifier;
                  it.StartLine = _line;

                  str.Append(c);
                  c = _Read();
                  // Input ending right after an identifier stops the iterator before that
                  // identifier is yielded, so an identifier must be followed by at least one more
                  // character.
                  if (c == '\x00')
                     yield break;
                  while ((Char.IsLetter(c)) ||
                     (Char.IsDigit(c)) ||
                     (c == '_') ||
                     (c == '.') ||
                     (c == ':'))
                  {
                     num_chars++;
                     str.Append(c);
                     c = _Read();
                     if (c == '\x00')
                        yield break;
                  }

                  // The offset is taken after the terminating character was read, so it points
                  // past the identifier, while StartLine was taken at its first letter.
                  it.StartOff = _off;
                  it.IdentifierValue = str.ToString();
                  // The character that ended the identifier, such as the '{' in 'name{', is
                  // processed again as the next token.
                  reuse = true;
                  yield return it;
                  continue;
               }
               else if (c == '<')
               {
                  _Token it = new _Token();
                  it.Type = _TokenType.Base64Blob;
                  it.StartOff = _off;
                  it.StartLine = _line;

                  StringBuilder str = new StringBuilder();
                  c = _Read();
                  if (c == '\x00') yield break;
                  // Whitespace inside the blob is dropped, so base64 text may span lines; the
                  // closing '>' is consumed, not reused.
                  while (c != '>')
                  {
                     if (char.IsWhiteSpace(c))
                     {
                        c = _Read();
                        if (c == '\x00') yield break;
                        continue;
                     }
                     str.Append(c);
                     c = _Read();
                     if (c == '\x00') yield break;
                  }

                  // Invalid base64 makes Convert.FromBase64String throw FormatException, which is
                  // not turned into a ParseException here.
                  it.Base64Value = Convert.FromBase64String(str.ToString());
                  yield return it;
                  continue;
               }
					else if (c == '\'' || c == '"' || c == '|' || c == '`')
               {
                  StringBuilder str = new StringBuilder();
                  char quote_or_zero = c;
                  _Token it = new _Token();
                  it.Type = _TokenType.String;
                  it.StartOff = _off;
                  it.StartLine = _line;
                  c = _Read();
               if (c == '\x00')
                  yield break;
                  // Only the opening quote character closes the string, so the other quote
                  // characters need no escape inside it.
                  while (c != quote_or_zero)
                  {
                     if (c == '\\')
                     {
                        char next = _Read();
                        if (next == '\0')
                           yield break;

                        // Besides n, r and t, a backslash makes the next character literal, so \\
                        // gives one backslash and \' a quote.
                        switch (next)
                        {
                           case 'n': str.Append((char)10); break;
                           case 'r': str.Append((char)13); break;
                           case 't': str.Append((char)9); break;
                           default:
                              str.Append(next);
                              break;
                        }
                     }
                     else
                     {
                        str.Append(c);
                     }
                     c = _Read();
               if (c == '\x00')
                  yield break;
                  }
                  it.StringValue = str.ToString();
                  yield return it;
                  continue;
               }
               else if (c == '-' || c == '+' || Char.IsDigit(c))
               {
                  _Token it = new _Token() { StartOff = _off, StartLine = _line };
                  StringBuilder str = new StringBuilder();
                  str.Append(c);
                  bool is_guid = false;
                  bool is_hex = false;
                  bool is_sooid = false;
                  bool zero = false;
                  // After a leading 0, the next character chooses the form: x for hex, g for GUID,
                  // s for sooid, whitespace for a plain zero. Any other character, as in '0.5' or
                  // '0}', leaves str as '0' and falls through to the decimal loop with that
                  // character in c.
                  if (c == '0')
                  {
                     c = _Read();
                     if (c == '\x00') yield break;
                     if (c == 'x')
                     {
                        is_hex = true;
                     }
                     else if (c == 'g')
                     {
                        is_guid = true;
                     }
                     else if (char.IsWhiteSpace(c))
                     {
                        zero = true;
                     }
                     else if (c == 's')
                     {
                        is_sooid = true;
                     }

                     if (is_hex || is_guid || is_sooid || zero)
                     {
                        str.Append(c);
                        c = _Read();
                        if (c == '\x00') yield break;
                     }
                  }
                  else
                  {
                     // For any other first character, c now holds the second character and str
                     // holds only the first.
                     c = _Read();
                     if (c == '\x00') yield break;
                  }

                  if (is_guid)
                  {
                     StringBuilder guid_str = new StringBuilder();

                     // Allow string repr to contain { }
                     while (IsGuidChar(c))
                     {
                        // Only hex digits and dashes reach guid_str, so braced and unbraced forms
                        // give the same Guid.
                        str.Append(c);
                        if (IsHexDigit(c) || c == '-')
                           guid_str.Append(c);
                        c = _Read();
                        if (c == '\x00') yield break;
                     }

                     string converted = guid_str.ToString();
                     it.Type = _TokenType.Guid;
                     // A malformed GUID makes the Guid constructor throw FormatException, which is
                     // not wrapped.
                     it.GuidValue = new Guid(converted);
                     reuse = true;
                     yield return it;
                     continue;
                  }

                  if (is_hex)
                  {
                     while (IsHexDigit(c))
                     {
                        str.Append(c);
                        c = _Read();
                        if (c == '\x00') yield break;
                     }

                     string converted = str.ToString();
                     it.Type = _TokenType.Int;
                     // Substring(2) drops the '0x'. HexNumber reads up to eight digits as a bit
                     // pattern, so 0xFFFFFFFF becomes -1; '0x' with no digits throws
                     // FormatException unwrapped.
                     it.IntValue = int.Parse(converted.Substring(2), System.Globalization.NumberStyles.HexNumber);
                     reuse = true;
                     yield return it;
                     continue;
                  }
                  
                  if(zero)
                  {
                     it.Type = _TokenType.Int;
                     // The whitespace after the 0 is already consumed, and c holds the character
                     // after it, which is reused.
                     it.IntValue = 0;
                     reuse = true;
                     yield return it;
                     continue;
                  }
                  
						// NEW_TYPE_HERE: Do you want to add a new type?
						
						// Look ahead for types that have prefxes like: 0s'foo'
						if(is_sooid)
						{
							// A sooid must be quoted right after '0s', with the same escapes as
							// the string branch; the token is restarted, so its position is that
							// of the quote.
							if (c == '\'' || c == '"' || c == '|' || c == '`')
							{
								str = new StringBuilder();
								char quote_or_zero = c;
								it = new _Token();
								it.Type = _TokenType.Sooid;
								it.StartOff = _off;
								it.StartLine = _line;
								c = _Read();
								if (c == '\x00')
									yield break;
								while (c != quote_or_zero)
								{
									if (c == '\\')
									{
										char next = _Read();
										if (next == '\0')
											yield break;

										switch (next)
										{
											case 'n': str.Append((char)10); break;
											case 'r': str.Append((char)13); break;
											case 't': str.Append((char)9); break;
											default:
												str.Append(next);
												break;
										}
									}
									else
									{
										str.Append(c);
									}
									c = _Read();
									if (c == '\x00')
										yield break;
								}
								it.SooidValue = Sooid.Parse(str.ToString());
								yield return it;
								continue;
							}
							throw new ParseException("Bad quote start: " + c, it.StartLine, it.StartOff);
						}

                  // Every other prefix form has returned or thrown by now, so str holds only the
                  // number's first character.
                  string istr = str.ToString();
                  bool is_real = istr.Contains(".");
                  bool eined = istr.Contains("e") || istr.Contains("E");
                  bool is_long = istr.Contains("l");
                  bool is_special_real = istr.Contains("n");

                  while (Char.IsDigit(c) ||
                     c == '.' ||
                     c == 'e' || c == 'E' ||
                     c == 'l' || c == '-' ||
                     c == '+' || c == 'n' ||
                     c == 'i' || c == 'f')
                  {
                     str.Append(c);

                     // Once an 'l' has been seen, any further number character is an error, so
                     // '5l' is accepted but '5l0' throws.
                     if (is_long)
                        throw new ParseException("Bad number: " + str.ToString(), it.StartLine, it.StartOff);

                     if (c == 'l')
                     {
                        if (is_long)
                           throw new ParseException("Bad number: " + str.ToString(),
                              it.StartLine, it.StartOff);
                        is_long = true;
                     }
                     else if (c == '.')
                     {
                        if (is_real)
                           throw new ParseException("Bad number: " + str.ToString(),
                              it.StartLine, it.StartOff);
                        is_real = true;
                     }
                     else if (c == 'i' || c == 'n' || c == 'f' || c == 'a')
                     {
                        is_special_real = true;
                     }
                     else if (c == 'e' || c == 'E')
                     {
                        if (eined)
                           throw new ParseException("Bad number: " + str.ToString(),
                              it.StartLine, it.StartOff);
                        eined = true;
                     }

                     c = _Read();
                     if (c == '\x00')
                        yield break;
                  }

                  // Only the exact texts '+inf' and '-inf' are accepted; anything else containing
                  // i, n or f, such as '1f', is rejected.
                  if (is_special_real)
                  {
                     switch (str.ToString())
                     {
                        case "+inf":
                           it.Type = _TokenType.Double;
                           it.DoubleValue = System.Double.PositiveInfinity;
                           break;
                        case "-inf":
                           it.Type = _TokenType.Double;
                           it.DoubleValue = System.Double.NegativeInfinity;
                           break;
                        default:
                           throw new ParseException("Bad special real: " + str.ToString(),
                              it.StartLine, it.StartOff);
                     }
                  }
                  else
                  {
                     // An exponent makes the value a double, so '1e5' parses as 100000.
                     if (eined) is_real = true;

                     // A suffix on a real, as in '1.5l', is rejected.
                     if (is_long & is_real)
                        throw new ParseException("Bad number: " + str.ToString(), it.StartLine, it.StartOff);
                     // Only FormatException is converted; a value too large for its type, such as
                     // '3000000000' for Int32, raises OverflowException unchanged.
                     try
                     {
                        if (is_real)
                        {
                           it.Type = _TokenType.Double;
                           // Invariant formatting fixes '.' as the decimal point, whatever the
                           // current culture.
                           it.DoubleValue = Double.Parse(str.ToString(), NumberFormatInfo.InvariantInfo);
                        }
                        else if (is_long)
                        {
                           it.Type = _TokenType.Int64;
                           // The trailing 'l' is cut off before parsing, so '5l' becomes 5.
                           it.Int64Value = Int64.Parse(str.ToString(0, str.Length - 1), NumberFormatInfo.InvariantInfo);
                        }
                        else
                        {
                           it.Type = _TokenType.Int;
                           it.IntValue = Int32.Parse(str.ToString(), NumberFormatInfo.InvariantInfo);
                        }
                     }
                     catch (FormatException)
                     {
                        throw new ParseException("Bad number: " + str.ToString(), it.StartLine, it.StartOff);
                     }
                  }
                  // The character that ended the number is handed to the next pass; a number that
                  // is last in the input is never yielded, because the loop above stops the
                  // iterator first.
                  reuse = true;
                  yield return it;
               }
            }
         }
      }
   };
}
