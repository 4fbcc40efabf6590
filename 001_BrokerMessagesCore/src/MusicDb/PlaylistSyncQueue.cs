using System;

using System.Collections;
using System.Collections.Generic;

using Messaging;

namespace MusicDb
{
#pragma warning disable 219 // disable the unused variable messages from EnumHelper.SetFieldParse
#pragma warning disable 219 // disable the unused variable messages from EnumHelper.SetFieldParse
[System.CodeDom.Compiler.GeneratedCodeAttribute("BMSG", "0.4")]
public class PlaylistSyncQueue : IMessage, ICloneable
{
    DynamicMessage _dynamicmessage;

    // Fields
    private List<PlaylistSyncQueueItem> _Items = new List<PlaylistSyncQueueItem>();
    private List<System.Sooid> _ServiceState = new List<System.Sooid>();

    public PlaylistSyncQueue() {}

    // Empty Message Handling
    internal class Singleton
    {
        Singleton() {}
        public static PlaylistSyncQueue Instance = new PlaylistSyncQueue();
    }
    public static PlaylistSyncQueue Empty { get { return Singleton.Instance; } }

    // MessageTypeName
    public string MessageTypeName { get { return GetType().FullName; } }

    // Field Accessors
    public IList<PlaylistSyncQueueItem> Items { get { return _Items; } set { _Items = new List<PlaylistSyncQueueItem>(value); } }
    public IList<System.Sooid> ServiceState { get { return _ServiceState; } set { _ServiceState = new List<System.Sooid>(value); } }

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
        case 'I':
            if (name == "Items")
            {
                PlaylistSyncQueueItem typedValue = ((PlaylistSyncQueueItem)value);
                _Items.Add(typedValue);
                return;
            }
            break;

        case 'S':
            if (name == "ServiceState")
            {
                System.Sooid typedValue = ((System.Sooid)value);
                _ServiceState.Add(typedValue);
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
        PlaylistSyncQueue result = new PlaylistSyncQueue();
        {
            IEnumerator it = _Items.GetEnumerator();
            while (it.MoveNext())
            {
                PlaylistSyncQueueItem item = (PlaylistSyncQueueItem)it.Current;
                result.Items.Add((PlaylistSyncQueueItem)item.Clone());
        	}
        }
        {
            IEnumerator it = _ServiceState.GetEnumerator();
            while (it.MoveNext())
            {
                System.Sooid item = (System.Sooid)it.Current;
                result.ServiceState.Add(item);
            }
        }
        if (this._dynamicmessage != null) { result._dynamicmessage = (DynamicMessage) this._dynamicmessage.Clone(); }
        return result;
    }

    public void Serialize(IMessageWriter writer)
    {
        writer.BeginArray("Items");
        {
            IEnumerator it = _Items.GetEnumerator();
            while (it.MoveNext())
            {
                PlaylistSyncQueueItem item = (PlaylistSyncQueueItem)it.Current;
                writer.WriteObject("Items", item);
        	}
        }
        writer.EndArray("Items");
        writer.BeginArray("ServiceState");
        {
            IEnumerator it = _ServiceState.GetEnumerator();
            while (it.MoveNext())
            {
                System.Sooid item= (System.Sooid)it.Current;
                writer.WriteField("ServiceState", item);
            }
        }
        writer.EndArray("ServiceState");
        if (_dynamicmessage != null) { _dynamicmessage.Serialize(writer); }
    }

    public IMessage MakeObjectField(string name)
    {
        if (name == "Items")
        {
            PlaylistSyncQueueItem item = new PlaylistSyncQueueItem();
            _Items.Add(item);
            return item;
        }
        if (_dynamicmessage == null) { _dynamicmessage = new DynamicMessage(); };
        return _dynamicmessage.MakeObjectField(name);
    }

    public void Validate(string prefix)
    {
        // Validate all the composite fields in this Message
        {
            int i = 0;
            IEnumerator it = _Items.GetEnumerator();
            while (it.MoveNext())
            {
                PlaylistSyncQueueItem item = (PlaylistSyncQueueItem)it.Current;
                item.Validate(string.Format("{0}[{1}]/Items", prefix, i));
                ++i;
            }
        }
    }

    public void Clear()
    {
        _Items.Clear();
        _ServiceState.Clear();
    }
}
#pragma warning restore 219 // Revert disable of unused variables
}
