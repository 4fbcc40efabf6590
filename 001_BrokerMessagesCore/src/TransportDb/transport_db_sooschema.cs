/*
 * Media context messages: two have no declared fields, and four each wrap one required nested
 * metadata message. SetField and MakeObjectField send the declared name to its typed field and any
 * other name into a DynamicMessage that is created on first need. Serialize writes the declared
 * field first and the overflow fields after it. Validate throws FormatException when the required
 * field is null, and otherwise validates that field under a longer prefix. No type here keeps a
 * set-flag mask, because every declared field is a reference that can be null.
 */
using System;
using Messaging;

public class transport_db_sooschema
{
    /// <summary>
    /// The body is empty, so calling it registers nothing.
    /// </summary>
    public static void Register()
    {
    }
}

namespace TransportDb {
    /// <summary>
    /// Declares no fields of its own, so every value it carries lives in the overflow message.
    /// </summary>
    public class TrackMediaContext: Messaging.IMessage, System.ICloneable {
        /// <summary>
        /// Created on the first SetField or MakeObjectField call. Until then Serialize writes
        /// nothing and Clone returns an empty copy.
        /// </summary>
        private Messaging.DynamicMessage t_dynamicmessage;

        public TrackMediaContext() {
        }
    #region Properties
        static public TrackMediaContext Empty {
            get {
                return Singleton.Instance;
            }
        }

        public string MessageTypeName { get { return GetType().FullName; } }
    #endregion

        public override string ToString() {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(string name, object value) {
            // With no declared fields the switch has only a default branch, but it still reads
            // name[0], so an empty name throws IndexOutOfRangeException.
            switch(name[0]) {
                default:
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
            }
        }

        /// <summary>
        /// Only the overflow message needs copying, and it is cloned rather than shared.
        /// </summary>
        public object Clone() {
            TrackMediaContext t_rv = new TrackMediaContext();
            if (t_dynamicmessage != null) {
                t_rv.t_dynamicmessage = (DynamicMessage)t_dynamicmessage.Clone();
            }
            return t_rv;
        }

        public void Serialize(Messaging.IMessageWriter writer) {
            if (t_dynamicmessage != null) {
                t_dynamicmessage.Serialize(writer);
            }
        }
        public Messaging.IMessage MakeObjectField(string name) {
            if (t_dynamicmessage == null) {
                t_dynamicmessage = new Messaging.DynamicMessage();
            }
            return t_dynamicmessage.MakeObjectField(name);
        }

        /// <summary>
        /// Nothing is required, so every instance passes.
        /// </summary>
        public void Validate(string prefix) {
        }

        /// <summary>
        /// Leaves the overflow message untouched, so a cleared instance still carries and writes
        /// its undeclared fields.
        /// </summary>
        public void Clear() {
        }

    #region Nested classes
        internal class Singleton {
            static Singleton() {
                Instance = new TrackMediaContext();
            }
            public static TrackMediaContext Instance;
        }
    #endregion
    }

    /// <summary>
    /// Same shape as TrackMediaContext: it has no declared fields, everything is kept in the
    /// overflow message, and Validate and Clear do nothing.
    /// </summary>
    public class ChannelMediaContext: Messaging.IMessage, System.ICloneable {
        private Messaging.DynamicMessage t_dynamicmessage;

        public ChannelMediaContext() {
        }
    #region Properties
        static public ChannelMediaContext Empty {
            get {
                return Singleton.Instance;
            }
        }

        public string MessageTypeName { get { return GetType().FullName; } }
    #endregion

        public override string ToString() {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(string name, object value) {
            switch(name[0]) {
                default:
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
            }
        }

        public object Clone() {
            ChannelMediaContext t_rv = new ChannelMediaContext();
            if (t_dynamicmessage != null) {
                t_rv.t_dynamicmessage = (DynamicMessage)t_dynamicmessage.Clone();
            }
            return t_rv;
        }

        public void Serialize(Messaging.IMessageWriter writer) {
            if (t_dynamicmessage != null) {
                t_dynamicmessage.Serialize(writer);
            }
        }
        public Messaging.IMessage MakeObjectField(string name) {
            if (t_dynamicmessage == null) {
                t_dynamicmessage = new Messaging.DynamicMessage();
            }
            return t_dynamicmessage.MakeObjectField(name);
        }

        public void Validate(string prefix) {
        }

        public void Clear() {
        }

    #region Nested classes
        internal class Singleton {
            static Singleton() {
                Instance = new ChannelMediaContext();
            }
            public static ChannelMediaContext Instance;
        }
    #endregion
    }

