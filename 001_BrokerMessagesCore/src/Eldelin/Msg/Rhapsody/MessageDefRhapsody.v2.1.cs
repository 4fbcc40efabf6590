/*
 * Message classes for artist, genre, album and track listings that a reader fills field by field
 * and a writer emits field by field through the IMessage members. The reader calls SetField for
 * scalar values and MakeObjectField for a new child message to fill. Names a class doesn't know
 * fall through to a lazily created DynamicMessage, so they still pass through Serialize and Clone.
 * Value fields record assignment in bits of _setFlag0, while strings and child messages count as
 * missing when null. Validate walks the tree and builds a slash path such as
 * "/Following[1]/Artists", so the FormatException names the first missing field.
 */
namespace Eldelin.Msg.Rhapsody { 

	/// <summary>
	/// Groups four ArtistList children; Validate requires all four to be present and valid.
	/// </summary>
	public class AffiliatedArtists : IMessage, System.ICloneable {
		/// <summary>
		/// Holds fields whose names this class doesn't recognise; stays null until SetField or
		/// MakeObjectField meets such a name.
		/// </summary>
		private Messaging.DynamicMessage _dynamicmessage;
		private ArtistList _Following;
		private ArtistList _Contemporary;
		private ArtistList _Related;
		private ArtistList _Influencing;

		/// <summary>
		/// Returns the same Singleton.Instance on every call, so a change made through it is seen
		/// by every other caller of Empty.
		/// </summary>
		public static AffiliatedArtists Empty {
			get {
				return AffiliatedArtists.Singleton.Instance;
			}
		}
		/// <summary>
		/// Uses the runtime type, so for an AffiliatedArtists instance it yields
		/// "Eldelin.Msg.Rhapsody.AffiliatedArtists".
		/// </summary>
		public string MessageTypeName { 
			get { 
			 	return GetType().FullName; 
			}
		}

		public ArtistList Following { 
			get { 
				return _Following; 
			} 
			set { 
				_Following = value;
			} 
		}

		public ArtistList Contemporary { 
			get { 
				return _Contemporary; 
			} 
			set { 
				_Contemporary = value;
			} 
		}

		public ArtistList Related { 
			get { 
				return _Related; 
			} 
			set { 
				_Related = value;
			} 
		}

		public ArtistList Influencing { 
			get { 
				return _Influencing; 
			} 
			set { 
				_Influencing = value;
			} 
		}

		public override string ToString() { 
			return Messaging.StringMessageWriter.MessageToStringForLog(this); 
		}

		/// <summary>
		/// Switches on the first character only to narrow the candidates, then compares the whole
		/// name; a name that matches no case, such as "Fx", drops to the dynamic message. An empty
		/// name makes name[0] throw IndexOutOfRangeException, and a value of the wrong type makes
		/// the cast throw InvalidCastException.
		/// </summary>
		public void SetField(string name, object value) { 
			switch (name[0]) { 
				case 'F': 
					if (name == "Following") { 
						var typedValue = (ArtistList) value; 
					 	Following = typedValue; 
					 	return; 
					} 
					break;
				case 'C': 
					if (name == "Contemporary") { 
						var typedValue = (ArtistList) value; 
					 	Contemporary = typedValue; 
					 	return; 
					} 
					break;
				case 'R': 
					if (name == "Related") { 
						var typedValue = (ArtistList) value; 
					 	Related = typedValue; 
					 	return; 
					} 
					break;
				case 'I': 
					if (name == "Influencing") { 
						var typedValue = (ArtistList) value; 
					 	Influencing = typedValue; 
					 	return; 
					} 
					break;
			} 
			// Created on the first unknown name only, so messages without extra fields carry no
			// dynamic message.
			if (_dynamicmessage == null) { 
				_dynamicmessage = new Messaging.DynamicMessage();
			} 
			_dynamicmessage.SetField(name, value);
		}

		/// <summary>
		/// Deep copy: each non-null ArtistList child is cloned, a null child stays null, and the
		/// dynamic fields are cloned too, so edits to the copy's children don't reach this
		/// instance.
		/// </summary>
		public object Clone() { 
			var copy = new AffiliatedArtists();
			copy.Following = Following == null ? null : (ArtistList) Following.Clone();
			copy.Contemporary = Contemporary == null ? null : (ArtistList) Contemporary.Clone();
			copy.Related = Related == null ? null : (ArtistList) Related.Clone();
			copy.Influencing = Influencing == null ? null : (ArtistList) Influencing.Clone();

			if (_dynamicmessage != null) { copy._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone(); }
			return copy; 
		}
		/// <summary>
		/// Writes the four children in a fixed order and any dynamic fields last; null children are
		/// handed to the writer as they are.
		/// </summary>
		public void Serialize(IMessageWriter writer) { 
			writer.WriteObject("Following", _Following);
			writer.WriteObject("Contemporary", _Contemporary);
			writer.WriteObject("Related", _Related);
			writer.WriteObject("Influencing", _Influencing);
			if (_dynamicmessage != null) { _dynamicmessage.Serialize(writer); }
		}

