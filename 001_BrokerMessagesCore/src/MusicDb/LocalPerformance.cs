/*
 * Message types describe performances: Instrumentation with two lists of InstrumentationElement,
 * the element itself, LocalPerformance with its nested LocalPerformanceMetadata, and LocalLyrics.
 * Each class follows the same contract: SetField stores plain values or appends array items,
 * MakeObjectField creates a nested object or list element that the reader then fills, and any
 * unknown name goes to a DynamicMessage created on first use. Required fields of value type cannot
 * be null, so each is tracked by bit 1 of a _setFlag0 field; its setter sets the bit, Clear resets
 * it, and Validate throws FormatException when it is unset. Clone copies nested messages and list
 * elements rather than sharing them. Validate passes a growing path prefix down into nested
 * objects, so an error names where the missing field sits.
 */
namespace MusicDb {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Messaging;
	
	
	///<summary>Definition of an instrument within an ensemble.</summary>
	public class Instrumentation : IMessage, System.ICloneable {
		/// <summary>
		/// Both lists are created in the constructor and are never null; Clear empties them in
		/// place.
		/// </summary>
		private List<InstrumentationElement> _Summary;
		private List<InstrumentationElement> _Details;
		private DynamicMessage _dynamicmessage;
		
		public Instrumentation() {
			_Summary = new List<InstrumentationElement>();
			_Details = new List<InstrumentationElement>();
		}
		
