/*
 * Holds one track record as a message with typed properties for identity, file, tag, analysis and
 * storage data, and moves it to and from a generic message writer and reader. A reader fills an
 * instance through SetField for scalar values and array elements, and through MakeObjectField for
 * nested messages. Validate then checks that the seven required value-type fields were assigned
 * and that ImportDate is present, and Serialize writes the fields back out in a fixed order. Any
 * field name the class does not recognise is kept in a lazily created DynamicMessage, which Clone
 * copies and Serialize writes after the known fields. The _setFlag0 bit mask is the shared state
 * that ties the required-field setters, Validate and Clear together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eldelin.Msg.Common;
using Eldelin.Msg.Metadata;
using Messaging;
using Sooid = System.Sooid;
using DynamicMessage = Messaging.DynamicMessage;
namespace MusicDb
{
/// <summary>
/// Non-nullable fields start at zero, default(Sooid) or default(Guid) until assigned. For those
/// fields, the set-flags rather than the values record whether a value was supplied.
/// </summary>
public class LocalTrack : IMessage, ICloneable
{
  /// <summary>
  /// Created on first use by SetField or MakeObjectField for names not matched here. It stays null
  /// when every incoming field is known, and Clone and Serialize then skip it.
  /// </summary>
  private DynamicMessage _dynamicmessage;
  /// <summary>
  /// One bit per required field: 0x1 TrackId, 0x2 ModificationTime, 0x4 FileKey, 0x8
  /// StorageBackendId, 0x10 ClumpingVersion, 0x20 AlbumId, 0x40 LengthMs. Each setter ORs in its
  /// bit even when it assigns the default value, so a field explicitly set to 0 still passes
  /// Validate. Only Clear resets the mask.
  /// </summary>
  private uint _setFlag0;

  /// <summary>
  /// Leaves every field at its default and _setFlag0 at zero. The four lists already exist through
  /// their field initialisers, so they are never null.
  /// </summary>
  public LocalTrack()
  {
  }

  /// <summary>
  /// Nested holder for the shared empty instance; its private constructor keeps it from being
  /// instantiated.
  /// </summary>
  internal class Singleton
  {
    private Singleton()
    {
    }
    /// <summary>
    /// Built once, when Singleton is first touched. The field is public and the instance is
    /// mutable, so any change made through Empty is seen by every other caller of Empty.
    /// </summary>
    public static LocalTrack Instance = new LocalTrack();
  }

  /// <summary>
  /// Returns the same instance on every call. Its required mask is zero, so Validate on it throws
  /// for TrackId, the first field it checks.
  /// </summary>
  public static LocalTrack Empty { get { return Singleton.Instance; } }

  /// <summary>
  /// Uses the runtime type, so a subclass would report its own full name rather than
  /// MusicDb.LocalTrack.
  /// </summary>
  public string MessageTypeName { get { return this.GetType().FullName; } }

  private Sooid _TrackId;
  /// <summary>
  /// Required field. The setter records bit 0x1 so that Validate can tell an assigned value from
  /// the default Sooid.
  /// </summary>
  public Sooid TrackId
  {
    get { return _TrackId; }
    set { _TrackId = value; _setFlag0 |= (0x1); }
  }
  private long? _Timestamp;
  public long? Timestamp
  {
    get { return _Timestamp; }
    set { _Timestamp = value; }
  }
  private long? _InternalCreateTimestamp;
  public long? InternalCreateTimestamp
  {
    get { return _InternalCreateTimestamp; }
    set { _InternalCreateTimestamp = value; }
  }
  private bool? _IsDeleted;
  public bool? IsDeleted
  {
    get { return _IsDeleted; }
    set { _IsDeleted = value; }
  }
  private long _ModificationTime;
  /// <summary>
  /// Required field with bit 0x2. Because it is a plain long, a value of 0 can only be told apart
  /// from "never set" through the flag.
  /// </summary>
  public long ModificationTime
  {
    get { return _ModificationTime; }
    set { _ModificationTime = value; _setFlag0 |= (0x2); }
  }
  private long? _CreationTime;
  public long? CreationTime
  {
    get { return _CreationTime; }
    set { _CreationTime = value; }
  }
  private long? _FileSize;
  public long? FileSize
  {
    get { return _FileSize; }
    set { _FileSize = value; }
  }
  private Sooid _FileKey;
  /// <summary>
  /// Required field, bit 0x4.
  /// </summary>
  public Sooid FileKey
  {
    get { return _FileKey; }
    set { _FileKey = value; _setFlag0 |= (0x4); }
  }
  private byte[] _Signature;
  /// <summary>
  /// Stored and returned by reference. Clone copies the reference, so the clone and the source
  /// share one array.
  /// </summary>
  public byte[] Signature
  {
    get { return _Signature; }
    set { _Signature = value; }
  }
  private Guid _StorageBackendId;
  /// <summary>
  /// Required field, bit 0x8. Once assigned, even Guid.Empty counts as set.
  /// </summary>
  public Guid StorageBackendId
  {
    get { return _StorageBackendId; }
    set { _StorageBackendId = value; _setFlag0 |= (0x8); }
  }
  private string _AlbumMainPerformer;
  public string AlbumMainPerformer
  {
    get { return _AlbumMainPerformer; }
    set { _AlbumMainPerformer = value; }
  }
  private string _TrackMainPerformer;
  public string TrackMainPerformer
  {
    get { return _TrackMainPerformer; }
    set { _TrackMainPerformer = value; }
  }
  private string _AlbumTitle;
  public string AlbumTitle
  {
    get { return _AlbumTitle; }
    set { _AlbumTitle = value; }
  }
  private string _Title;
  public string Title
  {
    get { return _Title; }
    set { _Title = value; }
  }
  private string _UserVisiblePath;
  public string UserVisiblePath
  {
    get { return _UserVisiblePath; }
    set { _UserVisiblePath = value; }
  }
  private string _ClumpingPath;
  public string ClumpingPath
  {
    get { return _ClumpingPath; }
    set { _ClumpingPath = value; }
  }
  private int? _MediaNumber;
  public int? MediaNumber
  {
    get { return _MediaNumber; }
    set { _MediaNumber = value; }
  }
  private int? _TrackNumber;
  public int? TrackNumber
  {
    get { return _TrackNumber; }
    set { _TrackNumber = value; }
  }
  private int? _MediaNumberFromFilename;
  public int? MediaNumberFromFilename
  {
    get { return _MediaNumberFromFilename; }
    set { _MediaNumberFromFilename = value; }
  }
  private int? _TrackNumberFromFilename;
  public int? TrackNumberFromFilename
  {
    get { return _TrackNumberFromFilename; }
    set { _TrackNumberFromFilename = value; }
  }
  /// <summary>
  /// The getter hands out the live list, so callers, SetField and Clone can add to it directly.
  /// Clear empties it in place.
  /// </summary>
  private List<long> _ImageIds = new List<long>();
  public IList<long> ImageIds
  {
    get { return _ImageIds; }
    // The setter copies the given sequence into a new list, so later changes to the caller's
    // collection are not seen. A null argument makes the List constructor throw
    // ArgumentNullException.
    set { _ImageIds = new List<long>(value); }
  }
  private Eldelin.Msg.Common.DateTime _Date;
  public Eldelin.Msg.Common.DateTime Date
  {
    get { return _Date; }
    set { _Date = value; }
  }
  private bool? _IsPodcast;
  public bool? IsPodcast
  {
    get { return _IsPodcast; }
    set { _IsPodcast = value; }
  }
  private bool? _IsRadioBan;
  public bool? IsRadioBan
  {
    get { return _IsRadioBan; }
    set { _IsRadioBan = value; }
  }
  private bool? _IsAudioBook;
  public bool? IsAudioBook
  {
    get { return _IsAudioBook; }
    set { _IsAudioBook = value; }
  }
  private List<string> _TrackPerformers = new List<string>();
  /// <summary>
  /// Follows the same live-list getter and copying setter rules as ImageIds.
  /// </summary>
  public IList<string> TrackPerformers
  {
    get { return _TrackPerformers; }
    set { _TrackPerformers = new List<string>(value); }
  }
  private List<string> _TrackComposers = new List<string>();
  public IList<string> TrackComposers
  {
    get { return _TrackComposers; }
    set { _TrackComposers = new List<string>(value); }
  }
  private int _ClumpingVersion;
  /// <summary>
  /// Required field, bit 0x10.
  /// </summary>
  public int ClumpingVersion
  {
    get { return _ClumpingVersion; }
    set { _ClumpingVersion = value; _setFlag0 |= (0x10); }
  }
  private Sooid _AlbumId;
  /// <summary>
  /// Required field, bit 0x20.
  /// </summary>
  public Sooid AlbumId
  {
    get { return _AlbumId; }
    set { _AlbumId = value; _setFlag0 |= (0x20); }
  }
  private LocalTrackMetadata _LocalMetadata;
  /// <summary>
  /// Nested message, created by MakeObjectField while reading. Clone deep-copies it, and Validate
  /// checks it only when it is non-null.
  /// </summary>
  public LocalTrackMetadata LocalMetadata
  {
    get { return _LocalMetadata; }
    set { _LocalMetadata = value; }
  }
  private int? _EffectiveComputeVersion;
  public int? EffectiveComputeVersion
  {
    get { return _EffectiveComputeVersion; }
    set { _EffectiveComputeVersion = value; }
  }
  private byte[] _EffectiveComputeHash;
  public byte[] EffectiveComputeHash
  {
    get { return _EffectiveComputeHash; }
    set { _EffectiveComputeHash = value; }
  }
  private Sooid? _ComputedPerformanceId;
  public Sooid? ComputedPerformanceId
  {
    get { return _ComputedPerformanceId; }
    set { _ComputedPerformanceId = value; }
  }
  private string _MungedPartName;
  public string MungedPartName
  {
    get { return _MungedPartName; }
    set { _MungedPartName = value; }
  }
  private string _MungedSectionName;
  public string MungedSectionName
  {
    get { return _MungedSectionName; }
    set { _MungedSectionName = value; }
  }
  private Sooid? _DuplicateOf;
  public Sooid? DuplicateOf
  {
    get { return _DuplicateOf; }
    set { _DuplicateOf = value; }
  }
  private int? _TagExtractVersion;
  public int? TagExtractVersion
  {
    get { return _TagExtractVersion; }
    set { _TagExtractVersion = value; }
  }
  private Eldelin.Msg.Metadata.TidalTrackCopyright _TidalTrackCopyright;
  public Eldelin.Msg.Metadata.TidalTrackCopyright TidalTrackCopyright
  {
    get { return _TidalTrackCopyright; }
    set { _TidalTrackCopyright = value; }
  }
  private Sooid? _MetadataTrackId;
  public Sooid? MetadataTrackId
  {
    get { return _MetadataTrackId; }
    set { _MetadataTrackId = value; }
  }
  private MetadataLookupStatus? _MetadataLookupStatus;
  /// <summary>
  /// Nullable enum. SetField parses it through EnumHelper, and Serialize writes it as its member
  /// name.
  /// </summary>
  public MetadataLookupStatus? MetadataLookupStatus
  {
    get { return _MetadataLookupStatus; }
    set { _MetadataLookupStatus = value; }
  }
  private Guid? _MetadataLookupClumpId;
  public Guid? MetadataLookupClumpId
  {
    get { return _MetadataLookupClumpId; }
    set { _MetadataLookupClumpId = value; }
  }
  private long? _MetadataLookupStatusTimestamp;
  public long? MetadataLookupStatusTimestamp
  {
    get { return _MetadataLookupStatusTimestamp; }
    set { _MetadataLookupStatusTimestamp = value; }
  }
  private long? _MetadataUpdateTimestamp;
  public long? MetadataUpdateTimestamp
  {
    get { return _MetadataUpdateTimestamp; }
    set { _MetadataUpdateTimestamp = value; }
  }
  private bool? _IsCorrupt;
  public bool? IsCorrupt
  {
    get { return _IsCorrupt; }
    set { _IsCorrupt = value; }
  }
  private Eldelin.Msg.Common.DateTime _ImportDate;
  /// <summary>
  /// Unlike Date, ImportDate is required. Validate throws when it is null, and Serialize writes it
  /// without a null check.
  /// </summary>
  public Eldelin.Msg.Common.DateTime ImportDate
  {
    get { return _ImportDate; }
    set { _ImportDate = value; }
  }
  private int _LengthMs;
  /// <summary>
  /// Required field, bit 0x40.
  /// </summary>
  public int LengthMs
  {
    get { return _LengthMs; }
    set { _LengthMs = value; _setFlag0 |= (0x40); }
  }
  private Sooid? _AlbumServiceId;
  public Sooid? AlbumServiceId
  {
    get { return _AlbumServiceId; }
    set { _AlbumServiceId = value; }
  }
  private Sooid? _ServiceId;
  public Sooid? ServiceId
  {
    get { return _ServiceId; }
    set { _ServiceId = value; }
  }
  private Sooid? _AlbumMainPerformerServiceId;
  public Sooid? AlbumMainPerformerServiceId
  {
    get { return _AlbumMainPerformerServiceId; }
    set { _AlbumMainPerformerServiceId = value; }
  }
  private int? _AnalysisVersion;
  public int? AnalysisVersion
  {
    get { return _AnalysisVersion; }
    set { _AnalysisVersion = value; }
  }
  private int? _NoiseStartMs;
  public int? NoiseStartMs
  {
    get { return _NoiseStartMs; }
    set { _NoiseStartMs = value; }
  }
  private int? _NoiseEndMs;
  public int? NoiseEndMs
  {
    get { return _NoiseEndMs; }
    set { _NoiseEndMs = value; }
  }
  private double? _Gain;
  public double? Gain
  {
    get { return _Gain; }
    set { _Gain = value; }
  }
  private double? _Peak;
  public double? Peak
  {
    get { return _Peak; }
    set { _Peak = value; }
  }
  private bool? _IsDts;
  public bool? IsDts
  {
    get { return _IsDts; }
    set { _IsDts = value; }
  }
  private byte[] _Waveform;
  public byte[] Waveform
  {
    get { return _Waveform; }
    set { _Waveform = value; }
  }
  private R128Data _R128Data;
  public R128Data R128Data
  {
    get { return _R128Data; }
    set { _R128Data = value; }
  }
  private int? _MQASampleRate;
  public int? MQASampleRate
  {
    get { return _MQASampleRate; }
    set { _MQASampleRate = value; }
  }
  private bool? _AnalysisUsedAnalysisService;
  public bool? AnalysisUsedAnalysisService
  {
    get { return _AnalysisUsedAnalysisService; }
    set { _AnalysisUsedAnalysisService = value; }
  }
  private FileFormat? _Format;
  public FileFormat? Format
  {
    get { return _Format; }
    set { _Format = value; }
  }
  private int? _SampleRate;
  public int? SampleRate
  {
    get { return _SampleRate; }
    set { _SampleRate = value; }
  }
  private int? _BitsPerSample;
  public int? BitsPerSample
  {
    get { return _BitsPerSample; }
    set { _BitsPerSample = value; }
  }
  private int? _Channels;
  public int? Channels
  {
    get { return _Channels; }
    set { _Channels = value; }
  }
  private string _ChannelLayout;
  public string ChannelLayout
  {
    get { return _ChannelLayout; }
    set { _ChannelLayout = value; }
  }
  private long? _FrameCount;
  public long? FrameCount
  {
    get { return _FrameCount; }
    set { _FrameCount = value; }
  }
  private int? _BitRate;
  public int? BitRate
  {
    get { return _BitRate; }
    set { _BitRate = value; }
  }
  private byte[] _OrganizedStorageHash;
  public byte[] OrganizedStorageHash
  {
    get { return _OrganizedStorageHash; }
    set { _OrganizedStorageHash = value; }
  }
  private int? _OrganizedStorageVersion;
  public int? OrganizedStorageVersion
  {
    get { return _OrganizedStorageVersion; }
    set { _OrganizedStorageVersion = value; }
  }
  /// <summary>
  /// Each element is a nested message. MakeObjectField appends a fresh one per call, and Clone
  /// copies every element through the element's own Clone.
  /// </summary>
  private List<TrackSyncData> _SyncData = new List<TrackSyncData>();
  public IList<TrackSyncData> SyncData
  {
    get { return _SyncData; }
    set { _SyncData = new List<TrackSyncData>(value); }
  }
  private int? _TrackSettingsSeq;
  public int? TrackSettingsSeq
  {
    get { return _TrackSettingsSeq; }
    set { _TrackSettingsSeq = value; }
  }
  private int? _ClumpingSettingsSeq;
  public int? ClumpingSettingsSeq
  {
    get { return _ClumpingSettingsSeq; }
    set { _ClumpingSettingsSeq = value; }
  }
  private int? _ComputeSettingsSeq;
  public int? ComputeSettingsSeq
  {
    get { return _ComputeSettingsSeq; }
    set { _ComputeSettingsSeq = value; }
  }

  /// <summary>
  /// Delegates to StringMessageWriter.MessageToStringForLog, so the text follows that writer's
  /// layout.
  /// </summary>
  public override string ToString()
  {
    return StringMessageWriter.MessageToStringForLog(this);
  }

  /// <summary>
  /// Assigns one incoming field by name. The first character picks a case, and an exact,
  /// case-sensitive compare picks the field. The array fields ImageIds, TrackPerformers,
  /// TrackComposers and SyncData append one element per call instead of replacing the list. A name
  /// that matches nothing falls through to the DynamicMessage: for example "title", whose lowercase
  /// first letter has no case, or "Tempo", whose case holds no such name. An empty name throws
  /// IndexOutOfRangeException at name[0], and a null name throws NullReferenceException.
  /// </summary>
  public void SetField(string name, Object value)
  {
    // Switching on the first character limits the string compares to the few names that share that
    // letter. A case that finds no match breaks out to the fallback after the switch.
    switch (name[0])
    {
    case 'T':
      // Goes through the property setter rather than the backing field, so the 0x1 required bit is
      // recorded.
      if (name == "TrackId") { Sooid typedValue = (Sooid)value; TrackId = typedValue; return; } // (Eldelin.Msg.Common.Sooid)
      // Each cast unboxes, so the boxed value must be exactly the underlying type. A boxed int
      // passed for Timestamp throws InvalidCastException, and a null value throws
      // NullReferenceException. For that reason a nullable field cannot be set back to null
      // through SetField.
      if (name == "Timestamp") { long typedValue = (long)value; Timestamp = typedValue; return; } // (System.Int64)
      if (name == "TrackMainPerformer") { string typedValue = (string)value; TrackMainPerformer = typedValue; return; } // (System.String)
      if (name == "Title") { string typedValue = (string)value; Title = typedValue; return; } // (System.String)
      if (name == "TrackNumber") { int typedValue = (int)value; TrackNumber = typedValue; return; } // (System.Int32)
      if (name == "TrackNumberFromFilename") { int typedValue = (int)value; TrackNumberFromFilename = typedValue; return; } // (System.Int32)
      // Appends rather than replaces, one call per array element. Three calls with "a", "b" and
      // "c" leave TrackPerformers as [a, b, c] in arrival order, and duplicates are kept.
      if (name == "TrackPerformers") { string typedValue = (string)value; _TrackPerformers.Add(typedValue); return; } // (System.String)
      if (name == "TrackComposers") { string typedValue = (string)value; _TrackComposers.Add(typedValue); return; } // (System.String)
      if (name == "TagExtractVersion") { int typedValue = (int)value; TagExtractVersion = typedValue; return; } // (System.Int32)
      if (name == "TidalTrackCopyright") { Eldelin.Msg.Metadata.TidalTrackCopyright typedValue = (Eldelin.Msg.Metadata.TidalTrackCopyright)value; TidalTrackCopyright = typedValue; return; } // (Eldelin.Msg.Metadata.TidalTrackCopyright)
      if (name == "TrackSettingsSeq") { int typedValue = (int)value; TrackSettingsSeq = typedValue; return; } // (System.Int32)
      break;

    case 'I':
      if (name == "InternalCreateTimestamp") { long typedValue = (long)value; InternalCreateTimestamp = typedValue; return; } // (System.Int64)
      if (name == "IsDeleted") { bool typedValue = (bool)value; IsDeleted = typedValue; return; } // (System.Boolean)
      // Appends one id per call; repeated ids are kept.
      if (name == "ImageIds") { long typedValue = (long)value; _ImageIds.Add(typedValue); return; } // (System.Int64)
      if (name == "IsPodcast") { bool typedValue = (bool)value; IsPodcast = typedValue; return; } // (System.Boolean)
      if (name == "IsRadioBan") { bool typedValue = (bool)value; IsRadioBan = typedValue; return; } // (System.Boolean)
      if (name == "IsAudioBook") { bool typedValue = (bool)value; IsAudioBook = typedValue; return; } // (System.Boolean)
      if (name == "IsCorrupt") { bool typedValue = (bool)value; IsCorrupt = typedValue; return; } // (System.Boolean)
      // A ready object passed here is stored as given, not cloned, so the caller and this instance
      // share it.
      if (name == "ImportDate") { Eldelin.Msg.Common.DateTime typedValue = (Eldelin.Msg.Common.DateTime)value; ImportDate = typedValue; return; } // (Eldelin.Msg.Common.DateTime)
      if (name == "IsDts") { bool typedValue = (bool)value; IsDts = typedValue; return; } // (System.Boolean)
      break;

    case 'M':
      if (name == "ModificationTime") { long typedValue = (long)value; ModificationTime = typedValue; return; } // (System.Int64)
      if (name == "MediaNumber") { int typedValue = (int)value; MediaNumber = typedValue; return; } // (System.Int32)
      if (name == "MediaNumberFromFilename") { int typedValue = (int)value; MediaNumberFromFilename = typedValue; return; } // (System.Int32)
      if (name == "MungedPartName") { string typedValue = (string)value; MungedPartName = typedValue; return; } // (System.String)
      if (name == "MungedSectionName") { string typedValue = (string)value; MungedSectionName = typedValue; return; } // (System.String)
      if (name == "MetadataTrackId") { Sooid typedValue = (Sooid)value; MetadataTrackId = typedValue; return; } // (System.Nullable`1[[Eldelin.Msg.Common.Sooid, Zalsabex.MsgDb, Version=2.71.1684.0, Culture=neutral, PublicKeyToken=null]])
      // The enum goes through EnumHelper.SetFieldParse, which receives _dynamicmessage by
      // reference and so may create or change it. The parsed result is cast to the enum before it
      // is assigned.
      if (name == "MetadataLookupStatus") { MetadataLookupStatus typedValue = (MetadataLookupStatus)EnumHelper.SetFieldParse(name, typeof(MetadataLookupStatus), value, ref _dynamicmessage); this.MetadataLookupStatus = typedValue; return; } // (System.Nullable`1[[MusicDb.MetadataLookupStatus, Zalsabex.MsgDb.Messages, Version=2.71.1684.0, Culture=neutral, PublicKeyToken=null]])
      if (name == "MetadataLookupClumpId") { Guid typedValue = (Guid)value; MetadataLookupClumpId = typedValue; return; } // (System.Nullable`1[[System.Guid, System.Private.CoreLib, Version=10.0.0.0, Culture=neutral, PublicKeyToken=7cec85d7bea7798e]])
      if (name == "MetadataLookupStatusTimestamp") { long typedValue = (long)value; MetadataLookupStatusTimestamp = typedValue; return; } // (System.Nullable`1[[System.Int64, System.Private.CoreLib, Version=10.0.0.0, Culture=neutral, PublicKeyToken=7cec85d7bea7798e]])
      if (name == "MetadataUpdateTimestamp") { long typedValue = (long)value; MetadataUpdateTimestamp = typedValue; return; } // (System.Nullable`1[[System.Int64, System.Private.CoreLib, Version=10.0.0.0, Culture=neutral, PublicKeyToken=7cec85d7bea7798e]])
      if (name == "MQASampleRate") { int typedValue = (int)value; MQASampleRate = typedValue; return; } // (System.Int32)
      break;

    case 'C':
      if (name == "CreationTime") { long typedValue = (long)value; CreationTime = typedValue; return; } // (System.Int64)
      if (name == "ClumpingPath") { string typedValue = (string)value; ClumpingPath = typedValue; return; } // (System.String)
      if (name == "ClumpingVersion") { int typedValue = (int)value; ClumpingVersion = typedValue; return; } // (System.Int32)
      if (name == "ComputedPerformanceId") { Sooid typedValue = (Sooid)value; ComputedPerformanceId = typedValue; return; } // (System.Nullable`1[[Eldelin.Msg.Common.Sooid, Zalsabex.MsgDb, Version=2.71.1684.0, Culture=neutral, PublicKeyToken=null]])
      if (name == "Channels") { int typedValue = (int)value; Channels = typedValue; return; } // (System.Int32)
      if (name == "ChannelLayout") { string typedValue = (string)value; ChannelLayout = typedValue; return; } // (System.String)
      if (name == "ClumpingSettingsSeq") { int typedValue = (int)value; ClumpingSettingsSeq = typedValue; return; } // (System.Int32)
      if (name == "ComputeSettingsSeq") { int typedValue = (int)value; ComputeSettingsSeq = typedValue; return; } // (System.Int32)
      break;

    case 'F':
      if (name == "FileSize") { long typedValue = (long)value; FileSize = typedValue; return; } // (System.Int64)
      if (name == "FileKey") { Sooid typedValue = (Sooid)value; FileKey = typedValue; return; } // (Eldelin.Msg.Common.Sooid)
      // Takes the same EnumHelper path as MetadataLookupStatus.
      if (name == "Format") { FileFormat typedValue = (FileFormat)EnumHelper.SetFieldParse(name, typeof(FileFormat), value, ref _dynamicmessage); Format = typedValue; return; } // (System.Nullable`1[[Eldelin.Msg.Common.FileFormat, Zalsabex.MsgDb, Version=2.71.1684.0, Culture=neutral, PublicKeyToken=null]])
      if (name == "FrameCount") { long typedValue = (long)value; FrameCount = typedValue; return; } // (System.Int64)
      break;

    case 'S':
      if (name == "Signature") { byte[] typedValue = (byte[])value; Signature = typedValue; return; } // (System.Byte[])
      if (name == "StorageBackendId") { Guid typedValue = (Guid)value; StorageBackendId = typedValue; return; } // (System.Guid)
      if (name == "ServiceId") { Sooid typedValue = (Sooid)value; ServiceId = typedValue; return; } // (System.Nullable`1[[Eldelin.Msg.Common.Sooid, Zalsabex.MsgDb, Version=2.71.1684.0, Culture=neutral, PublicKeyToken=null]])
      if (name == "SampleRate") { int typedValue = (int)value; SampleRate = typedValue; return; } // (System.Int32)
      // Appends the given TrackSyncData without cloning it, so the caller's object becomes an
      // element of this list.
      if (name == "SyncData") { TrackSyncData typedValue = (TrackSyncData)value; _SyncData.Add(typedValue); return; } // (Eldelin.Msg.Common.TrackSyncData)
      break;

    case 'A':
      if (name == "AlbumMainPerformer") { string typedValue = (string)value; AlbumMainPerformer = typedValue; return; } // (System.String)
      if (name == "AlbumTitle") { string typedValue = (string)value; AlbumTitle = typedValue; return; } // (System.String)
      if (name == "AlbumId") { Sooid typedValue = (Sooid)value; AlbumId = typedValue; return; } // (Eldelin.Msg.Common.Sooid)
      if (name == "AlbumServiceId") { Sooid typedValue = (Sooid)value; AlbumServiceId = typedValue; return; } // (System.Nullable`1[[Eldelin.Msg.Common.Sooid, Zalsabex.MsgDb, Version=2.71.1684.0, Culture=neutral, PublicKeyToken=null]])
      if (name == "AlbumMainPerformerServiceId") { Sooid typedValue = (Sooid)value; AlbumMainPerformerServiceId = typedValue; return; } // (System.Nullable`1[[Eldelin.Msg.Common.Sooid, Zalsabex.MsgDb, Version=2.71.1684.0, Culture=neutral, PublicKeyToken=null]])
      if (name == "AnalysisVersion") { int typedValue = (int)value; AnalysisVersion = typedValue; return; } // (System.Int32)
      if (name == "AnalysisUsedAnalysisService") { bool typedValue = (bool)value; AnalysisUsedAnalysisService = typedValue; return; } // (System.Boolean)
      break;

    case 'U':
      if (name == "UserVisiblePath") { string typedValue = (string)value; UserVisiblePath = typedValue; return; } // (System.String)
      break;

    case 'D':
      if (name == "Date") { Eldelin.Msg.Common.DateTime typedValue = (Eldelin.Msg.Common.DateTime)value; Date = typedValue; return; } // (Eldelin.Msg.Common.DateTime)
      if (name == "DuplicateOf") { Sooid typedValue = (Sooid)value; DuplicateOf = typedValue; return; } // (System.Nullable`1[[Eldelin.Msg.Common.Sooid, Zalsabex.MsgDb, Version=2.71.1684.0, Culture=neutral, PublicKeyToken=null]])
      break;

    case 'L':
      // Stores the given object itself. MakeObjectField is the path that creates a fresh nested
      // instance instead.
      if (name == "LocalMetadata") { LocalTrackMetadata typedValue = (LocalTrackMetadata)value; LocalMetadata = typedValue; return; } // (MusicDb.LocalTrackMetadata)
      if (name == "LengthMs") { int typedValue = (int)value; LengthMs = typedValue; return; } // (System.Int32)
      break;

    case 'E':
      if (name == "EffectiveComputeVersion") { int typedValue = (int)value; EffectiveComputeVersion = typedValue; return; } // (System.Int32)
      if (name == "EffectiveComputeHash") { byte[] typedValue = (byte[])value; EffectiveComputeHash = typedValue; return; } // (System.Byte[])
      break;

    case 'N':
      if (name == "NoiseStartMs") { int typedValue = (int)value; NoiseStartMs = typedValue; return; } // (System.Int32)
      if (name == "NoiseEndMs") { int typedValue = (int)value; NoiseEndMs = typedValue; return; } // (System.Int32)
      break;

    case 'G':
      if (name == "Gain") { double typedValue = (double)value; Gain = typedValue; return; } // (System.Double)
      break;

    case 'P':
      if (name == "Peak") { double typedValue = (double)value; Peak = typedValue; return; } // (System.Double)
      break;

    case 'W':
      if (name == "Waveform") { byte[] typedValue = (byte[])value; Waveform = typedValue; return; } // (System.Byte[])
      break;

    case 'R':
      if (name == "R128Data") { R128Data typedValue = (R128Data)value; this.R128Data = typedValue; return; } // (MusicDb.R128Data)
      break;

    case 'B':
      if (name == "BitsPerSample") { int typedValue = (int)value; BitsPerSample = typedValue; return; } // (System.Int32)
      if (name == "BitRate") { int typedValue = (int)value; BitRate = typedValue; return; } // (System.Int32)
      break;

    case 'O':
      if (name == "OrganizedStorageHash") { byte[] typedValue = (byte[])value; OrganizedStorageHash = typedValue; return; } // (System.Byte[])
      if (name == "OrganizedStorageVersion") { int typedValue = (int)value; OrganizedStorageVersion = typedValue; return; } // (System.Int32)
      break;

    }
    // Reached for every unmatched name. The DynamicMessage is created on first need and keeps the
    // value, so the field survives Clone and Serialize.
    if (_dynamicmessage == null) { _dynamicmessage = new DynamicMessage(); }; _dynamicmessage.SetField(name, value);
  }

  /// <summary>
  /// Builds a copy of this record. Value fields, strings and nullable values are assigned, lists
  /// are copied element by element into the new instance's own lists, and nested messages present
  /// in the source are cloned. Byte arrays are the exception: Signature, EffectiveComputeHash,
  /// Waveform and OrganizedStorageHash are assigned by reference and shared with the source.
  /// </summary>
  public object Clone()
  {
    LocalTrack other = new LocalTrack();
    // Copying through the public setters also sets the matching required bits in the clone's
    // _setFlag0, whatever the source's mask held.
    other.TrackId = TrackId;
    other.Timestamp = Timestamp;
    other.InternalCreateTimestamp = InternalCreateTimestamp;
    other.IsDeleted = IsDeleted;
    other.ModificationTime = ModificationTime;
    other.CreationTime = CreationTime;
    other.FileSize = FileSize;
    other.FileKey = FileKey;
    other.Signature = Signature;
    other.StorageBackendId = StorageBackendId;
    other.AlbumMainPerformer = AlbumMainPerformer;
    other.TrackMainPerformer = TrackMainPerformer;
    other.AlbumTitle = AlbumTitle;
    other.Title = Title;
    other.UserVisiblePath = UserVisiblePath;
    other.ClumpingPath = ClumpingPath;
    other.MediaNumber = MediaNumber;
    other.TrackNumber = TrackNumber;
    other.MediaNumberFromFilename = MediaNumberFromFilename;
    other.TrackNumberFromFilename = TrackNumberFromFilename;
    // Adds to the clone's live list instead of using the setter; the result is the same element
    // sequence in the same order.
    foreach (long msg in _ImageIds)
    {
      other.ImageIds.Add(msg);
    }
    // A null nested message stays null in the clone; a present one is deep-copied through its own
    // Clone.
    if (_Date != null)
    {
      // The Clone result is cast back because Clone returns object. The null test reads _Date and
      // the copy reads the Date property, which returns that same field.
      other.Date = (Eldelin.Msg.Common.DateTime)this.Date.Clone();
    }
    other.IsPodcast = IsPodcast;
    other.IsRadioBan = IsRadioBan;
    other.IsAudioBook = IsAudioBook;
    foreach (string msg in _TrackPerformers)
    {
      other.TrackPerformers.Add(msg);
    }
    foreach (string msg in _TrackComposers)
    {
      other.TrackComposers.Add(msg);
    }
    other.ClumpingVersion = ClumpingVersion;
    other.AlbumId = AlbumId;
    if (_LocalMetadata != null)
    {
      other.LocalMetadata = (LocalTrackMetadata)this.LocalMetadata.Clone();
    }
    other.EffectiveComputeVersion = EffectiveComputeVersion;
    other.EffectiveComputeHash = EffectiveComputeHash;
    other.ComputedPerformanceId = ComputedPerformanceId;
    other.MungedPartName = MungedPartName;
    other.MungedSectionName = MungedSectionName;
    other.DuplicateOf = DuplicateOf;
    other.TagExtractVersion = TagExtractVersion;
    if (_TidalTrackCopyright != null)
    {
      other.TidalTrackCopyright = (Eldelin.Msg.Metadata.TidalTrackCopyright)this.TidalTrackCopyright.Clone();
    }
    other.MetadataTrackId = MetadataTrackId;
    other.MetadataLookupStatus = this.MetadataLookupStatus;
    other.MetadataLookupClumpId = MetadataLookupClumpId;
    other.MetadataLookupStatusTimestamp = MetadataLookupStatusTimestamp;
    other.MetadataUpdateTimestamp = MetadataUpdateTimestamp;
    other.IsCorrupt = IsCorrupt;
    if (_ImportDate != null)
    {
      other.ImportDate = (Eldelin.Msg.Common.DateTime)this.ImportDate.Clone();
    }
    other.LengthMs = LengthMs;
    other.AlbumServiceId = AlbumServiceId;
    other.ServiceId = ServiceId;
    other.AlbumMainPerformerServiceId = AlbumMainPerformerServiceId;
    other.AnalysisVersion = AnalysisVersion;
    other.NoiseStartMs = NoiseStartMs;
    other.NoiseEndMs = NoiseEndMs;
    other.Gain = Gain;
    other.Peak = Peak;
    other.IsDts = IsDts;
    // Shares the array with the source, so changing its bytes in either instance changes both.
    other.Waveform = Waveform;
    if (_R128Data != null)
    {
      other.R128Data = (R128Data)this.R128Data.Clone();
    }
    other.MQASampleRate = MQASampleRate;
    other.AnalysisUsedAnalysisService = AnalysisUsedAnalysisService;
    other.Format = Format;
    other.SampleRate = SampleRate;
    other.BitsPerSample = BitsPerSample;
    other.Channels = Channels;
    other.ChannelLayout = ChannelLayout;
    other.FrameCount = FrameCount;
    other.BitRate = BitRate;
    other.OrganizedStorageHash = OrganizedStorageHash;
    other.OrganizedStorageVersion = OrganizedStorageVersion;
    // Unlike the string and long lists, SyncData elements are messages and are cloned one by one.
    // Edits to a cloned element therefore do not reach the source.
    foreach (TrackSyncData msg in _SyncData)
    {
      other.SyncData.Add((TrackSyncData)msg.Clone());
    }
    other.TrackSettingsSeq = TrackSettingsSeq;
    other.ClumpingSettingsSeq = ClumpingSettingsSeq;
    other.ComputeSettingsSeq = ComputeSettingsSeq;
    // Unknown fields are carried over by cloning the DynamicMessage, so the copy serialises the
    // same extra fields.
    if (_dynamicmessage != null) { other._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone(); }
    return other;
  }

  /// <summary>
  /// Writes fields in a fixed order under their property names. Required value fields are always
  /// written, and optional ones only when they have a value or are non-null. Array fields are
  /// always written as a BeginArray/EndArray pair, even when empty, and nested messages go through
  /// WriteObject. Any DynamicMessage fields come last.
  /// </summary>
  public void Serialize(IMessageWriter writer)
  {
      // Written without a check. Serialize never consults _setFlag0, so a TrackId that was never
      // assigned goes out as default(Sooid); only Validate rejects that case.
      writer.WriteField("TrackId", _TrackId);
      // The value is read with .Value only after HasValue, so an unset Timestamp is absent from
      // the output rather than written as null.
      if (_Timestamp.HasValue)
      {
          writer.WriteField("Timestamp", _Timestamp.Value);
      }
      if (_InternalCreateTimestamp.HasValue)
      {
          writer.WriteField("InternalCreateTimestamp", _InternalCreateTimestamp.Value);
      }
      if (_IsDeleted.HasValue)
      {
          writer.WriteField("IsDeleted", _IsDeleted.Value);
      }
      writer.WriteField("ModificationTime", _ModificationTime);
      if (_CreationTime.HasValue)
      {
          writer.WriteField("CreationTime", _CreationTime.Value);
      }
      if (_FileSize.HasValue)
      {
          writer.WriteField("FileSize", _FileSize.Value);
      }
      writer.WriteField("FileKey", _FileKey);
      // A null array is omitted, but an empty array is non-null and is written.
      if (_Signature != null)
      {
          writer.WriteField("Signature", _Signature);
      }
      writer.WriteField("StorageBackendId", _StorageBackendId);
      if (_AlbumMainPerformer != null)
      {
          writer.WriteField("AlbumMainPerformer", _AlbumMainPerformer);
      }
      if (_TrackMainPerformer != null)
      {
          writer.WriteField("TrackMainPerformer", _TrackMainPerformer);
      }
      if (_AlbumTitle != null)
      {
          writer.WriteField("AlbumTitle", _AlbumTitle);
      }
      if (_Title != null)
      {
          writer.WriteField("Title", _Title);
      }
      if (_UserVisiblePath != null)
      {
          writer.WriteField("UserVisiblePath", _UserVisiblePath);
      }
      if (_ClumpingPath != null)
      {
          writer.WriteField("ClumpingPath", _ClumpingPath);
      }
      if (_MediaNumber.HasValue)
      {
          writer.WriteField("MediaNumber", _MediaNumber.Value);
      }
      if (_TrackNumber.HasValue)
      {
          writer.WriteField("TrackNumber", _TrackNumber.Value);
      }
      if (_MediaNumberFromFilename.HasValue)
      {
          writer.WriteField("MediaNumberFromFilename", _MediaNumberFromFilename.Value);
      }
      if (_TrackNumberFromFilename.HasValue)
      {
          writer.WriteField("TrackNumberFromFilename", _TrackNumberFromFilename.Value);
      }
      // Each element is written under the array's own name between BeginArray and EndArray. An
      // empty list still produces the begin/end pair.
      writer.BeginArray("ImageIds");
      foreach (long msg in _ImageIds)
      {
        writer.WriteField("ImageIds", msg);  // System.Int64
      }
      writer.EndArray("ImageIds");
      if (_Date != null)
      {
          writer.WriteObject("Date", _Date);
      }
      if (_IsPodcast.HasValue)
      {
          writer.WriteField("IsPodcast", _IsPodcast.Value);
      }
      if (_IsRadioBan.HasValue)
      {
          writer.WriteField("IsRadioBan", _IsRadioBan.Value);
      }
      if (_IsAudioBook.HasValue)
      {
          writer.WriteField("IsAudioBook", _IsAudioBook.Value);
      }
      writer.BeginArray("TrackPerformers");
      foreach (string msg in _TrackPerformers)
      {
        writer.WriteField("TrackPerformers", msg);  // System.String
      }
      writer.EndArray("TrackPerformers");
      writer.BeginArray("TrackComposers");
      foreach (string msg in _TrackComposers)
      {
        writer.WriteField("TrackComposers", msg);  // System.String
      }
      writer.EndArray("TrackComposers");
      writer.WriteField("ClumpingVersion", _ClumpingVersion);
      writer.WriteField("AlbumId", _AlbumId);
      if (_LocalMetadata != null)
      {
          writer.WriteObject("LocalMetadata", _LocalMetadata);
      }
      if (_EffectiveComputeVersion.HasValue)
      {
          writer.WriteField("EffectiveComputeVersion", _EffectiveComputeVersion.Value);
      }
      if (_EffectiveComputeHash != null)
      {
          writer.WriteField("EffectiveComputeHash", _EffectiveComputeHash);
      }
      if (_ComputedPerformanceId.HasValue)
      {
          writer.WriteField("ComputedPerformanceId", _ComputedPerformanceId.Value);
      }
      if (_MungedPartName != null)
      {
          writer.WriteField("MungedPartName", _MungedPartName);
      }
      if (_MungedSectionName != null)
      {
          writer.WriteField("MungedSectionName", _MungedSectionName);
      }
      if (_DuplicateOf.HasValue)
      {
          writer.WriteField("DuplicateOf", _DuplicateOf.Value);
      }
      if (_TagExtractVersion.HasValue)
      {
          writer.WriteField("TagExtractVersion", _TagExtractVersion.Value);
      }
      if (_TidalTrackCopyright != null)
      {
          writer.WriteObject("TidalTrackCopyright", _TidalTrackCopyright);
      }
      if (_MetadataTrackId.HasValue)
      {
          writer.WriteField("MetadataTrackId", _MetadataTrackId.Value);
      }
      // A value whose name is Messaging_Unknown is dropped just like an unset one, so the output
      // cannot tell the two apart.
      if (_MetadataLookupStatus.HasValue)
      {
          // enums: if value is Unknown, omit from payload.
          if (_MetadataLookupStatus.Value.ToString() != "Messaging_Unknown")
          {
              // ToString yields the enum member's name, so renaming a member changes the text that
              // is written.
              writer.WriteField("MetadataLookupStatus", _MetadataLookupStatus.Value.ToString());
          }
      }
      if (_MetadataLookupClumpId.HasValue)
      {
          writer.WriteField("MetadataLookupClumpId", _MetadataLookupClumpId.Value);
      }
      if (_MetadataLookupStatusTimestamp.HasValue)
      {
          writer.WriteField("MetadataLookupStatusTimestamp", _MetadataLookupStatusTimestamp.Value);
      }
      if (_MetadataUpdateTimestamp.HasValue)
      {
          writer.WriteField("MetadataUpdateTimestamp", _MetadataUpdateTimestamp.Value);
      }
      if (_IsCorrupt.HasValue)
      {
          writer.WriteField("IsCorrupt", _IsCorrupt.Value);
      }
      // ImportDate goes to WriteObject without the null check that Date and the other nested
      // messages get, in line with Validate treating it as required.
      writer.WriteObject("ImportDate", _ImportDate);
      writer.WriteField("LengthMs", _LengthMs);
      if (_AlbumServiceId.HasValue)
      {
          writer.WriteField("AlbumServiceId", _AlbumServiceId.Value);
      }
      if (_ServiceId.HasValue)
      {
          writer.WriteField("ServiceId", _ServiceId.Value);
      }
      if (_AlbumMainPerformerServiceId.HasValue)
      {
          writer.WriteField("AlbumMainPerformerServiceId", _AlbumMainPerformerServiceId.Value);
      }
      if (_AnalysisVersion.HasValue)
      {
          writer.WriteField("AnalysisVersion", _AnalysisVersion.Value);
      }
      if (_NoiseStartMs.HasValue)
      {
          writer.WriteField("NoiseStartMs", _NoiseStartMs.Value);
      }
      if (_NoiseEndMs.HasValue)
      {
          writer.WriteField("NoiseEndMs", _NoiseEndMs.Value);
      }
      if (_Gain.HasValue)
      {
          writer.WriteField("Gain", _Gain.Value);
      }
      if (_Peak.HasValue)
      {
          writer.WriteField("Peak", _Peak.Value);
      }
      if (_IsDts.HasValue)
      {
          writer.WriteField("IsDts", _IsDts.Value);
      }
      if (_Waveform != null)
      {
          writer.WriteField("Waveform", _Waveform);
      }
      if (_R128Data != null)
      {
          writer.WriteObject("R128Data", _R128Data);
      }
      if (_MQASampleRate.HasValue)
      {
          writer.WriteField("MQASampleRate", _MQASampleRate.Value);
      }
      if (_AnalysisUsedAnalysisService.HasValue)
      {
          writer.WriteField("AnalysisUsedAnalysisService", _AnalysisUsedAnalysisService.Value);
      }
      if (_Format.HasValue)
      {
          // enums: if value is Unknown, omit from payload.
          if (_Format.Value.ToString() != "Messaging_Unknown")
          {
              // Written as the member name, just like MetadataLookupStatus.
              writer.WriteField("Format", _Format.Value.ToString());
          }
      }
      if (_SampleRate.HasValue)
      {
          writer.WriteField("SampleRate", _SampleRate.Value);
      }
      if (_BitsPerSample.HasValue)
      {
          writer.WriteField("BitsPerSample", _BitsPerSample.Value);
      }
      if (_Channels.HasValue)
      {
          writer.WriteField("Channels", _Channels.Value);
      }
      if (_ChannelLayout != null)
      {
          writer.WriteField("ChannelLayout", _ChannelLayout);
      }
      if (_FrameCount.HasValue)
      {
          writer.WriteField("FrameCount", _FrameCount.Value);
      }
      if (_BitRate.HasValue)
      {
          writer.WriteField("BitRate", _BitRate.Value);
      }
      if (_OrganizedStorageHash != null)
      {
          writer.WriteField("OrganizedStorageHash", _OrganizedStorageHash);
      }
      if (_OrganizedStorageVersion.HasValue)
      {
          writer.WriteField("OrganizedStorageVersion", _OrganizedStorageVersion.Value);
      }
      // One WriteObject call per SyncData element, inside the array markers.
      writer.BeginArray("SyncData");
      foreach (TrackSyncData msg in _SyncData)
      {
        writer.WriteObject("SyncData", msg);
      }
      writer.EndArray("SyncData");
      if (_TrackSettingsSeq.HasValue)
      {
          writer.WriteField("TrackSettingsSeq", _TrackSettingsSeq.Value);
      }
      if (_ClumpingSettingsSeq.HasValue)
      {
          writer.WriteField("ClumpingSettingsSeq", _ClumpingSettingsSeq.Value);
      }
      if (_ComputeSettingsSeq.HasValue)
      {
          writer.WriteField("ComputeSettingsSeq", _ComputeSettingsSeq.Value);
      }
      // Extra fields kept by SetField or MakeObjectField are appended after all known fields.
      if (_dynamicmessage != null) { _dynamicmessage.Serialize(writer); }
  }

  /// <summary>
  /// Called by a reader when it meets a nested message field. It creates an empty instance, stores
  /// it in the field and returns it for the reader to fill. A single nested field is replaced, so a
  /// second Date discards the first. SyncData instead appends, adding one element per call, and
  /// unknown names get their object from the DynamicMessage.
  /// </summary>
  public IMessage MakeObjectField(string name)
  {
    // Name matching here is exact and case-sensitive, as it is in SetField.
    if (name == "Date")
    { _Date = new Eldelin.Msg.Common.DateTime(); return _Date; } // (Eldelin.Msg.Common.DateTime)
    if (name == "LocalMetadata")
    { _LocalMetadata = new LocalTrackMetadata(); return _LocalMetadata; } // (MusicDb.LocalTrackMetadata)
    if (name == "TidalTrackCopyright")
    { _TidalTrackCopyright = new Eldelin.Msg.Metadata.TidalTrackCopyright(); return _TidalTrackCopyright; } // (Eldelin.Msg.Metadata.TidalTrackCopyright)
    if (name == "ImportDate")
    { _ImportDate = new Eldelin.Msg.Common.DateTime(); return _ImportDate; } // (Eldelin.Msg.Common.DateTime)
    if (name == "R128Data")
    { _R128Data = new R128Data(); return _R128Data; } // (MusicDb.R128Data)
    if (name == "SyncData")
    { var msg = new TrackSyncData(); _SyncData.Add(msg); return msg; } // (Eldelin.Msg.Common.TrackSyncData)
    // Creates the DynamicMessage on demand, as SetField does, and hands the unknown name to it.
    if (_dynamicmessage == null) { _dynamicmessage = new DynamicMessage(); }; return _dynamicmessage.MakeObjectField(name);
  }

  /// <summary>
  /// Checks in field order and throws FormatException at the first problem; otherwise it returns
  /// normally. Required value fields are judged by their _setFlag0 bits. Nested messages are
  /// validated recursively only when present, except ImportDate, which must be present. The prefix
  /// builds a path for the message: prefix "track" gives "Non-nullable field track/FileKey is
  /// missing". The DynamicMessage is not validated.
  /// </summary>
  public void Validate(string prefix)
  {
    // Worked example: with _setFlag0 = 0x3, 0x3 & 0x1 is 1, so TrackId passes. ModificationTime
    // passes the same way, and then 0x3 & 0x4 is 0, so FileKey throws.
    if ((_setFlag0 & 0x1) == 0) { throw new System.FormatException(string.Format("Non-nullable field {0}/TrackId is missing", prefix)); }
    if ((_setFlag0 & 0x2) == 0) { throw new System.FormatException(string.Format("Non-nullable field {0}/ModificationTime is missing", prefix)); }
    if ((_setFlag0 & 0x4) == 0) { throw new System.FormatException(string.Format("Non-nullable field {0}/FileKey is missing", prefix)); }
    if ((_setFlag0 & 0x8) == 0) { throw new System.FormatException(string.Format("Non-nullable field {0}/StorageBackendId is missing", prefix)); }
    // Nested checks are interleaved with the flag checks, so an invalid Date is reported before a
    // missing ClumpingVersion.
    if (_Date != null) { _Date.Validate(prefix+"/Date"); } // Date = Eldelin.Msg.Common.DateTime
    if ((_setFlag0 & 0x10) == 0) { throw new System.FormatException(string.Format("Non-nullable field {0}/ClumpingVersion is missing", prefix)); }
    if ((_setFlag0 & 0x20) == 0) { throw new System.FormatException(string.Format("Non-nullable field {0}/AlbumId is missing", prefix)); }
    if (_LocalMetadata != null) { _LocalMetadata.Validate(prefix+"/LocalMetadata"); } // LocalMetadata = MusicDb.LocalTrackMetadata
    if (_TidalTrackCopyright != null) { _TidalTrackCopyright.Validate(prefix+"/TidalTrackCopyright"); } // TidalTrackCopyright = Eldelin.Msg.Metadata.TidalTrackCopyright
    // ImportDate has no flag bit; null is its unset state, so it is tested directly before its own
    // Validate runs.
    if (_ImportDate == null) { throw new System.FormatException(string.Format("Non-nullable field {0}/ImportDate is missing", prefix));
    }
    // Reached only with a non-null ImportDate, because the check above throws first.
    _ImportDate.Validate(prefix+"/ImportDate"); // ImportDate = Eldelin.Msg.Common.DateTime
    if ((_setFlag0 & 0x40) == 0) { throw new System.FormatException(string.Format("Non-nullable field {0}/LengthMs is missing", prefix)); }
    if (_R128Data != null) { _R128Data.Validate(prefix+"/R128Data"); } // R128Data = MusicDb.R128Data
    { int index = 0;
      // Element paths put the index before the field name: with prefix "p", the second element is
      // validated as "p[1]/SyncData".
      foreach (TrackSyncData msg in _SyncData) { msg.Validate(prefix+"["+index+"]"+"/SyncData"); ++index; }
    }
  }

  /// <summary>
  /// Resets the instance for reuse. Each known field returns to its default, the required mask
  /// returns to zero, and the four lists are emptied in place.
  /// </summary>
  public void Clear()
  {
    // Zeroing the mask makes Validate fail for every required field until each one is assigned
    // again.
    _setFlag0 = 0;
    _TrackId = default(Sooid);
    _Timestamp = default(long?);
    _InternalCreateTimestamp = default(long?);
    _IsDeleted = default(bool?);
    // Non-nullable fields go back to zero or their type's default. With the mask cleared above,
    // these zeros no longer count as set.
    _ModificationTime = 0L;
    _CreationTime = default(long?);
    _FileSize = default(long?);
    _FileKey = default(Sooid);
    _Signature = null;
    _StorageBackendId = default(Guid);
    _AlbumMainPerformer = null;
    _TrackMainPerformer = null;
    _AlbumTitle = null;
    _Title = null;
    _UserVisiblePath = null;
    _ClumpingPath = null;
    _MediaNumber = default(int?);
    _TrackNumber = default(int?);
    _MediaNumberFromFilename = default(int?);
    _TrackNumberFromFilename = default(int?);
    // Calling Clear() instead of creating a new list keeps the same list object, which the getter
    // may already have handed out.
    _ImageIds.Clear();
    _Date = null;
    _IsPodcast = default(bool?);
    _IsRadioBan = default(bool?);
    _IsAudioBook = default(bool?);
    _TrackPerformers.Clear();
    _TrackComposers.Clear();
    _ClumpingVersion = 0;
    _AlbumId = default(Sooid);
    _LocalMetadata = null;
    _EffectiveComputeVersion = default(int?);
    _EffectiveComputeHash = null;
    _ComputedPerformanceId = default(Sooid?);
    _MungedPartName = null;
    _MungedSectionName = null;
    _DuplicateOf = default(Sooid?);
    _TagExtractVersion = default(int?);
    _TidalTrackCopyright = null;
    _MetadataTrackId = default(Sooid?);
    _MetadataLookupStatus = default(MetadataLookupStatus?);
    _MetadataLookupClumpId = default(Guid?);
    _MetadataLookupStatusTimestamp = default(long?);
    _MetadataUpdateTimestamp = default(long?);
    _IsCorrupt = default(bool?);
    _ImportDate = null;
    _LengthMs = 0;
    _AlbumServiceId = default(Sooid?);
    _ServiceId = default(Sooid?);
    _AlbumMainPerformerServiceId = default(Sooid?);
    _AnalysisVersion = default(int?);
    _NoiseStartMs = default(int?);
    _NoiseEndMs = default(int?);
    _Gain = default(double?);
    _Peak = default(double?);
    _IsDts = default(bool?);
    _Waveform = null;
    _R128Data = null;
    _MQASampleRate = default(int?);
    _AnalysisUsedAnalysisService = default(bool?);
    _Format = default(FileFormat?);
    _SampleRate = default(int?);
    _BitsPerSample = default(int?);
    _Channels = default(int?);
    _ChannelLayout = null;
    _FrameCount = default(long?);
    _BitRate = default(int?);
    _OrganizedStorageHash = null;
    _OrganizedStorageVersion = default(int?);
    _SyncData.Clear();
    _TrackSettingsSeq = default(int?);
    _ClumpingSettingsSeq = default(int?);
    _ComputeSettingsSeq = default(int?);
  }
}
} // namespace MusicDb