		/// <summary>
		/// Replaces the named child with a fresh empty ArtistList and returns it for the caller to
		/// fill, so a second call for "Following" drops whatever the first list held. Other names
		/// get their child from the dynamic message.
		/// </summary>
		public IMessage MakeObjectField(string name) { 
			switch (name) {
				case "Following": {
					_Following = new ArtistList(); 
					return _Following; 
				}
				case "Contemporary": {
					_Contemporary = new ArtistList(); 
					return _Contemporary; 
				}
				case "Related": {
					_Related = new ArtistList(); 
					return _Related; 
				}
				case "Influencing": {
					_Influencing = new ArtistList(); 
					return _Influencing; 
				}
			}

			if (_dynamicmessage == null) { 
				_dynamicmessage = new Messaging.DynamicMessage();
			} 
			return _dynamicmessage.MakeObjectField(name);
		}

		/// <summary>
		/// Checks fields in declaration order and stops at the first problem. With prefix "" and
		/// Contemporary null, Following is first validated under "/Following", then "Non-nullable
		/// field /Contemporary is missing" is thrown.
		/// </summary>
		public void Validate(string prefix) {
			if (_Following == null) { 
				throw new System.FormatException(string.Format("Non-nullable field {0}/Following is missing", prefix)); 
			}

			_Following.Validate(prefix + "/Following");
			if (_Contemporary == null) { 
				throw new System.FormatException(string.Format("Non-nullable field {0}/Contemporary is missing", prefix)); 
			}

			_Contemporary.Validate(prefix + "/Contemporary");
			if (_Related == null) { 
				throw new System.FormatException(string.Format("Non-nullable field {0}/Related is missing", prefix)); 
			}

			_Related.Validate(prefix + "/Related");
			if (_Influencing == null) { 
				throw new System.FormatException(string.Format("Non-nullable field {0}/Influencing is missing", prefix)); 
			}

			_Influencing.Validate(prefix + "/Influencing");
		}

		/// <summary>
		/// Nulls every child, so Validate fails on Following until new lists are assigned.
		/// </summary>
		public void Clear() { 
			_Following = null; 
			_Contemporary = null; 
			_Related = null; 
			_Influencing = null; 
			_dynamicmessage = null;
		}

		/// <summary>
		/// Holds the one AffiliatedArtists that Empty hands out.
		/// </summary>
		internal class Singleton {
			private Singleton() {}
			public static AffiliatedArtists Instance = new AffiliatedArtists();
		} 
	}

	/// <summary>
	/// Holds a genre id, a name and a sub-genre count; the id and the count are tracked by set
	/// flags because Validate has no null state to test for them.
	/// </summary>
	public class SubGenre : IMessage, System.ICloneable {
		private Messaging.DynamicMessage _dynamicmessage;
		/// <summary>
		/// Bit 1 records that GenreId was assigned and bit 2 that SubGenreCount was; a field never
		/// assigned counts as missing even though it holds a default value.
		/// </summary>
		private uint _setFlag0;
		private System.Sooid _GenreId;
		private string _Name;
		private int _SubGenreCount;

		public static SubGenre Empty {
			get {
				return SubGenre.Singleton.Instance;
			}
		}
		public string MessageTypeName { 
			get { 
			 	return GetType().FullName; 
			}
		}

		public System.Sooid GenreId { 
			get { 
				return _GenreId; 
			} 
			set { 
				_GenreId = value;
				// Marks the field as set even when the value equals default(System.Sooid), so
				// assigning the default still passes Validate.
				_setFlag0 |= 1;
			} 
		}

		public string Name { 
			get { 
				return _Name; 
			} 
			set { 
				_Name = value;
			} 
		}

		public int SubGenreCount { 
			get { 
				return _SubGenreCount; 
			} 
			set { 
				_SubGenreCount = value;
				// Assigning 0 sets bit 2 just the same, which is how an explicit zero differs from
				// a count never sent.
				_setFlag0 |= 2;
			} 
		}

		public override string ToString() { 
			return Messaging.StringMessageWriter.MessageToStringForLog(this); 
		}

		public void SetField(string name, object value) { 
			switch (name[0]) { 
				case 'G': 
					if (name == "GenreId") { 
						var typedValue = (System.Sooid) value; 
					 	GenreId = typedValue; 
					 	return; 
					} 
					break;
				case 'N': 
					if (name == "Name") { 
						var typedValue = (string) value; 
					 	Name = typedValue; 
					 	return; 
					} 
					break;
				case 'S': 
					if (name == "SubGenreCount") { 
						// Unboxing needs a boxed int exactly; a boxed long or a null value throws
						// rather than converting.
						var typedValue = (int) value; 
					 	SubGenreCount = typedValue; 
					 	return; 
					} 
					break;
			} 
			if (_dynamicmessage == null) { 
				_dynamicmessage = new Messaging.DynamicMessage();
			} 
			_dynamicmessage.SetField(name, value);
		}

		public object Clone() { 
			var copy = new SubGenre();
			copy.GenreId = GenreId;
			copy.Name = Name;
			copy.SubGenreCount = SubGenreCount;

			if (_dynamicmessage != null) { copy._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone(); }
			return copy; 
		}
		public void Serialize(IMessageWriter writer) { 
			writer.WriteField("GenreId", _GenreId);
			writer.WriteField("Name", _Name);
			writer.WriteField("SubGenreCount", _SubGenreCount);
			if (_dynamicmessage != null) { _dynamicmessage.Serialize(writer); }
		}

