using System;
using Messaging;

namespace Eldelin.Msg.Rhapsody
{
	/// <summary>
	/// A list of logins plus an optional primary username. No field is required, so Validate only
	/// checks each login.
	/// </summary>
	public class StoredLogins : IMessage, ICloneable
	{
		// Construct an empty object
		public StoredLogins()
		{
		}

		// Return a static empty object
		public static StoredLogins Empty { get { return Singleton.Instance; } }

		/// <summary>
		/// Empty returns this single shared instance, so changes made through it are seen by every
		/// caller.
		/// </summary>
		internal class Singleton { private Singleton() {} public static StoredLogins Instance = new StoredLogins(); }

		// The full name of the message
		public string MessageTypeName { get { return GetType().FullName; } }

		// Array field: Logins
		private System.Collections.Generic.List<Login> _Logins = new System.Collections.Generic.List<Login>();
		/// <summary>
		/// The getter returns the live list. The setter copies its argument, so a null value throws
		/// ArgumentNullException.
		/// </summary>
		public System.Collections.Generic.IList<Login> Logins
		{
			get { return _Logins; }
			set { _Logins = new System.Collections.Generic.List<Login>(value); }
		}

		// Simple nullable string: PrimaryUsername
		private string _PrimaryUsername = null;
		public string PrimaryUsername
		{
			get { return _PrimaryUsername; }
			set { _PrimaryUsername = value; }
		}

		// Serialize the message to a readable string
		public override string ToString() { return StringMessageWriter.MessageToStringForLog(this); }

		// Access a field by name. Used by DynamicMessage
		public void SetField(string name, object value)
		{
			switch(name)
			{
				case "Logins" :  // Login[]
				{
					// OK to use the local name "Item" as a variable name in the code because it can't collide with
					// any of the user fields, which all have capitalized names.
					Login Item = (Login) value;
					// Appends rather than replaces: one call arrives per array element.
					_Logins.Add(Item);
				}
				return;
				case "PrimaryUsername" :  // string
				{
					// OK to use the local name "Item" as a variable name in the code because it can't collide with
					// any of the user fields, which all have capitalized names.
					string Item = (string) value;
					PrimaryUsername = Item;
				}
				return;
			}

			// An unexpected name. This should not happen but sometimes can (such as when somehow the input values
			// get out of sync with the message class definitions), so handle it gracefully just in case.
			if (_dynamicmessage == null) _dynamicmessage = new DynamicMessage();
			// The DynamicMessage keeps the unknown field so it is written back out by Serialize
			// and copied by Clone.
			_dynamicmessage.SetField(name, value);
		}
		private DynamicMessage _dynamicmessage = null;

		// These methods are needed to meet the IMessage interface contract. User code should never need to use them.
		public object Clone() 
		{
			StoredLogins c = new StoredLogins();
			foreach (Login i in _Logins)
			{
				// Each login is cloned so the copy shares no Login objects with this message.
				c.Logins.Add((Login) i.Clone());
			}
			c.PrimaryUsername = this.PrimaryUsername;
			if (_dynamicmessage != null) { c._dynamicmessage = (DynamicMessage) _dynamicmessage.Clone(); }
			return c;
		}
		public void Serialize(IMessageWriter writer)
		{
			// Array of objects: Logins
			writer.BeginArray ("Logins");
			foreach (Login i in _Logins)
			{
				writer.WriteObject ("Logins", i);
			}
			writer.EndArray ("Logins");
			// Simple nullable string: PrimaryUsername
			if (_PrimaryUsername != null) { writer.WriteField("PrimaryUsername", _PrimaryUsername); }
			// Unknown fields are written after all known ones.
			if (_dynamicmessage != null) { _dynamicmessage.Serialize(writer); }
		}
		public IMessage MakeObjectField(string name)
		{
			if (name == "Logins")  // Login[]
			{
				Login m = new Login();
				// The new login is already in the list when returned, so filling it in fills this
				// message.
				_Logins.Add (m);
				return m;
			}
			if (_dynamicmessage == null) _dynamicmessage = new DynamicMessage ();
			return _dynamicmessage.MakeObjectField (name);
		}
		public void Validate(string prefix)
		{
			int index;
			index = 0;
			foreach (Login i in _Logins)
			{
				// Path example: prefix "/s" and the second login give "/s[1]/Logins".
				i.Validate(prefix + "[" + index + "]" + "/" + "Logins");
				++index;
			}
		}
		public void Clear()
		{
			// Array field: Logins
			_Logins.Clear();
			// Simple nullable string: PrimaryUsername
			PrimaryUsername = null;
			_dynamicmessage = null;
		}
	}
}
