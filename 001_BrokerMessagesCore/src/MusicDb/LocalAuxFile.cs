/*
 * Describes a stored auxiliary file as a message: identifiers, timestamps, size, an optional
 * deleted flag and byte signature, a required path and version, a type enum, and optional image or
 * document sub-messages. Value-type fields record presence in one bit mask through their setters,
 * and Validate reads that mask and then checks, under a nested prefix, whichever sub-messages are
 * present. SetField and MakeObjectField route incoming names and nested objects to the typed
 * fields and send anything unknown to a lazily created dynamic message. Serialize writes fields in
 * a fixed order and skips optional ones that are absent, and Clone copies everything, cloning the
 * sub-messages.
 */
namespace MusicDb {
public class LocalAuxFile : IMessage, System.ICloneable
{
    public LocalAuxFile()
    {
    }

    public static LocalAuxFile Empty
    {
        get { return Singleton.Instance; }
    }

    public string MessageTypeName
    {
        get { return GetType().FullName; }
    }

    private Messaging.DynamicMessage _dynamicmessage;

    /// <summary>
    /// Bits by setter: 0x1 AuxFileId, 0x2 FileKey, 0x4 StorageBackendId, 0x8
    /// InternalCreateTimestamp, 0x10 ModificationTime, 0x20 CreationTime, 0x40 FileSize, 0x80
    /// ClumpingVersion, 0x100 Type; a fully set object holds 0x1FF. Nullable, array, string and
    /// object fields have no bit because null stands for absent.
    /// </summary>
    private uint _setFlag0;
    private System.Sooid _AuxFileId;

    public System.Sooid AuxFileId
    {
        get { return _AuxFileId; }
        set { _AuxFileId = value;
            _setFlag0 |= 0x1; }
    }

    private System.Sooid _FileKey;

    public System.Sooid FileKey
    {
        get { return _FileKey; }
        set { _FileKey = value;
            _setFlag0 |= 0x2; }
    }

    private System.Guid _StorageBackendId;

    public System.Guid StorageBackendId
    {
        get { return _StorageBackendId; }
        set { _StorageBackendId = value;
            _setFlag0 |= 0x4; }
    }

    private long _InternalCreateTimestamp;

    public long InternalCreateTimestamp
    {
        get { return _InternalCreateTimestamp; }
        set { _InternalCreateTimestamp = value;
            _setFlag0 |= 0x8; }
    }

    private long _ModificationTime;

    public long ModificationTime
    {
        get { return _ModificationTime; }
        set { _ModificationTime = value;
            _setFlag0 |= 0x10; }
    }

    private long _CreationTime;

    public long CreationTime
    {
        get { return _CreationTime; }
        set { _CreationTime = value;
            _setFlag0 |= 0x20; }
    }

    private long _FileSize;

    public long FileSize
    {
        get { return _FileSize; }
        set { _FileSize = value;
            _setFlag0 |= 0x40; }
    }

    private bool? _IsDeleted;

    public bool? IsDeleted
    {
        get { return _IsDeleted; }
        set { _IsDeleted = value;
            }
    }

    private byte[] _Signature;

    public byte[] Signature
    {
        get { return _Signature; }
        set { _Signature = value;
            }
    }

    private string _ClumpingPath;

    public string ClumpingPath
    {
        get { return _ClumpingPath; }
        set { _ClumpingPath = value;
            }
    }

    private int _ClumpingVersion;

    public int ClumpingVersion
    {
        get { return _ClumpingVersion; }
        set { _ClumpingVersion = value;
            _setFlag0 |= 0x80; }
    }

    private AuxFileType _Type;

    public AuxFileType Type
    {
        get { return _Type; }
        set { _Type = value;
            _setFlag0 |= 0x100; }
    }

    private AuxFileImageProperties _ImageProperties;

    public AuxFileImageProperties ImageProperties
    {
        get { return _ImageProperties; }
        set { _ImageProperties = value;
            }
    }

    private AuxFileDocumentProperties _DocumentProperties;

    public AuxFileDocumentProperties DocumentProperties
    {
        get { return _DocumentProperties; }
        set { _DocumentProperties = value;
            }
    }

    override public string ToString()
    {
        return Messaging.StringMessageWriter.MessageToStringForLog((IMessage)this);
    }