		/// <summary>
		/// SubGenre has no child-message fields, so every name is handed to the dynamic message.
		/// </summary>
		public IMessage MakeObjectField(string name) { 
			if (_dynamicmessage == null) { 
				_dynamicmessage = new Messaging.DynamicMessage();
			} 
			return _dynamicmessage.MakeObjectField(name);
		}

		/// <summary>
		/// Checks run in order: GenreId flag, Name null test, SubGenreCount flag. With _setFlag0
		/// equal to 1, the first test gives 1 and passes, Name is tested, then 1 &amp; 2 gives 0
		/// and the SubGenreCount error is thrown.
		/// </summary>
		public void Validate(string prefix) {
			uint zeroIfFieldSet;
			zeroIfFieldSet = _setFlag0 & 1;
			if (zeroIfFieldSet == 0){ 
				throw new System.FormatException(string.Format("Non-nullable field {0}/GenreId is missing", prefix)); 
			}

			if (_Name == null) { 
				throw new System.FormatException(string.Format("Non-nullable field {0}/Name is missing", prefix)); 
			}

			zeroIfFieldSet = _setFlag0 & 2;
			if (zeroIfFieldSet == 0){ 
				throw new System.FormatException(string.Format("Non-nullable field {0}/SubGenreCount is missing", prefix)); 
			}

		}

		/// <summary>
		/// Resetting _setFlag0 to 0 matters as much as resetting the values: without it Validate
		/// would treat the cleared id and count as still set.
		/// </summary>
		public void Clear() { 
			_GenreId=default(System.Sooid);
			_Name=null; 
			_SubGenreCount=0; 
			_setFlag0 = 0;
			_dynamicmessage = null;
		}

		internal class Singleton {
			private Singleton() {}
			public static SubGenre Instance = new SubGenre();
		} 
	}

	/// <summary>
	/// Carries a genre with its sub-genres; SubGenres is appended to, not replaced, as the reader
	/// delivers items one by one.
	/// </summary>
	public class Genre : IMessage, System.ICloneable {
		private Messaging.DynamicMessage _dynamicmessage;
		private uint _setFlag0;
		private System.Sooid _GenreId;
		private string _Name;
		private string _Description;
		/// <summary>
		/// Created with the instance, so the list exists from the start; Clear empties it in place.
		/// </summary>
		private System.Collections.Generic.List<SubGenre> _SubGenres = new System.Collections.Generic.List<SubGenre>();

		public static Genre Empty {
			get {
				return Genre.Singleton.Instance;
			}
		}
		public string MessageTypeName { 
			get { 
			 	return GetType().FullName; 
			}
		}

		public System.Sooid GenreId { 
			get { 
				return _GenreId; 
			} 
			set { 
				_GenreId = value;
				_setFlag0 |= 1;
			} 
		}

		public string Name { 
			get { 
				return _Name; 
			} 
			set { 
				_Name = value;
			} 
		}

		public string Description { 
			get { 
				return _Description; 
			} 
			set { 
				_Description = value;
			} 
		}

		/// <summary>
		/// The getter hands out the live list, so adding through it changes the message; the setter
		/// copies the given items into a new list, so later changes to the source don't show here,
		/// and a null argument makes the List constructor throw ArgumentNullException.
		/// </summary>
		public System.Collections.Generic.IList<SubGenre> SubGenres { 
			get { 
				return _SubGenres; 
			} 
			set { 
				_SubGenres = new System.Collections.Generic.List<SubGenre>(value);
			} 
		}

		public override string ToString() { 
			return Messaging.StringMessageWriter.MessageToStringForLog(this); 
		}

		public void SetField(string name, object value) { 
			switch (name[0]) { 
				case 'G': 
					if (name == "GenreId") { 
						var typedValue = (System.Sooid) value; 
					 	GenreId = typedValue; 
					 	return; 
					} 
					break;
				case 'N': 
					if (name == "Name") { 
						var typedValue = (string) value; 
					 	Name = typedValue; 
					 	return; 
					} 
					break;
				case 'D': 
					if (name == "Description") { 
						var typedValue = (string) value; 
					 	Description = typedValue; 
					 	return; 
					} 
					break;
				case 'S': 
					// Each call appends one SubGenre, so three calls with "SubGenres" leave three
					// items; a null value is appended as well.
					if (name == "SubGenres") { 
						var typedValue = (SubGenre) value; 
					 	_SubGenres.Add(typedValue); 
					 	return; 
					} 
					break;
			} 
			if (_dynamicmessage == null) { 
				_dynamicmessage = new Messaging.DynamicMessage();
			} 
			_dynamicmessage.SetField(name, value);
		}

		public object Clone() { 
			var copy = new Genre();
			copy.GenreId = GenreId;
			copy.Name = Name;
			copy.Description = Description;
			// Each sub-genre is cloned, giving the copy its own items rather than shared
			// references.
			foreach (var item in _SubGenres) { 
				copy.SubGenres.Add((SubGenre) item.Clone());
			}


