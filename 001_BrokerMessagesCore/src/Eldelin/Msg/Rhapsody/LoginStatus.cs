using System;
using Messaging;

namespace Eldelin.Msg.Rhapsody
{
	/// <summary>
	/// Five list fields and an optional PrimaryUsername. Each list starts empty and is replaced
	/// only by a copy through its setter.
	/// </summary>
	public class LoginStatus : IMessage, ICloneable
	{
		// Construct an empty object
		public LoginStatus()
		{
		}

		// Return a static empty object
		public static LoginStatus Empty { get { return Singleton.Instance; } }

		internal class Singleton { private Singleton() {} public static LoginStatus Instance = new LoginStatus(); }

		// The full name of the message
		public string MessageTypeName { get { return GetType().FullName; } }

		// Simple nullable string: PrimaryUsername
		private string _PrimaryUsername = null;
		public string PrimaryUsername
		{
			get { return _PrimaryUsername; }
			set { _PrimaryUsername = value; }
		}

		// Array field: LoggedIn
		private System.Collections.Generic.List<AccountProperties> _LoggedIn = new System.Collections.Generic.List<AccountProperties>();
		/// <summary>
		/// The getter returns the live list, so callers add and remove items directly on this
		/// message.
		/// </summary>
		public System.Collections.Generic.IList<AccountProperties> LoggedIn
		{
			get { return _LoggedIn; }
			// Copies the supplied items into a new list, so later changes to the source are not
			// seen. A null value throws ArgumentNullException.
			set { _LoggedIn = new System.Collections.Generic.List<AccountProperties>(value); }
		}

		// Array field: InProgress
		private System.Collections.Generic.List<Login> _InProgress = new System.Collections.Generic.List<Login>();
		public System.Collections.Generic.IList<Login> InProgress
		{
			get { return _InProgress; }
			set { _InProgress = new System.Collections.Generic.List<Login>(value); }
		}

		// Array field: NotLoggedIn
		private System.Collections.Generic.List<Login> _NotLoggedIn = new System.Collections.Generic.List<Login>();
		public System.Collections.Generic.IList<Login> NotLoggedIn
		{
			get { return _NotLoggedIn; }
			set { _NotLoggedIn = new System.Collections.Generic.List<Login>(value); }
		}

		// Array field: Disabled
		private System.Collections.Generic.List<Login> _Disabled = new System.Collections.Generic.List<Login>();
		public System.Collections.Generic.IList<Login> Disabled
		{
			get { return _Disabled; }
			set { _Disabled = new System.Collections.Generic.List<Login>(value); }
		}

		// Array field: Suspended
		private System.Collections.Generic.List<AccountProperties> _Suspended = new System.Collections.Generic.List<AccountProperties>();
		public System.Collections.Generic.IList<AccountProperties> Suspended
		{
			get { return _Suspended; }
			set { _Suspended = new System.Collections.Generic.List<AccountProperties>(value); }
		}

		// Serialize the message to a readable string
		public override string ToString() { return StringMessageWriter.MessageToStringForLog(this); }

