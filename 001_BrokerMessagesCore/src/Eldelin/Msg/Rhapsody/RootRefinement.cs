/*
 * Declares no fields of its own. Every field a reader supplies goes to a DynamicMessage created on
 * first use, which Clone copies and Serialize writes, while Validate and Clear do nothing.
 */
using System;
using Messaging;

namespace Eldelin.Msg.Rhapsody
{
  public class RootRefinement: IMessage, ICloneable {

    Messaging.DynamicMessage _dynamicmessage;

    static public RootRefinement Empty { get { return RootRefinement.Singleton.Instance; } }

    public string MessageTypeName { get { return this.GetType().FullName; } }

    public  RootRefinement ()
    {
    }

    public override string ToString ()
    {
      return Messaging.StringMessageWriter.MessageToStringForLog (this);
    }

    public void SetField (String name, Object value)
    {
      // The empty switch still reads name[0], so an empty name throws before the dynamic message
      // is reached.
      switch (name[0]) {
      }
      if (this._dynamicmessage == null) {
        this._dynamicmessage = new Messaging.DynamicMessage ();
      }
      this._dynamicmessage.SetField (name, value);
    }

    public object Clone ()
    {
      RootRefinement clone = new RootRefinement ();
      if (this._dynamicmessage != null) {
        clone._dynamicmessage = (Messaging.DynamicMessage)this._dynamicmessage.Clone ();
      }
      return clone;
    }

    public void Serialize (Messaging.IMessageWriter writer)
    {
      // Nothing is written if no field was ever set.
      if (this._dynamicmessage != null) {
        _dynamicmessage.Serialize (writer);
      }
    }

    public IMessage MakeObjectField (String name)
    {
      if (this._dynamicmessage == null) {
        this._dynamicmessage = new Messaging.DynamicMessage ();
      }
      return this._dynamicmessage.MakeObjectField (name);
    }

    public void Validate (String prefix)
    {
    }

    /// <summary>
    /// Leaves any fields held in the dynamic message in place.
    /// </summary>
    public void Clear ()
    {
    }

    internal class Singleton {
      private Singleton ()
      {
      }
      public static RootRefinement Instance = new RootRefinement ();
    }

  } // RootRefinement

} // Eldelin.Msg.Rhapsody
