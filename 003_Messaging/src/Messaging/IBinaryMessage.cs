/*
 * Extends IMessage with schema and type ids, serialization to a stream, and deserialization from a
 * byte array starting at a position passed by ref.
 */
using System;
using System.IO;

namespace Messaging
{
	public interface IBinaryMessage : IMessage
	{
		int SchemaId { get; }
		int TypeId { get; }
		void Serialize(Stream s);
		void Deserialize(Byte[] r, ref int pos);
	}
}
