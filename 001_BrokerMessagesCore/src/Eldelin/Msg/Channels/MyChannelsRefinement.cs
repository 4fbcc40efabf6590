/*
 * A message with no typed fields. Every name passed to SetField or MakeObjectField is stored in a
 * DynamicMessage created on first use, and Serialize, Clone and Clear act only on that store.
 */
using System;

namespace Eldelin.Msg.Channels
{
    public class MyChannelsRefinement : IMessage, ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;



        public MyChannelsRefinement()
        {
        }


        public static MyChannelsRefinement Empty
        {
            get { return Singleton.Instance; }
        }


        public string MessageTypeName
        {
            get { return GetType().FullName; }
        }






        public override string ToString()
        {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        /// <summary>
        /// No name is recognized here, so each one goes to the dynamic store; an empty name still
        /// throws IndexOutOfRangeException when its first character is read.
        /// </summary>
        public void SetField(string name, object value)
        {
            {
                char firstChar = name[0];
            }
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            // The clone starts empty and receives a copy of the dynamic store only if this
            // instance has one.
            MyChannelsRefinement clone = new MyChannelsRefinement();
            if (null != _dynamicmessage)
                clone._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone();
            return clone;
        }

        public void Serialize(IMessageWriter writer)
        {
            if (null != _dynamicmessage)
                _dynamicmessage.Serialize(writer);
        }

        public IMessage MakeObjectField(string name)
        {
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            return _dynamicmessage.MakeObjectField(name);
        }

        /// <summary>
        /// There is nothing to check, so any instance passes, including Empty.
        /// </summary>
        public void Validate(string prefix)
        {
        }

        public void Clear()
        {
            _dynamicmessage = null;
        }


        /// <summary>
        /// Backs Empty, so every call returns the same instance.
        /// </summary>
        internal class Singleton
        {
            private Singleton()
            {
            }


            public static MyChannelsRefinement Instance = new MyChannelsRefinement();
        }
    }
}
