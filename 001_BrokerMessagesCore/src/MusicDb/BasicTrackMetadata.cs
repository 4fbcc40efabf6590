using System;

using System.Collections;
using System.Collections.Generic;

using Messaging;

namespace MusicDb
{
#pragma warning disable 219 // disable the unused variable messages from EnumHelper.SetFieldParse
#pragma warning disable 219 // disable the unused variable messages from EnumHelper.SetFieldParse
[System.CodeDom.Compiler.GeneratedCodeAttribute("BMSG", "0.4")]
public class BasicTrackMetadata : IMessage, ICloneable
{
    DynamicMessage _dynamicmessage;
    uint _setFlag0 = 0;

    // Fields
    
    long _TrackId;
    Guid? _BrokerId;
    List<long> _PerformerIds = new List<long>();
    System.Guid _LocationId;
    long _AlbumId;
    string _Title;
    int _LengthMs;
    int _TrackNumber;
    int _MediaNumber;
    Boolean? _IsPlayable;
    double? _Popularity;

    public BasicTrackMetadata() {}

    // Empty Message Handling
    internal class Singleton
    {
        Singleton() {}
        public static BasicTrackMetadata Instance = new BasicTrackMetadata();
    }
    public static BasicTrackMetadata Empty { get { return Singleton.Instance; } }

    // MessageTypeName
    public string MessageTypeName { get { return GetType().FullName; } }

    // Field Accessors
    public Int64 TrackId { get { return _TrackId; } set { _TrackId = value; _setFlag0 |= (1 << 0); } }
    public System.Guid? BrokerId { get { return _BrokerId; } set { _BrokerId = value; } }
    public IList<long> PerformerIds { get { return _PerformerIds; } set { _PerformerIds = new List<long>(value); } }
    public System.Guid LocationId { get { return _LocationId; } set { _LocationId = value; _setFlag0 |= (1 << 1); } }
    public Int64 AlbumId { get { return _AlbumId; } set { _AlbumId = value; _setFlag0 |= (1 << 2); } }
    public string Title { get { return _Title; } set { _Title = value; } }
    public Int32 LengthMs { get { return _LengthMs; } set { _LengthMs = value; _setFlag0 |= (1 << 3); } }
    public Int32 TrackNumber { get { return _TrackNumber; } set { _TrackNumber = value; _setFlag0 |= (1 << 4); } }
    public Int32 MediaNumber { get { return _MediaNumber; } set { _MediaNumber = value; _setFlag0 |= (1 << 5); } }
    public Boolean? IsPlayable { get { return _IsPlayable; } set { _IsPlayable = value; } }
    public System.Double? Popularity { get { return _Popularity; } set { _Popularity = value; } }

    // Printing
    public override string ToString()
    {
        return StringMessageWriter.MessageToStringForLog(this);
    }

    // Interface IMessage
    public void SetField(string name, object value)
    {
        switch (name[0])
        {
        case 'T':
            if (name == "TrackId")
            {
                long typedValue = ((long)value);
                this.TrackId = typedValue;
                return;
            }
            if (name == "Title")
            {
                string typedValue = ((string)value);
                this.Title = typedValue;
                return;
            }
            if (name == "TrackNumber")
            {
                int typedValue = ((int)value);
                this.TrackNumber = typedValue;
                return;
            }
            break;

        case 'B':
            if (name == "BrokerId")
            {
                System.Guid typedValue = ((System.Guid)value);
                this.BrokerId = typedValue;
                return;
            }
            break;

        case 'P':
            if (name == "PerformerIds")
            {
                long typedValue = ((long)value);
                _PerformerIds.Add(typedValue);
                return;
            }
            if (name == "Popularity")
            {
                System.Double typedValue = ((double)value);
                this.Popularity = typedValue;
                return;
            }
            break;

        case 'L':
            if (name == "LocationId")
            {
                System.Guid typedValue = ((System.Guid)value);
                this.LocationId = typedValue;
                return;
            }
            if (name == "LengthMs")
            {
                int typedValue = ((int)value);
                this.LengthMs = typedValue;
                return;
            }
            break;

        case 'I':
            if (name == "IsPlayable")
            {
                bool typedValue = ((bool)value);
                this.IsPlayable = typedValue;
                return;
            }
            break;

        case 'M':
            if (name == "MediaNumber")
            {
                int typedValue = ((int)value);
                this.MediaNumber = typedValue;
                return;
            }
            break;

        case 'A':
            if (name == "AlbumId")
            {
                long typedValue = ((long)value);
                this.AlbumId = typedValue;
                return;
            }
            break;

        default:
            break;
        }
        if (_dynamicmessage == null) { _dynamicmessage = new DynamicMessage(); };
        _dynamicmessage.SetField(name, value);
    }

