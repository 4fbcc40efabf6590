using System;
using Messaging;

namespace Eldelin.Msg.Rhapsody
{
	/// <summary>
	/// A message with a headline, a title and one nested ImageList, all three required by Validate.
	/// </summary>
	public class Gallery : IMessage, ICloneable
	{
		// Construct an empty object
		public Gallery()
		{
		}

		// Return a static empty object
		public static Gallery Empty { get { return Singleton.Instance; } }

		internal class Singleton { private Singleton() {} public static Gallery Instance = new Gallery(); }

		// The full name of the message
		public string MessageTypeName { get { return GetType().FullName; } }

		// Simple nullable string: Headline
		private string _Headline = null;
		public string Headline
		{
			get { return _Headline; }
			set { _Headline = value; }
		}

		// Simple nullable string: Title
		private string _Title = null;
		public string Title
		{
			get { return _Title; }
			set { _Title = value; }
		}

		// Nested array of object: Images
		private ImageList _Images = null;
		/// <summary>
		/// Images is a single nested ImageList message; the items in it are handled by ImageList.
		/// </summary>
		public ImageList Images
		{
			get { return _Images; }
			set { _Images = value; }
		}

		// Serialize the message to a readable string
		public override string ToString() { return StringMessageWriter.MessageToStringForLog(this); }

		// Access a field by name. Used by DynamicMessage
		public void SetField(string name, object value)
		{
			switch(name)
			{
				case "Headline" :  // string
				{
					// OK to use the local name "Item" as a variable name in the code because it can't collide with
					// any of the user fields, which all have capitalized names.
					string Item = (string) value;
					Headline = Item;
				}
				return;
				case "Title" :  // string
				{
					// OK to use the local name "Item" as a variable name in the code because it can't collide with
					// any of the user fields, which all have capitalized names.
					string Item = (string) value;
					Title = Item;
				}
				return;
				case "Images" :  // ImageList
				{
					// OK to use the local name "Item" as a variable name in the code because it can't collide with
					// any of the user fields, which all have capitalized names.
					ImageList Item = (ImageList) value;
					// The reference is stored as given, without a copy.
					Images = Item;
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
			Gallery c = new Gallery();
			c.Headline = this.Headline;
			c.Title = this.Title;
			// Images is cloned so the copy owns it. The strings are shared, which is harmless
			// because strings cannot be changed.
			c.Images = this.Images == null ? null : (ImageList) this.Images.Clone();
			if (_dynamicmessage != null) { c._dynamicmessage = (DynamicMessage) _dynamicmessage.Clone(); }
			return c;
		}
		public void Serialize(IMessageWriter writer)
		{
			// Headline, Title and Images are written even when null.
			writer.WriteField("Headline", _Headline);
			writer.WriteField("Title", _Title);
			// Nested object: Images
			writer.WriteObject ("Images", _Images);
			if (_dynamicmessage != null) { _dynamicmessage.Serialize(writer); }
		}
		public IMessage MakeObjectField(string name)
		{
			// A new ImageList replaces any existing one and is returned for the reader to fill.
			if (name == "Images")  // ImageList
			{
				_Images = new ImageList();
				return _Images;
			}
			if (_dynamicmessage == null) _dynamicmessage = new DynamicMessage ();
			return _dynamicmessage.MakeObjectField (name);
		}
		/// <summary>
		/// Checks run in the order Headline, Title, Images and throw on the first missing field.
		/// </summary>
		public void Validate(string prefix)
		{
			if (_Headline == null) 
			{
				throw new FormatException (string.Format("Non-nullable field {0}/Headline is missing", prefix));
			}
			if (_Title == null) 
			{
				throw new FormatException (string.Format("Non-nullable field {0}/Title is missing", prefix));
			}
			if (_Images == null) 
			{
				throw new FormatException (string.Format("Non-nullable field {0}/Images is missing", prefix));
			}
			// Nested errors carry the path prefix/Images, for example "root/Images" for prefix
			// "root".
			_Images.Validate (prefix + "/Images");
		}
		public void Clear()
		{
			// Simple nullable string: Headline
			Headline = null;
			// Simple nullable string: Title
			Title = null;
			// Object: Images
			Images = null;
			// The dynamic store is dropped, so unknown fields read earlier are no longer cloned or
			// written.
			_dynamicmessage = null;
		}
	}
}
