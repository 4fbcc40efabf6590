/*
 * Kinds of field a schema can hold; Unknown is zero, so it is the default value.
 */
using System;

namespace Messaging
{
	public enum SchemaFieldType
	{
		Unknown,
		Boolean,
		Integer,
		Real,
		ByteStream,
		String,
		Object,
		Enum,
		Integer64,
		Guid,
		Message,
		Sooid
	}
}
