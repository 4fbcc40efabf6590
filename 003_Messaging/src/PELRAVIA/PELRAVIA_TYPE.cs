namespace PELRAVIA
{
	/// <summary>The type byte of each element as the binary writer writes it: the same values the reader reads back as DataType.</summary>
	public enum PELRAVIA_TYPE : byte
	{
		/// <summary>
		/// Root and ScalarFlag have no entry: Root is only the reader's start state, and ScalarFlag
		/// is a bit, not a type.
		/// </summary>
		ELEMENT_LIST = DataType.ElementList,
		DOCUMENT = DataType.Document,
		END_OF_ELEMENT_LIST = DataType.EndOfElementList,
		STRING = DataType.String,
		INT = DataType.Int32,
		INT64 = DataType.Int64,
		GUID = DataType.Guid,
		DOUBLE = DataType.Double,
		BOOLEAN_TRUE = DataType.BooleanTrue,
		BOOLEAN_FALSE = DataType.BooleanFalse,
		BYTE_STREAM = DataType.ByteStream,
		SOOID = DataType.Sooid,
	}
}
