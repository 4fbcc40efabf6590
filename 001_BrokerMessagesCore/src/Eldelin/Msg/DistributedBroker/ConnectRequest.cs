/*
 * Holds the fields a client broker sends when it connects: an id, a name, a protocol version and
 * hash, and an optional branch. A reader applies incoming data one field at a time through
 * SetField, and names the class does not declare are kept in a DynamicMessage created on first
 * use. Validate is then used to reject a message that lacks a required field. ClientBrokerId is a
 * Guid and can never be null, so its presence is tracked by bit 1 of _setFlag0 rather than by a
 * null check. Clear resets both the fields and that bit.
 */
using System;
using Messaging;

namespace Eldelin.Msg.DistributedBroker;

public class ConnectRequest : IMessage, System.ICloneable
{
   public ConnectRequest()
   {
   }
   public static Eldelin.Msg.DistributedBroker.ConnectRequest Empty
   {
      get
      {
         return ConnectRequest.Singleton.Instance;
      }
   }

   public string MessageTypeName
   {
      get
      {
         return this.GetType().FullName;
      }
   }

   /// <summary>
   /// Records which required value-type fields have been assigned, and bit 1 stands for
   /// ClientBrokerId. In this class only the ClientBrokerId setter sets the bit, and only Clear
   /// resets it.
   /// </summary>
   private uint _setFlag0;
   public System.Guid ClientBrokerId
   {
      get
      {
         return _ClientBrokerId;
      }
      set
      {
         _ClientBrokerId = value;
         _setFlag0 |= 1;
      }
   }
   private System.Guid _ClientBrokerId;

   public string ClientBrokerName
   {
      get
      {
         return _ClientBrokerName;
      }
      set
      {
         _ClientBrokerName = value;
      }
   }
   private string _ClientBrokerName;

   public string ProtocolVersion
   {
      get
      {
         return _ProtocolVersion;
      }
      set
      {
         _ProtocolVersion = value;
      }
   }
   private string _ProtocolVersion;

   public string ProtocolHash
   {
      get
      {
         return _ProtocolHash;
      }
      set
      {
         _ProtocolHash = value;
      }
   }
   private string _ProtocolHash;

   public string ClientBranch
   {
      get
      {
         return _ClientBranch;
      }
      set
      {
         _ClientBranch = value;
      }
   }
   private string _ClientBranch;

   public override string ToString()
   {
      return Messaging.StringMessageWriter.MessageToStringForLog(this);
   }

   public void SetField(string name, object value)
   {
      // Switching on the first character narrows the string comparisons: 'C' tries the three
      // client fields and 'P' tries the two protocol fields. A name that matches none of them,
      // such as "Custom", reaches default through goto. An empty name throws
      // IndexOutOfRangeException here.
      switch (name[0])
      {
      case 'C':
         if (name == "ClientBrokerId")
         {
            // This is an unboxing cast, so a value that is not a boxed Guid throws
            // InvalidCastException.
            var v = (System.Guid) value;
            this.ClientBrokerId = v;
            break;
         }
         if (name == "ClientBrokerName")
         {
            var v = (string) value;
            this.ClientBrokerName = v;
            break;
         }
         if (name == "ClientBranch")
         {
            var v = (string) value;
            this.ClientBranch = v;
            break;
         }
         goto default;
      case 'P':
         if (name == "ProtocolVersion")
         {
            var v = (string) value;
            this.ProtocolVersion = v;
            break;
         }
         if (name == "ProtocolHash")
         {
            var v = (string) value;
            this.ProtocolHash = v;
            break;
         }
         goto default;
      default:
         if (this._dynamicmessage == null)
            this._dynamicmessage = new Messaging.DynamicMessage();
         this._dynamicmessage.SetField(name, value);
         break;
      }
   }

   public object Clone()
   {
      var m = new Eldelin.Msg.DistributedBroker.ConnectRequest();
      m.ClientBrokerId = this.ClientBrokerId;
      m.ClientBrokerName = this.ClientBrokerName;
      m.ProtocolVersion = this.ProtocolVersion;
      m.ProtocolHash = this.ProtocolHash;
      m.ClientBranch = this.ClientBranch;
      if (this._dynamicmessage != null)
         m._dynamicmessage = (Messaging.DynamicMessage) this._dynamicmessage.Clone();
      return m;
   }

   /// <summary>
   /// Writes the id, name, version and hash every time. ClientBranch is written only when it is not
   /// null, and any dynamic fields come last, after the declared ones.
   /// </summary>
   public void Serialize(Messaging.IMessageWriter writer)
   {
      writer.WriteField("ClientBrokerId", this._ClientBrokerId);
      writer.WriteField("ClientBrokerName", this._ClientBrokerName);
      writer.WriteField("ProtocolVersion", this._ProtocolVersion);
      writer.WriteField("ProtocolHash", this._ProtocolHash);
      if (this._ClientBranch != null)
         writer.WriteField("ClientBranch", this._ClientBranch);
      if (this._dynamicmessage != null)
         this._dynamicmessage.Serialize(writer);
   }

   public Messaging.IMessage MakeObjectField(string name)
   {
      if (this._dynamicmessage == null)
         this._dynamicmessage = new Messaging.DynamicMessage();
      return this._dynamicmessage.MakeObjectField(name);
   }

   public void Validate(string prefix)
   {
      // The checks run in declaration order and stop at the first missing field. With prefix "req"
      // and no id set, the message reads "Non-nullable field req/ClientBrokerId is missing".
      // ClientBranch is optional and is never checked.
      if ((this._setFlag0 & 1) == 0)
         throw new System.FormatException(string.Format("Non-nullable field {0}/ClientBrokerId is missing", prefix));
      if (this._ClientBrokerName == null)
         throw new System.FormatException(string.Format("Non-nullable field {0}/ClientBrokerName is missing", prefix));
      if (this._ProtocolVersion == null)
         throw new System.FormatException(string.Format("Non-nullable field {0}/ProtocolVersion is missing", prefix));
      if (this._ProtocolHash == null)
         throw new System.FormatException(string.Format("Non-nullable field {0}/ProtocolHash is missing", prefix));
   }

   public void Clear()
   {
      // Resetting the Guid does not by itself mark it as missing. Validate looks at _setFlag0,
      // which is cleared further down.
      this._ClientBrokerId = new System.Guid();
      this._ClientBrokerName = null;
      this._ProtocolVersion = null;
      this._ProtocolHash = null;
      this._ClientBranch = null;
      this._setFlag0 = 0;
      this._dynamicmessage = null;
   }

   Messaging.DynamicMessage _dynamicmessage;

   internal class Singleton
   {
      private Singleton()
      {
      }

      public static Eldelin.Msg.DistributedBroker.ConnectRequest Instance = new Eldelin.Msg.DistributedBroker.ConnectRequest();
   }
}
