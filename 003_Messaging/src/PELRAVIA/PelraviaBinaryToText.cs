/*
 * Dumps a binary document as indented text by pulling elements from BinaryReader in order. Each
 * element prints its name and value; documents and lists open a brace and indent one level, and
 * each end marker outdents and prints the closing brace.
 */
using System;
using System.IO;
using System.Text;
namespace PELRAVIA
{
    public class PelraviaBinaryToText
    {
        /// <summary>
        /// Three spaces per level: n = 2 gives six spaces, built by repeated concatenation.
        /// </summary>
        private static string spaces(int n)
        {
            string s = "";
            while (n-- != 0)
            {
                s += "   ";
            }
            return s;
        }
        private static void Out(Stream sout, string s)
        {
            // non optimal, whatever
            byte[] bytes = Encoding.UTF8.GetBytes(s);
            sout.Write(bytes, 0, bytes.Length);
        }
        /// <summary>
        /// Reads the specified pelravia and writes the contents
        /// to the output stream in readable (though verbose) form
        /// </summary>
        public static void Convert(Stream sin, Stream sout)
        {
            BinaryReader rd = new BinaryReader(sin);
            int tabulation = 0;
            // The first Read only consumes the version and leaves the level as Document, so the
            // output starts with V1 { for the top-level document.
            while (rd.Read())
            {
                if (rd.DataType == DataType.EndOfElementList)
                {
                    // Outdent before printing so the brace lines up with the line that opened it.
                    tabulation--;
                    Out(sout, String.Format("{0}}}\n", spaces(tabulation)));
                    continue;
                }
                string space;
                if (rd.Name.Length != 0)
                    space = " ";
                else
                    space = "";

                // The name and a trailing space are printed only when there is a name; anonymous
                // elements start with their value.
                Out(sout, String.Format("{0}{1}{2}", spaces(tabulation), rd.Name, space));
                switch (rd.DataType)
                {
                    case DataType.BooleanTrue:
                        break;

                    case DataType.BooleanFalse:
                        break;

                    case DataType.Xml:
                        break;

                    case DataType.Xml2:
                        break;

                    case DataType.Xml3:
                        break;

                    case DataType.Xml4:
                        break;

                    case DataType.XmlType:
                        break;

                    case DataType.Document:
                        Out(sout, String.Format("V{0} {{\n", rd.DocumentVersion));
                        tabulation++;
                        break;

                    case DataType.ElementList:
                        Out(sout, "{\n");
                        tabulation++;
                        break;

                    case DataType.ByteStream:
                        // Byte streams print as one Base64 line.
                        Out(sout, System.Convert.ToBase64String(rd.Bytes) + "\n");
                        break;

                    case DataType.String:
                        // Newlines, carriage returns and tabs are escaped so each string stays on
                        // one line; quotes and backslashes are left as they are.
                        string str = rd.String.Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t");
                        Out(sout, String.Format("\"{0}\"\n", str));
                        break;

                    // The reader reports both boolean codes as Boolean, so booleans print here as
                    // t or f.
                    case DataType.Boolean:
                        Out(sout, String.Format("{0}\n", (rd.Boolean) ? 't' : 'f'));
                        break;

                    case DataType.Int32:
                        // Hex with no padding: 255 prints as 0xFF and -1 as 0xFFFFFFFF.
                        Out(sout, String.Format("0x{0:X}\n", rd.Int32));
                        break;

                    case DataType.Double:
                        // At least one digit after the point and up to 25: 3 prints as 3.0 and 2.5
                        // as 2.5.
                        Out(sout, String.Format("{0}\n", rd.Double.ToString("#########################0.0#########################")));
                        break;

                    case DataType.Int64:
                        Out(sout, String.Format("0x{0:X}\n", rd.Int64));
                        break;

                    case DataType.Sooid:
                        Out(sout, String.Format("0s{{{0}}}\n", rd.Sooid.ToString()));
                        break;

                    case DataType.Guid:
                        Out(sout, String.Format("0g{{{0}}}\n", rd.Guid.ToString()));
                        break;

                    default:
                        break;
                }
            }
        }
    }
}
