/*
 * Holds one lexical token as produced by _Lexer: its type, the line and offset where it was found,
 * and one value field filled according to that type. ParseException carries a line and character
 * and puts them into its message. BooleanValue and VersionValue read typed meanings out of an
 * identifier's text.
 */
using System;
using System.Globalization;

namespace PELRAVIA
{
   // Simple structure to retain a lexical token within the source file.
   internal struct _Token
   {
      public _TokenType Type;

      public int StartOff;
      public int StartLine;

      public string IdentifierValue;
      public int IntValue;
      public Int64 Int64Value;

      public byte[] Base64Value;
      public double DoubleValue;
      public Guid GuidValue;
		public Sooid SooidValue;
      public string StringValue;

      public override string ToString()
      {
         switch (Type)
         {
            case _TokenType.LCurly: return "{";
            case _TokenType.RCurly: return "}";
            case _TokenType.Identifier: return "ID(" + IdentifierValue + ")";
            case _TokenType.String: return "STRING(" + StringValue + ")";
            case _TokenType.Int: return "INT(" + IntValue.ToString() + ")";
            case _TokenType.Int64: return "INT64(" + Int64Value.ToString() + ")";
            case _TokenType.Double: return "DOUBLE(" + DoubleValue.ToString() + ")";
            case _TokenType.Base64Blob: return "BLOB";
            case _TokenType.Guid: return "GUID(" + GuidValue.ToString() + ")";
            case _TokenType.Sooid: return "SOOID(" + SooidValue.ToString() + ")";
         }
         return "INVALID";
      }

      /// <summary>
      /// Only the identifiers t and f are booleans; any other text, or a token with no identifier,
      /// throws InvalidOperationException.
      /// </summary>
      public bool BooleanValue
      {
         get
         {
            if (IdentifierValue != null &&
               IdentifierValue == "t") return true;
            if (IdentifierValue != null &&
               IdentifierValue == "f") return false;
            throw new InvalidOperationException();
         }
      }

      /// <summary>
      /// The V prefix is required and the rest must parse as a uint in invariant format, so V7
      /// gives 7, while v7 or V4294967296 throw FormatException.
      /// </summary>
      public uint VersionValue
      {
         // Parse: V123 -> 123
         get
         {
            if (IdentifierValue != null)
            {
               if(IdentifierValue[0] != 'V')
						throw new System.FormatException();
               uint val;
               if(uint.TryParse(IdentifierValue.Substring(1), NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out val))
						return val;
               throw new System.FormatException();
             }
            throw new InvalidOperationException();
         }
      }
   };

   public class ParseException : Exception
   {
      int _line;
      int _char;

      public int Line { get { return _line; } set { _line = value; } }
      public int Character { get { return _char; } set { _char = value; } }

      public ParseException(string s)
         : this(s, 0, 0)
      {
      }

      public ParseException(string s, int line, int character)
         : base(s)
      {
         _line = line;
         _char = character;
      }

      /// <summary>
      /// Returning ToString makes the message include the location text as well.
      /// </summary>
      public override string Message
      {
         get
         {
            return ToString();
         }
      }

      public override string ToString()
      {
         if (_line > 0)
            return string.Format("{0} at line {1} character {2}", base.Message, _line, _char);
         return base.Message + " at unspecified location";
      }
   }
}
