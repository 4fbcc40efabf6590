/*
 * Holds an optional Url and an ordered list of KeyPath strings, and keeps unrecognized fields in a
 * DynamicMessage created on first use. KeyPath arrives one element per SetField call. Serialize
 * writes it as repeated entries between BeginArray and EndArray. Validate checks nothing, so any
 * combination of values is accepted.
 */
using System;
using System.Collections.Generic;

namespace Eldelin.Msg.Channels
{
    public class TuneInRefinement : IMessage, ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;
        private string _Url;
        /// <summary>
        /// Starts as an empty list and is never left null by this class: the setter replaces it
        /// with a copy, and Clear empties it in place.
        /// </summary>
        private List<string> _KeyPath = new List<string>();


        public TuneInRefinement()
        {
        }


        public static TuneInRefinement Empty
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
        

        public IList<string> KeyPath
        {
            get { return _KeyPath; }
            // Copies the given sequence, so later changes to the caller's list do not reach this
            // message; a null value throws ArgumentNullException from the List constructor.
            set { _KeyPath = new List<string>(value); }
        }

        public override string ToString()
        {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(string name, object value)
        {
            {
                char firstChar = name[0];
                if (('U' == firstChar) && (name == "Url"))
                {
                    string typedValue = (string) value;
                    this.Url = typedValue;
                    return;
                }
                if (('K' == firstChar) && (name == "KeyPath"))
                {
                    // Each call appends one element, so a reader that sends KeyPath three times
                    // with "a", "b" and "c" builds the list [a, b, c] in that order.
                    string typedValue = (string) value;
                    _KeyPath.Add(typedValue);
                    return;
                }
            }
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            TuneInRefinement clone = new TuneInRefinement();
            clone.Url = Url;
            {
                // Elements are added one by one to the clone's own list, so the two lists can
                // change independently.
                IEnumerator<string> e = _KeyPath.GetEnumerator();
                while (e.MoveNext())
                    clone.KeyPath.Add(e.Current);
            }
            if (null != _dynamicmessage)
                clone._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone();
            return clone;
        }

        public void Serialize(IMessageWriter writer)
        {
            // Url is optional and is left out entirely when it is null.
            if (null != _Url)
                writer.WriteField("Url", _Url);
            // The array markers are written even when KeyPath is empty, so an empty list still
            // appears as an empty array.
            writer.BeginArray("KeyPath");
            {
                IEnumerator<string> e = _KeyPath.GetEnumerator();
                while (e.MoveNext())
                    writer.WriteField("KeyPath", e.Current);
            }
            writer.EndArray("KeyPath");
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
        }

        public void Clear()
        {
            _Url = null;
            _KeyPath.Clear();
            _dynamicmessage = null;
        }


        internal class Singleton
        {
            private Singleton()
            {
            }


            public static TuneInRefinement Instance = new TuneInRefinement();
        }
    }
}