			if (_dynamicmessage != null) { copy._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone(); }
			return copy; 
		}
		public void Serialize(IMessageWriter writer) { 
			writer.WriteField("GenreId", _GenreId);
			writer.WriteField("Name", _Name);
			writer.WriteField("Description", _Description);
			// Each item is written under the array name between BeginArray and EndArray; an empty
			// list still writes the begin and end pair.
			writer.BeginArray("SubGenres");
			foreach (var item in _SubGenres) { 
				writer.WriteObject("SubGenres", item);
			}

			writer.EndArray("SubGenres");
			if (_dynamicmessage != null) { _dynamicmessage.Serialize(writer); }
		}

		/// <summary>
		/// Each "SubGenres" call appends a new empty SubGenre and returns it, so items keep their
		/// arrival order.
		/// </summary>
		public IMessage MakeObjectField(string name) { 
			switch (name) {
				case "SubGenres": {
					var newMessage = new SubGenre(); 
					_SubGenres.Add(newMessage); 
					return newMessage; 
				}
			}

			if (_dynamicmessage == null) { 
				_dynamicmessage = new Messaging.DynamicMessage();
			} 
			return _dynamicmessage.MakeObjectField(name);
		}

		/// <summary>
		/// Description is required just as Name is; an empty string passes, since only null is
		/// rejected.
		/// </summary>
		public void Validate(string prefix) {
			uint zeroIfFieldSet;
			zeroIfFieldSet = _setFlag0 & 1;
			if (zeroIfFieldSet == 0){ 
				throw new System.FormatException(string.Format("Non-nullable field {0}/GenreId is missing", prefix)); 
			}

			if (_Name == null) { 
				throw new System.FormatException(string.Format("Non-nullable field {0}/Name is missing", prefix)); 
			}

			if (_Description == null) { 
				throw new System.FormatException(string.Format("Non-nullable field {0}/Description is missing", prefix)); 
			}

			{
				int __i = 0;
				string tempPrefix;
				var __sublist = _SubGenres.GetEnumerator();
				while(__sublist.MoveNext()) {
					{
						// The index goes before the list name: with prefix "/x", the second item
						// is checked as "/x[1]/SubGenres", so if its GenreId is set but Name is
						// null the message reads "Non-nullable field /x[1]/SubGenres/Name is
						// missing". A null item makes Current.Validate throw
						// NullReferenceException instead of a FormatException.
						tempPrefix = prefix + "[" + __i.ToString() + "]" + "/SubGenres";
						
						__sublist.Current.Validate(tempPrefix);
						++__i;
					}
				}
				__sublist.Dispose();
			}		}

		public void Clear() { 
			_GenreId=default(System.Sooid);
			_Name=null; 
			_Description=null; 
			// Clears in place, so a reference taken earlier from the SubGenres getter also becomes
			// empty.
			_SubGenres.Clear();
			_setFlag0 = 0;
			_dynamicmessage = null;
		}

		internal class Singleton {
			private Singleton() {}
			public static Genre Instance = new Genre();
		} 
	}

	/// <summary>
	/// A counted list of artists: TotalCount is a separate required number, and nothing here ties
	/// it to the number of entries in Artists.
	/// </summary>
	public class ArtistList : IMessage, System.ICloneable {
		private Messaging.DynamicMessage _dynamicmessage;
		/// <summary>
		/// Only bit 1 is used, for TotalCount.
		/// </summary>
		private uint _setFlag0;
		private int _TotalCount;
		private System.Collections.Generic.List<Artist> _Artists = new System.Collections.Generic.List<Artist>();

		public static ArtistList Empty {
			get {
				return ArtistList.Singleton.Instance;
			}
		}
		public string MessageTypeName { 
			get { 
			 	return GetType().FullName; 
			}
		}

		public int TotalCount { 
			get { 
				return _TotalCount; 
			} 
			set { 
				_TotalCount = value;
				_setFlag0 |= 1;
			} 
		}

		public System.Collections.Generic.IList<Artist> Artists { 
			get { 
				return _Artists; 
			} 
			set { 
				// Copies the given items into a new list; the getter, by contrast, exposes the
				// live list.
				_Artists = new System.Collections.Generic.List<Artist>(value);
			} 
		}

		public override string ToString() { 
			return Messaging.StringMessageWriter.MessageToStringForLog(this); 
		}

		public void SetField(string name, object value) { 
			switch (name[0]) { 
				case 'T': 
					if (name == "TotalCount") { 
						var typedValue = (int) value; 
					 	TotalCount = typedValue; 
					 	return; 
					} 
					break;
				case 'A': 
					if (name == "Artists") { 
						var typedValue = (Artist) value; 
					 	// Appends rather than replaces, matching how array elements arrive one at
					 	// a time.
					 	_Artists.Add(typedValue); 
					 	return; 
					} 
					break;
			} 
			if (_dynamicmessage == null) { 
				_dynamicmessage = new Messaging.DynamicMessage();
			} 
			_dynamicmessage.SetField(name, value);
		}

		public object Clone() { 
			var copy = new ArtistList();
			copy.TotalCount = TotalCount;
			foreach (var item in _Artists) { 
				// Items are cloned one by one; the count is copied through the TotalCount setter.
				copy.Artists.Add((Artist) item.Clone());
			}


