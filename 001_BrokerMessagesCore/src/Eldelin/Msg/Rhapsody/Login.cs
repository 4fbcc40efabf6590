using System;
using Messaging;

namespace Eldelin.Msg.Rhapsody
{
	/// <summary>
	/// Username and Password are required. Disabled is optional and held as bool?, so "not given"
	/// stays distinct from false.
	/// </summary>
	public class Login : IMessage, ICloneable
	{
		// Construct an empty object
		public Login()
		{
		}

		// Return a static empty object
		public static Login Empty { get { return Singleton.Instance; } }

		internal class Singleton { private Singleton() {} public static Login Instance = new Login(); }

		// The full name of the message
		public string MessageTypeName { get { return GetType().FullName; } }

		// Simple nullable string: Username
		private string _Username = null;
		public string Username
		{
			get { return _Username; }
			set { _Username = value; }
		}

		// Simple nullable string: Password
		private string _Password = null;
		public string Password
		{
			get { return _Password; }
			set { _Password = value; }
		}

		// Simple nullable non-required boolean: Disabled
		private bool? _Disabled;
		public bool? Disabled
		{
			get { return _Disabled; }
			set { _Disabled = value; }
		}

		// Serialize the message to a readable string
		public override string ToString() { return StringMessageWriter.MessageToStringForLog(this); }

		// Access a field by name. Used by DynamicMessage
		public void SetField(string name, object value)
		{
			switch(name)
			{
				case "Username" :  // string
				{
					// OK to use the local name "Item" as a variable name in the code because it can't collide with
					// any of the user fields, which all have capitalized names.
					string Item = (string) value;
					Username = Item;
				}
				return;
				case "Password" :  // string
				{
					// OK to use the local name "Item" as a variable name in the code because it can't collide with
					// any of the user fields, which all have capitalized names.
					string Item = (string) value;
					Password = Item;
				}
				return;
				// The cast unboxes to bool, so a null value throws NullReferenceException rather
				// than setting Disabled back to null.
				case "Disabled" :  // bool
				{
					// OK to use the local name "Item" as a variable name in the code because it can't collide with
					// any of the user fields, which all have capitalized names.
					bool Item = (bool) value;
					Disabled = Item;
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
			// Strings are immutable, so copying the references is enough. Only the dynamic part
			// needs its own clone.
			Login c = new Login();
			c.Username = this.Username;
			c.Password = this.Password;
			c.Disabled = this.Disabled;
			if (_dynamicmessage != null) { c._dynamicmessage = (DynamicMessage) _dynamicmessage.Clone(); }
			return c;
		}
		public void Serialize(IMessageWriter writer)
		{
			// Username and Password are written even when null. Disabled is left out entirely
			// unless it has a value.
			writer.WriteField("Username", _Username);
			writer.WriteField("Password", _Password);
			if (_Disabled.HasValue) { writer.WriteField("Disabled", _Disabled.Value); }
			if (_dynamicmessage != null) { _dynamicmessage.Serialize(writer); }
		}
		public IMessage MakeObjectField(string name)
		{
			// Login has no object-typed fields, so every name is handed to the dynamic part.
			if (_dynamicmessage == null) _dynamicmessage = new DynamicMessage ();
			return _dynamicmessage.MakeObjectField (name);
		}
		public void Validate(string prefix)
		{
			// Only the two strings are required. Disabled is never checked.
			if (_Username == null) 
			{
				throw new FormatException (string.Format("Non-nullable field {0}/Username is missing", prefix));
			}
			if (_Password == null) 
			{
				throw new FormatException (string.Format("Non-nullable field {0}/Password is missing", prefix));
			}
		}
		public void Clear()
		{
			// Simple nullable string: Username
			Username = null;
			// Simple nullable string: Password
			Password = null;
			// Simple nullable non-required boolean: Disabled
			Disabled = null;
			_dynamicmessage = null;
		}
	}
}