    public object Clone()
    {
        BasicTrackMetadata result = new BasicTrackMetadata();
        result.TrackId = this.TrackId;
        result.BrokerId = this.BrokerId;
        {
            IEnumerator it = _PerformerIds.GetEnumerator();
            while (it.MoveNext())
            {
                long item = (long)it.Current;
                result.PerformerIds.Add(item);
            }
        }
        result.LocationId = this.LocationId;
        result.AlbumId = this.AlbumId;
        result.Title = this.Title;
        result.LengthMs = this.LengthMs;
        result.TrackNumber = this.TrackNumber;
        result.MediaNumber = this.MediaNumber;
        result.IsPlayable = this.IsPlayable;
        result.Popularity = this.Popularity;
        if (this._dynamicmessage != null) { result._dynamicmessage = (DynamicMessage) this._dynamicmessage.Clone(); }
        return result;
    }

    public void Serialize(IMessageWriter writer)
    {
        writer.WriteField("TrackId", this._TrackId);
        if (this._BrokerId != null)
        {
            writer.WriteField("BrokerId", this._BrokerId.Value);
        }
        writer.BeginArray("PerformerIds");
        {
            IEnumerator it = _PerformerIds.GetEnumerator();
            while (it.MoveNext())
            {
                long item= (long)it.Current;
                writer.WriteField("PerformerIds", item);
            }
        }
        writer.EndArray("PerformerIds");
        writer.WriteField("LocationId", this._LocationId);
        writer.WriteField("AlbumId", this._AlbumId);
        writer.WriteField("Title", this._Title);
        writer.WriteField("LengthMs", this._LengthMs);
        writer.WriteField("TrackNumber", this._TrackNumber);
        writer.WriteField("MediaNumber", this._MediaNumber);
        if (this._IsPlayable != null)
        {
            writer.WriteField("IsPlayable", this._IsPlayable.Value);
        }
        if (this._Popularity != null)
        {
            writer.WriteField("Popularity", this._Popularity.Value);
        }
        if (_dynamicmessage != null) { _dynamicmessage.Serialize(writer); }
    }

    public IMessage MakeObjectField(string name)
    {
        if (_dynamicmessage == null) { _dynamicmessage = new DynamicMessage(); };
        return _dynamicmessage.MakeObjectField(name);
    }

    public void Validate(string prefix)
    {
        {
            if ((_setFlag0 & (1 << 0)) == 0) { throw new System.FormatException(String.Format("Non-nullable field {0}/TrackId is missing", prefix)); }

        }
        {
            if ((_setFlag0 & (1 << 1)) == 0) { throw new System.FormatException(String.Format("Non-nullable field {0}/LocationId is missing", prefix)); }

        }
        {
            if ((_setFlag0 & (1 << 2)) == 0) { throw new System.FormatException(String.Format("Non-nullable field {0}/AlbumId is missing", prefix)); }

        }
        {
            if (_Title == null) { throw new System.FormatException(String.Format("Non-nullable field {0}/Title is missing", prefix)); }

        }
        {
            if ((_setFlag0 & (1 << 3)) == 0) { throw new System.FormatException(String.Format("Non-nullable field {0}/LengthMs is missing", prefix)); }

        }
        {
            if ((_setFlag0 & (1 << 4)) == 0) { throw new System.FormatException(String.Format("Non-nullable field {0}/TrackNumber is missing", prefix)); }

        }
        {
            if ((_setFlag0 & (1 << 5)) == 0) { throw new System.FormatException(String.Format("Non-nullable field {0}/MediaNumber is missing", prefix)); }

        }
    }

    public void Clear()
    {
        _TrackId= 0;
        _BrokerId= null;
        _PerformerIds.Clear();
        _LocationId= new System.Guid();
        _AlbumId= 0;
        _Title= null;
        _LengthMs= 0;
        _TrackNumber= 0;
        _MediaNumber= 0;
        _IsPlayable= null;
        _Popularity= null;
        _setFlag0 = 0;
        _dynamicmessage = null;
    }
}
#pragma warning restore 219 // Revert disable of unused variables
}