			if (_dynamicmessage != null) { copy._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone(); }
			return copy; 
		}
		/// <summary>
		/// TotalCount goes first, then the array of artists, then dynamic fields; this is the order
		/// a reader sees.
		/// </summary>
		public void Serialize(IMessageWriter writer) { 
			writer.WriteField("TotalCount", _TotalCount);
			writer.BeginArray("Artists");
			foreach (var item in _Artists) { 
				writer.WriteObject("Artists", item);
			}

			writer.EndArray("Artists");
			if (_dynamicmessage != null) { _dynamicmessage.Serialize(writer); }
		}

		/// <summary>
		/// Each "Artists" call adds a new Artist to the end and returns it for filling.
		/// </summary>
		public IMessage MakeObjectField(string name) { 
			switch (name) {
				case "Artists": {
					var newMessage = new Artist(); 
					_Artists.Add(newMessage); 
					return newMessage; 
				}
			}

			if (_dynamicmessage == null) { 
				_dynamicmessage = new Messaging.DynamicMessage();
			} 
			return _dynamicmessage.MakeObjectField(name);
		}

		/// <summary>
		/// With prefix "/Following", TotalCount is checked first, then the artist at index 2 is
		/// validated as "/Following[2]/Artists". An empty list passes once TotalCount is set.
		/// </summary>
		public void Validate(string prefix) {
			uint zeroIfFieldSet;
			zeroIfFieldSet = _setFlag0 & 1;
			if (zeroIfFieldSet == 0){ 
				throw new System.FormatException(string.Format("Non-nullable field {0}/TotalCount is missing", prefix)); 
			}

			{
				int __i = 0;
				string tempPrefix;
				var __sublist = _Artists.GetEnumerator();
				while(__sublist.MoveNext()) {
					{
						tempPrefix = prefix + "[" + __i.ToString() + "]" + "/Artists";
						
						__sublist.Current.Validate(tempPrefix);
						++__i;
					}
				}
				// Reached only when every item validates; an item that throws leaves the loop
				// before this call.
				__sublist.Dispose();
			}		}

		/// <summary>
		/// Resets the count and its flag together, so Validate demands a new TotalCount afterwards.
		/// </summary>
		public void Clear() { 
			_TotalCount=0; 
			_Artists.Clear();
			_setFlag0 = 0;
			_dynamicmessage = null;
		}

		internal class Singleton {
			private Singleton() {}
			public static ArtistList Instance = new ArtistList();
		} 
	}

	/// <summary>
	/// Same layout as ArtistList, holding tracks.
	/// </summary>
	public class TrackList : IMessage, System.ICloneable {
		private Messaging.DynamicMessage _dynamicmessage;
		private uint _setFlag0;
		private int _TotalCount;
		private System.Collections.Generic.List<Track> _Tracks = new System.Collections.Generic.List<Track>();

		public static TrackList Empty {
			get {
				return TrackList.Singleton.Instance;
			}
		}
		public string MessageTypeName { 
			get { 
			 	return GetType().FullName; 
			}
		}

		public int TotalCount { 
			get { 
				return _TotalCount; 
			} 
			set { 
				_TotalCount = value;
				_setFlag0 |= 1;
			} 
		}

		public System.Collections.Generic.IList<Track> Tracks { 
			get { 
				return _Tracks; 
			} 
			set { 
				_Tracks = new System.Collections.Generic.List<Track>(value);
			} 
		}

		public override string ToString() { 
			return Messaging.StringMessageWriter.MessageToStringForLog(this); 
		}

		public void SetField(string name, object value) { 
			// Both known names start with 'T', so one case tests them in turn; "Tx", for example,
			// reaches the dynamic message after both tests fail.
			switch (name[0]) { 
				case 'T': 
					if (name == "TotalCount") { 
						var typedValue = (int) value; 
					 	TotalCount = typedValue; 
					 	return; 
					} 
					
					if (name == "Tracks") { 
						var typedValue = (Track) value; 
					 	_Tracks.Add(typedValue); 
					 	return; 
					} 
					break;
			} 
			if (_dynamicmessage == null) { 
				_dynamicmessage = new Messaging.DynamicMessage();
			} 
			_dynamicmessage.SetField(name, value);
		}

		public object Clone() { 
			var copy = new TrackList();
			copy.TotalCount = TotalCount;
			foreach (var item in _Tracks) { 
				copy.Tracks.Add((Track) item.Clone());
			}


			if (_dynamicmessage != null) { copy._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone(); }
			return copy; 
		}
		public void Serialize(IMessageWriter writer) { 
			writer.WriteField("TotalCount", _TotalCount);
			writer.BeginArray("Tracks");
			foreach (var item in _Tracks) { 
				writer.WriteObject("Tracks", item);
			}

			writer.EndArray("Tracks");
			if (_dynamicmessage != null) { _dynamicmessage.Serialize(writer); }
		}

		public IMessage MakeObjectField(string name) { 
			switch (name) {
				// Each call appends a fresh Track and returns it.
				case "Tracks": {
					var newMessage = new Track(); 
					_Tracks.Add(newMessage); 
					return newMessage; 
				}
			}

			if (_dynamicmessage == null) { 
				_dynamicmessage = new Messaging.DynamicMessage();
			} 
			return _dynamicmessage.MakeObjectField(name);
		}

