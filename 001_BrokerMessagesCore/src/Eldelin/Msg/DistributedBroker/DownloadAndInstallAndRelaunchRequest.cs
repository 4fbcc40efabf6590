/*
 * Declares no fields, so any field a reader sets by name goes into a DynamicMessage built the
 * first time one is needed. Serialize writes only those stored fields, Clone copies the holder
 * through its Clone method, and Clear discards it.
 */
using System;
using Messaging;

namespace Eldelin.Msg.DistributedBroker;

public class DownloadAndInstallAndRelaunchRequest : IMessage, System.ICloneable
{
   public DownloadAndInstallAndRelaunchRequest()
   {
   }
   /// <summary>
   /// Returns the one instance created in Singleton, so all callers of Empty receive the same
   /// object.
   /// </summary>
   public static Eldelin.Msg.DistributedBroker.DownloadAndInstallAndRelaunchRequest Empty
   {
      get
      {
         return DownloadAndInstallAndRelaunchRequest.Singleton.Instance;
      }
   }

   public string MessageTypeName
   {
      get
      {
         return this.GetType().FullName;
      }
   }

   public override string ToString()
   {
      return Messaging.StringMessageWriter.MessageToStringForLog(this);
   }

   public void SetField(string name, object value)
   {
      // There is no case besides default, so every name is handed to the DynamicMessage. An empty
      // name throws IndexOutOfRangeException first.
      switch (name[0])
      {
      default:
         if (this._dynamicmessage == null)
            this._dynamicmessage = new Messaging.DynamicMessage();
         this._dynamicmessage.SetField(name, value);
         break;
      }
   }

   public object Clone()
   {
      var m = new Eldelin.Msg.DistributedBroker.DownloadAndInstallAndRelaunchRequest();
      if (this._dynamicmessage != null)
         m._dynamicmessage = (Messaging.DynamicMessage) this._dynamicmessage.Clone();
      return m;
   }

   public void Serialize(Messaging.IMessageWriter writer)
   {
      if (this._dynamicmessage != null)
         this._dynamicmessage.Serialize(writer);
   }

   public Messaging.IMessage MakeObjectField(string name)
   {
      if (this._dynamicmessage == null)
         this._dynamicmessage = new Messaging.DynamicMessage();
      return this._dynamicmessage.MakeObjectField(name);
   }

   /// <summary>
   /// Has nothing to check, because no field is declared and so none is required.
   /// </summary>
   public void Validate(string prefix)
   {
   }

   public void Clear()
   {
      this._dynamicmessage = null;
   }

   Messaging.DynamicMessage _dynamicmessage;

   internal class Singleton
   {
      private Singleton()
      {
      }

      public static Eldelin.Msg.DistributedBroker.DownloadAndInstallAndRelaunchRequest Instance = new Eldelin.Msg.DistributedBroker.DownloadAndInstallAndRelaunchRequest();
   }
}