		public static Instrumentation Empty {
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
		/// Instrument, ensemble, etc.
		/// </summary>
		public IList<InstrumentationElement> Summary {
			get {
				return _Summary;
			}
			set {
				// The setter copies the given sequence into a new list, but the element objects
				// themselves are shared with the caller and are not cloned.
				_Summary = new List<InstrumentationElement>(value);
			}
		}
		
		/// <summary>
		/// Role or voice.
		/// </summary>
		public IList<InstrumentationElement> Details {
			get {
				return _Details;
			}
			set {
				_Details = new List<InstrumentationElement>(value);
			}
		}
		
		#region Message Implementations
		
		
		public override string ToString() {
			return Messaging.StringMessageWriter.MessageToStringForLog(this);
		}
		
		public void SetField(string name, object value) {
			switch (name) {
				// Appends the given element by reference; MakeObjectField is the other way an
				// element gets added, by creating an empty one.
				case "Summary":
					InstrumentationElement SummaryValue = ((InstrumentationElement)(value));
					_Summary.Add(SummaryValue);
					break;
				case "Details":
					InstrumentationElement DetailsValue = ((InstrumentationElement)(value));
					_Details.Add(DetailsValue);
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
		/// Every element in both lists is cloned, so the copy's lists share no
		/// InstrumentationElement objects with the source.
		/// </summary>
		public object Clone() {
			Instrumentation newobj = new Instrumentation();
			IEnumerator<InstrumentationElement> SummaryEnum = _Summary.GetEnumerator();
			while (SummaryEnum.MoveNext()) {
				newobj.Summary.Add(((InstrumentationElement)(SummaryEnum.Current.Clone())));
			}
			IEnumerator<InstrumentationElement> DetailsEnum = _Details.GetEnumerator();
			while (DetailsEnum.MoveNext()) {
				newobj.Details.Add(((InstrumentationElement)(DetailsEnum.Current.Clone())));
			}
			if ((_dynamicmessage != null)) {
				newobj._dynamicmessage = ((DynamicMessage)(_dynamicmessage.Clone()));
			}
			return newobj;
		}
		
		public void Serialize(IMessageWriter writer) {
			// Both arrays are always written with their begin and end markers, even when empty,
			// and each element is written as a nested object under the array name.
			writer.BeginArray("Summary");
			IEnumerator<InstrumentationElement> SummaryEnum = _Summary.GetEnumerator();
			while (SummaryEnum.MoveNext()) {
				writer.WriteObject("Summary", SummaryEnum.Current);
			}
			writer.EndArray("Summary");
			writer.BeginArray("Details");
			IEnumerator<InstrumentationElement> DetailsEnum = _Details.GetEnumerator();
			while (DetailsEnum.MoveNext()) {
				writer.WriteObject("Details", DetailsEnum.Current);
			}
			writer.EndArray("Details");
			if ((_dynamicmessage != null)) {
				_dynamicmessage.Serialize(writer);
			}
		}
		
		/// <summary>
		/// A "Summary" or "Details" request appends a new empty element to that list and returns
		/// it, so each call adds one element, and list order follows call order.
		/// </summary>
		public IMessage MakeObjectField(string name) {
			if ((name == "Summary")) {
				InstrumentationElement newobj = new InstrumentationElement();
				_Summary.Add(newobj);
				return newobj;
			}
			if ((name == "Details")) {
				InstrumentationElement newobj = new InstrumentationElement();
				_Details.Add(newobj);
				return newobj;
			}
			if ((_dynamicmessage == null)) {
				_dynamicmessage = new DynamicMessage();
			}
			return _dynamicmessage.MakeObjectField(name);
		}
		
		/// <summary>
		/// Elements are checked in list order and the first failure stops the checks; with prefix
		/// "/I", a second Summary element that lacks a Name throws "Non-nullable field
		/// /I[1]/Summary/Name is missing".
		/// </summary>
		public void Validate(string prefix) {
			int SummaryIndex = 0;
			IEnumerator<InstrumentationElement> SummaryEnum = _Summary.GetEnumerator();
			while (SummaryEnum.MoveNext()) {
				SummaryEnum.Current.Validate((((prefix + "[") 
								+ (SummaryIndex + ("]/Summary")))));
				SummaryIndex = (SummaryIndex + 1);
			}
			int DetailsIndex = 0;
			IEnumerator<InstrumentationElement> DetailsEnum = _Details.GetEnumerator();
			while (DetailsEnum.MoveNext()) {
				DetailsEnum.Current.Validate((((prefix + "[") 
								+ (DetailsIndex + ("]/Details")))));
				DetailsIndex = (DetailsIndex + 1);
			}
		}
		
		public void Clear() {
			_Summary.Clear();
			_Details.Clear();
			_dynamicmessage = null;
		}
		
		#endregion
		
		#region Singleton
		
		sealed class Singleton {
			
			public static Instrumentation Instance = new Instrumentation();
			
			private Singleton() {
			}
		}
		
		#endregion
	}
	
	/// <summary>
	/// Describes one entry of an instrumentation list, with a required Type and Name and an
	/// optional IsCustom flag and Count.
	/// </summary>
	public class InstrumentationElement : IMessage, System.ICloneable {
		/// <summary>
		/// Bit 1 records that Type was assigned, because an enum value cannot be null.
		/// </summary>
		private uint _setFlag0;
		private InstrumentationElementType _Type;
		private string _Name;
		private Nullable<bool> _IsCustom;
		private Nullable<int> _Count;
		private DynamicMessage _dynamicmessage;
		
		public InstrumentationElement() {
		}
		
		public static InstrumentationElement Empty {
			get {
				return Singleton.Instance;
			}
		}
		
		public string MessageTypeName {
			get {
				return GetType().FullName;
			}
		}
		
		public InstrumentationElementType Type {
			get {
				return _Type;
			}
			set {
				_Type = value;
				_setFlag0 = (_setFlag0 | 1);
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
		
		public Nullable<bool> IsCustom {
			get {
				return _IsCustom;
			}
			set {
				_IsCustom = value;
			}
		}
		
		public Nullable<int> Count {
			get {
				return _Count;
			}
			set {
				_Count = value;
			}
		}
		
		#region Message Implementations
		
		
		public override string ToString() {
			return Messaging.StringMessageWriter.MessageToStringForLog(this);
		}
		
		public void SetField(string name, object value) {
			switch (name) {
				case "Type":
					// The helper receives _dynamicmessage by reference, so it can assign that
					// field; its result is cast to the enum type and stored through the setter,
					// which marks Type as set.
					InstrumentationElementType TypeValue = (InstrumentationElementType)Messaging.EnumHelper.SetFieldParse(name, typeof(InstrumentationElementType), value, ref _dynamicmessage);
					Type = TypeValue;
					break;
				case "Name":
					string NameValue = ((string)(value));
					Name = NameValue;
					break;
				case "IsCustom":
					bool IsCustomValue = ((bool)(value));
					IsCustom = IsCustomValue;
					break;
				case "Count":
					int CountValue = ((int)(value));
					Count = CountValue;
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
			InstrumentationElement newobj = new InstrumentationElement();
			// Type is copied through its setter, so the copy counts Type as set even when the
			// source did not.
			newobj.Type = this.Type;
			newobj.Name = this.Name;
			newobj.IsCustom = this.IsCustom;
			newobj.Count = this.Count;
			if ((_dynamicmessage != null)) {
				newobj._dynamicmessage = ((DynamicMessage)(_dynamicmessage.Clone()));
			}
			return newobj;
		}
		
		public void Serialize(IMessageWriter writer) {
			// Type is written as its name string, and it is skipped when that name is
			// "Messaging_Unknown".
			if ((_Type.ToString() != "Messaging_Unknown")) {
				writer.WriteField("Type", _Type.ToString());
			}
			// Name is written even when it is null; only Validate requires it.
			writer.WriteField("Name", _Name);
			if (_IsCustom.HasValue) {
				writer.WriteField("IsCustom", _IsCustom.Value);
			}
			if (_Count.HasValue) {
				writer.WriteField("Count", _Count.Value);
			}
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
		
		/// <summary>
		/// Type is checked before Name, so when both are missing the Type error is the one that is
		/// thrown.
		/// </summary>
		public void Validate(string prefix) {
			if (((_setFlag0 & 1) == 0)) {
				throw new System.FormatException(string.Format("Non-nullable field {0}/Type is missing", prefix));
			}
			if ((_Name == null)) {
				throw new System.FormatException(string.Format("Non-nullable field {0}/Name is missing", prefix));
			}
		}
		
		public void Clear() {
			// Type goes back to Instrument, but because the set bit is also cleared, Validate
			// treats it as missing until it is assigned again.
			_Type = InstrumentationElementType.Instrument;
			_Name = null;
			_IsCustom = null;
			_Count = null;
			_setFlag0 = 0;
			_dynamicmessage = null;
		}
		
		#endregion
		
		#region Singleton
		
		sealed class Singleton {
			
			public static InstrumentationElement Instance = new InstrumentationElement();
			
			private Singleton() {
			}
		}
		
		#endregion
	}
	
	///<summary>This structure contains all user-changeable metadata and data which is derived directly from performer metadata.</summary>
	public class LocalPerformance : IMessage, System.ICloneable {
		/// <summary>
		/// Bit 1 records that PerformanceId was assigned; the other value fields are Nullable and
		/// need no bit.
		/// </summary>
		private uint _setFlag0;
		private Sooid _PerformanceId;
		private Nullable<long> _Timestamp;
		/// <summary>
		/// Nullable, so an unset value is left out by Serialize instead of being written as a
		/// default Sooid.
		/// </summary>
		private Nullable<Sooid> _MetadataPerformanceId;
		private LocalPerformanceMetadata _LocalMetadata;
		private Nullable<bool> _MungedIsInteresting;
		private DynamicMessage _dynamicmessage;
		
		public LocalPerformance() {
		}
		
		public static LocalPerformance Empty {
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
		/// ID for this performance that is shared by all accounts.
		/// </summary>
		public Sooid PerformanceId {
			get {
				return _PerformanceId;
			}
			set {
				_PerformanceId = value;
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
		/// This is the ID for the performance metadata structure from which this performance was imported. If field is not set, then
		/// the metadata was edited by the user and is unavailable.
		/// </summary>
		public Nullable<Sooid> MetadataPerformanceId {
			get {
				return _MetadataPerformanceId;
			}
			set {
				_MetadataPerformanceId = value;
			}
		}
		
		/// <summary>
		/// User definable metadata.
		/// </summary>
		public LocalPerformanceMetadata LocalMetadata {
			get {
				return _LocalMetadata;
			}
			set {
				_LocalMetadata = value;
			}
		}
		
		/// <summary>
		/// Returns true if the performance is considered an interesting performance. E.g. it deviates from the studio instrumentation, has a studio performer, or contains extended techniques.
		/// </summary>
		public Nullable<bool> MungedIsInteresting {
			get {
				return _MungedIsInteresting;
			}
			set {
				_MungedIsInteresting = value;
			}
		}
		
		#region Message Implementations
		
		
		public override string ToString() {
			return Messaging.StringMessageWriter.MessageToStringForLog(this);
		}
		
		public void SetField(string name, object value) {
			switch (name) {
				case "PerformanceId":
					Sooid PerformanceIdValue = ((Sooid)(value));
					PerformanceId = PerformanceIdValue;
					break;
				case "Timestamp":
					long TimestampValue = ((long)(value));
					Timestamp = TimestampValue;
					break;
				case "MetadataPerformanceId":
					Sooid MetadataPerformanceIdValue = ((Sooid)(value));
					MetadataPerformanceId = MetadataPerformanceIdValue;
					break;
				case "LocalMetadata":
					// The object is stored by reference; Clone is what copies it.
					LocalPerformanceMetadata LocalMetadataValue = ((LocalPerformanceMetadata)(value));
					LocalMetadata = LocalMetadataValue;
					break;
				case "MungedIsInteresting":
					bool MungedIsInterestingValue = ((bool)(value));
					MungedIsInteresting = MungedIsInterestingValue;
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
		/// PerformanceId is copied through its setter, so the copy counts it as set even when the
		/// source did not, and LocalMetadata is cloned, not shared.
		/// </summary>
		public object Clone() {
			LocalPerformance newobj = new LocalPerformance();
			newobj.PerformanceId = this.PerformanceId;
			newobj.Timestamp = this.Timestamp;
			newobj.MetadataPerformanceId = this.MetadataPerformanceId;
			if ((_LocalMetadata != null)) {
				newobj.LocalMetadata = ((LocalPerformanceMetadata)(LocalMetadata.Clone()));
			}
			newobj.MungedIsInteresting = this.MungedIsInteresting;
			if ((_dynamicmessage != null)) {
				newobj._dynamicmessage = ((DynamicMessage)(_dynamicmessage.Clone()));
			}
			return newobj;
		}
		
		public void Serialize(IMessageWriter writer) {
			// PerformanceId is always written, and when it was never set, the default Sooid is
			// written; the other fields are written only when present.
			writer.WriteField("PerformanceId", _PerformanceId);
			if (_Timestamp.HasValue) {
				writer.WriteField("Timestamp", _Timestamp.Value);
			}
			if (_MetadataPerformanceId.HasValue) {
				writer.WriteField("MetadataPerformanceId", _MetadataPerformanceId.Value);
			}
			if ((_LocalMetadata != null)) {
				writer.WriteObject("LocalMetadata", _LocalMetadata);
			}
			if (_MungedIsInteresting.HasValue) {
				writer.WriteField("MungedIsInteresting", _MungedIsInteresting.Value);
			}
			if ((_dynamicmessage != null)) {
				_dynamicmessage.Serialize(writer);
			}
		}
		
		/// <summary>
		/// A "LocalMetadata" request replaces any existing metadata with a new empty object and
		/// returns it for the reader to fill.
		/// </summary>
		public IMessage MakeObjectField(string name) {
			if ((name == "LocalMetadata")) {
				_LocalMetadata = new LocalPerformanceMetadata();
				return _LocalMetadata;
			}
			if ((_dynamicmessage == null)) {
				_dynamicmessage = new DynamicMessage();
			}
			return _dynamicmessage.MakeObjectField(name);
		}
		
		/// <summary>
		/// With prefix "/P" an unset PerformanceId throws "Non-nullable field /P/PerformanceId is
		/// missing"; when it is set, the metadata is checked under "/P/LocalMetadata", where an
		/// unset WorkId is reported as "/P/LocalMetadata/WorkId".
		/// </summary>
		public void Validate(string prefix) {
			if (((_setFlag0 & 1) == 0)) {
				throw new System.FormatException(string.Format("Non-nullable field {0}/PerformanceId is missing", prefix));
			}
			if ((_LocalMetadata != null)) {
				_LocalMetadata.Validate((prefix + "/LocalMetadata"));
			}
		}
		
		public void Clear() {
			// Restores the default Sooid and clears the set bit, so Validate fails until
			// PerformanceId is assigned again.
			_PerformanceId = new Sooid();
			_Timestamp = null;
			_MetadataPerformanceId = null;
			_LocalMetadata = null;
			_MungedIsInteresting = null;
			_setFlag0 = 0;
			_dynamicmessage = null;
		}
		
		#endregion
		
		#region Singleton
		
		sealed class Singleton {
			
			public static LocalPerformance Instance = new LocalPerformance();
			
			private Singleton() {
			}
		}
		
		#endregion
	}
	
	/// <summary>
	/// Holds a required lyrics ID and an optional timestamp, plus any unknown fields.
	/// </summary>
	public class LocalLyrics : IMessage, System.ICloneable {
		private uint _setFlag0;
		private Sooid _LyricsId;
		private Nullable<long> _Timestamp;
		private DynamicMessage _dynamicmessage;
		
		public LocalLyrics() {
		}
		
		public static LocalLyrics Empty {
			get {
				return Singleton.Instance;
			}
		}
		
		public string MessageTypeName {
			get {
				return GetType().FullName;
			}
		}
		
		public Sooid LyricsId {
			get {
				return _LyricsId;
			}
			set {
				_LyricsId = value;
				_setFlag0 = (_setFlag0 | 1);
			}
		}
		
		public Nullable<long> Timestamp {
			get {
				return _Timestamp;
			}
			set {
				_Timestamp = value;
			}
		}
		
		#region Message Implementations
		
		
		public override string ToString() {
			return Messaging.StringMessageWriter.MessageToStringForLog(this);
		}
		
		public void SetField(string name, object value) {
			switch (name) {
				case "LyricsId":
					Sooid LyricsIdValue = ((Sooid)(value));
					LyricsId = LyricsIdValue;
					break;
				case "Timestamp":
					long TimestampValue = ((long)(value));
					Timestamp = TimestampValue;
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
			LocalLyrics newobj = new LocalLyrics();
			// Copied through the setter, so the copy counts LyricsId as set whatever the source's
			// bit was.
			newobj.LyricsId = this.LyricsId;
			newobj.Timestamp = this.Timestamp;
			if ((_dynamicmessage != null)) {
				newobj._dynamicmessage = ((DynamicMessage)(_dynamicmessage.Clone()));
			}
			return newobj;
		}
		
		public void Serialize(IMessageWriter writer) {
			// LyricsId is always written, and when it was never set, the default Sooid is written.
			writer.WriteField("LyricsId", _LyricsId);
			if (_Timestamp.HasValue) {
				writer.WriteField("Timestamp", _Timestamp.Value);
			}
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
		
		/// <summary>
		/// Only LyricsId is required; Timestamp may be null.
		/// </summary>
		public void Validate(string prefix) {
			if (((_setFlag0 & 1) == 0)) {
				throw new System.FormatException(string.Format("Non-nullable field {0}/LyricsId is missing", prefix));
			}
		}
		
		public void Clear() {
			_LyricsId = new Sooid();
			_Timestamp = null;
			_setFlag0 = 0;
			_dynamicmessage = null;
		}
		
		#endregion
		
		#region Singleton
		
		sealed class Singleton {
			
			public static LocalLyrics Instance = new LocalLyrics();
			
			private Singleton() {
			}
		}
		
		#endregion
	}
	
	///<summary>User-definable metadata block.</summary>
	public class LocalPerformanceMetadata : IMessage, System.ICloneable {
		/// <summary>
		/// Bit 1 records that WorkId was assigned; Validate throws when it is unset.
		/// </summary>
		private uint _setFlag0;
		private Sooid _WorkId;
		private DynamicMessage _dynamicmessage;
		
		public LocalPerformanceMetadata() {
		}
		
		public static LocalPerformanceMetadata Empty {
			get {
				return Singleton.Instance;
			}
		}
		
		public string MessageTypeName {
			get {
				return GetType().FullName;
			}
		}
		
		public Sooid WorkId {
			get {
				return _WorkId;
			}
			set {
				_WorkId = value;
				_setFlag0 = (_setFlag0 | 1);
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
				default:
					if ((_dynamicmessage == null)) {
						_dynamicmessage = new DynamicMessage();
					}
					_dynamicmessage.SetField(name, value);
					break;
			}
		}
		
		
		public object Clone() {
			LocalPerformanceMetadata newobj = new LocalPerformanceMetadata();
			// Copied through the setter, so the copy counts WorkId as set even when the source did
			// not.
			newobj.WorkId = this.WorkId;
			if ((_dynamicmessage != null)) {
				newobj._dynamicmessage = ((DynamicMessage)(_dynamicmessage.Clone()));
			}
			return newobj;
		}
		
		public void Serialize(IMessageWriter writer) {
			// WorkId is always written, and when it was never set, the default Sooid is written.
			writer.WriteField("WorkId", _WorkId);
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
		
		/// <summary>
		/// When reached from LocalPerformance.Validate, the prefix already ends in
		/// "/LocalMetadata", so the message gives the full path to WorkId.
		/// </summary>
		public void Validate(string prefix) {
			if (((_setFlag0 & 1) == 0)) {
				throw new System.FormatException(string.Format("Non-nullable field {0}/WorkId is missing", prefix));
			}
		}
		
		public void Clear() {
			_WorkId = new Sooid();
			_setFlag0 = 0;
			_dynamicmessage = null;
		}
		
		#endregion
		
		#region Singleton
		
		sealed class Singleton {
			
			public static LocalPerformanceMetadata Instance = new LocalPerformanceMetadata();
			
			private Singleton() {
			}
		}
		
		#endregion
	}
}