		/// <summary>
		/// Each track is validated under a path like "/x[0]/Tracks"; the rules for a single track
		/// come from Track's own Validate.
		/// </summary>
		public void Validate(string prefix) {
			uint zeroIfFieldSet;
			zeroIfFieldSet = _setFlag0 & 1;
			if (zeroIfFieldSet == 0){ 
				throw new System.FormatException(string.Format("Non-nullable field {0}/TotalCount is missing", prefix)); 
			}

			{
				int __i = 0;
				string tempPrefix;
				var __sublist = _Tracks.GetEnumerator();
				while(__sublist.MoveNext()) {
					{
						tempPrefix = prefix + "[" + __i.ToString() + "]" + "/Tracks";
						
						__sublist.Current.Validate(tempPrefix);
						++__i;
					}
				}
				__sublist.Dispose();
			}		}

		/// <summary>
		/// Empties the list in place and drops the set flag and the dynamic fields.
		/// </summary>
		public void Clear() { 
			_TotalCount=0; 
			_Tracks.Clear();
			_setFlag0 = 0;
			_dynamicmessage = null;
		}

		internal class Singleton {
			private Singleton() {}
			public static TrackList Instance = new TrackList();
		} 
	}

	/// <summary>
	/// Same layout as ArtistList, holding albums.
	/// </summary>
	public class AlbumList : IMessage, System.ICloneable {
		private Messaging.DynamicMessage _dynamicmessage;
		private uint _setFlag0;
		private int _TotalCount;
		private System.Collections.Generic.List<Album> _Albums = new System.Collections.Generic.List<Album>();

		public static AlbumList Empty {
			get {
				return AlbumList.Singleton.Instance;
			}
		}
		public string MessageTypeName { 
			get { 
			 	return GetType().FullName; 
			}
		}

		public int TotalCount { 
			get { 
				return _TotalCount; 
			} 
			set { 
				_TotalCount = value;
				_setFlag0 |= 1;
			} 
		}

		public System.Collections.Generic.IList<Album> Albums { 
			get { 
				return _Albums; 
			} 
			set { 
				_Albums = new System.Collections.Generic.List<Album>(value);
			} 
		}

		public override string ToString() { 
			return Messaging.StringMessageWriter.MessageToStringForLog(this); 
		}

		public void SetField(string name, object value) { 
			switch (name[0]) { 
				case 'T': 
					if (name == "TotalCount") { 
						var typedValue = (int) value; 
					 	TotalCount = typedValue; 
					 	return; 
					} 
					break;
				case 'A': 
					// Appends one Album per call.
					if (name == "Albums") { 
						var typedValue = (Album) value; 
					 	_Albums.Add(typedValue); 
					 	return; 
					} 
					break;
			} 
			if (_dynamicmessage == null) { 
				_dynamicmessage = new Messaging.DynamicMessage();
			} 
			_dynamicmessage.SetField(name, value);
		}

		public object Clone() { 
			var copy = new AlbumList();
			copy.TotalCount = TotalCount;
			foreach (var item in _Albums) { 
				copy.Albums.Add((Album) item.Clone());
			}


			if (_dynamicmessage != null) { copy._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone(); }
			return copy; 
		}
		public void Serialize(IMessageWriter writer) { 
			writer.WriteField("TotalCount", _TotalCount);
			writer.BeginArray("Albums");
			foreach (var item in _Albums) { 
				writer.WriteObject("Albums", item);
			}

			writer.EndArray("Albums");
			if (_dynamicmessage != null) { _dynamicmessage.Serialize(writer); }
		}

		public IMessage MakeObjectField(string name) { 
			switch (name) {
				case "Albums": {
					var newMessage = new Album(); 
					_Albums.Add(newMessage); 
					return newMessage; 
				}
			}

			if (_dynamicmessage == null) { 
				_dynamicmessage = new Messaging.DynamicMessage();
			} 
			return _dynamicmessage.MakeObjectField(name);
		}

		/// <summary>
		/// TotalCount must be set; each Album is then validated under prefix + "[i]/Albums".
		/// </summary>
		public void Validate(string prefix) {
			uint zeroIfFieldSet;
			zeroIfFieldSet = _setFlag0 & 1;
			if (zeroIfFieldSet == 0){ 
				throw new System.FormatException(string.Format("Non-nullable field {0}/TotalCount is missing", prefix)); 
			}

			{
				int __i = 0;
				string tempPrefix;
				var __sublist = _Albums.GetEnumerator();
				while(__sublist.MoveNext()) {
					{
						tempPrefix = prefix + "[" + __i.ToString() + "]" + "/Albums";
						
						__sublist.Current.Validate(tempPrefix);
						++__i;
					}
				}
				__sublist.Dispose();
			}		}

		/// <summary>
		/// Clears the albums in place and resets the count flag.
		/// </summary>
		public void Clear() { 
			_TotalCount=0; 
			_Albums.Clear();
			_setFlag0 = 0;
			_dynamicmessage = null;
		}

		internal class Singleton {
			private Singleton() {}
			public static AlbumList Instance = new AlbumList();
		} 
	}

	/// <summary>
	/// Name and id of an artist; the id is tracked by a set flag, the name by a null test.
	/// </summary>
	public class Artist : IMessage, System.ICloneable {
		private Messaging.DynamicMessage _dynamicmessage;
		/// <summary>
		/// Bit 1 records that ArtistId was assigned.
		/// </summary>
		private uint _setFlag0;
		private string _Name;
		private System.Sooid _ArtistId;