		// Access a field by name. Used by DynamicMessage
		public void SetField(string name, object value)
		{
			switch(name)
			{
				case "PrimaryUsername" :  // string
				{
					// OK to use the local name "Item" as a variable name in the code because it can't collide with
					// any of the user fields, which all have capitalized names.
					string Item = (string) value;
					PrimaryUsername = Item;
				}
				return;
				// Array fields append one element per call instead of replacing the list, so a
				// repeated name yields repeated entries.
				case "LoggedIn" :  // AccountProperties[]
				{
					// OK to use the local name "Item" as a variable name in the code because it can't collide with
					// any of the user fields, which all have capitalized names.
					AccountProperties Item = (AccountProperties) value;
					_LoggedIn.Add(Item);
				}
				return;
				case "InProgress" :  // Login[]
				{
					// OK to use the local name "Item" as a variable name in the code because it can't collide with
					// any of the user fields, which all have capitalized names.
					Login Item = (Login) value;
					_InProgress.Add(Item);
				}
				return;
				case "NotLoggedIn" :  // Login[]
				{
					// OK to use the local name "Item" as a variable name in the code because it can't collide with
					// any of the user fields, which all have capitalized names.
					Login Item = (Login) value;
					_NotLoggedIn.Add(Item);
				}
				return;
				case "Disabled" :  // Login[]
				{
					// OK to use the local name "Item" as a variable name in the code because it can't collide with
					// any of the user fields, which all have capitalized names.
					Login Item = (Login) value;
					_Disabled.Add(Item);
				}
				return;
				case "Suspended" :  // AccountProperties[]
				{
					// OK to use the local name "Item" as a variable name in the code because it can't collide with
					// any of the user fields, which all have capitalized names.
					AccountProperties Item = (AccountProperties) value;
					_Suspended.Add(Item);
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
			LoginStatus c = new LoginStatus();
			c.PrimaryUsername = this.PrimaryUsername;
			// Each element is cloned separately, so the copy shares no element objects with this
			// instance. A null element throws NullReferenceException here.
			foreach (AccountProperties i in _LoggedIn)
			{
				c.LoggedIn.Add((AccountProperties) i.Clone());
			}
			foreach (Login i in _InProgress)
			{
				c.InProgress.Add((Login) i.Clone());
			}
			foreach (Login i in _NotLoggedIn)
			{
				c.NotLoggedIn.Add((Login) i.Clone());
			}
			foreach (Login i in _Disabled)
			{
				c.Disabled.Add((Login) i.Clone());
			}
			foreach (AccountProperties i in _Suspended)
			{
				c.Suspended.Add((AccountProperties) i.Clone());
			}
			if (_dynamicmessage != null) { c._dynamicmessage = (DynamicMessage) _dynamicmessage.Clone(); }
			return c;
		}
		/// <summary>
		/// PrimaryUsername is omitted when null. Every array is still bracketed by BeginArray and
		/// EndArray when empty, so an empty list still appears in the output.
		/// </summary>
		public void Serialize(IMessageWriter writer)
		{
			// Simple nullable string: PrimaryUsername
			if (_PrimaryUsername != null) { writer.WriteField("PrimaryUsername", _PrimaryUsername); }
			// Array of objects: LoggedIn
			writer.BeginArray ("LoggedIn");
			foreach (AccountProperties i in _LoggedIn)
			{
				writer.WriteObject ("LoggedIn", i);
			}
			writer.EndArray ("LoggedIn");
			// Array of objects: InProgress
			writer.BeginArray ("InProgress");
			foreach (Login i in _InProgress)
			{
				writer.WriteObject ("InProgress", i);
			}
			writer.EndArray ("InProgress");
			// Array of objects: NotLoggedIn
			writer.BeginArray ("NotLoggedIn");
			foreach (Login i in _NotLoggedIn)
			{
				writer.WriteObject ("NotLoggedIn", i);
			}
			writer.EndArray ("NotLoggedIn");
			// Array of objects: Disabled
			writer.BeginArray ("Disabled");
			foreach (Login i in _Disabled)
			{
				writer.WriteObject ("Disabled", i);
			}
			writer.EndArray ("Disabled");
			// Array of objects: Suspended
			writer.BeginArray ("Suspended");
			foreach (AccountProperties i in _Suspended)
			{
				writer.WriteObject ("Suspended", i);
			}
			writer.EndArray ("Suspended");
			if (_dynamicmessage != null) { _dynamicmessage.Serialize(writer); }
		}
		public IMessage MakeObjectField(string name)
		{
			// Each call appends a fresh element and returns it for the reader to fill. Reading
			// three LoggedIn entries calls this three times and leaves three elements.
			if (name == "LoggedIn")  // AccountProperties[]
			{
				AccountProperties m = new AccountProperties();
				_LoggedIn.Add (m);
				return m;
			}
			if (name == "InProgress")  // Login[]
			{
				Login m = new Login();
				_InProgress.Add (m);
				return m;
			}
			if (name == "NotLoggedIn")  // Login[]
			{
				Login m = new Login();
				_NotLoggedIn.Add (m);
				return m;
			}
			if (name == "Disabled")  // Login[]
			{
				Login m = new Login();
				_Disabled.Add (m);
				return m;
			}
			if (name == "Suspended")  // AccountProperties[]
			{
				AccountProperties m = new AccountProperties();
				_Suspended.Add (m);
				return m;
			}
			if (_dynamicmessage == null) _dynamicmessage = new DynamicMessage ();
			return _dynamicmessage.MakeObjectField (name);
		}
		/// <summary>
		/// PrimaryUsername is not checked, and an empty list passes without any calls.
		/// </summary>
		public void Validate(string prefix)
		{
			int index;
			// The index is reset before each list, so numbering restarts at 0 for every field.
			index = 0;
			foreach (AccountProperties i in _LoggedIn)
			{
				// The index comes before the field name. For example, the third LoggedIn entry
				// under prefix "/S" is reported as "/S[2]/LoggedIn".
				i.Validate(prefix + "[" + index + "]" + "/" + "LoggedIn");
				++index;
			}
			index = 0;
			foreach (Login i in _InProgress)
			{
				i.Validate(prefix + "[" + index + "]" + "/" + "InProgress");
				++index;
			}
			index = 0;
			foreach (Login i in _NotLoggedIn)
			{
				i.Validate(prefix + "[" + index + "]" + "/" + "NotLoggedIn");
				++index;
			}
			index = 0;
			foreach (Login i in _Disabled)
			{
				i.Validate(prefix + "[" + index + "]" + "/" + "Disabled");
				++index;
			}
			index = 0;
			foreach (AccountProperties i in _Suspended)
			{
				i.Validate(prefix + "[" + index + "]" + "/" + "Suspended");
				++index;
			}
		}
		/// <summary>
		/// Lists are emptied in place, so a list obtained earlier from a getter is emptied too.
		/// </summary>
		public void Clear()
		{
			// Simple nullable string: PrimaryUsername
			PrimaryUsername = null;
			// Array field: LoggedIn
			_LoggedIn.Clear();
			// Array field: InProgress
			_InProgress.Clear();
			// Array field: NotLoggedIn
			_NotLoggedIn.Clear();
			// Array field: Disabled
			_Disabled.Clear();
			// Array field: Suspended
			_Suspended.Clear();
			_dynamicmessage = null;
		}
	}
}
