/*
 * Carries a protocol version and hash, which Validate requires, plus an optional
 * InvalidVersionReason and an optional server branch. SetField routes the four known names to
 * their properties and keeps any other name in a DynamicMessage created on demand. The enum value
 * is parsed through EnumHelper on the way in, and on the way out it is written as its member name,
 * which makes the serialized field text rather than a number. No field here is a required value
 * type, so no set-flag field is needed.
 */
using System;
using Messaging;

namespace Eldelin.Msg.DistributedBroker;

public class InvalidVersionResponse : IMessage, System.ICloneable
{
   public InvalidVersionResponse()
   {
   }
   public static Eldelin.Msg.DistributedBroker.InvalidVersionResponse Empty
   {
      get
      {
         return InvalidVersionResponse.Singleton.Instance;
      }
   }

   public string MessageTypeName
   {
      get
      {
         return this.GetType().FullName;
      }
   }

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

   public Eldelin.Msg.DistributedBroker.InvalidVersionReason? Reason
   {
      get
      {
         return _Reason;
      }
      set
      {
         _Reason = value;
      }
   }
   /// <summary>
   /// Null means no reason was set, and Serialize then leaves the field out.
   /// </summary>
   private Eldelin.Msg.DistributedBroker.InvalidVersionReason? _Reason;

   public string ServerBranch
   {
      get
      {
         return _ServerBranch;
      }
      set
      {
         _ServerBranch = value;
      }
   }
   private string _ServerBranch;

   public override string ToString()
   {
      return Messaging.StringMessageWriter.MessageToStringForLog(this);
   }

   public void SetField(string name, object value)
   {
      // 'P', 'R' and 'S' select the declared fields. Any other first letter, or one of those
      // letters followed by a different name, goes to default and into the DynamicMessage.
      switch (name[0])
      {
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
      case 'R':
         if (name == "Reason")
         {
            // The raw value is converted by EnumHelper.SetFieldParse. That call receives
            // _dynamicmessage by reference, so it can create or replace the holder, and its result
            // is then stored through the setter.
            var v = (Eldelin.Msg.DistributedBroker.InvalidVersionReason) Messaging.EnumHelper.SetFieldParse(name, typeof(Eldelin.Msg.DistributedBroker.InvalidVersionReason), value, ref this._dynamicmessage);
            this.Reason = v;
            break;
         }
         goto default;
      case 'S':
         if (name == "ServerBranch")
         {
            var v = (string) value;
            this.ServerBranch = v;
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
      var m = new Eldelin.Msg.DistributedBroker.InvalidVersionResponse();
      m.ProtocolVersion = this.ProtocolVersion;
      m.ProtocolHash = this.ProtocolHash;
      m.Reason = this.Reason;
      m.ServerBranch = this.ServerBranch;
      if (this._dynamicmessage != null)
         m._dynamicmessage = (Messaging.DynamicMessage) this._dynamicmessage.Clone();
      return m;
   }

   public void Serialize(Messaging.IMessageWriter writer)
   {
      writer.WriteField("ProtocolVersion", this._ProtocolVersion);
      writer.WriteField("ProtocolHash", this._ProtocolHash);
      // Reason is written as the enum member's name. It is skipped when it is null and also when
      // that name is Messaging_Unknown, so such a value serializes the same way as having no
      // reason at all.
      if (this._Reason.HasValue)
      {
         if (this._Reason.Value.ToString() != "Messaging_Unknown")
            writer.WriteField("Reason", this._Reason.Value.ToString());
      }
      // ServerBranch is optional and written only when not null. The dynamic fields follow, after
      // every declared field.
      if (this._ServerBranch != null)
         writer.WriteField("ServerBranch", this._ServerBranch);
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
      // Only the two protocol strings are required, and the first one missing throws. Reason and
      // ServerBranch may be absent.
      if (this._ProtocolVersion == null)
         throw new System.FormatException(string.Format("Non-nullable field {0}/ProtocolVersion is missing", prefix));
      if (this._ProtocolHash == null)
         throw new System.FormatException(string.Format("Non-nullable field {0}/ProtocolHash is missing", prefix));
   }

   public void Clear()
   {
      this._ProtocolVersion = null;
      this._ProtocolHash = null;
      // An empty nullable, that is null, which matches the state of a new instance.
      this._Reason = new Eldelin.Msg.DistributedBroker.InvalidVersionReason?();
      this._ServerBranch = null;
      this._dynamicmessage = null;
   }

   Messaging.DynamicMessage _dynamicmessage;

   internal class Singleton
   {
      private Singleton()
      {
      }

      public static Eldelin.Msg.DistributedBroker.InvalidVersionResponse Instance = new Eldelin.Msg.DistributedBroker.InvalidVersionResponse();
   }
}