    /// <summary>
    /// Wraps one PerformerMetadata, which Validate requires.
    /// </summary>
    public class PerformerMediaContext: Messaging.IMessage, System.ICloneable {
        private Messaging.DynamicMessage t_dynamicmessage;

        public PerformerMediaContext() {
        }
    #region Properties
        static public PerformerMediaContext Empty {
            get {
                return Singleton.Instance;
            }
        }

        public string MessageTypeName { get { return GetType().FullName; } }

        public PerformerMetadata Performer {
            get {
                return _Performer;
            }
            set {
                _Performer = value;
            }
        }
        private PerformerMetadata _Performer;
    #endregion

        public override string ToString() {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        /// <summary>
        /// "Performer" takes a ready PerformerMetadata and stores the reference without copying it.
        /// Other names starting with P, such as "PerformerId", fall through to the overflow
        /// message.
        /// </summary>
        public void SetField(string name, object value) {
            switch(name[0]) {
                case 'P':
                    if (name == "Performer") {
                        PerformerMetadata t_Performer = (PerformerMetadata)value;
                        Performer = t_Performer;
                        break;
                    }
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
                default:
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
            }
        }

        /// <summary>
        /// Deep-copies Performer when it is present and leaves the clone's Performer null when the
        /// source's is null, so the copy and the source never share that nested object.
        /// </summary>
        public object Clone() {
            PerformerMediaContext t_rv = new PerformerMediaContext();
            t_rv.Performer = this.Performer == null ? null : (PerformerMetadata)this.Performer.Clone();
            if (t_dynamicmessage != null) {
                t_rv.t_dynamicmessage = (DynamicMessage)t_dynamicmessage.Clone();
            }
            return t_rv;
        }

        /// <summary>
        /// Writes Performer even when it is null, and Validate is where a missing one is rejected.
        /// </summary>
        public void Serialize(Messaging.IMessageWriter writer) {
            writer.WriteObject("Performer", Performer);
            if (t_dynamicmessage != null) {
                t_dynamicmessage.Serialize(writer);
            }
        }
        /// <summary>
        /// Replaces any existing Performer with a new instance and returns it for the reader to
        /// fill.
        /// </summary>
        public Messaging.IMessage MakeObjectField(string name) {
            if (name == "Performer") {
                _Performer = new PerformerMetadata();
                return _Performer;
            }
            if (t_dynamicmessage == null) {
                t_dynamicmessage = new Messaging.DynamicMessage();
            }
            return t_dynamicmessage.MakeObjectField(name);
        }

        /// <summary>
        /// Throws if Performer is null, and otherwise validates it under prefix + "/Performer", so
        /// with prefix "/ctx" a nested error names "/ctx/Performer/...".
        /// </summary>
        public void Validate(string prefix) {
            if (Performer == null) {
                throw new System.FormatException(string.Format("Non-nullable field {0}/Performer is missing", prefix));
            }
            Performer.Validate(prefix + "/Performer");
        }

        /// <summary>
        /// Drops the Performer reference, and the overflow message is kept.
        /// </summary>
        public void Clear() {
            this._Performer = null;
        }

    #region Nested classes
        /// <summary>
        /// Builds the shared instance behind Empty once, on first access.
        /// </summary>
        internal class Singleton {
            static Singleton() {
                Instance = new PerformerMediaContext();
            }
            public static PerformerMediaContext Instance;
        }
    #endregion
    }

    /// <summary>
    /// Same layout as PerformerMediaContext, but the single required field is named Composer, and
    /// it still holds a PerformerMetadata.
    /// </summary>
    public class ComposerMediaContext: Messaging.IMessage, System.ICloneable {
        private Messaging.DynamicMessage t_dynamicmessage;

