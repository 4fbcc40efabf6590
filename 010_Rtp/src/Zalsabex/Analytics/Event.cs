/*
 * Represents one analytics event and converts it to three forms: a versioned binary record that
 * EventManager stores and reloads, a debug text line, and the JSON object sent for upload. The
 * parameterless constructor reads EventManager.Instance for the current super properties and user
 * ids, so that instance must be set before any event is built this way. WriteTo and the byte-array
 * constructor must write and read the fields in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Base;
using Eldelin;

namespace Zalsabex.Analytics
{
    public sealed class Event
    {
        /// <summary>
        /// Written as the first byte of every record. The reader accepts this value or lower and
        /// rejects anything newer with InvalidVersionException.
        /// </summary>
        public const int EventSerializationVersion = 2;

        internal IList<string> EventUserIds { get; set; } = new List<string>();

        public string Type { get; set; }
        public DateTime Timestamp { get; set; } = RealTime.UtcNow;

        public IDictionary<string, PropertyValue> Properties { get; set; } = new Dictionary<string, PropertyValue>();

        internal JDictionary SuperPropertiesJson { get; } = new JDictionary();

        public Event()
        {
            // Super properties are captured now, so later SetSuperProperty or RemoveSuperProperty
            // calls do not change events already built.
            SuperPropertiesJson = EventManager.Instance.GetSuperPropertiesJson();

            // prefer to have zalsabex user id in users list if possible because it reflects the product
            // being used for most products.
            foreach (var x in EventManager.Instance.UserIds.Where(x => x.StartsWith("zalsabex:", StringComparison.Ordinal))) {
                // Example: manager ids {web:7, zalsabex:3} give the list [zalsabex:3, web:7], so
                // the zalsabex id comes first whatever order the manager's set yields.
                EventUserIds.Add(x);
            }

            // but add all the rest in too
            foreach (var x in EventManager.Instance.UserIds.Where(x => !x.StartsWith("zalsabex:", StringComparison.Ordinal))) {
                EventUserIds.Add(x);
            }
        }

        /// <summary>
        /// Called by WriteTo before any byte is written, so an invalid event throws FormatException
        /// and leaves the stream untouched. It requires at least one user id, a ':' somewhere in
        /// each id, a non-null Type and non-null property names.
        /// </summary>
        private void Validate()
        {
            if (EventUserIds == null || EventUserIds.Count == 0) {
                throw new FormatException("UserIds must be non-empty");
            }

            if (EventUserIds.Any(x => !x.Contains(":"))) {
                throw new FormatException("All UserIds must start with a namespace, e.g. zalsabex:xxxxx, web:xxxxx");
            }

            if (Type == null) {
                throw new FormatException("Type must be non-empty");
            }

            foreach (var kvp in Properties) {
                if (kvp.Key == null) {
                    throw new FormatException("Properties must have non-null names");
                }
            }
        }

        internal byte[] ToArray()
        {
            using (var ret = new MemoryStream()) {
                WriteTo(ret);
                return ret.ToArray();
            }
        }

        /// <summary>
        /// Record layout: version byte, user id list, timestamp and type. Then comes a count with
        /// name/value pairs for event properties, and a count with name/JSON-text pairs for super
        /// properties. The Event(byte[], ref int) constructor reads the same sequence.
        /// </summary>
        internal void WriteTo(Stream s)
        {
            Validate();

            BinaryHelper.WriteByte(EventSerializationVersion, s);
            BinaryHelper.WriteStringList(EventUserIds, s);
            BinaryHelper.WriteDateTime(Timestamp, s);
            BinaryHelper.WriteString(Type, s);

            // Null values and values whose IsNull is true are skipped. The count written matches
            // only the pairs that follow, so the reader loops exactly that many times.
            var nonnull = Properties.Where(x => x.Value != null && !x.Value.IsNull).ToList();
            BinaryHelper.WriteInteger(nonnull.Count, s);
            foreach (var kvp in nonnull) {
                BinaryHelper.WriteString(kvp.Key, s);
                kvp.Value.WriteTo(s);
            }

            var nonnullsuper = SuperPropertiesJson.Where(x => x.Value != null).ToList();
            BinaryHelper.WriteInteger(nonnullsuper.Count, s);
            foreach (var kvp in nonnullsuper) {
                BinaryHelper.WriteString(kvp.Key.ToString(), s);
                // Super property values are stored as JSON text and decoded with JSON.JsonDecode
                // when read back.
                BinaryHelper.WriteString(JSON.JsonEncode(kvp.Value), s);
            }
        }

        /// <summary>
        /// Rebuilds an event from a stored record starting at pos and advances pos past it. The
        /// property initialisers run first, so sections absent from older versions keep their empty
        /// defaults.
        /// </summary>
        internal Event(Byte[] r, ref int pos)
        {
            var ver = BinaryHelper.ReadByte(r, ref pos);
            if (ver > EventSerializationVersion) {
                throw new InvalidVersionException($"when loading analytics event: expected version <= {EventSerializationVersion}, got {ver}");
            }

            EventUserIds = BinaryHelper.ReadStringList(r, ref pos);
            Timestamp = BinaryHelper.ReadDateTime(r, ref pos);
            Type = BinaryHelper.ReadString(r, ref pos);
            var count = BinaryHelper.ReadInteger(r, ref pos);
            for (var i = 0; i < count; i++) {
                var key = BinaryHelper.ReadString(r, ref pos);
                var value = new PropertyValue(r, ref pos);
                Properties[key] = value;
            }

            // Version 1 records carry no super properties, so the manager's current ones are
            // substituted. Version 2 reads the stored section, and version 0 keeps the empty set.
            if (ver == 1) {
                SuperPropertiesJson = EventManager.Instance.GetSuperPropertiesJson();
            } else if (ver > 1) {
                count = BinaryHelper.ReadInteger(r, ref pos);
                for (var i = 0; i < count; i++) {
                    var key = BinaryHelper.ReadString(r, ref pos);
                    var value = JSON.JsonDecode(BinaryHelper.ReadString(r, ref pos));
                    SuperPropertiesJson[key] = value;
                }
            }
        }

        /// <summary>
        /// Produces Type followed by the non-null properties sorted by name, one per bullet line as
        /// name:type: value. For example, properties b and a print a's line before b's. With no
        /// such properties it returns Type alone.
        /// </summary>
        public override string ToString()
        {
            var props = string.Join("\n•   ", Properties.OrderBy(x => x.Key)
                                 .Where(x => x.Value != null && !x.Value.IsNull)
                                 .Select(x => $"{x.Key}:{x.Value.Type}:    {x.Value.ToString()}"));
            if (props != "") {
                return Type + "\n•   " + props;
            }
            return Type;
        }

        /// <summary>
        /// Super properties are copied first and event properties second, with each event key
        /// suffixed by ':' and its value type. An event property therefore overrides a super
        /// property stored under the same suffixed key. Unlike WriteTo, only null references are
        /// skipped here.
        /// </summary>
        internal JDictionary ToJson()
        {
            var props = new JDictionary();
            foreach (var sp in SuperPropertiesJson) {
                props[sp.Key] = sp.Value;
            }
            foreach (var kvp in Properties) {
                if (kvp.Value != null) {
                    props[kvp.Key + ":" + kvp.Value.Type.ToString()] = kvp.Value.ToJson();
                }
            }

            var ret = new JDictionary();
            ret.Add("user_ids", new JList(EventUserIds.Select(x => x)));
            // The "o" format gives a round-trip ISO 8601 string.
            ret.Add("timestamp", Timestamp.ToString("o"));
            ret.Add("type", Type);
            ret.Add("properties", props);

            return ret;
        }
    }
}
