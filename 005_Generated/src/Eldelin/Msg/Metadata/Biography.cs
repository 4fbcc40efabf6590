/*
 * Carries a required Text and an optional Author string in two encodings: a positional binary form
 * through BinaryMessageUtils, and a named-field form that SetField or MakeObjectField build and
 * Serialize(IMessageWriter) emits. Names it does not declare go to a lazily created
 * DynamicMessage. Clone copies it and the named writer emits it, but the binary form leaves it
 * out. Validate fails while Text is null.
 */
namespace Eldelin.Msg.Metadata
{
    using System;
    using Messaging;
    using System.IO;

    public class Biography : Messaging.IBinaryMessage, Messaging.IMessage, System.ICloneable
    {
        /// <summary>
        /// Null until SetField or MakeObjectField meets an undeclared name; Clear drops it again.
        /// </summary>
        private Messaging.DynamicMessage _dynamicmessage;

        private string _Text;

        private string _Author;

        public Biography()
        {
        }

        public virtual int TypeId
        {
            get
            {
                return 22;
            }
        }

        public virtual int SchemaId
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// Every read returns one shared instance, so a field set through it is seen by all later
        /// callers of Empty.
        /// </summary>
        public static Eldelin.Msg.Metadata.Biography Empty
        {
            get
            {
                return Eldelin.Msg.Metadata.Biography.Singleton.Instance;
            }
        }

        public string MessageTypeName
        {
            get
            {
                return this.GetType().FullName;
            }
        }

        public string Text
        {
            get
            {
                return this._Text;
            }

            set
            {
                this._Text = value;
            }
        }

        public string Author
        {
            get
            {
                return this._Author;
            }

            set
            {
                this._Author = value;
            }
        }

        /// <summary>
        /// No field tags: Text is written first, then Author with an optional marker, so
        /// Deserialize must read in exactly this order and a new field needs the same position in
        /// both methods.
        /// </summary>
        public virtual void Serialize(System.IO.Stream s)
        {
            BinaryMessageUtils.WriteString(this.Text, s);
            BinaryMessageUtils.WriteOptionalString(this.Author, s);
        }

        /// <summary>
        /// Advances pos past what it reads, so several messages can be decoded from one buffer by
        /// passing the same pos along.
        /// </summary>
        public virtual void Deserialize(byte[] r, ref int pos)
        {
            this.Text = BinaryMessageUtils.ReadString(r, ref pos);
            this.Author = BinaryMessageUtils.ReadOptionalString(r, ref pos);
        }

        public override string ToString()
        {
            return StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(string name, object value)
        {
            // A null name throws NullReferenceException and an empty one IndexOutOfRangeException.
            // The first-letter test only narrows the full comparison, and a mismatch falls through
            // to the dynamic fallback.
            char f0 = name[0];
            if (('T' == f0))
            {
                if ((name == "Text"))
                {
                    string typedvalue = ((string)(value));
                    this.Text = typedvalue;
                    return;
                }
            }

            if (('A' == f0))
            {
                if ((name == "Author"))
                {
                    string typedvalue = ((string)(value));
                    this.Author = typedvalue;
                    return;
                }
            }

            // Not found
            if ((this._dynamicmessage == null))
            {
                this._dynamicmessage = new Messaging.DynamicMessage();
            }

            this._dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            Eldelin.Msg.Metadata.Biography clone = new Eldelin.Msg.Metadata.Biography();
            clone.Text = this.Text;
            clone.Author = this.Author;
            if ((this._dynamicmessage != null))
            {
                clone._dynamicmessage = ((Messaging.DynamicMessage)(this._dynamicmessage.Clone()));
            }
            
            return clone;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            // Text is written even when null, whereas a null Author is left out, matching its
            // optional marker in the binary form.
            writer.WriteField("Text", this._Text);
            if ((this._Author != null))
            {
                writer.WriteField("Author", this._Author);
            }
            
            if ((this._dynamicmessage != null))
            {
                this._dynamicmessage.Serialize(writer);
            }
        }

        public Messaging.IMessage MakeObjectField(string name)
        {
            if ((this._dynamicmessage == null))
            {
                this._dynamicmessage = new Messaging.DynamicMessage();
            }
            
            return this._dynamicmessage.MakeObjectField(name);
        }

        public void Validate(string prefix)
        {
            // Only null fails, so an empty Text passes; with prefix "root" the message reads
            // "Non-nullable field root/Text is missing".
            if ((this._Text == null))
            {
                throw new System.FormatException(string.Format("Non-nullable field {0}/Text is missing", prefix));
            }
        }

        public void Clear()
        {
            this._Text = default;
            this._Author = default;
            this._dynamicmessage = null;
        }

        internal class Singleton
        {
            private Singleton()
            {
            }

            public static Eldelin.Msg.Metadata.Biography Instance = new Eldelin.Msg.Metadata.Biography();
        }
    }
}
