/*
 * Defines five metadata messages: an album's audio format, a genre, a lighter genre summary, a
 * list of those summaries, and language-tagged text. Each can be read and written two ways: a
 * positional binary form through BinaryMessageUtils, and a named-field form that goes out through
 * IMessageWriter and comes in through SetField and MakeObjectField. Each class records which
 * required value-type fields were assigned in a bit mask, and Validate checks that mask along with
 * null checks on required strings, so Validate gives a meaningful answer only after the message is
 * filled. Field names that SetField or MakeObjectField do not recognize go into a DynamicMessage
 * created on first need; it is cloned along with the message and written after the known fields.
 * GenreList nests GenreLite and hands validation and cloning to each element.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Messaging;

namespace Eldelin.Msg.Metadata
{
    /// <summary>
    /// Album audio format. The five value fields are required and are tracked by bits 1, 2, 4, 8
    /// and 16 of _setFlag0, in declaration order. MQAOriginalSampleRate is nullable and is never
    /// checked.
    /// </summary>
    public class AlbumFormat: IBinaryMessage, IMessage, ICloneable
    {
        /// <summary>
        /// Holds fields whose names this class does not know. It stays null until SetField or
        /// MakeObjectField meets such a name, and Clear drops it again.
        /// </summary>
        private DynamicMessage _dynamicmessage           = null;
        /// <summary>
        /// Bit mask of the required fields that were assigned through their setters. A plain field
        /// holding false or zero cannot show whether a value was ever given, so Validate reads
        /// these bits instead of the values.
        /// </summary>
        private uint           _setFlag0                 = 0;
        private bool           _IsMixed;
        private FileFormat     _Format;
        private int            _SampleRate;
        private int            _BitsPerSample;
        private int            _Channels;
        private int?           _MQAOriginalSampleRate;

        // Messaging metadata
        public virtual int    TypeId   { get { return 36;  } }
        /// <summary>
        /// Both identifiers are virtual, so a subclass can report its own values instead of these.
        /// </summary>
        public virtual int    SchemaId { get { return 2;   } }
        /// <summary>
        /// Returns one shared instance, created once by the nested Singleton class. It is an
        /// ordinary mutable object, so any change made through Empty is seen by every later caller
        /// of Empty.
        /// </summary>
        public static  AlbumFormat Empty
        {
            get { return AlbumFormat.Singleton.Instance; }
        }

        // Get name of message
        public string MessageTypeName
        {
            get { return GetType().FullName; }
        }

        // Messaging message fields
        public bool IsMixed
        {
            get { return _IsMixed;                                                                                               }
            // Setting the value also marks bit 1, which Validate checks; assigning false still
            // counts as set.
            set { _IsMixed = value;                                                                                               _setFlag0 |= 1u; }
        }

        public FileFormat Format
        {
            get { return _Format;                                                                                               }
            set { _Format = value;                                                                                               _setFlag0 |= 2u; }
        }

        public int SampleRate
        {
            get { return _SampleRate;                                                                                               }
            set { _SampleRate = value;                                                                                               _setFlag0 |= 4u; }
        }

        public int BitsPerSample
        {
            get { return _BitsPerSample;                                                                                               }
            set { _BitsPerSample = value;                                                                                               _setFlag0 |= 8u; }
        }

        public int Channels
        {
            get { return _Channels;                                                                                               }
            set { _Channels = value;                                                                                               _setFlag0 |= 16u; }
        }

        /// <summary>
        /// Optional field: its setter marks no bit, and in the named-field output a null value
        /// means the field is left out.
        /// </summary>
        public int? MQAOriginalSampleRate
        {
            get { return _MQAOriginalSampleRate; }
            set { _MQAOriginalSampleRate = value; }
        }


        /// <summary>
        /// Writes fields by position with no names or tags, so Deserialize must read them in
        /// exactly this order and with matching types. Adding, removing or reordering a field here
        /// without the same change there shifts every later read.
        /// </summary>
        public virtual void Serialize(Stream s)
        {
            BinaryMessageUtils.WriteBoolean(IsMixed, s);
            BinaryMessageUtils.WriteInteger((int)Format, s);
            BinaryMessageUtils.WriteInteger(SampleRate, s);
            BinaryMessageUtils.WriteInteger(BitsPerSample, s);
            BinaryMessageUtils.WriteInteger(Channels, s);
            BinaryMessageUtils.WriteOptionalInteger(MQAOriginalSampleRate, s);
        }

        /// <summary>
        /// Reads from r starting at pos, and each read advances pos past the value it consumed.
        /// Values are assigned through the property setters, so each required bit in _setFlag0 is
        /// marked and a later Validate passes.
        /// </summary>
        public virtual void Deserialize(byte[] r, ref int pos)
        {
            IsMixed                   = BinaryMessageUtils.ReadBoolean(r, ref pos);
            // The integer is cast to FileFormat without a range check, so a number with no named
            // member still becomes a FileFormat value.
            Format                    = (FileFormat)BinaryMessageUtils.ReadInteger(r, ref pos);
            SampleRate                = BinaryMessageUtils.ReadInteger(r, ref pos);
            BitsPerSample             = BinaryMessageUtils.ReadInteger(r, ref pos);
            Channels                  = BinaryMessageUtils.ReadInteger(r, ref pos);
            MQAOriginalSampleRate     = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
        }

        public override string ToString()
        {
            return StringMessageWriter.MessageToStringForLog(this);
        }

        /// <summary>
        /// Assigns one field by name from a boxed value, as a named-field reader would. A cast
        /// throws InvalidCastException when the boxed type differs, for example a boxed long given
        /// for an int field. Unknown names go to _dynamicmessage instead of failing.
        /// </summary>
        public void SetField(string name, object value)
        {
            switch(name)
            {
                case "IsMixed":
                {
                    var temp = (bool)value;
                    IsMixed = temp;
                    break;
                }
                case "Format":
                {
                    // Format is the only field not cast directly. EnumHelper.SetFieldParse turns
                    // the value into a FileFormat and receives _dynamicmessage by reference, so it
                    // can create or fill that holder.
                    var temp = (FileFormat)EnumHelper.SetFieldParse(name, typeof(FileFormat), value, ref _dynamicmessage);
                    Format = temp;
                    break;
                }
                case "SampleRate":
                {
                    var temp = (int)value;
                    SampleRate = temp;
                    break;
                }
                case "BitsPerSample":
                {
                    var temp = (int)value;
                    BitsPerSample = temp;
                    break;
                }
                case "Channels":
                {
                    var temp = (int)value;
                    Channels = temp;
                    break;
                }
                case "MQAOriginalSampleRate":
                {
                    // Unboxing to int means a null value throws here, so this path cannot clear
                    // the field to null; assigning the property directly can.
                    var temp = (int)value;
                    MQAOriginalSampleRate = temp;
                    break;
                }
                default:
                {
                    // The holder is created only when the first unknown name arrives, so a message
                    // that carries only known fields keeps it null and skips it in Clone and
                    // Serialize.
                    if (_dynamicmessage == null)
                    {
                        _dynamicmessage = new DynamicMessage();
                    }
                    _dynamicmessage.SetField(name, value);
                }
                    break;
            }
        }

        /// <summary>
        /// Copies values through the setters, which also marks every tracked bit on the copy. The
        /// unknown-field holder goes through its own Clone rather than being assigned by reference.
        /// </summary>
        public object Clone()
        {
            var dst = new AlbumFormat();
            dst.IsMixed = IsMixed;
            dst.Format = Format;
            dst.SampleRate = SampleRate;
            dst.BitsPerSample = BitsPerSample;
            dst.Channels = Channels;
            dst.MQAOriginalSampleRate = MQAOriginalSampleRate;
            if (_dynamicmessage != null)
            {
                dst._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
            }
            return dst;
        }

        // IMessage serialization
        public void Serialize(IMessageWriter writer)
        {
            // Named fields are written in declaration order. Null optional fields and an unknown
            // Format are omitted, and unknown fields are appended last.
            writer.WriteField("IsMixed", _IsMixed);
            // The enum is compared by its name. A Format named Messaging_Unknown is left out; any
            // other value, including a number with no named member, is written as its ToString
            // text.
            if(_Format.ToString() != "Messaging_Unknown")
            {
                writer.WriteField("Format", _Format.ToString());
            }
            writer.WriteField("SampleRate", _SampleRate);
            writer.WriteField("BitsPerSample", _BitsPerSample);
            writer.WriteField("Channels", _Channels);
            // Null means absent, so the name is left out entirely rather than written with a null
            // value.
            if(_MQAOriginalSampleRate != null)
            {
                writer.WriteField("MQAOriginalSampleRate", _MQAOriginalSampleRate.Value);
            }
            if (_dynamicmessage != null)
            {
                _dynamicmessage.Serialize(writer);
            }
        }

        /// <summary>
        /// No field of this message is itself a message, so every name is treated as unknown. The
        /// nested object is created inside _dynamicmessage and returned for the caller to fill.
        /// </summary>
        public IMessage MakeObjectField(string name)
        {
            if (_dynamicmessage == null)
            {
                _dynamicmessage = new DynamicMessage();
            }
            return _dynamicmessage.MakeObjectField(name);
        }

        /// <summary>
        /// Checks the bits in declaration order and throws FormatException at the first missing
        /// one, so only one missing field is reported per call. For example, with prefix "album"
        /// and only Format never set, the message reads "Non-nullable field album/Format is
        /// missing".
        /// </summary>
        public void Validate(string prefix)
        {
            if ((_setFlag0 & 1u) == 0)
            {
                throw new FormatException(string.Format("Non-nullable field {0}/IsMixed is missing", prefix));
            }
            if ((_setFlag0 & 2u) == 0)
            {
                throw new FormatException(string.Format("Non-nullable field {0}/Format is missing", prefix));
            }
            if ((_setFlag0 & 4u) == 0)
            {
                throw new FormatException(string.Format("Non-nullable field {0}/SampleRate is missing", prefix));
            }
            if ((_setFlag0 & 8u) == 0)
            {
                throw new FormatException(string.Format("Non-nullable field {0}/BitsPerSample is missing", prefix));
            }
            if ((_setFlag0 & 16u) == 0)
            {
                throw new FormatException(string.Format("Non-nullable field {0}/Channels is missing", prefix));
            }
        }

        /// <summary>
        /// Resets the message for reuse: values go back to defaults, every bit is cleared so
        /// Validate fails until the fields are set again, and unknown fields are dropped.
        /// </summary>
        public void Clear()
        {
            _IsMixed = false;
            _Format = FileFormat.Flac;
            _SampleRate = 0;
            _BitsPerSample = 0;
            _Channels = 0;
            _MQAOriginalSampleRate = null;
            _setFlag0 = 0;
            _dynamicmessage = null;
        }

        // Singleton holder
        internal class Singleton
        {
            Singleton () { }

            /// <summary>
            /// Created once, when Singleton's static fields first initialize. The private
            /// constructor prevents outside code from creating holder instances.
            /// </summary>
            public static AlbumFormat Instance = new AlbumFormat();
        }
    }

    /// <summary>
    /// Full genre record. Title is required and checked for null, and Level is required and tracked
    /// by bit 1. Parent and Description are optional strings, and two lists hold child strings and
    /// sample performer ids.
    /// </summary>
    public class Genre: IBinaryMessage, IMessage, ICloneable
    {
        private DynamicMessage  _dynamicmessage           = null;
        private uint            _setFlag0                 = 0;
        private string          _Parent;
        private string          _Title;
        private string          _Description;
        /// <summary>
        /// The lists start empty rather than null, so the serializers and Clone iterate them
        /// without null checks. Clear empties them in place.
        /// </summary>
        private List<string>    _Children                 = new List<string>();
        private int             _Level;
        private List<Sooid>     _SamplePerformerIds       = new List<Sooid>();

        // Messaging metadata
        public virtual int    TypeId   { get { return 37;  } }
        public virtual int    SchemaId { get { return 2;   } }
        public static  Genre Empty
        {
            get { return Genre.Singleton.Instance; }
        }

        // Get name of message
        public string MessageTypeName
        {
            get { return GetType().FullName; }
        }

        // Messaging message fields
        public string Parent
        {
            get { return _Parent;                                                                                               }
            set { _Parent = value;                                                                                               }
        }

        public string Title
        {
            get { return _Title;                                                                                               }
            set { _Title = value;                                                                                               }
        }

        public string Description
        {
            get { return _Description;                                                                                               }
            set { _Description = value;                                                                                               }
        }

        public int Level
        {
            get { return _Level;                                                                                               }
            set { _Level = value;                                                                                               _setFlag0 |= 1u; }
        }

        /// <summary>
        /// The getter hands out the live list, so callers can add to it directly. The setter copies
        /// the given sequence into a new list, so later changes to the caller's collection do not
        /// reach this message; a null value throws from the List constructor.
        /// </summary>
        public IList<string> Children
        {
            get { return _Children;                                                                                               }
            set { _Children = new List<string>(value); }
        }

        public IList<Sooid> SamplePerformerIds
        {
            get { return _SamplePerformerIds;                                                                                               }
            set { _SamplePerformerIds = new List<Sooid>(value); }
        }


        /// <summary>
        /// Order here is Parent, Title, Description, Level, Children, SamplePerformerIds.
        /// Deserialize must read the same sequence, using the same optional or required helper for
        /// each field.
        /// </summary>
        public virtual void Serialize(Stream s)
        {
            BinaryMessageUtils.WriteOptionalString(Parent, s);
            BinaryMessageUtils.WriteString(Title, s);
            BinaryMessageUtils.WriteOptionalString(Description, s);
            BinaryMessageUtils.WriteInteger(Level, s);
            BinaryMessageUtils.WriteStringArray(Children, s);
            BinaryMessageUtils.WriteSooidArray(SamplePerformerIds, s);
        }

        public virtual void Deserialize(byte[] r, ref int pos)
        {
            Parent                    = BinaryMessageUtils.ReadOptionalString(r, ref pos);
            Title                     = BinaryMessageUtils.ReadString(r, ref pos);
            Description               = BinaryMessageUtils.ReadOptionalString(r, ref pos);
            Level                     = BinaryMessageUtils.ReadInteger(r, ref pos);
            // Assigning through the property copies the returned strings into a fresh List owned
            // by this message.
            Children                  = BinaryMessageUtils.ReadStringArray(r, ref pos);
            SamplePerformerIds        = BinaryMessageUtils.ReadSooidArray(r, ref pos);
        }

        public override string ToString()
        {
            return StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(string name, object value)
        {
            switch(name)
            {
                case "Parent":
                {
                    var temp = (string)value;
                    Parent = temp;
                    break;
                }
                case "Title":
                {
                    var temp = (string)value;
                    Title = temp;
                    break;
                }
                case "Description":
                {
                    var temp = (string)value;
                    Description = temp;
                    break;
                }
                case "Level":
                {
                    var temp = (int)value;
                    Level = temp;
                    break;
                }
                // List fields are filled one element per call, so a reader that supplies Children
                // three times yields three entries in arrival order. The list is not cleared
                // first, so calling SetField on a message that already holds children appends to
                // them.
                case "Children":
                {
                    var temp = (string)value;
                    _Children.Add(temp);
                    break;
                }
                case "SamplePerformerIds":
                {
                    var temp = (Sooid)value;
                    _SamplePerformerIds.Add(temp);
                    break;
                }
                default:
                {
                    if (_dynamicmessage == null)
                    {
                        _dynamicmessage = new DynamicMessage();
                    }
                    _dynamicmessage.SetField(name, value);
                }
                    break;
            }
        }

        /// <summary>
        /// Strings are copied element by element into the copy's own lists. SamplePerformerIds
        /// items are added as they are, with no per-item Clone.
        /// </summary>
        public object Clone()
        {
            var dst = new Genre();
            dst.Parent = Parent;
            dst.Title = Title;
            dst.Description = Description;
            dst.Level = Level;
            foreach(string item in _Children)
            {
                dst.Children.Add(item);
            }
            foreach(Sooid item in _SamplePerformerIds)
            {
                dst.SamplePerformerIds.Add(item);
            }
            if (_dynamicmessage != null)
            {
                dst._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
            }
            return dst;
        }

        // IMessage serialization
        public void Serialize(IMessageWriter writer)
        {
            // Optional strings are omitted when null. Title is written even when null, because
            // this method does no validation.
            if(_Parent != null)
            {
                writer.WriteField("Parent", _Parent);
            }
            writer.WriteField("Title", _Title);
            if(_Description != null)
            {
                writer.WriteField("Description", _Description);
            }
            writer.WriteField("Level", _Level);
            // Each list is wrapped in BeginArray and EndArray under the list's name, and every
            // element is written under that same name. An empty list still produces the begin and
            // end pair.
            writer.BeginArray("Children");
            foreach(string item in _Children)
            {
                writer.WriteField("Children", item);
            }
            writer.EndArray("Children");
            writer.BeginArray("SamplePerformerIds");
            foreach(Sooid item in _SamplePerformerIds)
            {
                writer.WriteField("SamplePerformerIds", item);
            }
            writer.EndArray("SamplePerformerIds");
            if (_dynamicmessage != null)
            {
                _dynamicmessage.Serialize(writer);
            }
        }

        /// <summary>
        /// Genre has no message-typed fields, so every nested object name becomes an unknown field.
        /// </summary>
        public IMessage MakeObjectField(string name)
        {
            if (_dynamicmessage == null)
            {
                _dynamicmessage = new DynamicMessage();
            }
            return _dynamicmessage.MakeObjectField(name);
        }

        /// <summary>
        /// Title is checked before Level, so a message missing both reports Title. Parent,
        /// Description and the lists are never checked, and empty lists pass.
        /// </summary>
        public void Validate(string prefix)
        {
            if (_Title == null)
            {
                throw new FormatException(string.Format("Non-nullable field {0}/Title is missing", prefix));
            }
            if ((_setFlag0 & 1u) == 0)
            {
                throw new FormatException(string.Format("Non-nullable field {0}/Level is missing", prefix));
            }
        }

        /// <summary>
        /// The lists are emptied in place rather than replaced, so a list obtained earlier from
        /// Children or SamplePerformerIds is emptied too.
        /// </summary>
        public void Clear()
        {
            _Parent = null;
            _Title = null;
            _Description = null;
            _Level = 0;
            _Children.Clear();
            _SamplePerformerIds.Clear();
            _setFlag0 = 0;
            _dynamicmessage = null;
        }

        // Singleton holder
        internal class Singleton
        {
            Singleton () { }

            public static Genre Instance = new Genre();
        }
    }

    /// <summary>
    /// Lighter genre entry that carries ChildCount instead of a Children list and has no
    /// Description. Level and ChildCount are required and tracked by bits 1 and 2; Title is checked
    /// for null.
    /// </summary>
    public class GenreLite: IBinaryMessage, IMessage, ICloneable
    {
        private DynamicMessage  _dynamicmessage           = null;
        private uint            _setFlag0                 = 0;
        private string          _Parent;
        private string          _Title;
        private int             _Level;
        private int             _ChildCount;
        private List<Sooid>     _SamplePerformerIds       = new List<Sooid>();

        // Messaging metadata
        public virtual int    TypeId   { get { return 38;  } }
        /// <summary>
        /// GenreList reads its array with schema 2, type 38 and this class's full name, which match
        /// these values; changing either one here needs the same change there.
        /// </summary>
        public virtual int    SchemaId { get { return 2;   } }
        public static  GenreLite Empty
        {
            get { return GenreLite.Singleton.Instance; }
        }

        // Get name of message
        public string MessageTypeName
        {
            get { return GetType().FullName; }
        }

        // Messaging message fields
        public string Parent
        {
            get { return _Parent;                                                                                               }
            set { _Parent = value;                                                                                               }
        }

        public string Title
        {
            get { return _Title;                                                                                               }
            set { _Title = value;                                                                                               }
        }

        public int Level
        {
            get { return _Level;                                                                                               }
            set { _Level = value;                                                                                               _setFlag0 |= 1u; }
        }

        /// <summary>
        /// ChildCount is stored on its own, and nothing in this class ties it to the length of any
        /// list.
        /// </summary>
        public int ChildCount
        {
            get { return _ChildCount;                                                                                               }
            set { _ChildCount = value;                                                                                               _setFlag0 |= 2u; }
        }

        public IList<Sooid> SamplePerformerIds
        {
            get { return _SamplePerformerIds;                                                                                               }
            set { _SamplePerformerIds = new List<Sooid>(value); }
        }


        /// <summary>
        /// Field order is Parent, Title, Level, ChildCount, SamplePerformerIds, and Deserialize
        /// reads them back in the same order.
        /// </summary>
        public virtual void Serialize(Stream s)
        {
            BinaryMessageUtils.WriteOptionalString(Parent, s);
            BinaryMessageUtils.WriteString(Title, s);
            BinaryMessageUtils.WriteInteger(Level, s);
            BinaryMessageUtils.WriteInteger(ChildCount, s);
            BinaryMessageUtils.WriteSooidArray(SamplePerformerIds, s);
        }

        public virtual void Deserialize(byte[] r, ref int pos)
        {
            Parent                    = BinaryMessageUtils.ReadOptionalString(r, ref pos);
            Title                     = BinaryMessageUtils.ReadString(r, ref pos);
            Level                     = BinaryMessageUtils.ReadInteger(r, ref pos);
            ChildCount                = BinaryMessageUtils.ReadInteger(r, ref pos);
            SamplePerformerIds        = BinaryMessageUtils.ReadSooidArray(r, ref pos);
        }

        public override string ToString()
        {
            return StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(string name, object value)
        {
            switch(name)
            {
                case "Parent":
                {
                    var temp = (string)value;
                    Parent = temp;
                    break;
                }
                case "Title":
                {
                    var temp = (string)value;
                    Title = temp;
                    break;
                }
                case "Level":
                {
                    var temp = (int)value;
                    Level = temp;
                    break;
                }
                case "ChildCount":
                {
                    var temp = (int)value;
                    ChildCount = temp;
                    break;
                }
                // Appends one id per call, like Genre's list fields, without clearing earlier
                // entries.
                case "SamplePerformerIds":
                {
                    var temp = (Sooid)value;
                    _SamplePerformerIds.Add(temp);
                    break;
                }
                default:
                {
                    if (_dynamicmessage == null)
                    {
                        _dynamicmessage = new DynamicMessage();
                    }
                    _dynamicmessage.SetField(name, value);
                }
                    break;
            }
        }

        /// <summary>
        /// Level and ChildCount go through their setters, so the copy carries bits 1 and 2.
        /// </summary>
        public object Clone()
        {
            var dst = new GenreLite();
            dst.Parent = Parent;
            dst.Title = Title;
            dst.Level = Level;
            dst.ChildCount = ChildCount;
            foreach(Sooid item in _SamplePerformerIds)
            {
                dst.SamplePerformerIds.Add(item);
            }
            if (_dynamicmessage != null)
            {
                dst._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
            }
            return dst;
        }

        // IMessage serialization
        public void Serialize(IMessageWriter writer)
        {
            if(_Parent != null)
            {
                writer.WriteField("Parent", _Parent);
            }
            writer.WriteField("Title", _Title);
            writer.WriteField("Level", _Level);
            writer.WriteField("ChildCount", _ChildCount);
            writer.BeginArray("SamplePerformerIds");
            foreach(Sooid item in _SamplePerformerIds)
            {
                writer.WriteField("SamplePerformerIds", item);
            }
            writer.EndArray("SamplePerformerIds");
            if (_dynamicmessage != null)
            {
                _dynamicmessage.Serialize(writer);
            }
        }

        public IMessage MakeObjectField(string name)
        {
            if (_dynamicmessage == null)
            {
                _dynamicmessage = new DynamicMessage();
            }
            return _dynamicmessage.MakeObjectField(name);
        }

        /// <summary>
        /// Reports the first missing field among Title, Level and ChildCount, in that order. When
        /// this entry sits inside GenreList, the prefix already includes the entry's index.
        /// </summary>
        public void Validate(string prefix)
        {
            if (_Title == null)
            {
                throw new FormatException(string.Format("Non-nullable field {0}/Title is missing", prefix));
            }
            if ((_setFlag0 & 1u) == 0)
            {
                throw new FormatException(string.Format("Non-nullable field {0}/Level is missing", prefix));
            }
            if ((_setFlag0 & 2u) == 0)
            {
                throw new FormatException(string.Format("Non-nullable field {0}/ChildCount is missing", prefix));
            }
        }

        public void Clear()
        {
            _Parent = null;
            _Title = null;
            _Level = 0;
            _ChildCount = 0;
            _SamplePerformerIds.Clear();
            _setFlag0 = 0;
            _dynamicmessage = null;
        }

        // Singleton holder
        internal class Singleton
        {
            Singleton () { }

            public static GenreLite Instance = new GenreLite();
        }
    }

    /// <summary>
    /// Wrapper for a sequence of GenreLite entries. It has no required fields of its own, so it
    /// keeps no bit mask, and it validates and clones element by element.
    /// </summary>
    public class GenreList: IBinaryMessage, IMessage, ICloneable
    {
        private DynamicMessage   _dynamicmessage           = null;
        private List<GenreLite>  _Genres                   = new List<GenreLite>();

        // Messaging metadata
        public virtual int    TypeId   { get { return 39;  } }
        public virtual int    SchemaId { get { return 2;   } }
        public static  GenreList Empty
        {
            get { return GenreList.Singleton.Instance; }
        }

        // Get name of message
        public string MessageTypeName
        {
            get { return GetType().FullName; }
        }

        // Messaging message fields
        public IList<GenreLite> Genres
        {
            get { return _Genres;                                                                                               }
            set { _Genres = new List<GenreLite>(value); }
        }


        public virtual void Serialize(Stream s)
        {
            // Writes the elements through the generic object-array helper; Deserialize reads them
            // back using GenreLite's schema and type identifiers.
            BinaryMessageUtils.WriteObjectArray<GenreLite>(Genres, s);
        }

        public virtual void Deserialize(byte[] r, ref int pos)
        {
            Genres                    = BinaryMessageUtils.ReadObjectArray<GenreLite>(2, 38, "Eldelin.Msg.Metadata.GenreLite", r, ref pos);
        }

        public override string ToString()
        {
            return StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(string name, object value)
        {
            switch(name)
            {
                case "Genres":
                {
                    // Each call appends one GenreLite as given, not cloned, so later changes to
                    // that object show up in this list.
                    var temp = (GenreLite)value;
                    _Genres.Add(temp);
                    break;
                }
                default:
                {
                    if (_dynamicmessage == null)
                    {
                        _dynamicmessage = new DynamicMessage();
                    }
                    _dynamicmessage.SetField(name, value);
                }
                    break;
            }
        }

        public object Clone()
        {
            var dst = new GenreList();
            foreach(GenreLite item in _Genres)
            {
                // Each element is cloned, so the copy and the original share no GenreLite objects
                // and can be changed independently.
                dst.Genres.Add((GenreLite)item.Clone());
            }
            if (_dynamicmessage != null)
            {
                dst._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
            }
            return dst;
        }

        // IMessage serialization
        public void Serialize(IMessageWriter writer)
        {
            // Elements are written with WriteObject, as nested messages, between a BeginArray and
            // EndArray named Genres.
            writer.BeginArray("Genres");
            foreach(GenreLite item in _Genres)
            {
                writer.WriteObject("Genres", item);
            }
            writer.EndArray("Genres");
            if (_dynamicmessage != null)
            {
                _dynamicmessage.Serialize(writer);
            }
        }

        /// <summary>
        /// Called by a named-field reader when it meets a nested object. For Genres, a new empty
        /// GenreLite is appended first and then returned, so the reader fills it in place and its
        /// position follows arrival order. Other names go to the unknown-field holder.
        /// </summary>
        public IMessage MakeObjectField(string name)
        {
            switch(name)
            {
                case "Genres":
                {
                    var item = new GenreLite();
                    _Genres.Add(item);
                    return item;
                }
                default:
                {
                    if (_dynamicmessage == null)
                    {
                        _dynamicmessage = new DynamicMessage();
                    }
                    return _dynamicmessage.MakeObjectField(name);
                }
            }
        }

        public void Validate(string prefix)
        {
            // Builds each element's prefix from the caller's prefix, the index and the field name.
            // With prefix "root", element 1 is checked under "root[1]/Genres", so a missing title
            // there reads "Non-nullable field root[1]/Genres/Title is missing". Checking stops at
            // the first element that throws, and an empty list always passes.
            int i = 0;
            foreach(GenreLite item in _Genres)
            {
                item.Validate(prefix+"["+i+"]/Genres");
                ++i;
            }
        }

        public void Clear()
        {
            // Only the list is emptied, in place; GenreLite objects already handed out keep their
            // contents.
            _Genres.Clear();
            _dynamicmessage = null;
        }

        // Singleton holder
        internal class Singleton
        {
            Singleton () { }

            public static GenreList Instance = new GenreList();
        }
    }

    /// <summary>
    /// Text tagged with languages. Text is required and checked for null, IsNative is required and
    /// tracked by bit 1, SortKey is optional, and Languages starts empty and may stay empty.
    /// </summary>
    public class LocalizedText: IBinaryMessage, IMessage, ICloneable
    {
        private DynamicMessage  _dynamicmessage           = null;
        private uint            _setFlag0                 = 0;
        private List<string>    _Languages                = new List<string>();
        private string          _Text;
        private string          _SortKey;
        private bool            _IsNative;

        // Messaging metadata
        public virtual int    TypeId   { get { return 40;  } }
        public virtual int    SchemaId { get { return 2;   } }
        public static  LocalizedText Empty
        {
            get { return LocalizedText.Singleton.Instance; }
        }

        // Get name of message
        public string MessageTypeName
        {
            get { return GetType().FullName; }
        }

        // Messaging message fields
        public IList<string> Languages
        {
            get { return _Languages;                                                                                               }
            set { _Languages = new List<string>(value); }
        }

        public string Text
        {
            get { return _Text;                                                                                               }
            set { _Text = value;                                                                                               }
        }

        public string SortKey
        {
            get { return _SortKey;                                                                                               }
            set { _SortKey = value;                                                                                               }
        }

        public bool IsNative
        {
            get { return _IsNative;                                                                                               }
            // Setting IsNative to false still marks bit 1, which is what Validate looks for.
            set { _IsNative = value;                                                                                               _setFlag0 |= 1u; }
        }


        /// <summary>
        /// Order is Languages, Text, SortKey, IsNative, and Deserialize reads the same sequence.
        /// </summary>
        public virtual void Serialize(Stream s)
        {
            BinaryMessageUtils.WriteStringArray(Languages, s);
            BinaryMessageUtils.WriteString(Text, s);
            BinaryMessageUtils.WriteOptionalString(SortKey, s);
            BinaryMessageUtils.WriteBoolean(IsNative, s);
        }

        public virtual void Deserialize(byte[] r, ref int pos)
        {
            Languages                 = BinaryMessageUtils.ReadStringArray(r, ref pos);
            Text                      = BinaryMessageUtils.ReadString(r, ref pos);
            SortKey                   = BinaryMessageUtils.ReadOptionalString(r, ref pos);
            IsNative                  = BinaryMessageUtils.ReadBoolean(r, ref pos);
        }

        public override string ToString()
        {
            return StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(string name, object value)
        {
            switch(name)
            {
                // Languages grows by one entry per call, and earlier entries are kept.
                case "Languages":
                {
                    var temp = (string)value;
                    _Languages.Add(temp);
                    break;
                }
                case "Text":
                {
                    var temp = (string)value;
                    Text = temp;
                    break;
                }
                case "SortKey":
                {
                    var temp = (string)value;
                    SortKey = temp;
                    break;
                }
                case "IsNative":
                {
                    var temp = (bool)value;
                    IsNative = temp;
                    break;
                }
                default:
                {
                    if (_dynamicmessage == null)
                    {
                        _dynamicmessage = new DynamicMessage();
                    }
                    _dynamicmessage.SetField(name, value);
                }
                    break;
            }
        }

        public object Clone()
        {
            var dst = new LocalizedText();
            // Languages is copied element by element into the copy's own list, so adding to one
            // message's list leaves the other unchanged.
            foreach(string item in _Languages)
            {
                dst.Languages.Add(item);
            }
            dst.Text = Text;
            dst.SortKey = SortKey;
            dst.IsNative = IsNative;
            if (_dynamicmessage != null)
            {
                dst._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
            }
            return dst;
        }

        // IMessage serialization
        public void Serialize(IMessageWriter writer)
        {
            writer.BeginArray("Languages");
            foreach(string item in _Languages)
            {
                writer.WriteField("Languages", item);
            }
            writer.EndArray("Languages");
            // Text is written even when null; SortKey is the only field left out when it is null.
            writer.WriteField("Text", _Text);
            if(_SortKey != null)
            {
                writer.WriteField("SortKey", _SortKey);
            }
            writer.WriteField("IsNative", _IsNative);
            if (_dynamicmessage != null)
            {
                _dynamicmessage.Serialize(writer);
            }
        }

        public IMessage MakeObjectField(string name)
        {
            if (_dynamicmessage == null)
            {
                _dynamicmessage = new DynamicMessage();
            }
            return _dynamicmessage.MakeObjectField(name);
        }

        /// <summary>
        /// Reports Text before IsNative. Languages and SortKey are never checked.
        /// </summary>
        public void Validate(string prefix)
        {
            if (_Text == null)
            {
                throw new FormatException(string.Format("Non-nullable field {0}/Text is missing", prefix));
            }
            if ((_setFlag0 & 1u) == 0)
            {
                throw new FormatException(string.Format("Non-nullable field {0}/IsNative is missing", prefix));
            }
        }

        /// <summary>
        /// Resets every field, empties Languages in place and clears bit 1, so Validate fails until
        /// Text and IsNative are set again.
        /// </summary>
        public void Clear()
        {
            _Languages.Clear();
            _Text = null;
            _SortKey = null;
            _IsNative = false;
            _setFlag0 = 0;
            _dynamicmessage = null;
        }

        // Singleton holder
        internal class Singleton
        {
            Singleton () { }

            public static LocalizedText Instance = new LocalizedText();
        }
    }

}
