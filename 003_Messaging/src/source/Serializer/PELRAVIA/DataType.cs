namespace PELRAVIA
{
	public enum DataType : byte
	{
		Root = 0,
		ElementList = 1,
		Document = 2,
		EndOfElementList = 3,

		// types

		String = 0x81,
		Int32 = 0x82,
		Int64 = 0x83,
		Guid = 0x84,
		Double = 0x85,
		ByteStream = 0x88,
		Sooid = 0x89,
		Boolean = 0x8f
	}
}
