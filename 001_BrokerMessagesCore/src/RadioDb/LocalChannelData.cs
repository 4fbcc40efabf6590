/*
 * Defines the message holding one local radio channel's data: identity, name, import date,
 * descriptive text, broadcast details and several string lists. It follows the broker message
 * contract: a reader fills it through SetField for plain values and MakeObjectField for the nested
 * ImportDate. Validate checks the required fields, Serialize writes it and Clone makes an
 * independent copy. Bit 0 of _setFlag0 records that ChannelId was assigned; Name and ImportDate
 * count as present when they are non-null. Unknown field names are kept in a DynamicMessage
 * created on first use and written after the known fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Messaging;

namespace RadioDb {
		/// <summary>
		/// Response: LocalChannel
		/// </summary>
		public class LocalChannelData : TheRoom.IMessage, System.ICloneable 
		{
			private Messaging.DynamicMessage _dynamicmessage;
			/// <summary>
			/// Bit 0 is set by the ChannelId setter. Validate reads it because the field's value
			/// alone does not show whether ChannelId was ever assigned.
			/// </summary>
			private uint _setFlag0;
			private System.Sooid _ChannelId;
			private string _Name;
			private Eldelin.Msg.Common.DateTime _ImportDate;
			private System.Nullable<long> _Timestamp;
			private string _Description;
			private System.Nullable<long> _ImageId;
			private string _Website;
			private string _Frequency;
			private string _Band;
			/// <summary>
			/// Each list is created with the object and is never null. The list setters copy the
			/// given sequence, while the getters hand out the live list.
			/// </summary>
			private System.Collections.Generic.List<string> _MediaUrls = new System.Collections.Generic.List<string>();
			private System.Collections.Generic.List<System.Sooid> _SourceIds = new System.Collections.Generic.List<System.Sooid>();
			private System.Collections.Generic.List<string> _Languages = new System.Collections.Generic.List<string>();
			private string _Location;
			private string _Slogan;
			private System.Collections.Generic.List<string> _Genres = new System.Collections.Generic.List<string>();
			private string _Language;
			private string _BroadcastLocation;
			
			internal class Singleton
			{
				private Singleton()
				{
				}
				public static LocalChannelData Instance = new LocalChannelData();
			}
			public LocalChannelData()
			{
			}
			public static LocalChannelData Empty
			{
				get { return Singleton.Instance; }
			}
			public string MessageTypeName
			{
				get { return GetType().FullName; }
			}
			
			public System.Sooid ChannelId
			{
				get { return _ChannelId; }
				set { _ChannelId = value; _setFlag0 |= 1u; }
			}
			
			public string Name
			{
				get { return _Name; }
				set { _Name = value; }
			}
			
			public Eldelin.Msg.Common.DateTime ImportDate
			{
				get { return _ImportDate; }
				set { _ImportDate = value; }
			}
			
			public System.Nullable<long> Timestamp
			{
				get { return _Timestamp; }
				set { _Timestamp = value; }
			}
			
			public string Description
			{
				get { return _Description; }
				set { _Description = value; }
			}
			
			public System.Nullable<long> ImageId
			{
				get { return _ImageId; }
				set { _ImageId = value; }
			}
			
			public string Website
			{
				get { return _Website; }
				set { _Website = value; }
			}
			
			public string Frequency
			{
				get { return _Frequency; }
				set { _Frequency = value; }
			}
			
			public string Band
			{
				get { return _Band; }
				set { _Band = value; }
			}
			
			public System.Collections.Generic.IList<string> MediaUrls
			{
				get { return _MediaUrls; }
				set { _MediaUrls = new System.Collections.Generic.List<string>(value); }
			}
			
			public System.Collections.Generic.IList<System.Sooid> SourceIds
			{
				get { return _SourceIds; }
				set { _SourceIds = new System.Collections.Generic.List<System.Sooid>(value); }
			}
			
			public System.Collections.Generic.IList<string> Languages
			{
				get { return _Languages; }
				set { _Languages = new System.Collections.Generic.List<string>(value); }
			}
			
			public string Location
			{
				get { return _Location; }
				set { _Location = value; }
			}
			
			public string Slogan
			{
				get { return _Slogan; }
				set { _Slogan = value; }
			}
			
			public System.Collections.Generic.IList<string> Genres
			{
				get { return _Genres; }
				set { _Genres = new System.Collections.Generic.List<string>(value); }
			}
			
			public string Language
			{
				get { return _Language; }
				set { _Language = value; }
			}
			
			public string BroadcastLocation
			{
				get { return _BroadcastLocation; }
				set { _BroadcastLocation = value; }
			}
			public override string ToString()
			{
				return Messaging.StringMessageWriter.MessageToStringForLog(this);
			}
			/// <summary>
			/// Matches by first letter and then by full name. The I, B, S and L groups each hold
			/// several names and use an inner switch. List fields (MediaUrls, SourceIds, Languages,
			/// Genres) append one element per call. "Languages" adds to a list, while "Language"
			/// sets a single string. Timestamp and ImageId need a boxed long, so a boxed int throws
			/// on unboxing.
			/// </summary>
			public void SetField(string name, object value) 
			{
				switch (name[0])
				{
					case 'C':
					if (name == "ChannelId")
					{
						ChannelId = (System.Sooid)value;
						return;
					}
					break;
					
					case 'N':
					if (name == "Name")
					{
						Name = (string)value;
						return;
					}
					break;
					
					case 'I':
					switch (name)
					{
						
						case "ImportDate":
						ImportDate = (Eldelin.Msg.Common.DateTime)value;
						return;
						
						case "ImageId":
						ImageId = (long)value;
						return;
					}
					break;
					
					case 'T':
					if (name == "Timestamp")
					{
						Timestamp = (long)value;
						return;
					}
					break;
					
					case 'D':
					if (name == "Description")
					{
						Description = (string)value;
						return;
					}
					break;
					
					case 'W':
					if (name == "Website")
					{
						Website = (string)value;
						return;
					}
					break;
					
					case 'F':
					if (name == "Frequency")
					{
						Frequency = (string)value;
						return;
					}
					break;
					
					case 'B':
					switch (name)
					{
						
						case "Band":
						Band = (string)value;
						return;
						
						case "BroadcastLocation":
						BroadcastLocation = (string)value;
						return;
					}
					break;
					
					case 'M':
					if (name == "MediaUrls")
					{
						_MediaUrls.Add((string)value);
						return;
					}
					break;
					
					case 'S':
					switch (name)
					{
						
						case "SourceIds":
						_SourceIds.Add((System.Sooid)value);
						return;
						
						case "Slogan":
						Slogan = (string)value;
						return;
					}
					break;
					
					case 'L':
					switch (name)
					{
						
						case "Languages":
						_Languages.Add((string)value);
						return;
						
						case "Location":
						Location = (string)value;
						return;
						
						case "Language":
						Language = (string)value;
						return;
					}
					break;
					
					case 'G':
					if (name == "Genres")
					{
						_Genres.Add((string)value);
						return;
					}
					break;
				}
				if (_dynamicmessage == null) _dynamicmessage = new Messaging.DynamicMessage();
				_dynamicmessage.SetField(name, value);
			}
			public object Clone()
			{
				LocalChannelData clone = new LocalChannelData();
				clone.ChannelId = ChannelId;
				clone.Name = Name;
				// A null ImportDate stays null; otherwise the copy gets its own clone instead of
				// sharing the nested object.
				clone.ImportDate = ImportDate == null ? null : (Eldelin.Msg.Common.DateTime)ImportDate.Clone();
				clone.Timestamp = Timestamp;
				clone.Description = Description;
				clone.ImageId = ImageId;
				clone.Website = Website;
				clone.Frequency = Frequency;
				clone.Band = Band;
				// List elements are copied one by one into the clone's own lists, so adding to or
				// removing from one list does not affect the other.
				foreach (string item in _MediaUrls) clone.MediaUrls.Add(item);
				foreach (System.Sooid item in _SourceIds) clone.SourceIds.Add(item);
				foreach (string item in _Languages) clone.Languages.Add(item);
				clone.Location = Location;
				clone.Slogan = Slogan;
				foreach (string item in _Genres) clone.Genres.Add(item);
				clone.Language = Language;
				clone.BroadcastLocation = BroadcastLocation;
				if (_dynamicmessage != null) clone._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
				return clone;
			}
			/// <summary>
			/// ChannelId, Name and ImportDate are written even when unset. Optional scalars are
			/// written only when non-null, and each list is written as an array even when empty.
			/// Unknown fields follow last.
			/// </summary>
			public void Serialize(TheRoom.IMessageWriter writer)
			{
				writer.WriteField("ChannelId", _ChannelId);
				writer.WriteField("Name", _Name);
				writer.WriteObject("ImportDate", _ImportDate);
				if (_Timestamp != null) writer.WriteField("Timestamp", _Timestamp.Value);
				if (_Description != null) writer.WriteField("Description", _Description);
				if (_ImageId != null) writer.WriteField("ImageId", _ImageId.Value);
				if (_Website != null) writer.WriteField("Website", _Website);
				if (_Frequency != null) writer.WriteField("Frequency", _Frequency);
				if (_Band != null) writer.WriteField("Band", _Band);
				writer.BeginArray("MediaUrls");
				foreach (string item in _MediaUrls) writer.WriteField("MediaUrls", item);
				writer.EndArray("MediaUrls");
				writer.BeginArray("SourceIds");
				foreach (System.Sooid item in _SourceIds) writer.WriteField("SourceIds", item);
				writer.EndArray("SourceIds");
				writer.BeginArray("Languages");
				foreach (string item in _Languages) writer.WriteField("Languages", item);
				writer.EndArray("Languages");
				if (_Location != null) writer.WriteField("Location", _Location);
				if (_Slogan != null) writer.WriteField("Slogan", _Slogan);
				writer.BeginArray("Genres");
				foreach (string item in _Genres) writer.WriteField("Genres", item);
				writer.EndArray("Genres");
				if (_Language != null) writer.WriteField("Language", _Language);
				if (_BroadcastLocation != null) writer.WriteField("BroadcastLocation", _BroadcastLocation);
				if (_dynamicmessage != null) _dynamicmessage.Serialize(writer);
			}
			/// <summary>
			/// For "ImportDate", a new object is stored before it is returned, replacing any
			/// earlier value, and the reader fills it in place. Any other name creates its object
			/// in the DynamicMessage.
			/// </summary>
			public IMessage MakeObjectField(string name)
			{
				switch (name)
				{
					case "ImportDate":
					_ImportDate = new Eldelin.Msg.Common.DateTime();
					return _ImportDate;
					
					default:
					if (_dynamicmessage == null) _dynamicmessage = new Messaging.DynamicMessage();
					return _dynamicmessage.MakeObjectField(name);
				}
			}
			/// <summary>
			/// Checks ChannelId, Name and ImportDate in that order and throws at the first one
			/// missing. It then validates ImportDate's own fields under prefix + "/ImportDate", for
			/// example "/Channel/ImportDate".
			/// </summary>
			public void Validate(string prefix)
			{
				if ((_setFlag0 & (1u<<0)) == 0) throw new System.FormatException(String.Format("Non-nullable field {0}/ChannelId is missing", prefix));
				if (_Name == null)
				{
					throw new System.FormatException(String.Format("Non-nullable field {0}/Name is missing", prefix));
				}
				// The cast to object makes this a plain reference test for null, bypassing any ==
				// operator the DateTime type may define.
				if ((object)_ImportDate == null)
				{
					throw new System.FormatException(String.Format("Non-nullable field {0}/ImportDate is missing", prefix));
				}
				// Runs only after the null check above, so the nested call is never made on a
				// missing ImportDate.
				_ImportDate.Validate(prefix + "/ImportDate");
			}
			/// <summary>
			/// Lists are emptied in place, so references taken earlier from their getters see the
			/// empty lists. Name and ImportDate return to null, so Validate reports them missing
			/// until they are set again.
			/// </summary>
			public void Clear()
			{
				_ChannelId = default(System.Sooid);
				_Name = null;
				_ImportDate = null;
				_Timestamp = null;
				_Description = null;
				_ImageId = null;
				_Website = null;
				_Frequency = null;
				_Band = null;
				_MediaUrls.Clear();
				_SourceIds.Clear();
				_Languages.Clear();
				_Location = null;
				_Slogan = null;
				_Genres.Clear();
				_Language = null;
				_BroadcastLocation = null;
			}
		}
}
