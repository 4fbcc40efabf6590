/*
 * Copies elements from an IReader to an IWriter by reading them one at a time and calling the
 * writer method that matches each DataType, passing along the element's name and value.
 */
using System;

namespace PELRAVIA
{
   public static class Utils
   {
      // Read the stream at 'r' and send it to 'w'.
      public static void Transcode(IReader r, IWriter w)
      {
         bool first = true;
         while (r.Read())
         {
            // A DataType with no case here is read and not written.
            switch (r.DataType)
            {
               case DataType.Boolean:
                  w.WriteBoolean(r.Name, r.Boolean);
                  break;
               case DataType.ByteStream:
                  w.WriteByteStream(r.Name, r.Bytes);
                  break;
               // Only the very first element, if it is a Document, is dropped; Documents met later
               // are begun on the writer.
               case DataType.Document:
                  if(!first)
                        w.WriteBeginDocument(r.Name, r.DocumentVersion);
                  break;
               case DataType.Sooid:
                  w.WriteSooid(r.Name, r.Sooid);
                  break;
               case DataType.Double:
                  w.WriteDouble(r.Name, r.Double);
                  break;
               case DataType.ElementList:
                  w.WriteBeginElementList(r.Name);
                  break;
               case DataType.EndOfElementList:
                  w.WriteEndElementList();
                  break;
               case DataType.Guid:
                  w.WriteGuid(r.Name, r.Guid);
                  break;
               case DataType.Int32:
                  w.WriteInt32(r.Name, r.Int32);
                  break;
               case DataType.Int64:
                  w.WriteInt64(r.Name, r.Int64);
                  break;
               case DataType.String:
                  w.WriteString(r.Name, r.String);
                  break;
            }

				first = false;
				
         }
      }
   }
}
