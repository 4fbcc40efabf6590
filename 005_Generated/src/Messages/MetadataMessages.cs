// Catalogue messages that the other messages name and no file held: each in the catalogue's
// generated style, in its plainest form (no file reads a field of them; what they are sent keeps
// its fields through the dynamic message).
namespace Eldelin.Msg.Metadata
{
    public class Credit : Messaging.IBinaryMessage, Messaging.IMessage, System.ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;

        public Credit()
        {
        }

        public virtual int TypeId
        {
            get { return 4; }
        }

        public virtual int SchemaId
        {
            get { return 2; }
        }

        public virtual void Serialize(System.IO.Stream s)
        {
        }

        public virtual void Deserialize(byte[] r, ref int pos)
        {
        }

        public static Eldelin.Msg.Metadata.Credit Empty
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

        public void SetField(string name, object value)
        {
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            Eldelin.Msg.Metadata.Credit clone = new Eldelin.Msg.Metadata.Credit();
            if (null != _dynamicmessage)
                clone._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            return clone;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            if (null != _dynamicmessage)
                _dynamicmessage.Serialize(writer);
        }

        public Messaging.IMessage MakeObjectField(string name)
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
            _dynamicmessage = null;
        }

        internal class Singleton
        {
            public static Eldelin.Msg.Metadata.Credit Instance = new Eldelin.Msg.Metadata.Credit();
        }
    }

    public class Image : Messaging.IBinaryMessage, Messaging.IMessage, System.ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;

        public Image()
        {
        }

        public virtual int TypeId
        {
            get { return 26; }
        }

        public virtual int SchemaId
        {
            get { return 2; }
        }

        public virtual void Serialize(System.IO.Stream s)
        {
        }

        public virtual void Deserialize(byte[] r, ref int pos)
        {
        }

        public static Eldelin.Msg.Metadata.Image Empty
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

        public void SetField(string name, object value)
        {
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            Eldelin.Msg.Metadata.Image clone = new Eldelin.Msg.Metadata.Image();
            if (null != _dynamicmessage)
                clone._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            return clone;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            if (null != _dynamicmessage)
                _dynamicmessage.Serialize(writer);
        }

        public Messaging.IMessage MakeObjectField(string name)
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
            _dynamicmessage = null;
        }

        internal class Singleton
        {
            public static Eldelin.Msg.Metadata.Image Instance = new Eldelin.Msg.Metadata.Image();
        }
    }

    public class AlbumRelationship : Messaging.IBinaryMessage, Messaging.IMessage, System.ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;

        public AlbumRelationship()
        {
        }

        public virtual int TypeId
        {
            get { return 7; }
        }

        public virtual int SchemaId
        {
            get { return 2; }
        }

        public virtual void Serialize(System.IO.Stream s)
        {
        }

        public virtual void Deserialize(byte[] r, ref int pos)
        {
        }

        public static Eldelin.Msg.Metadata.AlbumRelationship Empty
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

        public void SetField(string name, object value)
        {
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            Eldelin.Msg.Metadata.AlbumRelationship clone = new Eldelin.Msg.Metadata.AlbumRelationship();
            if (null != _dynamicmessage)
                clone._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            return clone;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            if (null != _dynamicmessage)
                _dynamicmessage.Serialize(writer);
        }

        public Messaging.IMessage MakeObjectField(string name)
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
            _dynamicmessage = null;
        }

        internal class Singleton
        {
            public static Eldelin.Msg.Metadata.AlbumRelationship Instance = new Eldelin.Msg.Metadata.AlbumRelationship();
        }
    }

    public class Review : Messaging.IBinaryMessage, Messaging.IMessage, System.ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;

        public Review()
        {
        }

        public virtual int TypeId
        {
            get { return 25; }
        }

        public virtual int SchemaId
        {
            get { return 2; }
        }

        public virtual void Serialize(System.IO.Stream s)
        {
        }

        public virtual void Deserialize(byte[] r, ref int pos)
        {
        }

        public static Eldelin.Msg.Metadata.Review Empty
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

        public void SetField(string name, object value)
        {
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            Eldelin.Msg.Metadata.Review clone = new Eldelin.Msg.Metadata.Review();
            if (null != _dynamicmessage)
                clone._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            return clone;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            if (null != _dynamicmessage)
                _dynamicmessage.Serialize(writer);
        }

        public Messaging.IMessage MakeObjectField(string name)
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
            _dynamicmessage = null;
        }

        internal class Singleton
        {
            public static Eldelin.Msg.Metadata.Review Instance = new Eldelin.Msg.Metadata.Review();
        }
    }

    public class ReviewedAlbumLite : Messaging.IBinaryMessage, Messaging.IMessage, System.ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;

        public ReviewedAlbumLite()
        {
        }

        public virtual int TypeId
        {
            get { return 3; }
        }

        public virtual int SchemaId
        {
            get { return 2; }
        }

        public virtual void Serialize(System.IO.Stream s)
        {
        }

        public virtual void Deserialize(byte[] r, ref int pos)
        {
        }

        public static Eldelin.Msg.Metadata.ReviewedAlbumLite Empty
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

        public void SetField(string name, object value)
        {
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            Eldelin.Msg.Metadata.ReviewedAlbumLite clone = new Eldelin.Msg.Metadata.ReviewedAlbumLite();
            if (null != _dynamicmessage)
                clone._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            return clone;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            if (null != _dynamicmessage)
                _dynamicmessage.Serialize(writer);
        }

        public Messaging.IMessage MakeObjectField(string name)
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
            _dynamicmessage = null;
        }

        internal class Singleton
        {
            public static Eldelin.Msg.Metadata.ReviewedAlbumLite Instance = new Eldelin.Msg.Metadata.ReviewedAlbumLite();
        }
    }

    public class TidalTrackData : Messaging.IBinaryMessage, Messaging.IMessage, System.ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;

        public TidalTrackData()
        {
        }

        public virtual int TypeId
        {
            get { return 33; }
        }

        public virtual int SchemaId
        {
            get { return 2; }
        }

        public virtual void Serialize(System.IO.Stream s)
        {
        }

        public virtual void Deserialize(byte[] r, ref int pos)
        {
        }

        public static Eldelin.Msg.Metadata.TidalTrackData Empty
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

        public void SetField(string name, object value)
        {
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            Eldelin.Msg.Metadata.TidalTrackData clone = new Eldelin.Msg.Metadata.TidalTrackData();
            if (null != _dynamicmessage)
                clone._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            return clone;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            if (null != _dynamicmessage)
                _dynamicmessage.Serialize(writer);
        }

        public Messaging.IMessage MakeObjectField(string name)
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
            _dynamicmessage = null;
        }

        internal class Singleton
        {
            public static Eldelin.Msg.Metadata.TidalTrackData Instance = new Eldelin.Msg.Metadata.TidalTrackData();
        }
    }

    public class TrackFormat : Messaging.IBinaryMessage, Messaging.IMessage, System.ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;

        public TrackFormat()
        {
        }

        public virtual int TypeId
        {
            get { return 35; }
        }

        public virtual int SchemaId
        {
            get { return 2; }
        }

        public virtual void Serialize(System.IO.Stream s)
        {
        }

        public virtual void Deserialize(byte[] r, ref int pos)
        {
        }

        public static Eldelin.Msg.Metadata.TrackFormat Empty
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

        public void SetField(string name, object value)
        {
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            Eldelin.Msg.Metadata.TrackFormat clone = new Eldelin.Msg.Metadata.TrackFormat();
            if (null != _dynamicmessage)
                clone._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            return clone;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            if (null != _dynamicmessage)
                _dynamicmessage.Serialize(writer);
        }

        public Messaging.IMessage MakeObjectField(string name)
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
            _dynamicmessage = null;
        }

        internal class Singleton
        {
            public static Eldelin.Msg.Metadata.TrackFormat Instance = new Eldelin.Msg.Metadata.TrackFormat();
        }
    }

    public class RelatedUrl : Messaging.IBinaryMessage, Messaging.IMessage, System.ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;

        public RelatedUrl()
        {
        }

        public virtual int TypeId
        {
            get { return 32; }
        }

        public virtual int SchemaId
        {
            get { return 2; }
        }

        public virtual void Serialize(System.IO.Stream s)
        {
        }

        public virtual void Deserialize(byte[] r, ref int pos)
        {
        }

        public static Eldelin.Msg.Metadata.RelatedUrl Empty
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

        public void SetField(string name, object value)
        {
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            Eldelin.Msg.Metadata.RelatedUrl clone = new Eldelin.Msg.Metadata.RelatedUrl();
            if (null != _dynamicmessage)
                clone._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            return clone;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            if (null != _dynamicmessage)
                _dynamicmessage.Serialize(writer);
        }

        public Messaging.IMessage MakeObjectField(string name)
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
            _dynamicmessage = null;
        }

        internal class Singleton
        {
            public static Eldelin.Msg.Metadata.RelatedUrl Instance = new Eldelin.Msg.Metadata.RelatedUrl();
        }
    }

    public class PerformerRelationship : Messaging.IBinaryMessage, Messaging.IMessage, System.ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;

        public PerformerRelationship()
        {
        }

        public virtual int TypeId
        {
            get { return 8; }
        }

        public virtual int SchemaId
        {
            get { return 2; }
        }

        public virtual void Serialize(System.IO.Stream s)
        {
        }

        public virtual void Deserialize(byte[] r, ref int pos)
        {
        }

        public static Eldelin.Msg.Metadata.PerformerRelationship Empty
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

        public void SetField(string name, object value)
        {
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            Eldelin.Msg.Metadata.PerformerRelationship clone = new Eldelin.Msg.Metadata.PerformerRelationship();
            if (null != _dynamicmessage)
                clone._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            return clone;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            if (null != _dynamicmessage)
                _dynamicmessage.Serialize(writer);
        }

        public Messaging.IMessage MakeObjectField(string name)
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
            _dynamicmessage = null;
        }

        internal class Singleton
        {
            public static Eldelin.Msg.Metadata.PerformerRelationship Instance = new Eldelin.Msg.Metadata.PerformerRelationship();
        }
    }

    public class Lyrics : Messaging.IMessage, System.ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;

        public Lyrics()
        {
        }

        public static Eldelin.Msg.Metadata.Lyrics Empty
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

        public void SetField(string name, object value)
        {
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            Eldelin.Msg.Metadata.Lyrics clone = new Eldelin.Msg.Metadata.Lyrics();
            if (null != _dynamicmessage)
                clone._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            return clone;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            if (null != _dynamicmessage)
                _dynamicmessage.Serialize(writer);
        }

        public Messaging.IMessage MakeObjectField(string name)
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
            _dynamicmessage = null;
        }

        internal class Singleton
        {
            public static Eldelin.Msg.Metadata.Lyrics Instance = new Eldelin.Msg.Metadata.Lyrics();
        }
    }

    public class TidalTrackCopyright : Messaging.IMessage, System.ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;

        public TidalTrackCopyright()
        {
        }

        public static Eldelin.Msg.Metadata.TidalTrackCopyright Empty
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

        public void SetField(string name, object value)
        {
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            Eldelin.Msg.Metadata.TidalTrackCopyright clone = new Eldelin.Msg.Metadata.TidalTrackCopyright();
            if (null != _dynamicmessage)
                clone._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            return clone;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            if (null != _dynamicmessage)
                _dynamicmessage.Serialize(writer);
        }

        public Messaging.IMessage MakeObjectField(string name)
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
            _dynamicmessage = null;
        }

        internal class Singleton
        {
            public static Eldelin.Msg.Metadata.TidalTrackCopyright Instance = new Eldelin.Msg.Metadata.TidalTrackCopyright();
        }
    }

    public class MetadataContentHash : Messaging.IMessage, System.ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;

        public MetadataContentHash()
        {
        }

        public static Eldelin.Msg.Metadata.MetadataContentHash Empty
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

        public void SetField(string name, object value)
        {
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            Eldelin.Msg.Metadata.MetadataContentHash clone = new Eldelin.Msg.Metadata.MetadataContentHash();
            if (null != _dynamicmessage)
                clone._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            return clone;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            if (null != _dynamicmessage)
                _dynamicmessage.Serialize(writer);
        }

        public Messaging.IMessage MakeObjectField(string name)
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
            _dynamicmessage = null;
        }

        internal class Singleton
        {
            public static Eldelin.Msg.Metadata.MetadataContentHash Instance = new Eldelin.Msg.Metadata.MetadataContentHash();
        }
    }

    public class LiteMetadata : Messaging.IMessage, System.ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;

        public LiteMetadata()
        {
        }

        public static Eldelin.Msg.Metadata.LiteMetadata Empty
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

        public void SetField(string name, object value)
        {
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            Eldelin.Msg.Metadata.LiteMetadata clone = new Eldelin.Msg.Metadata.LiteMetadata();
            if (null != _dynamicmessage)
                clone._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            return clone;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            if (null != _dynamicmessage)
                _dynamicmessage.Serialize(writer);
        }

        public Messaging.IMessage MakeObjectField(string name)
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
            _dynamicmessage = null;
        }

        internal class Singleton
        {
            public static Eldelin.Msg.Metadata.LiteMetadata Instance = new Eldelin.Msg.Metadata.LiteMetadata();
        }
    }
}
