/*
 * Sink passed to IMessage.Serialize: one WriteField overload for each scalar kind, each keyed by
 * field name, plus methods for nested objects and messages, array start and end markers, and
 * Close.
 */
using System;

namespace Messaging
{
public interface IMessageWriter
{
	void WriteField(string name, int value);
	void WriteField(string name, string value);
	void WriteField(string name, double value);
	void WriteField(string name, byte[] value);
	void WriteField(string name, bool value);
	void WriteField(string name, Guid value);
	void WriteField(string name, Sooid value);
	void WriteField(string name, Int64 value);

	void WriteObject(string name, IMessage value);
	void BeginArray(string name);
	void EndArray(string name);
	void WriteMessage(string name, IMessage value);

	void Close();
}
}
