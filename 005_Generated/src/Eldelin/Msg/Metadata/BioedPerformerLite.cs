/*
 * Pairs a required PerformerLite with an optional Biography and converts them between object form,
 * a positional binary layout and a named-field writer. Binary Serialize and Deserialize must
 * handle the two fields in the same order, because only position identifies them. Unknown names
 * given to SetField or MakeObjectField go to a DynamicMessage that is created on first need, which
 * Clone copies and the writer-based Serialize appends.
 */
using System;
using System.IO;
using Messaging;

namespace Eldelin.Msg.Metadata {
public class BioedPerformerLite : IBinaryMessage, ICloneable
{
    /// <summary>
    /// Stays null until an unrecognised name arrives, so every user checks it before touching it.
    /// </summary>
    private DynamicMessage _dynamicmessage;
    private PerformerLite _Performer;
    private Biography _Biography;

    public BioedPerformerLite() {
    }
    public virtual int TypeId {
        get {
            return 11;
        }
    }
    public virtual int SchemaId {
        get {
            return 2;
        }
    }

    /// <summary>
    /// One shared instance is returned, so assigning Performer or Biography on it changes what
    /// every caller of Empty sees.
    /// </summary>
    public static BioedPerformerLite Empty {
        get {
            return Singleton.Instance;
        }
    }

    internal class Singleton {
        private Singleton() {
        }

        public static BioedPerformerLite Instance = new BioedPerformerLite();
    }

    public string MessageTypeName {
        get {
            return this.GetType().FullName;
        }
    }
    public PerformerLite Performer {
        get {
            return this._Performer;
        }
        set {
            this._Performer = value;
        }
    }
    public Biography Biography {
        get {
            return this._Biography;
        }
        set {
            this._Biography = value;
        }
    }
    public virtual void Serialize(Stream s)
    {
        // Performer uses the required form and Biography the optional form; Deserialize reads them
        // back in this same order, and its 2 and 10 match PerformerLite's SchemaId and TypeId.
        BinaryMessageUtils.WriteObject(this.Performer, s);
        BinaryMessageUtils.WriteOptionalObject(this.Biography, s);
    }

    public virtual void Deserialize(byte[] r, ref int pos)
    {
        this.Performer = (Eldelin.Msg.Metadata.PerformerLite)(BinaryMessageUtils.ReadObject(2, 10, "Eldelin.Msg.Metadata.PerformerLite", r, ref pos));
        this.Biography = (Biography)(BinaryMessageUtils.ReadOptionalObject(2, 22, "Eldelin.Msg.Metadata.Biography", r, ref pos));
    }

    public override string ToString() {
        return StringMessageWriter.MessageToStringForLog(this);
    }

    public void SetField(string name, object value) {
        // An empty name throws IndexOutOfRangeException here, and a value of the wrong type throws
        // InvalidCastException at the cast below.
        switch (name[0]) {
            case 'P':
                if (name == "Performer") {
                    PerformerLite tyPerformer = (PerformerLite)value;
                    this.Performer = tyPerformer;
                    return;
                }
                break;
            case 'B':
                if (name == "Biography") {
                    Biography tyBiography = (Biography)value;
                    this.Biography = tyBiography;
                    return;
                }
                break;
        }

        if (this._dynamicmessage == null) {
            this._dynamicmessage = new DynamicMessage();
        }
        this._dynamicmessage.SetField(name, value);
    }

    public object Clone() {
        BioedPerformerLite clone = new BioedPerformerLite();
        // Both children are deep-copied through their own Clone, so the copy shares no child
        // objects with this message; a null Performer stays null.
        clone.Performer = this.Performer == null ? null : (PerformerLite)this.Performer.Clone();
        if (this._Biography != null) {
            clone.Biography = (Biography)this.Biography.Clone();
        }
        if (this._dynamicmessage != null) {
            clone._dynamicmessage = (DynamicMessage)this._dynamicmessage.Clone();
        }
        return clone;
    }

    public void Serialize(IMessageWriter writer) {
        // Performer is written even when null, whereas a null Biography is left out.
        writer.WriteObject("Performer", this._Performer);
        if (this._Biography != null) {
            writer.WriteObject("Biography", this._Biography);
        }
        if (this._dynamicmessage != null) {
            this._dynamicmessage.Serialize(writer);
        }
    }

    /// <summary>
    /// Each call replaces the named field with a new empty instance and returns it for the caller
    /// to fill.
    /// </summary>
    public IMessage MakeObjectField(string name) {
        switch (name) {
            case "Performer":
                this._Performer = new Eldelin.Msg.Metadata.PerformerLite();
                return this._Performer;
            case "Biography":
                this._Biography = new Biography();
                return this._Biography;
        }
        if (this._dynamicmessage == null) {
            this._dynamicmessage = new DynamicMessage();
        }
        return this._dynamicmessage.MakeObjectField(name);
    }

    public void Validate(string prefix) {
        // Example: with prefix "/Root" and no Performer, the message reads "Non-nullable field
        // /Root/Performer is missing"; otherwise the child is checked under "/Root/Performer".
        if (this._Performer == null) {
            throw new FormatException(string.Format("Non-nullable field {0}/Performer is missing", prefix));
        }
        this._Performer.Validate(prefix + "/Performer");
        if (this._Biography != null) {
            this._Biography.Validate(prefix + "/Biography");
        }
    }

    public void Clear() {
        // After this, Validate throws until a Performer is assigned again.
        this._Performer = null;
        this._Biography = null;
    }

}
}
