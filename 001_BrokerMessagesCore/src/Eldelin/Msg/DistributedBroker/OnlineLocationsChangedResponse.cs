/*
 * Carries only a list of location Guids. SetField fills it one element per call under the name
 * OnlineLocations, and any other name is stored in a DynamicMessage created on first use.
 * Serialize writes the list as an array and then any dynamic fields. Validate imposes nothing, so
 * an empty list is valid, and Clear empties the list in place.
 */
using System;
using System.Collections.Generic;
using Messaging;

namespace Eldelin.Msg.DistributedBroker;

public class OnlineLocationsChangedResponse : IMessage, System.ICloneable
{
   public OnlineLocationsChangedResponse()
   {
   }
   public static Eldelin.Msg.DistributedBroker.OnlineLocationsChangedResponse Empty
   {
      get
      {
         return OnlineLocationsChangedResponse.Singleton.Instance;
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
   /// The getter exposes the stored list itself. Assigning copies the given items into a fresh
   /// List, and assigning null throws ArgumentNullException.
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
   private System.Collections.Generic.List<System.Guid> _OnlineLocations = new System.Collections.Generic.List<System.Guid>();

   public override string ToString()
   {
      return Messaging.StringMessageWriter.MessageToStringForLog(this);
   }

   public void SetField(string name, object value)
   {
      switch (name[0])
      {
      case 'O':
         if (name == "OnlineLocations")
         {
            // Unboxes the value to a Guid, so any other boxed type throws InvalidCastException.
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
      var m = new Eldelin.Msg.DistributedBroker.OnlineLocationsChangedResponse();
      // Adds into the new instance's own list through its getter, so the clone's list is separate
      // from this one.
      using (var it = this._OnlineLocations.GetEnumerator())
         while (it.MoveNext())
            m.OnlineLocations.Add(it.Current);

      if (this._dynamicmessage != null)
         m._dynamicmessage = (Messaging.DynamicMessage) this._dynamicmessage.Clone();
      return m;
   }

   public void Serialize(Messaging.IMessageWriter writer)
   {
      // BeginArray and EndArray are called even when the list is empty. Each Guid is written in
      // list order under the array's name.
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
   }

   public void Clear()
   {
      this._OnlineLocations.Clear();
      this._dynamicmessage = null;
   }

   Messaging.DynamicMessage _dynamicmessage;

   internal class Singleton
   {
      private Singleton()
      {
      }

      public static Eldelin.Msg.DistributedBroker.OnlineLocationsChangedResponse Instance = new Eldelin.Msg.DistributedBroker.OnlineLocationsChangedResponse();
   }
}