		public static Artist Empty {
			get {
				return Artist.Singleton.Instance;
			}
		}
		public string MessageTypeName { 
			get { 
			 	return GetType().FullName; 
			}
		}

		public string Name { 
			get { 
				return _Name; 
			} 
			set { 
				_Name = value;
			} 
		}

		public System.Sooid ArtistId { 
			get { 
				return _ArtistId; 
			} 
			set { 
				_ArtistId = value;
				_setFlag0 |= 1;
			} 
		}

		public override string ToString() { 
			return Messaging.StringMessageWriter.MessageToStringForLog(this); 
		}

		/// <summary>
		/// 'N' and 'A' are the only first letters handled; any other name goes straight to the
		/// dynamic message.
		/// </summary>
		public void SetField(string name, object value) { 
			switch (name[0]) { 
				case 'N': 
					if (name == "Name") { 
						var typedValue = (string) value; 
					 	Name = typedValue; 
					 	return; 
					} 
					break;
				case 'A': 
					if (name == "ArtistId") { 
						var typedValue = (System.Sooid) value; 
					 	ArtistId = typedValue; 
					 	return; 
					} 
					break;
			} 
			if (_dynamicmessage == null) { 
				_dynamicmessage = new Messaging.DynamicMessage();
			} 
			_dynamicmessage.SetField(name, value);
		}

		/// <summary>
		/// Both fields are copied by assignment; the id goes through its setter, so the copy's bit
		/// 1 is set.
		/// </summary>
		public object Clone() { 
			var copy = new Artist();
			copy.Name = Name;
			copy.ArtistId = ArtistId;

			if (_dynamicmessage != null) { copy._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone(); }
			return copy; 
		}
		public void Serialize(IMessageWriter writer) { 
			writer.WriteField("Name", _Name);
			writer.WriteField("ArtistId", _ArtistId);
			if (_dynamicmessage != null) { _dynamicmessage.Serialize(writer); }
		}

		/// <summary>
		/// No child-message fields here, so all names go to the dynamic message.
		/// </summary>
		public IMessage MakeObjectField(string name) { 
			if (_dynamicmessage == null) { 
				_dynamicmessage = new Messaging.DynamicMessage();
			} 
			return _dynamicmessage.MakeObjectField(name);
		}

		/// <summary>
		/// Name is checked before ArtistId, so an artist missing both reports the name.
		/// </summary>
		public void Validate(string prefix) {
			if (_Name == null) { 
				throw new System.FormatException(string.Format("Non-nullable field {0}/Name is missing", prefix)); 
			}

			uint zeroIfFieldSet;
			zeroIfFieldSet = _setFlag0 & 1;
			if (zeroIfFieldSet == 0){ 
				throw new System.FormatException(string.Format("Non-nullable field {0}/ArtistId is missing", prefix)); 
			}

		}

		public void Clear() { 
			_Name=null; 
			_ArtistId=default(System.Sooid);
			_setFlag0 = 0;
			_dynamicmessage = null;
		}

		internal class Singleton {
			private Singleton() {}
			public static Artist Instance = new Artist();
		} 
	}

	/// <summary>
	/// Detail view of an artist: the Artist under Basic, three text fields, genre ids and albums.
	/// </summary>
	public class ArtistFull : IMessage, System.ICloneable {
		private Messaging.DynamicMessage _dynamicmessage;
		private Artist _Basic;
		private string _Blurb;
		private string _Bio;
		private string _BioAuthor;
		/// <summary>
		/// Ids are held as plain values, not messages, so Clone copies them without calling Clone
		/// and Validate does not check them.
		/// </summary>
		private System.Collections.Generic.List<System.Sooid> _GenreIds = new System.Collections.Generic.List<System.Sooid>();
		private System.Collections.Generic.List<Album> _Albums = new System.Collections.Generic.List<Album>();

		public static ArtistFull Empty {
			get {
				return ArtistFull.Singleton.Instance;
			}
		}
		public string MessageTypeName { 
			get { 
			 	return GetType().FullName; 
			}
		}

		public Artist Basic { 
			get { 
				return _Basic; 
			} 
			set { 
				_Basic = value;
			} 
		}

		public string Blurb { 
			get { 
				return _Blurb; 
			} 
			set { 
				_Blurb = value;
			} 
		}

		public string Bio { 
			get { 
				return _Bio; 
			} 
			set { 
				_Bio = value;
			} 
		}

		public System.Collections.Generic.IList<System.Sooid> GenreIds { 
			get { 
				return _GenreIds; 
			} 
			set { 
				_GenreIds = new System.Collections.Generic.List<System.Sooid>(value);
			} 
		}

		public string BioAuthor { 
			get { 
				return _BioAuthor; 
			} 
			set { 
				_BioAuthor = value;
			} 
		}

		public System.Collections.Generic.IList<Album> Albums { 
			get { 
				return _Albums; 
			} 
			set { 
				_Albums = new System.Collections.Generic.List<Album>(value);
			} 
		}

		public override string ToString() { 
			return Messaging.StringMessageWriter.MessageToStringForLog(this); 
		}

