/*
 * Carries image properties as a message: three integers whose presence is tracked separately, a
 * required Format string, an optional nullable ImageId, and an overflow store for undeclared
 * fields. The setters record presence in a bit mask, and SetField maps incoming names onto those
 * setters. Validate reads the mask, so a Width of zero counts as present once it has been set.
 * Serialize writes the required fields unconditionally and writes ImageId only when it has a
 * value, followed by any overflow fields.
 */
namespace MusicDb {
public class AuxFileImageProperties : IMessage, System.ICloneable
{
    public AuxFileImageProperties()
    {
    }

    public static AuxFileImageProperties Empty
    {
        get { return Singleton.Instance; }
    }

    public string MessageTypeName
    {
        get { return GetType().FullName; }
    }

    private Messaging.DynamicMessage _dynamicmessage;

    /// <summary>
    /// Bit 0x1 marks Width, 0x2 marks Height and 0x4 marks Bpp as set; for example, setting only
    /// Width and Bpp leaves 0x5. Format and ImageId need no bit because null already means absent.
    /// </summary>
    private uint _setFlag0;
    private int _Width;

    public int Width
    {
        get { return _Width; }
        set { _Width = value;
            _setFlag0 |= 0x1; }
    }

    private int _Height;

    public int Height
    {
        get { return _Height; }
        set { _Height = value;
            _setFlag0 |= 0x2; }
    }

    private string _Format;

    public string Format
    {
        get { return _Format; }
        set { _Format = value;
            }
    }

    private int _Bpp;

    public int Bpp
    {
        get { return _Bpp; }
        set { _Bpp = value;
            _setFlag0 |= 0x4; }
    }

    private long? _ImageId;

    public long? ImageId
    {
        get { return _ImageId; }
        set { _ImageId = value;
            }
    }

    override public string ToString()
    {
        return Messaging.StringMessageWriter.MessageToStringForLog((IMessage)this);
    }

    public void SetField(string name, object value)
    {
        // An empty or null name throws here before any field is matched; a name whose first letter
        // matches but whose full text does not, such as "Wide", goes to the overflow store.
        switch (name[0])
        {
        case 'W':
            if (name=="Width")
            {
                // Unboxing needs an exact boxed int; a boxed long or short throws
                // InvalidCastException.
                var value1 = (int)value;
                Width = value1;
                return;
            }
            break;
        case 'H':
            if (name=="Height")
            {
                var value2 = (int)value;
                Height = value2;
                return;
            }
            break;
        case 'F':
            if (name=="Format")
            {
                var value3 = (string)value;
                Format = value3;
                return;
            }
            break;
        case 'B':
            if (name=="Bpp")
            {
                var value4 = (int)value;
                Bpp = value4;
                return;
            }
            break;
        case 'I':
            if (name=="ImageId")
            {
                // The value must be a boxed long, so ImageId cannot be cleared to null through
                // this path, because unboxing null to long throws.
                var value5 = (long)value;
                ImageId = value5;
                return;
            }
            break;
        }

        if (_dynamicmessage==null)
        {
            _dynamicmessage = new Messaging.DynamicMessage();
        }
        _dynamicmessage.SetField(name,value);
    }

    public object Clone()
    {
        var tmp = new AuxFileImageProperties();
        tmp.Width = Width;
        tmp.Height = Height;
        tmp.Format = Format;
        tmp.Bpp = Bpp;
        tmp.ImageId = ImageId;
        if (_dynamicmessage!=null)
        {
            tmp._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
        }
        return tmp;
    }

    public void Serialize(IMessageWriter writer)
    {
        // Width, Height and Bpp are written even when never set, in which case they hold 0.
        writer.WriteField("Width", _Width);
        writer.WriteField("Height", _Height);
        writer.WriteField("Format", _Format);
        writer.WriteField("Bpp", _Bpp);
        if ((_ImageId.HasValue))
        {
            writer.WriteField("ImageId", _ImageId.Value);
        }
        if (_dynamicmessage!=null)
        {
            _dynamicmessage.Serialize(writer);
        }
    }

    public IMessage MakeObjectField(string name)
    {
        if (_dynamicmessage==null)
        {
            _dynamicmessage = new Messaging.DynamicMessage();
        }
        return _dynamicmessage.MakeObjectField(name);
    }

    /// <summary>
    /// Checks run in declaration order and throw on the first gap. With prefix "img", Width and
    /// Height set and Format null, the message is "Non-nullable field img/Format is missing".
    /// ImageId is optional and is not checked.
    /// </summary>
    public void Validate(string prefix)
    {
        if ((_setFlag0&0x1) == 0)
        {
            throw new System.FormatException(string.Format("Non-nullable field {0}/Width is missing",
                                                           prefix));
        }
        if ((_setFlag0&0x2) == 0)
        {
            throw new System.FormatException(string.Format("Non-nullable field {0}/Height is missing",
                                                           prefix));
        }
        if (_Format==null)
        {
            throw new System.FormatException(string.Format("Non-nullable field {0}/Format is missing",
                                                           prefix));
        }
        if ((_setFlag0&0x4) == 0)
        {
            throw new System.FormatException(string.Format("Non-nullable field {0}/Bpp is missing",
                                                           prefix));
        }
    }

    /// <summary>
    /// The mask is zeroed along with the values, so Validate reports the integers as missing again.
    /// </summary>
    public void Clear()
    {
        _Width = 0;
        _Height = 0;
        _Format = null;
        _Bpp = 0;
        _ImageId = default(long?);
        _setFlag0 = 0;
        _dynamicmessage = null;
    }

    internal class Singleton
    {
        private Singleton()
        {
        }
        /// <summary>
        /// Built once; Empty returns this same object on every call.
        /// </summary>
        public static AuxFileImageProperties Instance = new AuxFileImageProperties();
    }
}
}
