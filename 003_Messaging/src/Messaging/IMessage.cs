/*
 * Contract for a cloneable message: a type name, serialization through an IMessageWriter, setting
 * fields by name, creating nested object fields, validation and clearing.
 */
using System;

namespace Messaging
{
public interface IMessage : ICloneable
{
	string MessageTypeName
	{
		get;
	}

	void Serialize(IMessageWriter writer);
	void SetField(string name, object value);
	IMessage MakeObjectField(string name);

	void Validate(string prefix = "");

	void Clear();
}
}