		public void SetField(string name, object value) { 
			// Four names share 'B' and are tested in the order Basic, Blurb, Bio, BioAuthor; each
			// test compares the whole name, so "Bio" never catches "BioAuthor".
			switch (name[0]) { 
				case 'B': 
					if (name == "Basic") { 
						var typedValue = (Artist) value; 
					 	Basic = typedValue; 
					 	return; 
					} 
					
					if (name == "Blurb") { 
						var typedValue = (string) value; 
					 	Blurb = typedValue; 
					 	return; 
					} 
					
					if (name == "Bio") { 
						var typedValue = (string) value; 
					 	Bio = typedValue; 
					 	return; 
					} 
					
					if (name == "BioAuthor") { 
						var typedValue = (string) value; 
					 	BioAuthor = typedValue; 
					 	return; 
					} 
					break;
				case 'G': 
					if (name == "GenreIds") { 
						var typedValue = (System.Sooid) value; 
					 	// Appends one id per call.
					 	_GenreIds.Add(typedValue); 
					 	return; 
					} 
					break;
				case 'A': 
					if (name == "Albums") { 
						var typedValue = (Album) value; 
					 	_Albums.Add(typedValue); 
					 	return; 
					} 
					break;
			} 
			if (_dynamicmessage == null) { 
				_dynamicmessage = new Messaging.DynamicMessage();
			} 
			_dynamicmessage.SetField(name, value);
		}

		public object Clone() { 
			var copy = new ArtistFull();
			// Basic is cloned when present; the strings are shared, which is enough because .NET
			// strings can't be changed.
			copy.Basic = Basic == null ? null : (Artist) Basic.Clone();
			copy.Blurb = Blurb;
			copy.Bio = Bio;
			// Ids are added as they are, without cloning.
			foreach (var item in _GenreIds) { 
				copy.GenreIds.Add(item);
			}

			copy.BioAuthor = BioAuthor;
			foreach (var item in _Albums) { 
				copy.Albums.Add((Album) item.Clone());
			}


			if (_dynamicmessage != null) { copy._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone(); }
			return copy; 
		}
		/// <summary>
		/// Output order follows this method, not declaration order: BioAuthor is written after the
		/// GenreIds array.
		/// </summary>
		public void Serialize(IMessageWriter writer) { 
			writer.WriteObject("Basic", _Basic);
			writer.WriteField("Blurb", _Blurb);
			writer.WriteField("Bio", _Bio);
			writer.BeginArray("GenreIds");
			foreach (var item in _GenreIds) { 
				writer.WriteField("GenreIds", item);
			}

			writer.EndArray("GenreIds");
			writer.WriteField("BioAuthor", _BioAuthor);
			writer.BeginArray("Albums");
			foreach (var item in _Albums) { 
				writer.WriteObject("Albums", item);
			}

			writer.EndArray("Albums");
			if (_dynamicmessage != null) { _dynamicmessage.Serialize(writer); }
		}

		/// <summary>
		/// "Basic" replaces the child on each call, while "Albums" appends a new album; GenreIds
		/// are not objects, so a "GenreIds" request reaches the dynamic message.
		/// </summary>
		public IMessage MakeObjectField(string name) { 
			switch (name) {
				case "Basic": {
					_Basic = new Artist(); 
					return _Basic; 
				}
				case "Albums": {
					var newMessage = new Album(); 
					_Albums.Add(newMessage); 
					return newMessage; 
				}
			}

			if (_dynamicmessage == null) { 
				_dynamicmessage = new Messaging.DynamicMessage();
			} 
			return _dynamicmessage.MakeObjectField(name);
		}

		/// <summary>
		/// Basic must be present and valid under prefix + "/Basic", the three strings must be
		/// non-null, and each album is validated under prefix + "[i]/Albums"; GenreIds may be
		/// empty.
		/// </summary>
		public void Validate(string prefix) {
			if (_Basic == null) { 
				throw new System.FormatException(string.Format("Non-nullable field {0}/Basic is missing", prefix)); 
			}

			_Basic.Validate(prefix + "/Basic");
			if (_Blurb == null) { 
				throw new System.FormatException(string.Format("Non-nullable field {0}/Blurb is missing", prefix)); 
			}

			if (_Bio == null) { 
				throw new System.FormatException(string.Format("Non-nullable field {0}/Bio is missing", prefix)); 
			}

			if (_BioAuthor == null) { 
				throw new System.FormatException(string.Format("Non-nullable field {0}/BioAuthor is missing", prefix)); 
			}

			{
				int __i = 0;
				string tempPrefix;
				var __sublist = _Albums.GetEnumerator();
				while(__sublist.MoveNext()) {
					{
						tempPrefix = prefix + "[" + __i.ToString() + "]" + "/Albums";
						
						__sublist.Current.Validate(tempPrefix);
						++__i;
					}
				}
				__sublist.Dispose();
			}		}

		/// <summary>
		/// Lists are cleared in place and the references nulled; this class has no set flags to
		/// reset.
		/// </summary>
		public void Clear() { 
			_Basic = null; 
			_Blurb = null; 
			_Bio = null; 
			_GenreIds.Clear();
			_BioAuthor = null; 
			_Albums.Clear();
			_dynamicmessage = null;
		}

		internal class Singleton {
			private Singleton() {}
			public static ArtistFull Instance = new ArtistFull();
		} 
	}
}
