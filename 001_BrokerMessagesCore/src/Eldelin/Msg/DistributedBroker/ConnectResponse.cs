/*
 * Holds a broker's id and name together with a list of location Guids. SetField treats
 * OnlineLocations as a repeated field and appends one Guid per call. BrokerId presence is tracked
 * in bit 1 of _setFlag0 because a Guid cannot be null. Validate requires the id and the name but
 * accepts an empty location list.
 */
using System;
using System.Collections.Generic;
using Messaging;

namespace Eldelin.Msg.DistributedBroker;

public class ConnectResponse : IMessage, System.ICloneable
{
   public ConnectResponse()
   {
   }
   public static Eldelin.Msg.DistributedBroker.ConnectResponse Empty
   {
      get
      {
         return ConnectResponse.Singleton.Instance;
      }
   }

   public string MessageTypeName
   {
      get
      {
         return this.GetType().FullName;
      }
   }

   private uint _setFlag0;
   public System.Guid BrokerId
   {
      get
      {
         return _BrokerId;
      }
      set
      {
         _BrokerId = value;
         _setFlag0 |= 1;
      }
   }
   private System.Guid _BrokerId;

   public string BrokerName
   {
      get
      {
         return _BrokerName;
      }
      set
      {
         _BrokerName = value;
      }
   }
   private string _BrokerName;

   /// <summary>
   /// The getter hands out the stored list itself, so callers can add to it directly. The setter
   /// copies the given sequence into a new List, so later changes to the source do not show up
   /// here, and passing null throws ArgumentNullException.
   /// </summary>
   public System.Collections.Generic.IList<System.Guid> OnlineLocations
   {
      get
      {
         return _OnlineLocations;
      }
      set
      {
         _OnlineLocations = new System.Collections.Generic.List<System.Guid>(value);
      }
   }
   /// <summary>
   /// Starts as an empty list. Neither the setter nor Clear ever leaves it null, because Clear
   /// empties it in place.
   /// </summary>
   private System.Collections.Generic.List<System.Guid> _OnlineLocations = new System.Collections.Generic.List<System.Guid>();

   public override string ToString()
   {
      return Messaging.StringMessageWriter.MessageToStringForLog(this);
   }

   public void SetField(string name, object value)
   {
      switch (name[0])
      {
      case 'B':
         if (name == "BrokerId")
         {
            var v = (System.Guid) value;
            this.BrokerId = v;
            break;
         }
         if (name == "BrokerName")
         {
            var v = (string) value;
            this.BrokerName = v;
            break;
         }
         goto default;
      case 'O':
         if (name == "OnlineLocations")
         {
            // Each call adds one element. Three SetField calls for OnlineLocations therefore give
            // a three-element list, in the order the calls arrived.
            var v = (System.Guid) value;
            this._OnlineLocations.Add(v);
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
      var m = new Eldelin.Msg.DistributedBroker.ConnectResponse();
      m.BrokerId = this.BrokerId;
      m.BrokerName = this.BrokerName;
      // Copies the Guids one by one into the new message's own list, so the two lists share
      // nothing afterwards.
      using (var it = this._OnlineLocations.GetEnumerator())
         while (it.MoveNext())
            m.OnlineLocations.Add(it.Current);

      if (this._dynamicmessage != null)
         m._dynamicmessage = (Messaging.DynamicMessage) this._dynamicmessage.Clone();
      return m;
   }

   public void Serialize(Messaging.IMessageWriter writer)
   {
      writer.WriteField("BrokerId", this._BrokerId);
      writer.WriteField("BrokerName", this._BrokerName);
      // Every element is written under the array's own name between BeginArray and EndArray. Both
      // of those calls are made even when the list is empty.
      writer.BeginArray("OnlineLocations");
      using (var it = this._OnlineLocations.GetEnumerator())
         while (it.MoveNext())
            writer.WriteField("OnlineLocations", it.Current);
      writer.EndArray("OnlineLocations");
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
      // Only BrokerId and BrokerName are required, and the first one found missing throws.
      if ((this._setFlag0 & 1) == 0)
         throw new System.FormatException(string.Format("Non-nullable field {0}/BrokerId is missing", prefix));
      if (this._BrokerName == null)
         throw new System.FormatException(string.Format("Non-nullable field {0}/BrokerName is missing", prefix));
   }

   public void Clear()
   {
      this._BrokerId = new System.Guid();
      this._BrokerName = null;
      this._OnlineLocations.Clear();
      this._setFlag0 = 0;
      this._dynamicmessage = null;
   }

   Messaging.DynamicMessage _dynamicmessage;

   internal class Singleton
   {
      private Singleton()
      {
      }

      public static Eldelin.Msg.DistributedBroker.ConnectResponse Instance = new Eldelin.Msg.DistributedBroker.ConnectResponse();
   }
}
