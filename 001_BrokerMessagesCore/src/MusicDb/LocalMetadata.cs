/*
 * Three message types hold performer metadata, a work record and the work's user-editable
 * metadata, and each can be filled by name, copied, written out, checked and reset. A reader fills
 * them through SetField for plain values and array items, and through MakeObjectField for nested
 * objects, which it then fills in place. Any name a class does not know goes to a DynamicMessage
 * that is created on first use, so those fields still pass through Clone and Serialize. LocalWork
 * holds a LocalWorkMetadata, and its Clone and Validate recurse into it. Validate throws
 * FormatException naming the path of the first required field that is missing.
 */
namespace MusicDb {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Messaging;
	
	
	///<summary>Stores metadata for a Local Performer.</summary>
	public class LocalPerformerMetadata : IMessage, System.ICloneable {
		private string _Name;
		private Nullable<bool> _IsVariousArtists;
		private Nullable<bool> _IsUnknownComposer;
		/// <summary>
		/// Holds fields whose names this class does not recognise; it stays null until the first
		/// unknown name arrives, and Serialize writes its fields after the known ones.
		/// </summary>
		private DynamicMessage _dynamicmessage;
		
		public LocalPerformerMetadata() {
		}
		
		/// <summary>
		/// Returns the same instance on every call, held by the nested Singleton class, so any
		/// change made to it is seen by every caller of Empty.
		/// </summary>
		public static LocalPerformerMetadata Empty {
			get {
				return Singleton.Instance;
			}
		}
		
		public string MessageTypeName {
			get {
				// Uses the runtime type, so an instance of a subclass reports the subclass's full
				// name.
				return GetType().FullName;
			}
		}
		
		/// <summary>
		/// Name of the performer by which to search on an index server.
		/// </summary>
		public string Name {
			get {
				return _Name;
			}
			set {
				_Name = value;
			}
		}
		
		public Nullable<bool> IsVariousArtists {
			get {
				return _IsVariousArtists;
			}
			set {
				_IsVariousArtists = value;
			}
		}
		
		public Nullable<bool> IsUnknownComposer {
			get {
				return _IsUnknownComposer;
			}
			set {
				_IsUnknownComposer = value;
			}
		}
		
		#region Message Implementations
		
		
		public override string ToString() {
			return Messaging.StringMessageWriter.MessageToStringForLog(this);
		}
		
		/// <summary>
		/// Each known case unboxes with a direct cast, so a boxed value of another type throws
		/// InvalidCastException, and a null value for the bool cases throws NullReferenceException.
		/// </summary>
		public void SetField(string name, object value) {
			switch (name) {
				case "Name":
					string NameValue = ((string)(value));
					Name = NameValue;
					break;
				case "IsVariousArtists":
					bool IsVariousArtistsValue = ((bool)(value));
					IsVariousArtists = IsVariousArtistsValue;
					break;
				case "IsUnknownComposer":
					bool IsUnknownComposerValue = ((bool)(value));
					IsUnknownComposer = IsUnknownComposerValue;
					break;
				default:
					if ((_dynamicmessage == null)) {
						_dynamicmessage = new DynamicMessage();
					}
					_dynamicmessage.SetField(name, value);
					break;
			}
		}
		
		
		/// <summary>
		/// Known fields are copied through their setters, and the dynamic fields are cloned so the
		/// copy never shares that object with the source.
		/// </summary>
		public object Clone() {
			LocalPerformerMetadata newobj = new LocalPerformerMetadata();
			newobj.Name = this.Name;
			newobj.IsVariousArtists = this.IsVariousArtists;
			newobj.IsUnknownComposer = this.IsUnknownComposer;
			if ((_dynamicmessage != null)) {
				newobj._dynamicmessage = ((DynamicMessage)(_dynamicmessage.Clone()));
			}
			return newobj;
		}
		
		/// <summary>
		/// Only set fields are written, so a freshly constructed instance writes nothing except any
		/// dynamic fields.
		/// </summary>
		public void Serialize(IMessageWriter writer) {
			if ((_Name != null)) {
				writer.WriteField("Name", _Name);
			}
			if (_IsVariousArtists.HasValue) {
				writer.WriteField("IsVariousArtists", _IsVariousArtists.Value);
			}
			if (_IsUnknownComposer.HasValue) {
				writer.WriteField("IsUnknownComposer", _IsUnknownComposer.Value);
			}
			if ((_dynamicmessage != null)) {
				_dynamicmessage.Serialize(writer);
			}
		}
		
		/// <summary>
		/// No known field here is an object, so every name is delegated to the dynamic message.
		/// </summary>
		public IMessage MakeObjectField(string name) {
			if ((_dynamicmessage == null)) {
				_dynamicmessage = new DynamicMessage();
			}
			return _dynamicmessage.MakeObjectField(name);
		}
		
		/// <summary>
		/// All three fields are nullable, and this method checks none of them.
		/// </summary>
		public void Validate(string prefix) {
		}
		
