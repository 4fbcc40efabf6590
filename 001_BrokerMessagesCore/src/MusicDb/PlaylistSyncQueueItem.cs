using System;

using System.Collections;
using System.Collections.Generic;

using Messaging;

namespace MusicDb
{
#pragma warning disable 219 // disable the unused variable messages from EnumHelper.SetFieldParse
#pragma warning disable 219 // disable the unused variable messages from EnumHelper.SetFieldParse
[System.CodeDom.Compiler.GeneratedCodeAttribute("BMSG", "0.4")]
public class PlaylistSyncQueueItem : IMessage, ICloneable
{
    DynamicMessage _dynamicmessage;
    uint _setFlag0 = 0;

    // Fields
    private PlaylistSyncQueueOp _Op;
    int? _InsertIndex;
    private List<System.Sooid> _InsertItems = new List<System.Sooid>();
    private List<int> _RemoveIndices = new List<int>();
    private List<System.Sooid> _ItemsBeforeOp = new List<System.Sooid>();

    public PlaylistSyncQueueItem() {}

    // Empty Message Handling
    internal class Singleton
    {
        Singleton() {}
        public static PlaylistSyncQueueItem Instance = new PlaylistSyncQueueItem();
    }
    public static PlaylistSyncQueueItem Empty { get { return Singleton.Instance; } }

    // MessageTypeName
    public string MessageTypeName { get { return GetType().FullName; } }

    // Field Accessors
    public PlaylistSyncQueueOp Op { get { return _Op; } set { _Op = value; _setFlag0 |= (1 << 0); } }
    public int? InsertIndex { get { return _InsertIndex; } set { _InsertIndex = value; } }
    public IList<System.Sooid> InsertItems { get { return _InsertItems; } set { _InsertItems = new List<System.Sooid>(value); } }
    public IList<int> RemoveIndices { get { return _RemoveIndices; } set { _RemoveIndices = new List<int>(value); } }
    public IList<System.Sooid> ItemsBeforeOp { get { return _ItemsBeforeOp; } set { _ItemsBeforeOp = new List<System.Sooid>(value); } }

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
        case 'O':
            if (name == "Op")
            {
                PlaylistSyncQueueOp typedValue = (PlaylistSyncQueueOp)EnumHelper.SetFieldParse("Op", typeof(PlaylistSyncQueueOp), value, ref _dynamicmessage);
                this.Op = typedValue;
                return;
            }
            break;

        case 'I':
            if (name == "InsertIndex")
            {
                int typedValue = ((int)value);
                this.InsertIndex = typedValue;
                return;
            }
            if (name == "InsertItems")
            {
                System.Sooid typedValue = ((System.Sooid)value);
                _InsertItems.Add(typedValue);
                return;
            }
            if (name == "ItemsBeforeOp")
            {
                System.Sooid typedValue = ((System.Sooid)value);
                _ItemsBeforeOp.Add(typedValue);
                return;
            }
            break;

        case 'R':
            if (name == "RemoveIndices")
            {
                int typedValue = ((int)value);
                _RemoveIndices.Add(typedValue);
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
        PlaylistSyncQueueItem result = new PlaylistSyncQueueItem();
        result.Op = this.Op;
        result.InsertIndex = this.InsertIndex;
        {
            IEnumerator it = _InsertItems.GetEnumerator();
            while (it.MoveNext())
            {
                System.Sooid item = (System.Sooid)it.Current;
                result.InsertItems.Add(item);
            }
        }
        {
            IEnumerator it = _RemoveIndices.GetEnumerator();
            while (it.MoveNext())
            {
                int item = (int)it.Current;
                result.RemoveIndices.Add(item);
            }
        }
        {
            IEnumerator it = _ItemsBeforeOp.GetEnumerator();
            while (it.MoveNext())
            {
                System.Sooid item = (System.Sooid)it.Current;
                result.ItemsBeforeOp.Add(item);
            }
        }
        if (this._dynamicmessage != null) { result._dynamicmessage = (DynamicMessage) this._dynamicmessage.Clone(); }
        return result;
    }

    public void Serialize(IMessageWriter writer)
    {
        if (this._Op.ToString() != "Messaging_Unknown") { writer.WriteField("Op", this._Op.ToString()); }
        if (this._InsertIndex != null)
        {
            writer.WriteField("InsertIndex", this._InsertIndex.Value);
        }
        writer.BeginArray("InsertItems");
        {
            IEnumerator it = _InsertItems.GetEnumerator();
            while (it.MoveNext())
            {
                System.Sooid item= (System.Sooid)it.Current;
                writer.WriteField("InsertItems", item);
            }
        }
        writer.EndArray("InsertItems");
        writer.BeginArray("RemoveIndices");
        {
            IEnumerator it = _RemoveIndices.GetEnumerator();
            while (it.MoveNext())
            {
                int item= (int)it.Current;
                writer.WriteField("RemoveIndices", item);
            }
        }
        writer.EndArray("RemoveIndices");
        writer.BeginArray("ItemsBeforeOp");
        {
            IEnumerator it = _ItemsBeforeOp.GetEnumerator();
            while (it.MoveNext())
            {
                System.Sooid item= (System.Sooid)it.Current;
                writer.WriteField("ItemsBeforeOp", item);
            }
        }
        writer.EndArray("ItemsBeforeOp");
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
            if ((_setFlag0 & (1 << 0)) == 0) { throw new System.FormatException(String.Format("Non-nullable field {0}/Op is missing", prefix)); }

        }
    }

    public void Clear()
    {
        _Op= PlaylistSyncQueueOp.Insert;
        _InsertIndex= null;
        _InsertItems.Clear();
        _RemoveIndices.Clear();
        _ItemsBeforeOp.Clear();
    }
}
#pragma warning restore 219 // Revert disable of unused variables
}
