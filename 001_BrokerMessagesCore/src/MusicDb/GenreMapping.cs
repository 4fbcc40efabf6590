/*
 * Pairs a required LocalGenre string with an optional Genre string as a message, and keeps any
 * other incoming fields in an overflow store. SetField dispatches on the first letter of the name
 * and then on the full name. Serialize omits Genre when it is null, and Validate checks only
 * LocalGenre. Clone copies both strings and clones the overflow store.
 */
namespace MusicDb {
public class GenreMapping : IMessage, System.ICloneable
{
    public GenreMapping()
    {
    }

    public static GenreMapping Empty
    {
        get { return Singleton.Instance; }
    }

    public string MessageTypeName
    {
        get { return GetType().FullName; }
    }

    private Messaging.DynamicMessage _dynamicmessage;

    private string _LocalGenre;

    public string LocalGenre
    {
        get { return _LocalGenre; }
        set { _LocalGenre = value; }
    }

    private string _Genre;

    public string Genre
    {
        get { return _Genre; }
        set { _Genre = value; }
    }

    override public string ToString()
    {
        return Messaging.StringMessageWriter.MessageToStringForLog((IMessage)this);
    }

    public void SetField(string name, object value)
    {
        // An empty or null name throws before dispatch; unmatched names, including near misses
        // like "Genres", end up in the overflow store below.
        switch (name[0])
        {
        case 'L':
            if (name=="LocalGenre")
            {
                var value1 = (string)value;
                LocalGenre = value1;
                return;
            }
            break;
        case 'G':
            if (name=="Genre")
            {
                var value2 = (string)value;
                Genre = value2;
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
        var tmp = new GenreMapping();
        tmp.LocalGenre = LocalGenre;
        tmp.Genre = Genre;
        if (_dynamicmessage!=null)
        {
            tmp._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
        }
        return tmp;
    }

    public void Serialize(IMessageWriter writer)
    {
        // LocalGenre is written even when null, while Genre is skipped when null, so a reader sees
        // no Genre field at all.
        writer.WriteField("LocalGenre", _LocalGenre);
        if (_Genre!=null)
        {
            writer.WriteField("Genre", _Genre);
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

    public void Validate(string prefix)
    {
        // Both strings use null to mean absent, so no presence mask is kept; an empty LocalGenre
        // still passes.
        if (LocalGenre==null)
        {
            throw new System.FormatException(string.Format("Non-nullable field {0}/LocalGenre is missing",
                                                           prefix));
        }
    }

    public void Clear()
    {
        _LocalGenre = null;
        _Genre = null;
        // Dropping the overflow store means fields kept by earlier SetField calls are not written
        // by a later Serialize.
        _dynamicmessage = null;
    }

    internal class Singleton
    {
        private Singleton()
        {
        }
        public static GenreMapping Instance = new GenreMapping();
    }
}
}
