/*
 * Carries a single required Url string, and keeps any unrecognized fields in a DynamicMessage made
 * on first use. SetField fills Url by name, and Validate rejects a null Url. Serialize writes Url
 * before the dynamic fields.
 */
using System;

namespace Eldelin.Msg.Channels
{
    public class TuneInSearchData : IMessage, ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;
        /// <summary>
        /// Url has no set-flag; null means missing, so Validate checks the reference itself.
        /// </summary>
        private string _Url;


        public TuneInSearchData()
        {
        }


        public static TuneInSearchData Empty
        {
            get { return Singleton.Instance; }
        }


        public string MessageTypeName
        {
            get { return GetType().FullName; }
        }


        public string Url
        {
            get { return _Url; }
            set { _Url = value; }
        }

        public override string ToString()
        {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(string name, object value)
        {
            {
                char firstChar = name[0];
                // A null value sets Url to null, which Validate then reports as missing.
                if (('U' == firstChar) && (name == "Url"))
                {
                    string typedValue = (string) value;
                    this.Url = typedValue;
                    return;
                }
            }
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            TuneInSearchData clone = new TuneInSearchData();
            clone.Url = Url;
            if (null != _dynamicmessage)
                clone._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone();
            return clone;
        }

        public void Serialize(IMessageWriter writer)
        {
            // Written with no null check, unlike the optional Url in TuneInRefinement.
            writer.WriteField("Url", _Url);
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
            // With prefix "Search", a null Url throws a FormatException reading "Non-nullable
            // field Search/Url is missing".
            if (null == _Url)
                throw new FormatException(String.Format("Non-nullable field {0}/Url is missing", prefix));
        }

        public void Clear()
        {
            _Url = null;
            _dynamicmessage = null;
        }


        /// <summary>
        /// Backs Empty with a single instance shared by every caller.
        /// </summary>
        internal class Singleton
        {
            private Singleton()
            {
            }


            public static TuneInSearchData Instance = new TuneInSearchData();
        }
    }
}
