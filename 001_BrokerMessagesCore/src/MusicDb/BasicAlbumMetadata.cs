using System;

using System.Collections;
using System.Collections.Generic;

using Messaging;

namespace MusicDb
{
#pragma warning disable 219 // disable the unused variable messages from EnumHelper.SetFieldParse
#pragma warning disable 219 // disable the unused variable messages from EnumHelper.SetFieldParse
[System.CodeDom.Compiler.GeneratedCodeAttribute("BMSG", "0.4")]
public class BasicAlbumMetadata : IMessage, ICloneable
{
    DynamicMessage _dynamicmessage;
    uint _setFlag0 = 0;

    // Fields
    
    long _AlbumId;
    List<long> _MainPerformerIds = new List<long>();
    string _PerformedBy;
    System.Guid? _BrokerId;
    string _ImageUrl;
    long? _ImageId;
    string _Title;
    Eldelin.Msg.Common.DateTime _Date;
    BasicAlbumType _Type;

    public BasicAlbumMetadata() {}

    // Empty Message Handling
    internal class Singleton
    {
        Singleton() {}
        public static BasicAlbumMetadata Instance = new BasicAlbumMetadata();
    }
    public static BasicAlbumMetadata Empty { get { return Singleton.Instance; } }

    // MessageTypeName
    public string MessageTypeName { get { return GetType().FullName; } }

    // Field Accessors
    public Int64 AlbumId { get { return _AlbumId; } set { _AlbumId = value; _setFlag0 |= (1 << 0); } }
    public IList<long> MainPerformerIds { get { return _MainPerformerIds; } set { _MainPerformerIds = new List<long>(value); } }
    public string PerformedBy { get { return _PerformedBy; } set { _PerformedBy = value; } }
    public System.Guid? BrokerId { get { return _BrokerId; } set { _BrokerId = value; } }
    public string ImageUrl { get { return _ImageUrl; } set { _ImageUrl = value; } }
    public long? ImageId { get { return _ImageId; } set { _ImageId = value; } }
    public string Title { get { return _Title; } set { _Title = value; } }
    public Eldelin.Msg.Common.DateTime Date { get { return _Date; } set { _Date = value; } }
    public BasicAlbumType Type { get { return _Type; } set { _Type = value; _setFlag0 |= (1 << 1); } }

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
        case 'A':
            if (name == "AlbumId")
            {
                long typedValue = ((long)value);
                this.AlbumId = typedValue;
                return;
            }
            break;

        case 'M':
            if (name == "MainPerformerIds")
            {
                long typedValue = ((long)value);
                _MainPerformerIds.Add(typedValue);
                return;
            }
            break;

        case 'P':
            if (name == "PerformedBy")
            {
                string typedValue = ((string)value);
                this.PerformedBy = typedValue;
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

        case 'I':
            if (name == "ImageUrl")
            {
                string typedValue = ((string)value);
                this.ImageUrl = typedValue;
                return;
            }
            if (name == "ImageId")
            {
                long typedValue = ((long)value);
                this.ImageId = typedValue;
                return;
            }
            break;

        case 'T':
            if (name == "Title")
            {
                string typedValue = ((string)value);
                this.Title = typedValue;
                return;
            }
            if (name == "Type")
            {
                BasicAlbumType typedValue = (BasicAlbumType)EnumHelper.SetFieldParse("Type", typeof(BasicAlbumType), value, ref _dynamicmessage);
                this.Type = typedValue;
                return;
            }
            break;

        case 'D':
            if (name == "Date")
            {
                Eldelin.Msg.Common.DateTime typedValue = ((Eldelin.Msg.Common.DateTime)value);
                this.Date = typedValue;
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
        BasicAlbumMetadata result = new BasicAlbumMetadata();
        result.AlbumId = this.AlbumId;
        {
            IEnumerator it = _MainPerformerIds.GetEnumerator();
            while (it.MoveNext())
            {
                long item = (long)it.Current;
                result.MainPerformerIds.Add(item);
            }
        }
        result.PerformedBy = this.PerformedBy;
        result.BrokerId = this.BrokerId;
        result.ImageUrl = this.ImageUrl;
        result.ImageId = this.ImageId;
        result.Title = this.Title;
        if (this._Date != null) { result.Date = (Eldelin.Msg.Common.DateTime)this.Date.Clone(); }
        result.Type = this.Type;
        if (this._dynamicmessage != null) { result._dynamicmessage = (DynamicMessage) this._dynamicmessage.Clone(); }
        return result;
    }

    public void Serialize(IMessageWriter writer)
    {
        writer.WriteField("AlbumId", this._AlbumId);
        writer.BeginArray("MainPerformerIds");
        {
            IEnumerator it = _MainPerformerIds.GetEnumerator();
            while (it.MoveNext())
            {
                long item= (long)it.Current;
                writer.WriteField("MainPerformerIds", item);
            }
        }
        writer.EndArray("MainPerformerIds");
        if (this._PerformedBy != null)
        {
            writer.WriteField("PerformedBy", this._PerformedBy);
        }
        if (this._BrokerId != null)
        {
            writer.WriteField("BrokerId", this._BrokerId.Value);
        }
        if (this._ImageUrl != null)
        {
            writer.WriteField("ImageUrl", this._ImageUrl);
        }
        if (this._ImageId != null)
        {
            writer.WriteField("ImageId", this._ImageId.Value);
        }
        writer.WriteField("Title", this._Title);
        if (this._Date != null) { writer.WriteObject("Date", this._Date); }
        if (this._Type.ToString() != "Messaging_Unknown") { writer.WriteField("Type", this._Type.ToString()); }
        if (_dynamicmessage != null) { _dynamicmessage.Serialize(writer); }
    }

    public IMessage MakeObjectField(string name)
    {
        if (name == "Date")
        {
            _Date = new Eldelin.Msg.Common.DateTime();
            return _Date;
        }
        if (_dynamicmessage == null) { _dynamicmessage = new DynamicMessage(); };
        return _dynamicmessage.MakeObjectField(name);
    }

    public void Validate(string prefix)
    {
        {
            if ((_setFlag0 & (1 << 0)) == 0) { throw new System.FormatException(String.Format("Non-nullable field {0}/AlbumId is missing", prefix)); }

        }
        {
            if (_Title == null) { throw new System.FormatException(String.Format("Non-nullable field {0}/Title is missing", prefix)); }

        }
        if (_Date != null) { _Date.Validate(prefix + "/Date"); };
        {
            if ((_setFlag0 & (1 << 1)) == 0) { throw new System.FormatException(String.Format("Non-nullable field {0}/Type is missing", prefix)); }

        }
    }

    public void Clear()
    {
        _AlbumId= 0;
        _MainPerformerIds.Clear();
        _PerformedBy= null;
        _BrokerId= null;
        _ImageUrl= null;
        _ImageId= null;
        _Title= null;
        _Date= null;
        _Type= BasicAlbumType.Main;
        _dynamicmessage = null;
    }
}
#pragma warning restore 219 // Revert disable of unused variables
}