		/// <summary>
		/// Returns the object to its just-constructed state, which drops any unknown fields as
		/// well.
		/// </summary>
		public void Clear() {
			_Name = null;
			_IsVariousArtists = null;
			_IsUnknownComposer = null;
			_dynamicmessage = null;
		}
		
		#endregion
		
		#region Singleton
		
		sealed class Singleton {
			
			public static LocalPerformerMetadata Instance = new LocalPerformerMetadata();
			
			private Singleton() {
			}
		}
		
		#endregion
	}
	
	///<summary>This structure contains all user-changeable metadata and data which is derived directly from performer metadata.</summary>
	public class LocalWork : IMessage, System.ICloneable {
		private DynamicMessage _dynamicmessage;
		/// <summary>
		/// Bit 1 records that WorkId was assigned, because a Sooid value cannot be null; Validate
		/// reads this bit and Clear resets it.
		/// </summary>
		private uint _setFlag0;
		private Sooid _WorkId;
		private Nullable<long> _Timestamp;
		private LocalWorkMetadata _LocalMetadata;
		
		public LocalWork() {
		}
		
		public static LocalWork Empty {
			get {
				return Singleton.Instance;
			}
		}
		
		public string MessageTypeName {
			get {
				return GetType().FullName;
			}
		}
		
		/// <summary>
		/// ID for this work that is shared by all accounts.
		/// </summary>
		public Sooid WorkId {
			get {
				return _WorkId;
			}
			set {
				_WorkId = value;
				// The bit is set on any assignment, even of a default Sooid, so Validate tests
				// that the setter was called, not what value was stored.
				_setFlag0 = (_setFlag0 | 1);
			}
		}
		
		/// <summary>
		/// Timestamp of data. This is for detecting "conflicts" during a data commit. Use ticks of current CLR time.
		/// </summary>
		public Nullable<long> Timestamp {
			get {
				return _Timestamp;
			}
			set {
				_Timestamp = value;
			}
		}
		
		/// <summary>
		/// User definable metadata.
		/// </summary>
		public LocalWorkMetadata LocalMetadata {
			get {
				return _LocalMetadata;
			}
			set {
				_LocalMetadata = value;
			}
		}
		
		#region Message Implementations
		
		
		public override string ToString() {
			return Messaging.StringMessageWriter.MessageToStringForLog(this);
		}
		
		public void SetField(string name, object value) {
			switch (name) {
				case "WorkId":
					Sooid WorkIdValue = ((Sooid)(value));
					WorkId = WorkIdValue;
					break;
				case "Timestamp":
					long TimestampValue = ((long)(value));
					Timestamp = TimestampValue;
					break;
				case "LocalMetadata":
					// The incoming object is stored by reference and is not cloned.
					LocalWorkMetadata LocalMetadataValue = ((LocalWorkMetadata)(value));
					LocalMetadata = LocalMetadataValue;
					break;
				default:
					if ((_dynamicmessage == null)) {
						_dynamicmessage = new DynamicMessage();
					}
					_dynamicmessage.SetField(name, value);
					break;
			}
		}
		
		
		/// <summary>
		/// WorkId is copied through its setter, so the copy counts WorkId as set even when the
		/// source did not, and the copy then passes the WorkId check in Validate.
		/// </summary>
		public object Clone() {
			LocalWork newobj = new LocalWork();
			newobj.WorkId = this.WorkId;
			newobj.Timestamp = this.Timestamp;
			if ((_LocalMetadata != null)) {
				newobj.LocalMetadata = ((LocalWorkMetadata)(LocalMetadata.Clone()));
			}
			if ((_dynamicmessage != null)) {
				newobj._dynamicmessage = ((DynamicMessage)(_dynamicmessage.Clone()));
			}
			return newobj;
		}
		
		public void Serialize(IMessageWriter writer) {
			// WorkId is always written, and when it was never set, the default Sooid is written.
			writer.WriteField("WorkId", _WorkId);
			if (_Timestamp.HasValue) {
				writer.WriteField("Timestamp", _Timestamp.Value);
			}
			if ((_LocalMetadata != null)) {
				writer.WriteObject("LocalMetadata", _LocalMetadata);
			}
			if ((_dynamicmessage != null)) {
				_dynamicmessage.Serialize(writer);
			}
		}
		
		/// <summary>
		/// A "LocalMetadata" request replaces any existing metadata with a new empty object and
		/// returns it, so the reader fills that object in place.
		/// </summary>
		public IMessage MakeObjectField(string name) {
			if ((name == "LocalMetadata")) {
				_LocalMetadata = new LocalWorkMetadata();
				return _LocalMetadata;
			}
			if ((_dynamicmessage == null)) {
				_dynamicmessage = new DynamicMessage();
			}
			return _dynamicmessage.MakeObjectField(name);
		}
		
		/// <summary>
		/// With prefix "/Work" an unset WorkId throws "Non-nullable field /Work/WorkId is missing",
		/// and the nested metadata is checked under "/Work/LocalMetadata".
		/// </summary>
		public void Validate(string prefix) {
			if (((_setFlag0 & 1) == 0)) {
				throw new System.FormatException(string.Format("Non-nullable field {0}/WorkId is missing", prefix));
			}
			if ((_LocalMetadata != null)) {
				_LocalMetadata.Validate((prefix + "/LocalMetadata"));
			}
		}
		
