namespace PELRAVIA
{
	using System;

	/// <summary>
	/// Interface to an PELRAVIA writer.
	/// </summary>
	public interface IWriter
	{
		void WriteBeginElementList(string name);
		/// <summary>
		/// This is like WriteBeginElementList but also records a document version, and
		/// WriteEndElementList closes it.
		/// </summary>
		void WriteBeginDocument(string name, uint version);
		void WriteEndElementList();

		void WriteInt32(string name, int v);
		void WriteInt64(string name, Int64 v);
		void WriteGuid(string name, Guid v);
		void WriteSooid(string name, Sooid v);
		void WriteDouble(string name, double v);
		void WriteBoolean(string name, bool v);
		void WriteString(string name, string v);
		/// <summary>
		/// offset and length select a slice of v; the overload without them takes all of v.
		/// </summary>
		void WriteByteStream(string name, byte[] v, int offset, int length);
		void WriteByteStream(string name, byte[] v);

		/// <summary>
		/// Convenience function for writing PELRAVIA documents in an ElementList literal form.
		/// This makes it so you can write
		/// 
		/// w.WriteElement(DataType.Int32, "intvalue", 100,
		///	          DataType.String, "the string", "hello");
		/// </summary>
		void WriteElement(params object[] l);
		void Flush();
		void Close();
	}
}
