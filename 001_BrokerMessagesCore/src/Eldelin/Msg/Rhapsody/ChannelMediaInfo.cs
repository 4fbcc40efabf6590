using System;
using Messaging;

namespace Eldelin.Msg.Rhapsody
{
  public class ChannelMediaInfo : IMessage, ICloneable
  {
    private DynamicMessage _dynamicmessage;
    /// <summary>
    /// Bit 1 records that ChannelId has been assigned.
    /// </summary>
    private UInt32 _setFlag0;
    private String _Name;
    private Sooid _ChannelId;
    private String _Type;

    internal class Singleton
    {
      private Singleton()
      {
      }
      public static ChannelMediaInfo Instance = new ChannelMediaInfo();
    }

    /// <summary>
    /// Return an instance with no properties assigned
    /// </summary>
    public static ChannelMediaInfo Empty
    {
      get { return Singleton.Instance; }
    }

    /// <summary>
    /// Get the full message type name
    /// </summary>
    public String MessageTypeName
    {
      get { return GetType().FullName; }
    }

    public String Name
    {
      get { return _Name; }
      set { _Name = value; }
    }
    
    public Sooid ChannelId
    {
      get { return _ChannelId; }
      set { _ChannelId = value;
        _setFlag0 |= 1; }
    }
    
    public String Type
    {
      get { return _Type; }
      set { _Type = value; }
    }
    
    /// <summary>
    /// Return a short debug string containing the message fields
    /// </summary>
    public override String ToString()
    {
      return StringMessageWriter.MessageToStringForLog(this);
    }

    /// <summary>
    /// Set a field by its name
    /// </summary>
    public void SetField(String name, object value)
    {
      // The switch dispatches on the first character, so an empty name throws and a null name
      // throws as well.
      switch (name[0])
      {
        case 'N':
          switch (name)
          {
            case "Name":
              {
                var typedValue = (String)value;
                Name = typedValue;
                return;
              }
          }
          // A name with a known first letter but no match falls through to the dynamic store.
          break;
        case 'C':
          switch (name)
          {
            case "ChannelId":
              {
                var typedValue = (Sooid)value;
                ChannelId = typedValue;
                return;
              }
          }
          break;
        case 'T':
          switch (name)
          {
            case "Type":
              {
                var typedValue = (String)value;
                Type = typedValue;
                return;
              }
          }
          break;
      }

      if (_dynamicmessage == null)
          _dynamicmessage = new DynamicMessage();

      _dynamicmessage.SetField(name, value);
    }
    
    /// <summary>
    /// Clone this instance.
    /// </summary>
    public object Clone()
    {
      // The object initializer goes through the setters, so the copy always has its ChannelId bit
      // set.
      ChannelMediaInfo copy = new ChannelMediaInfo
      {
         Name = Name,
         ChannelId = ChannelId,
         Type = Type,

      };

      if (_dynamicmessage != null)
          copy._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();

      return copy;
    }
    
    /// <summary>
    /// Serialize this instance using the supplied IMessageWriter
    /// </summary>
    public void Serialize(IMessageWriter writer)
    {
      // All three fields are written even when null.
      writer.WriteField("Name", _Name);
      writer.WriteField("ChannelId", _ChannelId);
      writer.WriteField("Type", _Type);

      if (_dynamicmessage != null)
          _dynamicmessage.Serialize(writer);
    }
    
    /// <summary>
    /// Return an instance based upon name
    /// </summary>
    /// <returns>a non-null instance</returns>
    public IMessage MakeObjectField(String name)
    {
      // No field here holds a nested message, so every name goes to the dynamic store.
      if (_dynamicmessage == null)
          _dynamicmessage = new DynamicMessage();

      return _dynamicmessage.MakeObjectField(name);
    }
    
    /// <summary>
    /// Validate required properties have been set
    /// </summary>
    public void Validate(String prefix)
    {
      // Checks run in the order Name, ChannelId, Type and throw on the first missing one.
      if (_Name == null)
        throw new FormatException(String.Format("Non-nullable field {0}/Name is missing", prefix));
      if ((_setFlag0 & 1) == 0)
        throw new FormatException(String.Format("Non-nullable field {0}/ChannelId is missing", prefix));
      if (_Type == null)
        throw new FormatException(String.Format("Non-nullable field {0}/Type is missing", prefix));
    }

    /// <summary>
    /// Clear the message of any set field and release any references
    /// </summary>
    public void Clear()
    {
      _Name = null;
      _ChannelId = default;
      // Resetting the bit makes ChannelId count as missing until it is assigned again.
      _setFlag0 = 0;
      _Type = null;
    }


  }
}