    public void SetField(string name, object value)
    {
        // The first letter narrows the candidates and the else-if chain compares full names, so
        // several fields share one case; for example, 'I' covers InternalCreateTimestamp,
        // IsDeleted and ImageProperties.
        switch (name[0])
        {
        case 'A':
            if (name=="AuxFileId")
            {
                // Casts on value types unbox, so each value must be exactly the field's type; for
                // example, passing a boxed int for FileSize throws InvalidCastException.
                var value1 = (System.Sooid)value;
                AuxFileId = value1;
                return;
            }
            break;
        case 'F':
            if (name=="FileKey")
            {
                var value2 = (System.Sooid)value;
                FileKey = value2;
                return;
            }
            else if (name=="FileSize")
            {
                var value3 = (long)value;
                FileSize = value3;
                return;
            }
            break;
        case 'S':
            if (name=="StorageBackendId")
            {
                var value4 = (System.Guid)value;
                StorageBackendId = value4;
                return;
            }
            else if (name=="Signature")
            {
                var value5 = (byte[])value;
                Signature = value5;
                return;
            }
            break;
        case 'I':
            if (name=="InternalCreateTimestamp")
            {
                var value6 = (long)value;
                InternalCreateTimestamp = value6;
                return;
            }
            else if (name=="IsDeleted")
            {
                // IsDeleted cannot be set back to null through this path, because unboxing null to
                // bool throws.
                var value7 = (bool)value;
                IsDeleted = value7;
                return;
            }
            else if (name=="ImageProperties")
            {
                // Stores the given object as is; only MakeObjectField creates a fresh instance.
                var value8 = (AuxFileImageProperties)value;
                ImageProperties = value8;
                return;
            }
            break;
        case 'M':
            if (name=="ModificationTime")
            {
                var value9 = (long)value;
                ModificationTime = value9;
                return;
            }
            break;
        case 'C':
            if (name=="CreationTime")
            {
                var value10 = (long)value;
                CreationTime = value10;
                return;
            }
            else if (name=="ClumpingPath")
            {
                var value11 = (string)value;
                ClumpingPath = value11;
                return;
            }
            else if (name=="ClumpingVersion")
            {
                var value12 = (int)value;
                ClumpingVersion = value12;
                return;
            }
            break;
        case 'T':
            if (name=="Type")
            {
                // The enum is parsed by a helper that receives the field name, the enum type, the
                // raw value and the overflow store by reference; the result goes through the
                // setter, which marks bit 0x100.
                var value13 = (AuxFileType)Messaging.EnumHelper.SetFieldParse(name,typeof(AuxFileType),value,ref _dynamicmessage);
                Type = value13;
                return;
            }
            break;
        case 'D':
            if (name=="DocumentProperties")
            {
                var value14 = (AuxFileDocumentProperties)value;
                DocumentProperties = value14;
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
        var tmp = new LocalAuxFile();
        tmp.AuxFileId = AuxFileId;
        tmp.FileKey = FileKey;
        tmp.StorageBackendId = StorageBackendId;
        tmp.InternalCreateTimestamp = InternalCreateTimestamp;
        tmp.ModificationTime = ModificationTime;
        tmp.CreationTime = CreationTime;
        tmp.FileSize = FileSize;
        tmp.IsDeleted = IsDeleted;
        // Signature is an array, so the copy refers to the same bytes as this object.
        tmp.Signature = Signature;
        tmp.ClumpingPath = ClumpingPath;
        tmp.ClumpingVersion = ClumpingVersion;
        tmp.Type = Type;
        // Sub-messages are cloned rather than shared, so editing the copy's ImageProperties leaves
        // this object's unchanged.
        if (_ImageProperties!=null)
        {
            tmp.ImageProperties = (AuxFileImageProperties)ImageProperties.Clone();
        }
        if (_DocumentProperties!=null)
        {
            tmp.DocumentProperties = (AuxFileDocumentProperties)DocumentProperties.Clone();
        }
        if (_dynamicmessage!=null)
        {
            tmp._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
        }
        return tmp;
    }

    public void Serialize(IMessageWriter writer)
    {
        // The seven value fields are written unconditionally, as 0 or the type's default when
        // never set.
        writer.WriteField("AuxFileId", _AuxFileId);
        writer.WriteField("FileKey", _FileKey);
        writer.WriteField("StorageBackendId", _StorageBackendId);
        writer.WriteField("InternalCreateTimestamp", _InternalCreateTimestamp);
        writer.WriteField("ModificationTime", _ModificationTime);
        writer.WriteField("CreationTime", _CreationTime);
        writer.WriteField("FileSize", _FileSize);
        if ((_IsDeleted.HasValue))
        {
            writer.WriteField("IsDeleted", _IsDeleted.Value);
        }
        if (_Signature!=null)
        {
            writer.WriteField("Signature", _Signature);
        }
        // ClumpingPath is written even when null; absence is only caught by Validate.
        writer.WriteField("ClumpingPath", _ClumpingPath);
        writer.WriteField("ClumpingVersion", _ClumpingVersion);
        // The enum is written as its name text, and a value whose name is Messaging_Unknown is
        // left out entirely.
        if (_Type.ToString() != "Messaging_Unknown")
        {
            writer.WriteField("Type", _Type.ToString());
        }
        if (_ImageProperties!=null)
        {
            writer.WriteObject("ImageProperties", _ImageProperties);
        }
        if (_DocumentProperties!=null)
        {
            writer.WriteObject("DocumentProperties", _DocumentProperties);
        }
        if (_dynamicmessage!=null)
        {
            _dynamicmessage.Serialize(writer);
        }
    }

    /// <summary>
    /// A nested object named ImageProperties or DocumentProperties replaces any existing one with a
    /// fresh empty instance that the caller then fills; other names go to the overflow store.
    /// </summary>
    public IMessage MakeObjectField(string name)
    {
        if (name=="ImageProperties")
        {
            _ImageProperties = new AuxFileImageProperties();
            return _ImageProperties;
        }
        if (name=="DocumentProperties")
        {
            _DocumentProperties = new AuxFileDocumentProperties();
            return _DocumentProperties;
        }
        if (_dynamicmessage==null)
        {
            _dynamicmessage = new Messaging.DynamicMessage();
        }
        return _dynamicmessage.MakeObjectField(name);
    }

    /// <summary>
    /// Fields are checked in declaration order and the first gap throws; with prefix "file" and
    /// only ClumpingPath missing, the message is "Non-nullable field file/ClumpingPath is missing".
    /// Sub-messages are checked only when present, with their names appended, so a missing image
    /// Width reads "file/ImageProperties/Width".
    /// </summary>
    public void Validate(string prefix)
    {
        if ((_setFlag0&0x1) == 0)
        {
            throw new System.FormatException(string.Format("Non-nullable field {0}/AuxFileId is missing",
                                                           prefix));
        }
        if ((_setFlag0&0x2) == 0)
        {
            throw new System.FormatException(string.Format("Non-nullable field {0}/FileKey is missing",
                                                           prefix));
        }
        if ((_setFlag0&0x4) == 0)
        {
            throw new System.FormatException(string.Format("Non-nullable field {0}/StorageBackendId is missing",
                                                           prefix));
        }
        if ((_setFlag0&0x8) == 0)
        {
            throw new System.FormatException(string.Format("Non-nullable field {0}/InternalCreateTimestamp is missing",
                                                           prefix));
        }
        if ((_setFlag0&0x10) == 0)
        {
            throw new System.FormatException(string.Format("Non-nullable field {0}/ModificationTime is missing",
                                                           prefix));
        }
        if ((_setFlag0&0x20) == 0)
        {
            throw new System.FormatException(string.Format("Non-nullable field {0}/CreationTime is missing",
                                                           prefix));
        }
        if ((_setFlag0&0x40) == 0)
        {
            throw new System.FormatException(string.Format("Non-nullable field {0}/FileSize is missing",
                                                           prefix));
        }
        if (_ClumpingPath==null)
        {
            throw new System.FormatException(string.Format("Non-nullable field {0}/ClumpingPath is missing",
                                                           prefix));
        }
        if ((_setFlag0&0x80) == 0)
        {
            throw new System.FormatException(string.Format("Non-nullable field {0}/ClumpingVersion is missing",
                                                           prefix));
        }
        if ((_setFlag0&0x100) == 0)
        {
            throw new System.FormatException(string.Format("Non-nullable field {0}/Type is missing",
                                                           prefix));
        }
        if (_ImageProperties!=null)
        {
            _ImageProperties.Validate(prefix + "/ImageProperties");
        }
        if (_DocumentProperties!=null)
        {
            _DocumentProperties.Validate(prefix + "/DocumentProperties");
        }
    }

    public void Clear()
    {
        _AuxFileId = default(System.Sooid);
        _FileKey = default(System.Sooid);
        _StorageBackendId = default(System.Guid);
        _InternalCreateTimestamp = 0;
        _ModificationTime = 0;
        _CreationTime = 0;
        _FileSize = 0;
        _IsDeleted = default(bool?);
        _Signature = null;
        _ClumpingPath = null;
        _ClumpingVersion = 0;
        // Type is set to AuxFileType.Image, but its bit is cleared below, so Validate still
        // reports Type as missing until it is set again.
        _Type = AuxFileType.Image;
        _ImageProperties = null;
        _DocumentProperties = null;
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
        public static LocalAuxFile Instance = new LocalAuxFile();
    }
}
}
