using System;


using Messaging;

namespace MusicDb
{
#pragma warning disable 219 // disable the unused variable messages from EnumHelper.SetFieldParse
#pragma warning disable 219 // disable the unused variable messages from EnumHelper.SetFieldParse
[System.CodeDom.Compiler.GeneratedCodeAttribute("BMSG", "0.4")]
public class PlaylistSyncData : IMessage, ICloneable
{
    DynamicMessage _dynamicmessage;
    uint _setFlag0 = 0;

    // Fields
    
    System.Guid _BrokerId;
    System.Sooid _PlaylistId;
    long _Timestamp;

    public PlaylistSyncData() {}

    // Empty Message Handling
    internal class Singleton
    {
        Singleton() {}
        public static PlaylistSyncData Instance = new PlaylistSyncData();
    }
    public static PlaylistSyncData Empty { get { return Singleton.Instance; } }

    // MessageTypeName
    public string MessageTypeName { get { return GetType().FullName; } }

    // Field Accessors
    public System.Guid BrokerId { get { return _BrokerId; } set { _BrokerId = value; _setFlag0 |= (1 << 0); } }
    public System.Sooid PlaylistId { get { return _PlaylistId; } set { _PlaylistId = value; _setFlag0 |= (1 << 1); } }
    public Int64 Timestamp { get { return _Timestamp; } set { _Timestamp = value; _setFlag0 |= (1 << 2); } }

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
        case 'B':
            if (name == "BrokerId")
            {
                System.Guid typedValue = ((System.Guid)value);
                this.BrokerId = typedValue;
                return;
            }
            break;

        case 'P':
            if (name == "PlaylistId")
            {
                System.Sooid typedValue = ((System.Sooid)value);
                this.PlaylistId = typedValue;
                return;
            }
            break;

        case 'T':
            if (name == "Timestamp")
            {
                long typedValue = ((long)value);
                this.Timestamp = typedValue;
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
        PlaylistSyncData result = new PlaylistSyncData();
        result.BrokerId = this.BrokerId;
        result.PlaylistId = this.PlaylistId;
        result.Timestamp = this.Timestamp;
        if (this._dynamicmessage != null) { result._dynamicmessage = (DynamicMessage) this._dynamicmessage.Clone(); }
        return result;
    }

    public void Serialize(IMessageWriter writer)
    {
        writer.WriteField("BrokerId", this._BrokerId);
        writer.WriteField("PlaylistId", this._PlaylistId);
        writer.WriteField("Timestamp", this._Timestamp);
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
            if ((_setFlag0 & (1 << 0)) == 0) { throw new System.FormatException(String.Format("Non-nullable field {0}/BrokerId is missing", prefix)); }

        }
        {
            if ((_setFlag0 & (1 << 1)) == 0) { throw new System.FormatException(String.Format("Non-nullable field {0}/PlaylistId is missing", prefix)); }

        }
        {
            if ((_setFlag0 & (1 << 2)) == 0) { throw new System.FormatException(String.Format("Non-nullable field {0}/Timestamp is missing", prefix)); }

        }
    }

    public void Clear()
    {
        _BrokerId= new System.Guid();
        _PlaylistId= new System.Sooid();
        _Timestamp= 0;
    }
}
#pragma warning restore 219 // Revert disable of unused variables
}
