/*
 * Byte tags for reader and writer elements: the four values below 0x80 are structural markers, and
 * every scalar tag has the 0x80 ScalarFlag bit set, which TextReader.Skip tests.
 */
namespace PELRAVIA
{
	public enum DataType : byte
	{
		Root = 0,
		ElementList = 1,
		Document = 2,
		EndOfElementList = 3,

		// types; every scalar type has ScalarFlag set
		ScalarFlag = 0x80,

		String = 0x81,
		Int32 = 0x82,
		Int64 = 0x83,
		Guid = 0x84,
		Double = 0x85,
		ByteStream = 0x88,
		Sooid = 0x89,
		BooleanTrue = 0x86,
		BooleanFalse = 0x87,
		Xml = 0x8a,
		Xml2 = 0x8b,
		Xml3 = 0x8c,
		Xml4 = 0x8d,
		XmlType = 0x8e,
		Boolean = 0x8f
	}
}
