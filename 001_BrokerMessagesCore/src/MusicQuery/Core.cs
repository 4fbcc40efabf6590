/*
 * Defines two query criteria messages: one lists tags and the other lists playlist tracks, with a
 * separate text filter for each column. Both follow the same message contract: SetField and
 * MakeObjectField fill them while reading, Validate checks required fields, Serialize writes them
 * and Clone copies them. Version is the only required field in each. An int cannot be null, so a
 * bit in _setFlag0 records whether Version was assigned, and Validate reads that bit. Optional
 * values use nullable or reference types and are left out of the output when unset, and unknown
 * names go to a DynamicMessage created on first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Messaging;

namespace MusicQuery {
		/// <summary>
		/// Lists all tags to list item's details
		/// Response: TagItemList
		/// </summary>
		public class TagItemCriteria : TheRoom.IMessage, System.ICloneable 
		{
			private Messaging.DynamicMessage _dynamicmessage;
			/// <summary>
			/// Bit 0 is set by the Version setter and cleared only by Clear. It lets Validate tell
			/// a Version that was never assigned from one that was assigned zero.
			/// </summary>
			private uint _setFlag0;
			private int _Version;
			private string _UiLanguage;
			private System.Nullable<int> _Ordering;
			private System.Nullable<int> _Direction;
			private string _TextFilter;
			
			internal class Singleton
			{
				private Singleton()
				{
				}
				public static TagItemCriteria Instance = new TagItemCriteria();
			}
			public TagItemCriteria()
			{
			}
			/// <summary>
			/// Returns the shared Singleton instance. It is mutable, so filling it in changes what
			/// every later caller of Empty receives.
			/// </summary>
			public static TagItemCriteria Empty
			{
				get { return Singleton.Instance; }
			}
			public string MessageTypeName
			{
				get { return GetType().FullName; }
			}
			public int Version
			{
				get { return _Version; }
				// Assigning any value, including 0, sets bit 0, and Validate then accepts the
				// message.
				set { _Version = value; _setFlag0 |= 1u; }
			}
			
			public string UiLanguage
			{
				get { return _UiLanguage; }
				set { _UiLanguage = value; }
			}
			
			public System.Nullable<int> Ordering
			{
				get { return _Ordering; }
				set { _Ordering = value; }
			}
			
			public System.Nullable<int> Direction
			{
				get { return _Direction; }
				set { _Direction = value; }
			}
			
			public string TextFilter
			{
				get { return _TextFilter; }
				set { _TextFilter = value; }
			}
			public override string ToString()
			{
				return Messaging.StringMessageWriter.MessageToStringForLog(this);
			}
			/// <summary>
			/// Matches by first letter and then by exact name. Ordering and Direction need a boxed
			/// int and throw on a boxed long or on null. Unrecognised names go to the
			/// DynamicMessage.
			/// </summary>
			public void SetField(string name, object value) 
			{
				switch (name[0])
				{
					case 'V':
					if (name == "Version")
					{
						Version = (int)value;
						return;
					}
					break;
					
					case 'U':
					if (name == "UiLanguage")
					{
						UiLanguage = (string)value;
						return;
					}
					break;
					
					case 'O':
					if (name == "Ordering")
					{
						Ordering = (int)value;
						return;
					}
					break;
					
					case 'D':
					if (name == "Direction")
					{
						Direction = (int)value;
						return;
					}
					break;
					
					case 'T':
					if (name == "TextFilter")
					{
						TextFilter = (string)value;
						return;
					}
					break;
				}
				if (_dynamicmessage == null) _dynamicmessage = new Messaging.DynamicMessage();
				_dynamicmessage.SetField(name, value);
			}
			/// <summary>
			/// Strings and nullable ints are immutable, so copying them through the properties
			/// needs no deep copy. The DynamicMessage is cloned rather than shared.
			/// </summary>
			public object Clone()
			{
				TagItemCriteria clone = new TagItemCriteria();
				clone.Version = Version;
				clone.UiLanguage = UiLanguage;
				clone.Ordering = Ordering;
				clone.Direction = Direction;
				clone.TextFilter = TextFilter;
				if (_dynamicmessage != null) clone._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
				return clone;
			}
			/// <summary>
			/// Version is always written, as 0 if it was never set. The other fields appear only
			/// when they have a value, so a reader that finds no Ordering leaves it null.
			/// </summary>
			public void Serialize(TheRoom.IMessageWriter writer)
			{
				writer.WriteField("Version", _Version);
				if (_UiLanguage != null) writer.WriteField("UiLanguage", _UiLanguage);
				if (_Ordering != null) writer.WriteField("Ordering", _Ordering.Value);
				if (_Direction != null) writer.WriteField("Direction", _Direction.Value);
				if (_TextFilter != null) writer.WriteField("TextFilter", _TextFilter);
				if (_dynamicmessage != null) _dynamicmessage.Serialize(writer);
			}
			/// <summary>
			/// No declared field holds an object, so nested objects always live in the
			/// DynamicMessage.
			/// </summary>
			public IMessage MakeObjectField(string name)
			{
				if (_dynamicmessage == null) _dynamicmessage = new Messaging.DynamicMessage();
				return _dynamicmessage.MakeObjectField(name);
			}
			/// <summary>
			/// Checks only bit 0. A message given Version = 0 passes, while one whose Version was
			/// never assigned throws, even though both read 0.
			/// </summary>
			public void Validate(string prefix)
			{
				if ((_setFlag0 & (1u<<0)) == 0) throw new System.FormatException(String.Format("Non-nullable field {0}/Version is missing", prefix));
			}
			/// <summary>
			/// Resetting _setFlag0 makes Version required again. Dropping _dynamicmessage discards
			/// unknown fields as well, so the object behaves like a freshly constructed one.
			/// </summary>
			public void Clear()
			{
				_Version = 0;
				_setFlag0 = 0;
				_dynamicmessage = null;
				_UiLanguage = null;
				_Ordering = null;
				_Direction = null;
				_TextFilter = null;
			}
		}
		/// <summary>
		/// Lists the tracks for the playlist.  If the criteria specifies an album then only that 
		/// album is queried and the result behaves as albumtrackitemlist.   Otherwise
		/// equivalent to signing alltracks with no filter.
		/// Response: TrackItemList
		/// </summary>
		public class PlaylistItemCriteria : TheRoom.IMessage, System.ICloneable 
		{
			private Messaging.DynamicMessage _dynamicmessage;
			private uint _setFlag0;
			private int _Version;
			private string _UiLanguage;
			private System.Collections.Generic.List<string> _LanguagePreferences = new System.Collections.Generic.List<string>();
			private System.Nullable<int> _Ordering;
			private System.Nullable<int> _TrackOrdering;
			private System.Nullable<int> _Direction;
			private string _TrackTitleTextFilter;
			private string _AlbumTitleTextFilter;
			private string _AlbumPerformedByTextFilter;
			private string _TrackMainPerformerTextFilter;
			private string _TrackComposerTextFilter;
			private string _PathTextFilter;
			private System.Nullable<bool> _RequireDuplicates;
			
			internal class Singleton
			{
				private Singleton()
				{
				}
				public static PlaylistItemCriteria Instance = new PlaylistItemCriteria();
			}
			public PlaylistItemCriteria()
			{
			}
			public static PlaylistItemCriteria Empty
			{
				get { return Singleton.Instance; }
			}
			public string MessageTypeName
			{
				get { return GetType().FullName; }
			}
			public int Version
			{
				get { return _Version; }
				set { _Version = value; _setFlag0 |= 1u; }
			}
			
			public string UiLanguage
			{
				get { return _UiLanguage; }
				set { _UiLanguage = value; }
			}
			
			/// <summary>
			/// The list is created with the object, so SetField can append to it at once. The
			/// getter hands out the live list, and the setter copies the given sequence instead of
			/// keeping the caller's list.
			/// </summary>
			public System.Collections.Generic.IList<string> LanguagePreferences
			{
				get { return _LanguagePreferences; }
				set { _LanguagePreferences = new System.Collections.Generic.List<string>(value); }
			}
			
			public System.Nullable<int> Ordering
			{
				get { return _Ordering; }
				set { _Ordering = value; }
			}
			
			public System.Nullable<int> TrackOrdering
			{
				get { return _TrackOrdering; }
				set { _TrackOrdering = value; }
			}
			
			public System.Nullable<int> Direction
			{
				get { return _Direction; }
				set { _Direction = value; }
			}
			
			public string TrackTitleTextFilter
			{
				get { return _TrackTitleTextFilter; }
				set { _TrackTitleTextFilter = value; }
			}
			
			public string AlbumTitleTextFilter
			{
				get { return _AlbumTitleTextFilter; }
				set { _AlbumTitleTextFilter = value; }
			}
			
			public string AlbumPerformedByTextFilter
			{
				get { return _AlbumPerformedByTextFilter; }
				set { _AlbumPerformedByTextFilter = value; }
			}
			
			public string TrackMainPerformerTextFilter
			{
				get { return _TrackMainPerformerTextFilter; }
				set { _TrackMainPerformerTextFilter = value; }
			}
			
			public string TrackComposerTextFilter
			{
				get { return _TrackComposerTextFilter; }
				set { _TrackComposerTextFilter = value; }
			}
			
			public string PathTextFilter
			{
				get { return _PathTextFilter; }
				set { _PathTextFilter = value; }
			}
			
			public System.Nullable<bool> RequireDuplicates
			{
				get { return _RequireDuplicates; }
				set { _RequireDuplicates = value; }
			}
			public override string ToString()
			{
				return Messaging.StringMessageWriter.MessageToStringForLog(this);
			}
			/// <summary>
			/// Names starting with T or A share a first letter, so those groups go to an inner
			/// switch on the full name. Every other letter has one candidate. For example,
			/// "TrackComposerTextFilter" hits case 'T' and then its inner case, while "Tempo"
			/// matches no inner case, breaks out and lands in the DynamicMessage. Each
			/// "LanguagePreferences" call appends one string, so an array arrives as a sequence of
			/// calls.
			/// </summary>
			public void SetField(string name, object value) 
			{
				switch (name[0])
				{
					case 'V':
					if (name == "Version")
					{
						Version = (int)value;
						return;
					}
					break;
					
					case 'U':
					if (name == "UiLanguage")
					{
						UiLanguage = (string)value;
						return;
					}
					break;
					
					case 'L':
					if (name == "LanguagePreferences")
					{
						_LanguagePreferences.Add((string)value);
						return;
					}
					break;
					
					case 'O':
					if (name == "Ordering")
					{
						Ordering = (int)value;
						return;
					}
					break;
					
					case 'T':
					switch (name)
					{
						
						case "TrackOrdering":
						TrackOrdering = (int)value;
						return;
						
						case "TrackTitleTextFilter":
						TrackTitleTextFilter = (string)value;
						return;
						
						case "TrackMainPerformerTextFilter":
						TrackMainPerformerTextFilter = (string)value;
						return;
						
						case "TrackComposerTextFilter":
						TrackComposerTextFilter = (string)value;
						return;
					}
					break;
					
					case 'D':
					if (name == "Direction")
					{
						Direction = (int)value;
						return;
					}
					break;
					
					case 'A':
					switch (name)
					{
						
						case "AlbumTitleTextFilter":
						AlbumTitleTextFilter = (string)value;
						return;
						
						case "AlbumPerformedByTextFilter":
						AlbumPerformedByTextFilter = (string)value;
						return;
					}
					break;
					
					case 'P':
					if (name == "PathTextFilter")
					{
						PathTextFilter = (string)value;
						return;
					}
					break;
					
					case 'R':
					if (name == "RequireDuplicates")
					{
						RequireDuplicates = (bool)value;
						return;
					}
					break;
				}
				if (_dynamicmessage == null) _dynamicmessage = new Messaging.DynamicMessage();
				_dynamicmessage.SetField(name, value);
			}
			/// <summary>
			/// The clone's list starts empty and is built by Add. Strings are immutable, so copying
			/// each element by reference still gives the clone an independent list.
			/// </summary>
			public object Clone()
			{
				PlaylistItemCriteria clone = new PlaylistItemCriteria();
				clone.Version = Version;
				clone.UiLanguage = UiLanguage;
				foreach (string item in _LanguagePreferences) clone.LanguagePreferences.Add(item);
				clone.Ordering = Ordering;
				clone.TrackOrdering = TrackOrdering;
				clone.Direction = Direction;
				clone.TrackTitleTextFilter = TrackTitleTextFilter;
				clone.AlbumTitleTextFilter = AlbumTitleTextFilter;
				clone.AlbumPerformedByTextFilter = AlbumPerformedByTextFilter;
				clone.TrackMainPerformerTextFilter = TrackMainPerformerTextFilter;
				clone.TrackComposerTextFilter = TrackComposerTextFilter;
				clone.PathTextFilter = PathTextFilter;
				clone.RequireDuplicates = RequireDuplicates;
				if (_dynamicmessage != null) clone._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
				return clone;
			}
			/// <summary>
			/// Fields are written in declaration order. The LanguagePreferences array markers are
			/// written even when the list is empty, while each scalar filter is left out when null.
			/// </summary>
			public void Serialize(TheRoom.IMessageWriter writer)
			{
				writer.WriteField("Version", _Version);
				if (_UiLanguage != null) writer.WriteField("UiLanguage", _UiLanguage);
				writer.BeginArray("LanguagePreferences");
				foreach (string item in _LanguagePreferences) writer.WriteField("LanguagePreferences", item);
				writer.EndArray("LanguagePreferences");
				if (_Ordering != null) writer.WriteField("Ordering", _Ordering.Value);
				if (_TrackOrdering != null) writer.WriteField("TrackOrdering", _TrackOrdering.Value);
				if (_Direction != null) writer.WriteField("Direction", _Direction.Value);
				if (_TrackTitleTextFilter != null) writer.WriteField("TrackTitleTextFilter", _TrackTitleTextFilter);
				if (_AlbumTitleTextFilter != null) writer.WriteField("AlbumTitleTextFilter", _AlbumTitleTextFilter);
				if (_AlbumPerformedByTextFilter != null) writer.WriteField("AlbumPerformedByTextFilter", _AlbumPerformedByTextFilter);
				if (_TrackMainPerformerTextFilter != null) writer.WriteField("TrackMainPerformerTextFilter", _TrackMainPerformerTextFilter);
				if (_TrackComposerTextFilter != null) writer.WriteField("TrackComposerTextFilter", _TrackComposerTextFilter);
				if (_PathTextFilter != null) writer.WriteField("PathTextFilter", _PathTextFilter);
				if (_RequireDuplicates != null) writer.WriteField("RequireDuplicates", _RequireDuplicates.Value);
				if (_dynamicmessage != null) _dynamicmessage.Serialize(writer);
			}
			public IMessage MakeObjectField(string name)
			{
				if (_dynamicmessage == null) _dynamicmessage = new Messaging.DynamicMessage();
				return _dynamicmessage.MakeObjectField(name);
			}
			/// <summary>
			/// Only Version is required; every filter, ordering and flag is optional.
			/// </summary>
			public void Validate(string prefix)
			{
				if ((_setFlag0 & (1u<<0)) == 0) throw new System.FormatException(String.Format("Non-nullable field {0}/Version is missing", prefix));
			}
			/// <summary>
			/// The list is emptied in place rather than replaced, so a reference obtained earlier
			/// from LanguagePreferences now sees an empty list.
			/// </summary>
			public void Clear()
			{
				_Version = 0;
				_setFlag0 = 0;
				_dynamicmessage = null;
				_UiLanguage = null;
				_LanguagePreferences.Clear();
				_Ordering = null;
				_TrackOrdering = null;
				_Direction = null;
				_TrackTitleTextFilter = null;
				_AlbumTitleTextFilter = null;
				_AlbumPerformedByTextFilter = null;
				_TrackMainPerformerTextFilter = null;
				_TrackComposerTextFilter = null;
				_PathTextFilter = null;
				_RequireDuplicates = null;
			}
		}
}
