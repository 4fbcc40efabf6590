/*
 * Models a collection of tracks and storage backends as messages that are filled field by field
 * through SetField and MakeObjectField, and written to an IMessageWriter through Serialize. A
 * Collection owns lists of Tracks, Performers, Albums and StorageBackends. SetField appends to
 * these lists, while MakeObjectField creates a new Track or StorageBackend, appends it and returns
 * it for the caller to fill. Each class records its required setters in the _setFlag0 bit mask,
 * which Validate checks before it descends into child messages under an indexed path prefix. Names
 * that match no known field go to a lazily created DynamicMessage, which is cloned with the object
 * and serialized after the known fields.
 */
using Messaging;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Eldelin.Msg.Music.Dump
{
    /// <summary>
    /// A storage backend entry: StorageBackendId and Type are required, and DisplayName is
    /// optional.
    /// </summary>
    public class StorageBackend : IMessage, System.ICloneable
    {
        /// <summary>
        /// The private constructor leaves this class as a holder for the shared Instance only.
        /// </summary>
        internal class Singleton
        {
            private Singleton() {}
            /// <summary>
            /// Created once, on first use of Singleton, and returned by Empty, so every caller of
            /// Empty gets this same mutable object.
            /// </summary>
            public static StorageBackend Instance = new StorageBackend();
        }

        /// <summary>
        /// Holds fields whose names this class does not recognise; it stays null until SetField or
        /// MakeObjectField first needs it.
        /// </summary>
        private DynamicMessage _dynamicmessage;
        /// <summary>
        /// Bit mask of required fields assigned through their setters: bit 1 is StorageBackendId
        /// and bit 2 is Type. Validate reads it.
        /// </summary>
        private System.UInt32 _setFlag0;

        public StorageBackend() {}
        public static StorageBackend Empty { get { return StorageBackend.Singleton.Instance; } }
        public string MessageTypeName { get { return GetType().FullName; } }

        private System.Guid _StorageBackendId;
        public System.Guid StorageBackendId
        {
            get { return _StorageBackendId; }
            // Any assigned value, even Guid.Empty, marks the field as present for Validate.
            set { _StorageBackendId = value; _setFlag0 |= 1U; }
        }

        private string _DisplayName;
        public string DisplayName
        {
            get { return _DisplayName; }
            // No flag is set here, so DisplayName stays optional and Validate ignores it.
            set { _DisplayName = value; }
        }

        private StorageBackendType _Type;
        public StorageBackendType Type
        {
            get { return _Type; }
            // Marks Type as present. Without this assignment Validate throws, even though the
            // field already holds AppFolder, its zero default.
            set { _Type = value; _setFlag0 |= 2U; }
        }

        public override string ToString()
        {
            return StringMessageWriter.MessageToStringForLog(this);
        }

        /// <summary>
        /// Dispatches on the first character and then confirms with an exact string match. A name
        /// that passes the first test but fails the second, such as "Size" reaching case 'S', falls
        /// through to the DynamicMessage. An empty name throws IndexOutOfRangeException, and a
        /// value of the wrong boxed type throws InvalidCastException.
        /// </summary>
        public void SetField(string name, object value)
        {
            switch (name[0])
            {
                case 'S':
                    if ("StorageBackendId" == name)
                    {
                        var value1 = (Guid)value;
                        StorageBackendId = value1;
                        return;
                    }
                    break;
                case 'D':
                    if ("DisplayName" == name)
                    {
                        var value2 = (String)value;
                        DisplayName = value2;
                        return;
                    }
                    break;
                case 'T':
                    if ("Type" == name)
                    {
                        // EnumHelper.SetFieldParse receives _dynamicmessage by reference, so it
                        // can replace that field while it converts the value.
                        var value3 = (StorageBackendType)EnumHelper.SetFieldParse(name, typeof(StorageBackendType), value, ref _dynamicmessage);
                        Type = value3;
                        return;
                    }
                    break;
                default:
                    break;
            }

            // Unmatched names are stored rather than dropped, so Serialize writes them back out
            // after the known fields.
            if (null == _dynamicmessage) { _dynamicmessage = new DynamicMessage(); }
            _dynamicmessage.SetField(name, value);
        }

        /// <summary>
        /// Copies the three fields and deep-copies the DynamicMessage, so the clone does not share
        /// its extra fields with the source.
        /// </summary>
        public object Clone()
        {
            var clone = new StorageBackend();

            clone.StorageBackendId = StorageBackendId;

            clone.DisplayName = DisplayName;

            clone.Type = Type;

            if (null != _dynamicmessage) { clone._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone(); }
            return clone;
        }

        public void Serialize(IMessageWriter writer)
        {
            // Written unconditionally, so an id that was never set goes out as Guid.Empty.
            writer.WriteField("StorageBackendId", _StorageBackendId);

            if (null != _DisplayName)
            {
                writer.WriteField("DisplayName", _DisplayName);
            }

            // The enum is written by member name. Messaging_Unknown is left out, but the default
            // AppFolder is still written.
            if ("Messaging_Unknown" != _Type.ToString())
            {
                writer.WriteField("Type", _Type.ToString());
            }

            // Extra fields always come last, after every known field.
            if (null != _dynamicmessage) { _dynamicmessage.Serialize(writer); }
        }

        /// <summary>
        /// This class declares no child messages, so every name is forwarded to the DynamicMessage.
        /// </summary>
        public IMessage MakeObjectField(string name)
        {
            switch (name)
            {
                default:
                    if (null == _dynamicmessage) { _dynamicmessage = new DynamicMessage(); }
                    return _dynamicmessage.MakeObjectField(name);
            }
        }

        /// <summary>
        /// Throws FormatException for the first missing field, checking StorageBackendId before
        /// Type. For example, with prefix "root[0]/StorageBackends" the message reads "Non-nullable
        /// field root[0]/StorageBackends/StorageBackendId is missing".
        /// </summary>
        public void Validate(string prefix)
        {
            if (0U == (_setFlag0 & 1U)) throw new System.FormatException(string.Format("Non-nullable field {0}/StorageBackendId is missing", prefix));
            if (0U == (_setFlag0 & 2U)) throw new System.FormatException(string.Format("Non-nullable field {0}/Type is missing", prefix));
        }

        /// <summary>
        /// Resets the values to their defaults, so Type returns to AppFolder, and drops the extra
        /// fields.
        /// </summary>
        public void Clear()
        {
            _StorageBackendId = default(System.Guid);
            _DisplayName = null;
            _Type = default(StorageBackendType);
            _dynamicmessage = null;
        }
    }

    /// <summary>
    /// A versioned collection holding Tracks, Performers, Albums and StorageBackends. Only Version
    /// is a required field.
    /// </summary>
    public class Collection : IMessage, System.ICloneable
    {
        internal class Singleton
        {
            private Singleton() {}
            public static Collection Instance = new Collection();
        }

        private DynamicMessage _dynamicmessage;
        /// <summary>
        /// Bit 1 records that Version was assigned through its setter.
        /// </summary>
        private System.UInt32 _setFlag0;

        public Collection() {}
        public static Collection Empty { get { return Collection.Singleton.Instance; } }
        public string MessageTypeName { get { return GetType().FullName; } }

        private System.Int32 _Version;
        public System.Int32 Version
        {
            get { return _Version; }
            // Setting Version, even to 0, marks it as present for Validate.
            set { _Version = value; _setFlag0 |= 1U; }
        }

        /// <summary>
        /// The list fields start out empty rather than null, and the setters always replace them
        /// with new lists. As a result, SetField, Clone, Serialize and Clear never meet a null
        /// list.
        /// </summary>
        private List<Track> _Tracks = new List<Track>();
        public IList<Track> Tracks
        {
            get { return _Tracks; }
            // Copies the given items into a new list, so later changes to the caller's list do not
            // reach this object. A null value throws ArgumentNullException. The getter returns the
            // live list, so adding through it changes the message.
            set { _Tracks = new List<Track>(value); }
        }

        /// <summary>
        /// Sooid is a value type, because Track also uses it as Sooid?. Its elements are therefore
        /// copied by value wherever they are assigned.
        /// </summary>
        private List<System.Sooid> _Performers = new List<System.Sooid>();
        public IList<System.Sooid> Performers
        {
            get { return _Performers; }
            set { _Performers = new List<System.Sooid>(value); }
        }

        private List<System.Sooid> _Albums = new List<System.Sooid>();
        public IList<System.Sooid> Albums
        {
            get { return _Albums; }
            set { _Albums = new List<System.Sooid>(value); }
        }

        private List<StorageBackend> _StorageBackends = new List<StorageBackend>();
        public IList<StorageBackend> StorageBackends
        {
            get { return _StorageBackends; }
            set { _StorageBackends = new List<StorageBackend>(value); }
        }

        public override string ToString()
        {
            return StringMessageWriter.MessageToStringForLog(this);
        }

        /// <summary>
        /// List fields are appended to, not replaced: three calls with "Tracks" leave three tracks.
        /// Version needs a boxed Int32, so a boxed Int64 throws InvalidCastException.
        /// </summary>
        public void SetField(string name, object value)
        {
            switch (name[0])
            {
                case 'V':
                    if ("Version" == name)
                    {
                        var value1 = (System.Int32)value;
                        Version = value1;
                        return;
                    }
                    break;
                case 'T':
                    if ("Tracks" == name)
                    {
                        var value2 = (Track)value;
                        _Tracks.Add(value2);
                        return;
                    }
                    break;
                case 'P':
                    if ("Performers" == name)
                    {
                        var value3 = (Sooid)value;
                        _Performers.Add(value3);
                        return;
                    }
                    break;
                case 'A':
                    if ("Albums" == name)
                    {
                        var value4 = (Sooid)value;
                        _Albums.Add(value4);
                        return;
                    }
                    break;
                case 'S':
                    if ("StorageBackends" == name)
                    {
                        var value5 = (StorageBackend)value;
                        _StorageBackends.Add(value5);
                        return;
                    }
                    break;
                default:
                    break;
            }

            if (null == _dynamicmessage) { _dynamicmessage = new DynamicMessage(); }
            _dynamicmessage.SetField(name, value);
        }

        /// <summary>
        /// Clones each Track and StorageBackend, while Sooid elements are copied by value. The
        /// clone therefore shares no list, Track or StorageBackend object with the source.
        /// </summary>
        public object Clone()
        {
            var clone = new Collection();

            clone.Version = Version;

            {
                var enumerator = _Tracks.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var clone1 = (Track)enumerator.Current.Clone();
                    clone.Tracks.Add(clone1);
                }
            }

            {
                var enumerator = _Performers.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var clone1 = enumerator.Current;
                    clone.Performers.Add(clone1);
                }
            }

            {
                var enumerator = _Albums.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var clone1 = enumerator.Current;
                    clone.Albums.Add(clone1);
                }
            }

            {
                var enumerator = _StorageBackends.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var clone1 = (StorageBackend)enumerator.Current.Clone();
                    clone.StorageBackends.Add(clone1);
                }
            }

            if (null != _dynamicmessage) { clone._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone(); }
            return clone;
        }

        public void Serialize(IMessageWriter writer)
        {
            // Always written, so a Version that was never set goes out as 0.
            writer.WriteField("Version", _Version);

            // Every array is opened and closed even when it is empty, and each element is written
            // under the array's own name.
            writer.BeginArray("Tracks");
            {
                var enumerator = _Tracks.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    writer.WriteObject("Tracks", enumerator.Current);
                }
            }
            writer.EndArray("Tracks");

            writer.BeginArray("Performers");
            {
                var enumerator = _Performers.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    // Sooid elements are written as field values, whereas Tracks and
                    // StorageBackends are written as nested objects.
                    writer.WriteField("Performers", enumerator.Current);
                }
            }
            writer.EndArray("Performers");

            writer.BeginArray("Albums");
            {
                var enumerator = _Albums.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    writer.WriteField("Albums", enumerator.Current);
                }
            }
            writer.EndArray("Albums");

            writer.BeginArray("StorageBackends");
            {
                var enumerator = _StorageBackends.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    writer.WriteObject("StorageBackends", enumerator.Current);
                }
            }
            writer.EndArray("StorageBackends");

            if (null != _dynamicmessage) { _dynamicmessage.Serialize(writer); }
        }

        /// <summary>
        /// Appends the new child to its list before returning it, so any fields the caller sets
        /// afterwards land in the collection. For example, two calls with "Tracks" on an empty
        /// collection leave Tracks.Count at 2. Performers and Albums have no case here, so those
        /// names go to the DynamicMessage.
        /// </summary>
        public IMessage MakeObjectField(string name)
        {
            switch (name)
            {
                case "Tracks":
                {
                    var newItem = new Track();
                    _Tracks.Add(newItem);
                    return newItem;
                }
                case "StorageBackends":
                {
                    var newItem = new StorageBackend();
                    _StorageBackends.Add(newItem);
                    return newItem;
                }
                default:
                    if (null == _dynamicmessage) { _dynamicmessage = new DynamicMessage(); }
                    return _dynamicmessage.MakeObjectField(name);
            }
        }

        /// <summary>
        /// Checks Version first, then each Track and then each StorageBackend in list order,
        /// stopping at the first FormatException. The index comes before the list name: with prefix
        /// "root", the second track is checked as "root[1]/Tracks", so a missing id reports
        /// "root[1]/Tracks/TrackId". Performers and Albums are not checked.
        /// </summary>
        public void Validate(string prefix)
        {
            if (0U == (_setFlag0 & 1U)) throw new System.FormatException(string.Format("Non-nullable field {0}/Version is missing", prefix));

            {
                var index = 0;
                var enumerator = _Tracks.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Validate(prefix + "[" + index + "]" + "/Tracks");
                    index++;
                }
            }

            {
                var index = 0;
                var enumerator = _StorageBackends.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Validate(prefix + "[" + index + "]" + "/StorageBackends");
                    index++;
                }
            }
        }

        /// <summary>
        /// Empties the lists in place, so a list taken earlier from a getter is emptied as well.
        /// Version goes back to 0.
        /// </summary>
        public void Clear()
        {
            _Version = default(System.Int32);
            _Tracks.Clear();
            _Performers.Clear();
            _Albums.Clear();
            _StorageBackends.Clear();
            _dynamicmessage = null;
        }
    }

}
