/*
 * Describes a version as a required integer MachineValue, a required DisplayValue string and a
 * required Branch string, and keeps unrecognized fields in a DynamicMessage created on first use.
 * It can stand alone or be nested in UpdatesChangedResponse, which creates instances through
 * MakeObjectField, clones them and calls Validate with an extended prefix. Serialize writes all
 * three values in a fixed order before any dynamic fields.
 */
using System;

namespace Eldelin.Msg.DistributedBroker
{
    /// <summary>
    /// Inside this namespace the name Version resolves to this class rather than System.Version, so
    /// the Version fields of UpdatesChangedResponse refer to this type.
    /// </summary>
    public class Version : IMessage, ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;
        /// <summary>
        /// Only MachineValue needs bit 0x1, because an int of 0 cannot be told apart from an unset
        /// one; the two strings are checked for null.
        /// </summary>
        private uint _setFlag0;
        private int _MachineValue;
        private string _DisplayValue;
        private string _Branch;


        public Version()
        {
        }


        public static Version Empty
        {
            get { return Singleton.Instance; }
        }


        public string MessageTypeName
        {
            get { return GetType().FullName; }
        }


        public int MachineValue
        {
            get { return _MachineValue; }
            set { _MachineValue = value; _setFlag0 |= 0x1; }
        }
        

        public string DisplayValue
        {
            get { return _DisplayValue; }
            set { _DisplayValue = value; }
        }
        

        public string Branch
        {
            get { return _Branch; }
            set { _Branch = value; }
        }

        public override string ToString()
        {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(string name, object value)
        {
            {
                char firstChar = name[0];
                // A non-int value throws InvalidCastException at the unboxing cast; a boxed long
                // of 5, for example, is not accepted as an int.
                if (('M' == firstChar) && (name == "MachineValue"))
                {
                    int typedValue = (int) value;
                    this.MachineValue = typedValue;
                    return;
                }
                if (('D' == firstChar) && (name == "DisplayValue"))
                {
                    string typedValue = (string) value;
                    this.DisplayValue = typedValue;
                    return;
                }
                if (('B' == firstChar) && (name == "Branch"))
                {
                    string typedValue = (string) value;
                    this.Branch = typedValue;
                    return;
                }
            }
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            Version clone = new Version();
            // Copying through the setter sets bit 0x1 on the clone even if this instance never
            // assigned MachineValue.
            clone.MachineValue = MachineValue;
            clone.DisplayValue = DisplayValue;
            clone.Branch = Branch;
            if (null != _dynamicmessage)
                clone._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone();
            return clone;
        }

        public void Serialize(IMessageWriter writer)
        {
            // MachineValue is written even when it was never set, in which case 0 is written.
            writer.WriteField("MachineValue", _MachineValue);
            writer.WriteField("DisplayValue", _DisplayValue);
            writer.WriteField("Branch", _Branch);
            if (null != _dynamicmessage)
                _dynamicmessage.Serialize(writer);
        }

        public IMessage MakeObjectField(string name)
        {
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            return _dynamicmessage.MakeObjectField(name);
        }

        public void Validate(string prefix)
        {
            // Fields fail in the order MachineValue, DisplayValue, Branch; when nested under
            // UpdatesChangedResponse with prefix "R", a null Branch reports
            // "R/CurrentVersion/Branch" or "R/AvailableVersion/Branch".
            if (0 == (_setFlag0 & 0x1))
                throw new FormatException(String.Format("Non-nullable field {0}/MachineValue is missing", prefix));
            if (null == _DisplayValue)
                throw new FormatException(String.Format("Non-nullable field {0}/DisplayValue is missing", prefix));
            if (null == _Branch)
                throw new FormatException(String.Format("Non-nullable field {0}/Branch is missing", prefix));
        }

        public void Clear()
        {
            _MachineValue = default(int);
            _DisplayValue = null;
            _Branch = null;
            _setFlag0 = 0;
            _dynamicmessage = null;
        }


        /// <summary>
        /// Backs Empty; the instance is created once and returned on every call.
        /// </summary>
        internal class Singleton
        {
            private Singleton()
            {
            }


            public static Version Instance = new Version();
        }
    }
}
