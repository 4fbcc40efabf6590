/*
 * Reports update status with three required flags (IsSupported, WasJustUpdated, HasChangeLog), a
 * required Status string, an optional Progress value and two optional nested Version messages. A
 * reader fills plain values through SetField. For the Version fields it calls MakeObjectField,
 * which returns a fresh Version to fill. Any other name goes to a DynamicMessage created on first
 * use. Validate checks the required values, then validates each present Version under an extended
 * prefix. Serialize writes required values, then present optional ones, then dynamic fields.
 */
using System;

namespace Eldelin.Msg.DistributedBroker
{
    public class UpdatesChangedResponse : IMessage, ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;
        /// <summary>
        /// Bits 0x1, 0x2 and 0x4 record that IsSupported, WasJustUpdated and HasChangeLog were
        /// assigned, because a bool is false both when set to false and when never set; setting
        /// IsSupported and HasChangeLog gives 0x5.
        /// </summary>
        private uint _setFlag0;
        private bool _IsSupported;
        private bool _WasJustUpdated;
        private string _Status;
        private bool _HasChangeLog;
        /// <summary>
        /// Null means no progress was reported; Serialize then omits the field.
        /// </summary>
        private Nullable<int> _Progress;
        private Version _AvailableVersion;
        private Version _CurrentVersion;


        public UpdatesChangedResponse()
        {
        }


        public static UpdatesChangedResponse Empty
        {
            get { return Singleton.Instance; }
        }


        public string MessageTypeName
        {
            get { return GetType().FullName; }
        }


        public bool IsSupported
        {
            get { return _IsSupported; }
            set { _IsSupported = value; _setFlag0 |= 0x1; }
        }
        

        public bool WasJustUpdated
        {
            get { return _WasJustUpdated; }
            set { _WasJustUpdated = value; _setFlag0 |= 0x2; }
        }
        

        public string Status
        {
            get { return _Status; }
            set { _Status = value; }
        }
        

        public bool HasChangeLog
        {
            get { return _HasChangeLog; }
            set { _HasChangeLog = value; _setFlag0 |= 0x4; }
        }
        

        public Nullable<int> Progress
        {
            get { return _Progress; }
            set { _Progress = value; }
        }
        

        public Version AvailableVersion
        {
            get { return _AvailableVersion; }
            set { _AvailableVersion = value; }
        }
        

        public Version CurrentVersion
        {
            get { return _CurrentVersion; }
            set { _CurrentVersion = value; }
        }