        public ComposerMediaContext() {
        }
    #region Properties
        static public ComposerMediaContext Empty {
            get {
                return Singleton.Instance;
            }
        }

        public string MessageTypeName { get { return GetType().FullName; } }

        public PerformerMetadata Composer {
            get {
                return _Composer;
            }
            set {
                _Composer = value;
            }
        }
        private PerformerMetadata _Composer;
    #endregion

        public override string ToString() {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        /// <summary>
        /// Only the exact name "Composer" maps to the typed field, and its value must be a
        /// PerformerMetadata or the cast throws InvalidCastException.
        /// </summary>
        public void SetField(string name, object value) {
            switch(name[0]) {
                case 'C':
                    if (name == "Composer") {
                        PerformerMetadata t_Composer = (PerformerMetadata)value;
                        Composer = t_Composer;
                        break;
                    }
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
                default:
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
            }
        }

        /// <summary>
        /// Clones Composer when present, so the copy gets its own nested object, and copies the
        /// overflow fields.
        /// </summary>
        public object Clone() {
            ComposerMediaContext t_rv = new ComposerMediaContext();
            t_rv.Composer = this.Composer == null ? null : (PerformerMetadata)this.Composer.Clone();
            if (t_dynamicmessage != null) {
                t_rv.t_dynamicmessage = (DynamicMessage)t_dynamicmessage.Clone();
            }
            return t_rv;
        }

        public void Serialize(Messaging.IMessageWriter writer) {
            // Composer is written even when null, and Validate rejects a missing one.
            writer.WriteObject("Composer", Composer);
            if (t_dynamicmessage != null) {
                t_dynamicmessage.Serialize(writer);
            }
        }
        /// <summary>
        /// Only "Composer" creates a typed object, replacing any previous one. Every other name
        /// creates its object inside the overflow message.
        /// </summary>
        public Messaging.IMessage MakeObjectField(string name) {
            if (name == "Composer") {
                _Composer = new PerformerMetadata();
                return _Composer;
            }
            if (t_dynamicmessage == null) {
                t_dynamicmessage = new Messaging.DynamicMessage();
            }
            return t_dynamicmessage.MakeObjectField(name);
        }

        /// <summary>
        /// A null Composer throws FormatException, and otherwise its own fields are checked under
        /// prefix + "/Composer".
        /// </summary>
        public void Validate(string prefix) {
            if (Composer == null) {
                throw new System.FormatException(string.Format("Non-nullable field {0}/Composer is missing", prefix));
            }
            Composer.Validate(prefix + "/Composer");
        }

        public void Clear() {
            this._Composer = null;
        }

    #region Nested classes
        internal class Singleton {
            static Singleton() {
                Instance = new ComposerMediaContext();
            }
            public static ComposerMediaContext Instance;
        }
    #endregion
    }

    /// <summary>
    /// Wraps one required PerformanceMetadata and follows the same create, fill, clone, write and
    /// validate flow as the performer context.
    /// </summary>
    public class PerformanceMediaContext: Messaging.IMessage, System.ICloneable {
        private Messaging.DynamicMessage t_dynamicmessage;

        public PerformanceMediaContext() {
        }
    #region Properties
        static public PerformanceMediaContext Empty {
            get {
                return Singleton.Instance;
            }
        }

        public string MessageTypeName { get { return GetType().FullName; } }

        public PerformanceMetadata Performance {
            get {
                return _Performance;
            }
            set {
                _Performance = value;
            }
        }
        private PerformanceMetadata _Performance;
    #endregion

