/*
 * Defines two broker message types for the music database: a catalog number identified by system
 * name and number, and a list of genre mappings. Each class is filled while reading through
 * SetField and MakeObjectField, checked with Validate, written with Serialize and copied with
 * Clone. A name that matches no declared field is stored in a DynamicMessage, which is created on
 * first use. Serialize writes that DynamicMessage after the known fields and Clone copies it, so
 * unrecognised fields survive a read, copy and write cycle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Messaging;

namespace MusicDb {
		/// <summary>
		/// Data on a particular issue of a piece of music.
		/// </summary>
		public class CatalogNumber : TheRoom.IMessage, System.ICloneable 
		{
			private Messaging.DynamicMessage _dynamicmessage;
			private string _SystemName;
			private string _Number;
			private System.Nullable<bool> _IsPartial;
			/// <summary>
			/// Equality compares only SystemName and Number, using ordinal string comparison.
			/// IsPartial and any extra fields are ignored, so two issues that differ only in
			/// IsPartial are equal. Because of the as-cast, an instance of a subclass can also
			/// compare equal.
			/// </summary>
			public override bool Equals(object o)
			{
				CatalogNumber n = o as CatalogNumber;
				if (n == null) return false;
				return (n.SystemName == this.SystemName) && (n.Number == this.Number);
				
			}
			/// <summary>
			/// Hashes the same two fields that Equals compares, so equal objects share a bucket.
			/// Both strings must be non-null here, as Validate requires, or the call throws.
			/// </summary>
			public override int GetHashCode()
			{
				return (this.SystemName.GetHashCode() ^ this.Number.GetHashCode());
				
			}
			
			/// <summary>
			/// Holds the single shared instance returned by Empty. It is created once, so any
			/// change to its fields is seen by every later caller of Empty.
			/// </summary>
			internal class Singleton
			{
				private Singleton()
				{
				}
				public static CatalogNumber Instance = new CatalogNumber();
			}
			public CatalogNumber()
			{
			}
			public static CatalogNumber Empty
			{
				get { return Singleton.Instance; }
			}
			public string MessageTypeName
			{
				get { return GetType().FullName; }
			}
			
			public string SystemName
			{
				get { return _SystemName; }
				set { _SystemName = value; }
			}
			
			public string Number
			{
				get { return _Number; }
				set { _Number = value; }
			}
			
			public System.Nullable<bool> IsPartial
			{
				get { return _IsPartial; }
				set { _IsPartial = value; }
			}
			public override string ToString()
			{
				return Messaging.StringMessageWriter.MessageToStringForLog(this);
			}
			/// <summary>
			/// Finds the field by its first letter and then by an exact, case-sensitive full name.
			/// The value must already have the field's type: IsPartial needs a boxed bool, and a
			/// null or another boxed type throws on unboxing. Any other name goes to the
			/// DynamicMessage.
			/// </summary>
			public void SetField(string name, object value) 
			{
				switch (name[0])
				{
					case 'S':
					if (name == "SystemName")
					{
						SystemName = (string)value;
						return;
					}
					break;
					
					case 'N':
					if (name == "Number")
					{
						Number = (string)value;
						return;
					}
					break;
					
					case 'I':
					if (name == "IsPartial")
					{
						IsPartial = (bool)value;
						return;
					}
					break;
				}
				if (_dynamicmessage == null) _dynamicmessage = new Messaging.DynamicMessage();
				_dynamicmessage.SetField(name, value);
			}
			public object Clone()
			{
				CatalogNumber clone = new CatalogNumber();
				clone.SystemName = SystemName;
				clone.Number = Number;
				clone.IsPartial = IsPartial;
				if (_dynamicmessage != null) clone._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
				return clone;
			}
			/// <summary>
			/// SystemName and Number are written even when null. IsPartial is left out when it has
			/// no value, and extra fields come last.
			/// </summary>
			public void Serialize(TheRoom.IMessageWriter writer)
			{
				writer.WriteField("SystemName", _SystemName);
				writer.WriteField("Number", _Number);
				if (_IsPartial != null) writer.WriteField("IsPartial", _IsPartial.Value);
				if (_dynamicmessage != null) _dynamicmessage.Serialize(writer);
			}
			/// <summary>
			/// No declared field holds an object, so every nested object requested by name is
			/// created inside the DynamicMessage.
			/// </summary>
			public IMessage MakeObjectField(string name)
			{
				if (_dynamicmessage == null) _dynamicmessage = new Messaging.DynamicMessage();
				return _dynamicmessage.MakeObjectField(name);
			}
			/// <summary>
			/// The prefix is this message's path inside its parent, so a missing Number under
			/// prefix "/Item" is reported as "/Item/Number". IsPartial is optional and is not
			/// checked.
			/// </summary>
			public void Validate(string prefix)
			{
				if (_SystemName == null)
				{
					throw new System.FormatException(String.Format("Non-nullable field {0}/SystemName is missing", prefix));
				}
				if (_Number == null)
				{
					throw new System.FormatException(String.Format("Non-nullable field {0}/Number is missing", prefix));
				}
			}
			/// <summary>
			/// After this call, Validate fails until SystemName and Number are set again.
			/// </summary>
			public void Clear()
			{
				_SystemName = null;
				_Number = null;
				_IsPartial = null;
			}
		}
		/// <summary>
		/// Represents the mapping of an original genre tag string to Database's response.
		/// </summary>
		public class GenreMappings : TheRoom.IMessage, System.ICloneable 
		{
			private Messaging.DynamicMessage _dynamicmessage;
			private System.Collections.Generic.List<GenreMapping> _Mappings = new System.Collections.Generic.List<GenreMapping>();
			
			internal class Singleton
			{
				private Singleton()
				{
				}
				public static GenreMappings Instance = new GenreMappings();
			}
			public GenreMappings()
			{
			}
			public static GenreMappings Empty
			{
				get { return Singleton.Instance; }
			}
			public string MessageTypeName
			{
				get { return GetType().FullName; }
			}
			
			/// <summary>
			/// The getter returns the live list. The setter copies the given sequence, so later
			/// changes to the caller's list do not reach this message.
			/// </summary>
			public System.Collections.Generic.IList<GenreMapping> Mappings
			{
				get { return _Mappings; }
				set { _Mappings = new System.Collections.Generic.List<GenreMapping>(value); }
			}
			public override string ToString()
			{
				return Messaging.StringMessageWriter.MessageToStringForLog(this);
			}
			/// <summary>
			/// Each call with "Mappings" appends one element, so an array arrives as a series of
			/// calls, one per item, in order.
			/// </summary>
			public void SetField(string name, object value) 
			{
				switch (name[0])
				{
					case 'M':
					if (name == "Mappings")
					{
						_Mappings.Add((GenreMapping)value);
						return;
					}
					break;
				}
				if (_dynamicmessage == null) _dynamicmessage = new Messaging.DynamicMessage();
				_dynamicmessage.SetField(name, value);
			}
			/// <summary>
			/// Each mapping is cloned, so changing an item in the copy leaves the original's items
			/// untouched.
			/// </summary>
			public object Clone()
			{
				GenreMappings clone = new GenreMappings();
				foreach (GenreMapping item in _Mappings) clone.Mappings.Add((GenreMapping)item.Clone());
				if (_dynamicmessage != null) clone._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
				return clone;
			}
			/// <summary>
			/// The array markers are written even when the list is empty, so a reader sees an empty
			/// Mappings array rather than no field at all.
			/// </summary>
			public void Serialize(TheRoom.IMessageWriter writer)
			{
				writer.BeginArray("Mappings");
				foreach (GenreMapping item in _Mappings) writer.WriteObject("Mappings", item);
				writer.EndArray("Mappings");
				if (_dynamicmessage != null) _dynamicmessage.Serialize(writer);
			}
			/// <summary>
			/// For "Mappings", a new GenreMapping is appended before it is returned, and the caller
			/// fills it in place. It stays in the list even if filling it later fails.
			/// </summary>
			public IMessage MakeObjectField(string name)
			{
				switch (name)
				{
					case "Mappings":
					GenreMapping newitem1 = new GenreMapping();
					_Mappings.Add(newitem1);
					return newitem1;
					
					default:
					if (_dynamicmessage == null) _dynamicmessage = new Messaging.DynamicMessage();
					return _dynamicmessage.MakeObjectField(name);
				}
			}
			/// <summary>
			/// Each item is checked with its index in the path: with prefix "/Root", the third item
			/// is validated with "/Root[2]/Mappings". An empty list passes.
			/// </summary>
			public void Validate(string prefix)
			{
				int _arrayindex_Mappings = 0;
				foreach (GenreMapping item in _Mappings)
				{
					item.Validate(prefix+"["+_arrayindex_Mappings.ToString()+"]/Mappings");
					++_arrayindex_Mappings;
				}
			}
			public void Clear()
			{
				_Mappings.Clear();
			}
		}
		
}
