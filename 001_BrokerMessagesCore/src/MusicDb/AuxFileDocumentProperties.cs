/*
 * Holds a message with one declared field, Format, which Validate requires, plus any undeclared
 * fields it receives. SetField routes a name either to Format or to a lazily created dynamic
 * message. Serialize writes Format and then the overflow fields, Clone copies both, and Validate
 * rejects a null Format. Clear returns the object to its newly constructed state.
 */
namespace MusicDb {
public class AuxFileDocumentProperties : IMessage, System.ICloneable
{
    public AuxFileDocumentProperties()
    {
    }

    /// <summary>
    /// Returns the same shared instance on every call; the nested class's static initializer builds
    /// it once.
    /// </summary>
    public static AuxFileDocumentProperties Empty
    {
        get { return Singleton.Instance; }
    }

    public string MessageTypeName
    {
        get { return GetType().FullName; }
    }

    private Messaging.DynamicMessage _dynamicmessage;

    private string _Format;

    public string Format
    {
        get { return _Format; }
        set { _Format = value;
            }
    }

    override public string ToString()
    {
        return Messaging.StringMessageWriter.MessageToStringForLog((IMessage)this);
    }

    public void SetField(string name, object value)
    {
        // name[0] needs a non-empty name: an empty string throws IndexOutOfRangeException and null
        // throws NullReferenceException. The first letter only narrows the choice and the full
        // comparison decides, so a name such as "Foo" falls through to the overflow store.
        switch (name[0])
        {
        case 'F':
            if (name=="Format")
            {
                var value1 = (string)value;
                Format = value1;
                return;
            }
            break;
        }

        // Undeclared names are kept rather than rejected, so they are carried along by Clone and
        // written again by Serialize.
        if (_dynamicmessage==null)
        {
            _dynamicmessage = new Messaging.DynamicMessage();
        }
        _dynamicmessage.SetField(name,value);
    }

    public object Clone()
    {
        var tmp = new AuxFileDocumentProperties();
        tmp.Format = Format;
        if (_dynamicmessage!=null)
        {
            tmp._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
        }
        return tmp;
    }

    public void Serialize(IMessageWriter writer)
    {
        // Format is written even when null; absence is only caught by Validate.
        writer.WriteField("Format", _Format);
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

    public void Validate(string prefix)
    {
        if (_Format==null)
        {
            throw new System.FormatException(string.Format("Non-nullable field {0}/Format is missing",
                                                           prefix));
        }
    }

    public void Clear()
    {
        _Format = null;
        _dynamicmessage = null;
    }

    internal class Singleton
    {
        private Singleton()
        {
        }
        public static AuxFileDocumentProperties Instance = new AuxFileDocumentProperties();
    }
}
}
