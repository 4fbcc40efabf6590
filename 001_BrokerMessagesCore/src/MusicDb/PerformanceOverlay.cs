/*
 * Holds one performance's overlay as a message: a required PerformanceId, optional scalar values
 * and flags, and two lists of credits to add and to remove. Unknown field names go to a
 * DynamicMessage that is created when first needed. A reader sets scalars and appends list entries
 * through SetField, or gets new empty credits to fill from MakeObjectField. Validate checks that
 * the id was assigned and then validates every credit. Serialize writes the fields, both arrays
 * and the dynamic fields, in that order. Clone copies the lists deeply, and Clear empties them in
 * place.
 */
using System;
using System.Collections.Generic;
using Messaging;
using Eldelin.Msg.Metadata;

namespace MusicDb
{
    public class PerformanceOverlay : IMessage, ICloneable
    {
        internal class Singleton
        {
            internal static PerformanceOverlay Instance = new PerformanceOverlay();
            private Singleton() { }
        }

        public string MessageTypeName { get { return GetType().FullName; } }
        public static PerformanceOverlay Empty { get { return Singleton.Instance; } }

        private DynamicMessage _dynamicmessage;
        /// <summary>
        /// Bit 1 records that PerformanceId was assigned, because a Sooid field has no null to show
        /// absence. Only the PerformanceId setter sets this bit, and Clear resets it.
        /// </summary>
        private uint _setFlag0;
        private Sooid _PerformanceId;
        private long? _Timestamp;
        private Sooid? _WorkId;
        private bool? _ClearBaseIsPick;
        private bool? _IsPick;
        private bool? _ClearBaseCredits;
        /// <summary>
        /// Both lists start empty. Callers add to them through the getters, SetField or
        /// MakeObjectField.
        /// </summary>
        private List<Credit> _AddCredits = new List<Credit>();
        private List<Credit> _RemoveCredits = new List<Credit>();

        public Sooid PerformanceId
        {
            get { return _PerformanceId; }
            set { _PerformanceId = value; _setFlag0 |= 1u; }
        }

        public long? Timestamp { get { return _Timestamp; } set { _Timestamp = value; } }
        public Sooid? WorkId { get { return _WorkId; } set { _WorkId = value; } }
        public bool? ClearBaseIsPick { get { return _ClearBaseIsPick; } set { _ClearBaseIsPick = value; } }
        public bool? IsPick { get { return _IsPick; } set { _IsPick = value; } }
        public bool? ClearBaseCredits { get { return _ClearBaseCredits; } set { _ClearBaseCredits = value; } }

        /// <summary>
        /// The getter returns the live list, and Clone appends directly to it on the copy. The
        /// setter copies the given items into a new list, so later changes to the caller's
        /// collection do not reach the message. Passing null throws from the List constructor.
        /// </summary>
        public IList<Credit> AddCredits
        {
            get { return _AddCredits; }
            set { _AddCredits = new List<Credit>(value); }
        }

        public IList<Credit> RemoveCredits
        {
            get { return _RemoveCredits; }
            set { _RemoveCredits = new List<Credit>(value); }
        }