		public void Clear() {
			// Restores the default Sooid and clears the set bit, so Validate fails again until
			// WorkId is assigned.
			_WorkId = new Sooid();
			_Timestamp = null;
			_LocalMetadata = null;
			_setFlag0 = 0;
			_dynamicmessage = null;
		}
		
		#endregion
		
		#region Singleton
		
		sealed class Singleton {
			
			public static LocalWork Instance = new LocalWork();
			
			private Singleton() {
			}
		}
		
		#endregion
	}
	
	///<summary>User-definable metadata block.</summary>
	public class LocalWorkMetadata : IMessage, System.ICloneable {
		private string _Title;
		/// <summary>
		/// Created in the constructor and never null afterwards; Clear empties it but keeps the
		/// same list.
		/// </summary>
		private List<Sooid> _ComposerIds;
		private DynamicMessage _dynamicmessage;
		
		public LocalWorkMetadata() {
			_ComposerIds = new List<Sooid>();
		}
		
		public static LocalWorkMetadata Empty {
			get {
				return Singleton.Instance;
			}
		}
		
		public string MessageTypeName {
			get {
				return GetType().FullName;
			}
		}
		
		/// <summary>
		/// Title of the work by which to search.
		/// </summary>
		public string Title {
			get {
				return _Title;
			}
			set {
				_Title = value;
			}
		}
		
		/// <summary>
		/// Unique Sooid for each composer. First is primary composer. May be added to by user (in which case
		/// other users won't see them) and overridden by index server.
		/// </summary>
		public IList<Sooid> ComposerIds {
			get {
				return _ComposerIds;
			}
			set {
				// The setter copies the given sequence, so later changes to the caller's list do
				// not reach this one, and passing null throws ArgumentNullException.
				_ComposerIds = new List<Sooid>(value);
			}
		}
		
		#region Message Implementations
		
		
		public override string ToString() {
			return Messaging.StringMessageWriter.MessageToStringForLog(this);
		}
		
		public void SetField(string name, object value) {
			switch (name) {
				case "Title":
					string TitleValue = ((string)(value));
					Title = TitleValue;
					break;
				// Each call appends a single ID, because array items arrive one at a time; two
				// calls give a list of two IDs in call order.
				case "ComposerIds":
					Sooid ComposerIdsValue = ((Sooid)(value));
					_ComposerIds.Add(ComposerIdsValue);
					break;
				default:
					if ((_dynamicmessage == null)) {
						_dynamicmessage = new DynamicMessage();
					}
					_dynamicmessage.SetField(name, value);
					break;
			}
		}
		
		
		public object Clone() {
			LocalWorkMetadata newobj = new LocalWorkMetadata();
			newobj.Title = this.Title;
			// Sooid is a value type, as Nullable<Sooid> elsewhere requires, so adding each element
			// copies its value into the new list.
			IEnumerator<Sooid> ComposerIdsEnum = _ComposerIds.GetEnumerator();
			while (ComposerIdsEnum.MoveNext()) {
				newobj.ComposerIds.Add(ComposerIdsEnum.Current);
			}
			if ((_dynamicmessage != null)) {
				newobj._dynamicmessage = ((DynamicMessage)(_dynamicmessage.Clone()));
			}
			return newobj;
		}
		
		public void Serialize(IMessageWriter writer) {
			// Title is written even when it is null; only Validate treats it as required.
			writer.WriteField("Title", _Title);
			// The array is written with its begin and end markers even when the list is empty, and
			// each element is written under the array's own name.
			writer.BeginArray("ComposerIds");
			IEnumerator<Sooid> ComposerIdsEnum = _ComposerIds.GetEnumerator();
			while (ComposerIdsEnum.MoveNext()) {
				writer.WriteField("ComposerIds", ComposerIdsEnum.Current);
			}
			writer.EndArray("ComposerIds");
			if ((_dynamicmessage != null)) {
				_dynamicmessage.Serialize(writer);
			}
		}
		
		public IMessage MakeObjectField(string name) {
			if ((_dynamicmessage == null)) {
				_dynamicmessage = new DynamicMessage();
			}
			return _dynamicmessage.MakeObjectField(name);
		}
		
		public void Validate(string prefix) {
			if ((_Title == null)) {
				throw new System.FormatException(string.Format("Non-nullable field {0}/Title is missing", prefix));
			}
		}
		
		public void Clear() {
			_Title = null;
			// The same list object is emptied in place, so any reference obtained earlier from
			// ComposerIds sees the list become empty.
			_ComposerIds.Clear();
			_dynamicmessage = null;
		}
		
		#endregion
		
		#region Singleton
		
		sealed class Singleton {
			
			public static LocalWorkMetadata Instance = new LocalWorkMetadata();
			
			private Singleton() {
			}
		}
		
		#endregion
	}
}