        public override string ToString()
        {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(string name, object value)
        {
            {
                // Dispatch uses the first character and then the exact name; the seven typed names
                // all start with different letters, so at most one branch can match.
                char firstChar = name[0];
                if (('I' == firstChar) && (name == "IsSupported"))
                {
                    bool typedValue = (bool) value;
                    this.IsSupported = typedValue;
                    return;
                }
                if (('W' == firstChar) && (name == "WasJustUpdated"))
                {
                    bool typedValue = (bool) value;
                    this.WasJustUpdated = typedValue;
                    return;
                }
                if (('S' == firstChar) && (name == "Status"))
                {
                    string typedValue = (string) value;
                    this.Status = typedValue;
                    return;
                }
                if (('H' == firstChar) && (name == "HasChangeLog"))
                {
                    bool typedValue = (bool) value;
                    this.HasChangeLog = typedValue;
                    return;
                }
                if (('P' == firstChar) && (name == "Progress"))
                {
                    // The value is unboxed as int before being wrapped in Nullable, so a null or
                    // non-int value throws rather than clearing Progress.
                    int typedValue = (int) value;
                    this.Progress = typedValue;
                    return;
                }
                if (('A' == firstChar) && (name == "AvailableVersion"))
                {
                    // A Version passed here is stored by reference, whereas Clone copies nested
                    // Versions.
                    Version typedValue = (Version) value;
                    this.AvailableVersion = typedValue;
                    return;
                }
                if (('C' == firstChar) && (name == "CurrentVersion"))
                {
                    Version typedValue = (Version) value;
                    this.CurrentVersion = typedValue;
                    return;
                }
            }
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            UpdatesChangedResponse clone = new UpdatesChangedResponse();
            // The three bool setters set bits 0x1, 0x2 and 0x4 on the clone, whatever this
            // instance's flags were.
            clone.IsSupported = IsSupported;
            clone.WasJustUpdated = WasJustUpdated;
            clone.Status = Status;
            clone.HasChangeLog = HasChangeLog;
            clone.Progress = Progress;
            // Nested Versions are cloned rather than shared, so editing the clone's version leaves
            // this one unchanged.
            if (null != _AvailableVersion)
                clone.AvailableVersion = (Version) AvailableVersion.Clone();
            if (null != _CurrentVersion)
                clone.CurrentVersion = (Version) CurrentVersion.Clone();
            if (null != _dynamicmessage)
                clone._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone();
            return clone;
        }

        public void Serialize(IMessageWriter writer)
        {
            // The three bools are written even if they were never set, in which case false is
            // written.
            writer.WriteField("IsSupported", _IsSupported);
            writer.WriteField("WasJustUpdated", _WasJustUpdated);
            writer.WriteField("Status", _Status);
            writer.WriteField("HasChangeLog", _HasChangeLog);
            // Progress is written as its int value only when present; null leaves the field out.
            if (_Progress.HasValue)
                writer.WriteField("Progress", _Progress.Value);
            // Versions are written through WriteObject, as nested messages, rather than through
            // WriteField.
            if (null != _AvailableVersion)
                writer.WriteObject("AvailableVersion", _AvailableVersion);
            if (null != _CurrentVersion)
                writer.WriteObject("CurrentVersion", _CurrentVersion);
            if (null != _dynamicmessage)
                _dynamicmessage.Serialize(writer);
        }

        public IMessage MakeObjectField(string name)
        {
            // Each call replaces any existing Version with a new empty one and returns it for the
            // reader to fill; an unfilled Version later fails its own Validate.
            if (name == "AvailableVersion")
            {
                _AvailableVersion = new Version();
                return _AvailableVersion;
            }
            if (name == "CurrentVersion")
            {
                _CurrentVersion = new Version();
                return _CurrentVersion;
            }
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            return _dynamicmessage.MakeObjectField(name);
        }

        public void Validate(string prefix)
        {
            // Checks run in field order and stop at the first failure: with only IsSupported and
            // WasJustUpdated set (flags 0x3) and Status null, the Status error is thrown even
            // though HasChangeLog is missing too.
            if (0 == (_setFlag0 & 0x1))
                throw new FormatException(String.Format("Non-nullable field {0}/IsSupported is missing", prefix));
            if (0 == (_setFlag0 & 0x2))
                throw new FormatException(String.Format("Non-nullable field {0}/WasJustUpdated is missing", prefix));
            if (null == _Status)
                throw new FormatException(String.Format("Non-nullable field {0}/Status is missing", prefix));
            if (0 == (_setFlag0 & 0x4))
                throw new FormatException(String.Format("Non-nullable field {0}/HasChangeLog is missing", prefix));
            // Nested messages get the prefix extended by the field name, so with prefix "R" a
            // Version lacking Branch reports "R/AvailableVersion/Branch".
            if (null != _AvailableVersion)
                _AvailableVersion.Validate(prefix + "/AvailableVersion");
            if (null != _CurrentVersion)
                _CurrentVersion.Validate(prefix + "/CurrentVersion");
        }

        public void Clear()
        {
            _IsSupported = default(bool);
            _WasJustUpdated = default(bool);
            _Status = null;
            _HasChangeLog = default(bool);
            _Progress = null;
            _AvailableVersion = null;
            _CurrentVersion = null;
            _setFlag0 = 0;
            _dynamicmessage = null;
        }


        /// <summary>
        /// Backs Empty with one instance shared by all callers.
        /// </summary>
        internal class Singleton
        {
            private Singleton()
            {
            }


            public static UpdatesChangedResponse Instance = new UpdatesChangedResponse();
        }
    }
}
