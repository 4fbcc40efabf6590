using System;
using Messaging;

namespace Eldelin.Msg.Rhapsody
{
	/// <summary>
	/// A message that holds only an ordered list of channels, plus any unknown fields.
	/// </summary>
	public class ChannelList : IMessage, ICloneable
	{
		// Construct an empty object
		public ChannelList()
		{
		}

		// Return a static empty object
		public static ChannelList Empty { get { return Singleton.Instance; } }

		internal class Singleton { private Singleton() {} public static ChannelList Instance = new ChannelList(); }

		// The full name of the message
		public string MessageTypeName { get { return GetType().FullName; } }

		// Array field: Channels
		private System.Collections.Generic.List<Channel> _Channels = new System.Collections.Generic.List<Channel>();
		public System.Collections.Generic.IList<Channel> Channels
		{
			get { return _Channels; }
			// The setter copies the sequence into a new list; a null value throws.
			set { _Channels = new System.Collections.Generic.List<Channel>(value); }
		}

		// Serialize the message to a readable string
		public override string ToString() { return StringMessageWriter.MessageToStringForLog(this); }

		// Access a field by name. Used by DynamicMessage
		public void SetField(string name, object value)
		{
			switch(name)
			{
				case "Channels" :  // Channel[]
				{
					// OK to use the local name "Item" as a variable name in the code because it can't collide with
					// any of the user fields, which all have capitalized names.
					Channel Item = (Channel) value;
					// Each call appends one channel, so repeated values build up the array in the
					// order they arrive.
					_Channels.Add(Item);
				}
				return;
			}

			// An unexpected name. This should not happen but sometimes can (such as when somehow the input values
			// get out of sync with the message class definitions), so handle it gracefully just in case.
			if (_dynamicmessage == null) _dynamicmessage = new DynamicMessage();
			_dynamicmessage.SetField(name, value);
		}
		private DynamicMessage _dynamicmessage = null;

		// These methods are needed to meet the IMessage interface contract. User code should never need to use them.
		public object Clone() 
		{
			ChannelList c = new ChannelList();
			// Each channel is cloned, so the copy owns its own elements.
			foreach (Channel i in _Channels)
			{
				c.Channels.Add((Channel) i.Clone());
			}
			if (_dynamicmessage != null) { c._dynamicmessage = (DynamicMessage) _dynamicmessage.Clone(); }
			return c;
		}
		public void Serialize(IMessageWriter writer)
		{
			// Array of objects: Channels
			writer.BeginArray ("Channels");
			foreach (Channel i in _Channels)
			{
				writer.WriteObject ("Channels", i);
			}
			writer.EndArray ("Channels");
			if (_dynamicmessage != null) { _dynamicmessage.Serialize(writer); }
		}
		public IMessage MakeObjectField(string name)
		{
			// The new Channel is appended before it is returned, so it keeps its position in the
			// array.
			if (name == "Channels")  // Channel[]
			{
				Channel m = new Channel();
				_Channels.Add (m);
				return m;
			}
			if (_dynamicmessage == null) _dynamicmessage = new DynamicMessage ();
			return _dynamicmessage.MakeObjectField (name);
		}
		public void Validate(string prefix)
		{
			int index;
			index = 0;
			// An empty list passes. A fault in the first element is reported as "root[0]/Channels"
			// for prefix "root".
			foreach (Channel i in _Channels)
			{
				i.Validate(prefix + "[" + index + "]" + "/" + "Channels");
				++index;
			}
		}
		public void Clear()
		{
			// Array field: Channels
			_Channels.Clear();
			_dynamicmessage = null;
		}
	}
}