        public override string ToString()
        {
            return StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(string name, object value)
        {
            switch (name)
            {
                case "PerformanceId":
                    PerformanceId = (Sooid)value;
                    return;
                case "Timestamp":
                    Timestamp = (long)value;
                    return;
                case "WorkId":
                    WorkId = (Sooid)value;
                    return;
                case "ClearBaseIsPick":
                    ClearBaseIsPick = (bool)value;
                    return;
                case "ClearBaseCredits":
                    ClearBaseCredits = (bool)value;
                    return;
                case "IsPick":
                    IsPick = (bool)value;
                    return;
                // Each array entry arrives in its own call and is appended. Repeated calls
                // therefore build the list in arrival order instead of replacing it.
                case "AddCredits":
                    _AddCredits.Add((Credit)value);
                    return;
                case "RemoveCredits":
                    _RemoveCredits.Add((Credit)value);
                    return;
            }
            if (_dynamicmessage == null)
                _dynamicmessage = new DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            // Scalars are copied by value. Each credit is cloned into the new object's own lists,
            // and the dynamic store is cloned, so the copy shares no list with this object.
            // Assigning PerformanceId through the property sets the copy's flag bit even when this
            // object's bit is clear.
            var copy = new PerformanceOverlay();
            copy.PerformanceId = PerformanceId;
            copy.Timestamp = Timestamp;
            copy.WorkId = WorkId;
            copy.ClearBaseIsPick = ClearBaseIsPick;
            copy.IsPick = IsPick;
            copy.ClearBaseCredits = ClearBaseCredits;
            foreach (var credit in _AddCredits)
                copy.AddCredits.Add((Credit)credit.Clone());
            foreach (var credit in _RemoveCredits)
                copy.RemoveCredits.Add((Credit)credit.Clone());
            if (_dynamicmessage != null)
                copy._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
            return copy;
        }

        public void Serialize(IMessageWriter writer)
        {
            // PerformanceId is written whether or not its flag is set. An unassigned id goes out
            // as the default Sooid.
            writer.WriteField("PerformanceId", _PerformanceId);
            if (_Timestamp.HasValue)
                writer.WriteField("Timestamp", _Timestamp.Value);
            if (_WorkId.HasValue)
                writer.WriteField("WorkId", _WorkId.Value);
            if (_ClearBaseIsPick.HasValue)
                writer.WriteField("ClearBaseIsPick", _ClearBaseIsPick.Value);
            if (_IsPick.HasValue)
                writer.WriteField("IsPick", _IsPick.Value);
            if (_ClearBaseCredits.HasValue)
                writer.WriteField("ClearBaseCredits", _ClearBaseCredits.Value);

            // Both arrays are always wrapped in BeginArray and EndArray, so an empty list still
            // produces an empty array in the output.
            writer.BeginArray("AddCredits");
            foreach (var credit in _AddCredits)
                writer.WriteObject("AddCredits", credit);
            writer.EndArray("AddCredits");

            writer.BeginArray("RemoveCredits");
            foreach (var credit in _RemoveCredits)
                writer.WriteObject("RemoveCredits", credit);
            writer.EndArray("RemoveCredits");

            if (_dynamicmessage != null)
                _dynamicmessage.Serialize(writer);
        }

        /// <summary>
        /// For the two credit arrays, a new empty Credit is appended first and then returned for
        /// the caller to fill. The list therefore holds the credit before any of its fields are
        /// set.
        /// </summary>
        public IMessage MakeObjectField(string name)
        {
            if (name == "AddCredits")
            {
                var credit = new Credit();
                _AddCredits.Add(credit);
                return credit;
            }
            if (name == "RemoveCredits")
            {
                var credit = new Credit();
                _RemoveCredits.Add(credit);
                return credit;
            }
            if (_dynamicmessage == null)
                _dynamicmessage = new DynamicMessage();
            return _dynamicmessage.MakeObjectField(name);
        }

        public void Validate(string prefix)
        {
            // When _setFlag0 is 0, as after construction or Clear, this throws before any credit
            // is checked.
            if ((_setFlag0 & 1u) == 0u)
                throw new FormatException(string.Format("Non-nullable field {0}/PerformanceId is missing", prefix));

            // Each credit is checked with a path made of the prefix, its index and the list name.
            // Prefix "P" and the second added credit give "P[1]/AddCredits". The index starts
            // again at 0 for the removed credits.
            int index = 0;
            foreach (var credit in _AddCredits)
            {
                credit.Validate(prefix + "[" + index.ToString() + "]/AddCredits");
                index++;
            }
            index = 0;
            foreach (var credit in _RemoveCredits)
            {
                credit.Validate(prefix + "[" + index.ToString() + "]/RemoveCredits");
                index++;
            }
        }

        public void Clear()
        {
            // Resetting the flag makes Validate require a new PerformanceId. The lists are emptied
            // in place, not replaced, so references already taken from the getters still point at
            // the message's lists.
            _PerformanceId = default(Sooid);
            _setFlag0 = 0u;
            _Timestamp = null;
            _WorkId = null;
            _ClearBaseIsPick = null;
            _IsPick = null;
            _ClearBaseCredits = null;
            _AddCredits.Clear();
            _RemoveCredits.Clear();
            _dynamicmessage = null;
        }
    }
}