        public override string ToString() {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(string name, object value) {
            switch(name[0]) {
                case 'P':
                    if (name == "Performance") {
                        PerformanceMetadata t_Performance = (PerformanceMetadata)value;
                        Performance = t_Performance;
                        break;
                    }
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
                default:
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
            }
        }

        /// <summary>
        /// The clone gets its own copy of Performance, or null when the source has none.
        /// </summary>
        public object Clone() {
            PerformanceMediaContext t_rv = new PerformanceMediaContext();
            t_rv.Performance = this.Performance == null ? null : (PerformanceMetadata)this.Performance.Clone();
            if (t_dynamicmessage != null) {
                t_rv.t_dynamicmessage = (DynamicMessage)t_dynamicmessage.Clone();
            }
            return t_rv;
        }

        public void Serialize(Messaging.IMessageWriter writer) {
            // Written even when null, and Validate is where a missing Performance is caught.
            writer.WriteObject("Performance", Performance);
            if (t_dynamicmessage != null) {
                t_dynamicmessage.Serialize(writer);
            }
        }
        public Messaging.IMessage MakeObjectField(string name) {
            if (name == "Performance") {
                _Performance = new PerformanceMetadata();
                return _Performance;
            }
            if (t_dynamicmessage == null) {
                t_dynamicmessage = new Messaging.DynamicMessage();
            }
            return t_dynamicmessage.MakeObjectField(name);
        }

        /// <summary>
        /// Requires Performance and then validates it under prefix + "/Performance".
        /// </summary>
        public void Validate(string prefix) {
            if (Performance == null) {
                throw new System.FormatException(string.Format("Non-nullable field {0}/Performance is missing", prefix));
            }
            Performance.Validate(prefix + "/Performance");
        }

        public void Clear() {
            this._Performance = null;
        }

    #region Nested classes
        internal class Singleton {
            static Singleton() {
                Instance = new PerformanceMediaContext();
            }
            public static PerformanceMediaContext Instance;
        }
    #endregion
    }

    /// <summary>
    /// Wraps one required WorkMetadata and follows the same flow as the other single-field
    /// contexts.
    /// </summary>
    public class WorkMediaContext: Messaging.IMessage, System.ICloneable {
        private Messaging.DynamicMessage t_dynamicmessage;

        public WorkMediaContext() {
        }
    #region Properties
        static public WorkMediaContext Empty {
            get {
                return Singleton.Instance;
            }
        }

        public string MessageTypeName { get { return GetType().FullName; } }

        public WorkMetadata Work {
            get {
                return _Work;
            }
            set {
                _Work = value;
            }
        }
        private WorkMetadata _Work;
    #endregion

        public override string ToString() {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(string name, object value) {
            switch(name[0]) {
                case 'W':
                    if (name == "Work") {
                        WorkMetadata t_Work = (WorkMetadata)value;
                        Work = t_Work;
                        break;
                    }
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
                default:
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
            }
        }

        /// <summary>
        /// Clones Work when present, so the copy does not share it with the source.
        /// </summary>
        public object Clone() {
            WorkMediaContext t_rv = new WorkMediaContext();
            t_rv.Work = this.Work == null ? null : (WorkMetadata)this.Work.Clone();
            if (t_dynamicmessage != null) {
                t_rv.t_dynamicmessage = (DynamicMessage)t_dynamicmessage.Clone();
            }
            return t_rv;
        }

        public void Serialize(Messaging.IMessageWriter writer) {
            // Writes Work even when null, and Validate rejects the missing case.
            writer.WriteObject("Work", Work);
            if (t_dynamicmessage != null) {
                t_dynamicmessage.Serialize(writer);
            }
        }
        public Messaging.IMessage MakeObjectField(string name) {
            if (name == "Work") {
                _Work = new WorkMetadata();
                return _Work;
            }
            if (t_dynamicmessage == null) {
                t_dynamicmessage = new Messaging.DynamicMessage();
            }
            return t_dynamicmessage.MakeObjectField(name);
        }

        public void Validate(string prefix) {
            if (Work == null) {
                throw new System.FormatException(string.Format("Non-nullable field {0}/Work is missing", prefix));
            }
            // Reached only when Work is non-null, and errors inside it are reported under prefix +
            // "/Work".
            Work.Validate(prefix + "/Work");
        }

        public void Clear() {
            this._Work = null;
        }

    #region Nested classes
        internal class Singleton {
            static Singleton() {
                Instance = new WorkMediaContext();
            }
            public static WorkMediaContext Instance;
        }
    #endregion
    }
}
