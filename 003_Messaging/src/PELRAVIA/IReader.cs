namespace PELRAVIA
{
	using System;

	/// <summary>
	/// Interface to an PELRAVIA reader.
	/// </summary>
	public interface IReader
	{
		/// <summary>
		/// Attempts to 'read' the next element in the stream. Returns false when ElementLists end.
		/// </summary>
		bool Read();

		/// <summary>
		/// Skips to the next thing at the current depth. Useful when reading PELRAVIA streams
		/// with newer versions than the codepath is aware of. Returns false at the end of the current
		/// ElementList
		/// </summary>
		/// <returns>True if there are more things in the ElementList, false at the end of the ElementList</returns>
		bool Skip();

		/// <summary>
		/// Set a marker after the end of the current ElementList. When ReadUntilMarker() reaches a
		/// marker it stops reading the current element and returns false. No further elements read
		/// will succeed.
		/// </summary>
		void Mark();

		/// <summary>
		/// Attempts to read until a marker has been reached. Returns false once a marker has been hit.
		/// 
		/// This is useful when encountering version changes - the LCurly that starts the ElementList is
		/// like any value, and after a Skip(), you might not know exactly what version of the ElementList
		/// you have in hand. 
		/// </summary>
		/// <see cref="Mark"/>
		bool ReadUntilMarker();

		/// <summary>
		/// Value of an unnamed 4-byte integer
		/// </summary>
		int Int32 { get; }
		/// <summary>
		/// Value of an unnamed 8-byte integer
		/// </summary>
		Int64 Int64 { get; }
		/// <summary>
		/// Value of an unnamed string
		/// </summary>
		string String { get; }
		/// <summary>
		/// Value of an unnamed Guid
		/// </summary>
		Guid Guid { get; }
		/// <summary>
		/// Value of an unnamed Sooid
		/// </summary>
		Sooid Sooid { get; }
		/// <summary>
		/// Value of an unnamed byte stream
		/// </summary>
		byte[] Bytes { get; }
		/// <summary>
		/// Value of an unnamed boolean value
		/// </summary>
		bool Boolean { get; }
		/// <summary>
		/// Value of an unnamed double
		/// </summary>
		double Double { get; }

		/// <summary>
		/// Value of the name of this value or element list
		/// </summary>
		string Name { get; }
		/// <summary>
		/// Value of the document version of the document that starts with this element list
		/// </summary>
		uint DocumentVersion { get; }
		/// <summary>
		/// Value of the type of data or ElementList that has just been read
		/// </summary>
		DataType DataType { get; }
	}
}
