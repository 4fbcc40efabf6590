using System;
using System.Collections;
using System.Collections.Generic;

using Messaging;

using Eldelin.Msg.Common;



namespace MusicDb
{
/// <summary>
/// Basic performer annotation.
/// </summary>
public class BasicPerformerMetadata : IMessage, ICloneable
{
    

    

	public BasicPerformerMetadata()
	{

	}

    #if !SILVERLIGHT
	DynamicMessage _dynamicmessage = null;
    #endif

    uint _setFlag0 = 0;

    long _PerformerId = 0;
    
    System.Guid? _BrokerId = null;
    string _Name = null;
    
    string _ImageUrl = null;
    long? _ImageId = null;
    bool? _IsVariousArtists = null;
    bool? _IsUnknownComposer = null;

    /// <summary>
    /// Get an empty, shared, static instance of this message
    /// </summary>
    static public BasicPerformerMetadata Empty
    {
        get {
            return Singleton.Instance;
        }
    }

    class Singleton {
        Singleton() {}
        static internal BasicPerformerMetadata Instance = new BasicPerformerMetadata();
    }

    /// <summary>
    /// Gets the "source" type name for this message
    /// </summary>
    public String MessageTypeName { get { return this.GetType().FullName; }}

 
    

    /// <summary>
    /// Gets or sets the PerformerId
    /// </summary>
    public long PerformerId
    {
        get { return _PerformerId; }
        set { _PerformerId = value;                 _setFlag0 |= (uint)(1U << 0); }
    }


    /// <summary>
    /// Gets or sets the BrokerId
    /// </summary>
    public System.Guid? BrokerId
    {
        get { return _BrokerId; }
        set { _BrokerId = value; }
    }

    /// <summary>
    /// Gets or sets the Name
    /// </summary>
    public string Name
    {
        get { return _Name; }
        set { _Name = value; }
    }


    /// <summary>
    /// Gets or sets the ImageUrl
    /// </summary>
    public string ImageUrl
    {
        get { return _ImageUrl; }
        set { _ImageUrl = value; }
    }

    /// <summary>
    /// Gets or sets the ImageId
    /// </summary>
    public long? ImageId
    {
        get { return _ImageId; }
        set { _ImageId = value; }
    }

    /// <summary>
    /// Gets or sets the IsVariousArtists
    /// </summary>
    public bool? IsVariousArtists
    {
        get { return _IsVariousArtists; }
        set { _IsVariousArtists = value; }
    }

    /// <summary>
    /// Gets or sets the IsUnknownComposer
    /// </summary>
    public bool? IsUnknownComposer
    {
        get { return _IsUnknownComposer; }
        set { _IsUnknownComposer = value; }
    }



    /// <summary>
    /// Returns a human-readable string representation of this message (for debugging)
    /// </summary>
    public override string ToString()
    {
    	#if !SILVERLIGHT

        return StringMessageWriter.MessageToStringForLog(this);

        #else

        return MessageTypeName + " - <ToString needs stackframe access>";

        #endif
    }

    /// <summary>
    /// Dynamically sets the field on this object with the given value, by name.
    /// This is a completely uninteresting method unless you're doing very dynamic programming, such 
    /// as might occur in scripting environments.
    /// </summary>
    public void SetField(string name, Object value)
    {
        switch (name[0])
        {
        case 'P':
            
            if (name == "PerformerId") {
                long val0 = (long)value;
                PerformerId = val0;
                break;
            }

            goto default;
        case 'B':
            
            if (name == "BrokerId") {
                System.Guid val1 = (System.Guid)value;
                BrokerId = val1;
                break;
            }

            goto default;
        case 'N':
            
            if (name == "Name") {
                string val2 = (string)value;
                Name = val2;
                break;
            }

            goto default;
        case 'I':
            
            if (name == "ImageUrl") {
                string val3 = (string)value;
                ImageUrl = val3;
                break;
            }

            if (name == "ImageId") {
                long val4 = (long)value;
                ImageId = val4;
                break;
            }

            if (name == "IsVariousArtists") {
                bool val5 = (bool)value;
                IsVariousArtists = val5;
                break;
            }

            if (name == "IsUnknownComposer") {
                bool val6 = (bool)value;
                IsUnknownComposer = val6;
                break;
            }

            goto default;
        default:
            
            if (_dynamicmessage == null) { _dynamicmessage = new DynamicMessage(); }
            _dynamicmessage.SetField(name, value);
            break;
        }
    }

    /// <summary>
    /// Create a copy of the object. Note that this does not clone
    /// any strings or blobs. (They are immutable so it doesn't matter)
    /// </summary>
    public object Clone()
    {
        BasicPerformerMetadata copy = new BasicPerformerMetadata();
        
        copy.PerformerId = PerformerId;
        
        copy.BrokerId = BrokerId;
        copy.Name = Name;
        
        copy.ImageUrl = ImageUrl;
        copy.ImageId = ImageId;
        copy.IsVariousArtists = IsVariousArtists;
        copy.IsUnknownComposer = IsUnknownComposer;
        #if !SILVERLIGHT
        if (_dynamicmessage != null) {
            copy._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
        }
        #endif
        return copy;
    }

    /// <summary>
    /// Serializes the object to the given writer.
    /// </summary>
    public void Serialize(IMessageWriter writer)
    {
        writer.WriteField("PerformerId", _PerformerId);

        if (_BrokerId.HasValue) { writer.WriteField("BrokerId", _BrokerId.Value); }
        writer.WriteField("Name", _Name);

        if (_ImageUrl != null) { writer.WriteField("ImageUrl", _ImageUrl); }
        if (_ImageId.HasValue) { writer.WriteField("ImageId", _ImageId.Value); }
        if (_IsVariousArtists.HasValue) { writer.WriteField("IsVariousArtists", _IsVariousArtists.Value); }
        if (_IsUnknownComposer.HasValue) { writer.WriteField("IsUnknownComposer", _IsUnknownComposer.Value); }
        
        #if !SILVERLIGHT
        if (_dynamicmessage != null) { _dynamicmessage.Serialize(writer); }
        #endif
    }    

    /// <summary>
    /// Returns the object field with the given name. Use this method with caution.
    /// Some messages may have fields of type IMessage that have not been set
    /// at creation time. This method will allow the caller to fill in the
    /// object in question. (Filling in an object does not mark the field
    /// it is associated with as set)
    /// </summary>
    public IMessage MakeObjectField(string name)
    {
        switch (name[0])
        {
        default:

            if (_dynamicmessage == null) { _dynamicmessage = new DynamicMessage(); }
            return _dynamicmessage.MakeObjectField(name);
        }
    }

    /// <summary>
    /// Gives an exception if any of the non-nullable fields or child
    /// messages are not set. If no exceptions are thrown, it is safe to 
    /// assume that this message is fully materialized and ready 
    /// for processing.
    /// </summary>
    public void Validate(String prefix)
    {
        if ((_setFlag0 & (uint)(1U << 0)) == 0) {
            throw new System.FormatException(String.Format("Non-nullable field {0}/PerformerId is missing",
                prefix));
        }
        if (_Name == null) {
            throw new System.FormatException(String.Format("Non-nullable field {0}/Name is missing",
                prefix));
        }
    }

    /// <summary>
    /// Clears the object to all defaults.
    /// </summary>
    public void Clear()
    {
        _PerformerId = 0;
        _BrokerId = null;
        _Name  = null;
        _ImageUrl = null;
        _ImageId = null;
        _IsVariousArtists = null;
        _IsUnknownComposer = null;
    }
    


    
}
}
namespace MusicDb
{
/// <summary>
/// Light metadata for a playlist, which may be anonymous or not
/// </summary>
public class BasicPlaylistMetadata : IMessage, ICloneable
{
    

    

	public BasicPlaylistMetadata()
	{

	}

    #if !SILVERLIGHT
	DynamicMessage _dynamicmessage = null;
    #endif

    

    string _Name = null;
    string _Description = null;
    List<BasicAlbumMetadata> _Albums = new System.Collections.Generic.List<BasicAlbumMetadata>();
    List<BasicPerformerMetadata> _Performers = new System.Collections.Generic.List<BasicPerformerMetadata>();
    List<BasicTrackMetadata> _Tracks = new System.Collections.Generic.List<BasicTrackMetadata>();

    /// <summary>
    /// Get an empty, shared, static instance of this message
    /// </summary>
    static public BasicPlaylistMetadata Empty
    {
        get {
            return Singleton.Instance;
        }
    }

    class Singleton {
        Singleton() {}
        static internal BasicPlaylistMetadata Instance = new BasicPlaylistMetadata();
    }

    /// <summary>
    /// Gets the "source" type name for this message
    /// </summary>
    public String MessageTypeName { get { return this.GetType().FullName; }}

 
    

    /// <summary>
    /// Gets or sets the Name
    /// </summary>
    public string Name
    {
        get { return _Name; }
        set { _Name = value; }
    }


    /// <summary>
    /// Gets or sets the Description
    /// </summary>
    public string Description
    {
        get { return _Description; }
        set { _Description = value; }
    }

    /// <summary>
    /// Gets or sets the list of Albums
    /// </summary>
    public IList<BasicAlbumMetadata> Albums
    {
        get { return _Albums; }
        set { _Albums = new List<BasicAlbumMetadata>(value); }
    }
    /// <summary>
    /// Gets or sets the list of Performers
    /// </summary>
    public IList<BasicPerformerMetadata> Performers
    {
        get { return _Performers; }
        set { _Performers = new List<BasicPerformerMetadata>(value); }
    }
    /// <summary>
    /// Gets or sets the list of Tracks
    /// </summary>
    public IList<BasicTrackMetadata> Tracks
    {
        get { return _Tracks; }
        set { _Tracks = new List<BasicTrackMetadata>(value); }
    }



    /// <summary>
    /// Returns a human-readable string representation of this message (for debugging)
    /// </summary>
    public override string ToString()
    {
    	#if !SILVERLIGHT

        return StringMessageWriter.MessageToStringForLog(this);

        #else

        return MessageTypeName + " - <ToString needs stackframe access>";

        #endif
    }

    /// <summary>
    /// Dynamically sets the field on this object with the given value, by name.
    /// This is a completely uninteresting method unless you're doing very dynamic programming, such 
    /// as might occur in scripting environments.
    /// </summary>
    public void SetField(string name, Object value)
    {
        switch (name[0])
        {
        case 'N':
            
            if (name == "Name") {
                string val0 = (string)value;
                Name = val0;
                break;
            }

            goto default;
        case 'D':
            
            if (name == "Description") {
                string val1 = (string)value;
                Description = val1;
                break;
            }

            goto default;
        case 'A':
            
            if (name == "Albums") {
                BasicAlbumMetadata val2 = (BasicAlbumMetadata)value;
                _Albums.Add(val2);
                break;
            }

            goto default;
        case 'P':
            
            if (name == "Performers") {
                BasicPerformerMetadata val3 = (BasicPerformerMetadata)value;
                _Performers.Add(val3);
                break;
            }

            goto default;
        case 'T':
            
            if (name == "Tracks") {
                BasicTrackMetadata val4 = (BasicTrackMetadata)value;
                _Tracks.Add(val4);
                break;
            }

            goto default;
        default:
            
            if (_dynamicmessage == null) { _dynamicmessage = new DynamicMessage(); }
            _dynamicmessage.SetField(name, value);
            break;
        }
    }

    /// <summary>
    /// Create a copy of the object. Note that this does not clone
    /// any strings or blobs. (They are immutable so it doesn't matter)
    /// </summary>
    public object Clone()
    {
        BasicPlaylistMetadata copy = new BasicPlaylistMetadata();
        
        copy.Name = Name;
        copy.Description = Description;
        var list0Enum = _Albums.GetEnumerator();
        while (list0Enum.MoveNext()) {
            copy.Albums.Add((BasicAlbumMetadata)list0Enum.Current.Clone());
        }
        var list1Enum = _Performers.GetEnumerator();
        while (list1Enum.MoveNext()) {
            copy.Performers.Add((BasicPerformerMetadata)list1Enum.Current.Clone());
        }
        var list2Enum = _Tracks.GetEnumerator();
        while (list2Enum.MoveNext()) {
            copy.Tracks.Add((BasicTrackMetadata)list2Enum.Current.Clone());
        }
        #if !SILVERLIGHT
        if (_dynamicmessage != null) {
            copy._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
        }
        #endif
        return copy;
    }

    /// <summary>
    /// Serializes the object to the given writer.
    /// </summary>
    public void Serialize(IMessageWriter writer)
    {
        writer.WriteField("Name", _Name);

        if (_Description != null) { writer.WriteField("Description", _Description); }
        writer.BeginArray("Albums");
        var list0Enum = _Albums.GetEnumerator();
        while (list0Enum.MoveNext()) {
            writer.WriteObject("Albums", list0Enum.Current);
           
        }
        writer.EndArray("Albums");
        writer.BeginArray("Performers");
        var list1Enum = _Performers.GetEnumerator();
        while (list1Enum.MoveNext()) {
            writer.WriteObject("Performers", list1Enum.Current);
           
        }
        writer.EndArray("Performers");
        writer.BeginArray("Tracks");
        var list2Enum = _Tracks.GetEnumerator();
        while (list2Enum.MoveNext()) {
            writer.WriteObject("Tracks", list2Enum.Current);
           
        }
        writer.EndArray("Tracks");
        
        #if !SILVERLIGHT
        if (_dynamicmessage != null) { _dynamicmessage.Serialize(writer); }
        #endif
    }    

    /// <summary>
    /// Returns the object field with the given name. Use this method with caution.
    /// Some messages may have fields of type IMessage that have not been set
    /// at creation time. This method will allow the caller to fill in the
    /// object in question. (Filling in an object does not mark the field
    /// it is associated with as set)
    /// </summary>
    public IMessage MakeObjectField(string name)
    {
        switch (name[0])
        {
        case 'A':

            if (name == "Albums") {
                BasicAlbumMetadata val0 = new BasicAlbumMetadata();
                _Albums.Add(val0);
                return val0;
            }

            goto default;
        case 'P':

            if (name == "Performers") {
                BasicPerformerMetadata val1 = new BasicPerformerMetadata();
                _Performers.Add(val1);
                return val1;
            }

            goto default;
        case 'T':

            if (name == "Tracks") {
                BasicTrackMetadata val2 = new BasicTrackMetadata();
                _Tracks.Add(val2);
                return val2;
            }

            goto default;
        default:

            if (_dynamicmessage == null) { _dynamicmessage = new DynamicMessage(); }
            return _dynamicmessage.MakeObjectField(name);
        }
    }

    /// <summary>
    /// Gives an exception if any of the non-nullable fields or child
    /// messages are not set. If no exceptions are thrown, it is safe to 
    /// assume that this message is fully materialized and ready 
    /// for processing.
    /// </summary>
    public void Validate(String prefix)
    {
        if (_Name == null) {
            throw new System.FormatException(String.Format("Non-nullable field {0}/Name is missing",
                prefix));
        }

        var list0Enum = _Albums.GetEnumerator();
        int index0 = 0;
        while (list0Enum.MoveNext()) {
            list0Enum.Current.Validate(prefix + "[" + index0.ToString() + "]" + "/Albums");
            index0++;
        }
        var list1Enum = _Performers.GetEnumerator();
        int index1 = 0;
        while (list1Enum.MoveNext()) {
            list1Enum.Current.Validate(prefix + "[" + index1.ToString() + "]" + "/Performers");
            index1++;
        }
        var list2Enum = _Tracks.GetEnumerator();
        int index2 = 0;
        while (list2Enum.MoveNext()) {
            list2Enum.Current.Validate(prefix + "[" + index2.ToString() + "]" + "/Tracks");
            index2++;
        }
    }

    /// <summary>
    /// Clears the object to all defaults.
    /// </summary>
    public void Clear()
    {
        _Name  = null;
        _Description  = null;
        _Albums.Clear();
        _Performers.Clear();
        _Tracks.Clear();
    }
    


    
}
}
namespace MusicDb
{
/// <summary>
/// Metadata for a broadcast channel
/// </summary>
public class BasicChannelMetadata : IMessage, ICloneable
{
    

    

	public BasicChannelMetadata()
	{

	}

    #if !SILVERLIGHT
	DynamicMessage _dynamicmessage = null;
    #endif

    uint _setFlag0 = 0;

    System.Sooid _ChannelId;
    string _Name = null;
    List<string> _MediaUrls = new System.Collections.Generic.List<string>();
    bool? _IsDeletable = null;
    string _Website = null;
    
    string _ImageUrl = null;
    long? _ImageId = null;
    string _Description = null;
    string _Location = null;
    List<string> _Languages = new System.Collections.Generic.List<string>();
    string _Frequency = null;
    string _Band = null;
    string _Email = null;
    Eldelin.Msg.Common.DateTime _ImportDate = null;
    List<System.Sooid> _SourceIds = new System.Collections.Generic.List<System.Sooid>();
    string _BroadcastLocation = null;
    List<string> _Genres = new System.Collections.Generic.List<string>();
    List<string> _TwitterIds = new System.Collections.Generic.List<string>();
    string _Slogan = null;
    string _MailingAddress = null;
    string _PhoneNumber = null;

    /// <summary>
    /// Get an empty, shared, static instance of this message
    /// </summary>
    static public BasicChannelMetadata Empty
    {
        get {
            return Singleton.Instance;
        }
    }

    class Singleton {
        Singleton() {}
        static internal BasicChannelMetadata Instance = new BasicChannelMetadata();
    }

    /// <summary>
    /// Gets the "source" type name for this message
    /// </summary>
    public String MessageTypeName { get { return this.GetType().FullName; }}

 
    

    /// <summary>
    /// Gets or sets the ChannelId
    /// </summary>
    public System.Sooid ChannelId
    {
        get { return _ChannelId; }
        set { _ChannelId = value;                 _setFlag0 |= (uint)(1U << 0); }
    }


    /// <summary>
    /// Gets or sets the Name
    /// </summary>
    public string Name
    {
        get { return _Name; }
        set { _Name = value; }
    }

    /// <summary>
    /// Gets or sets the list of MediaUrls
    /// </summary>
    public IList<string> MediaUrls
    {
        get { return _MediaUrls; }
        set { _MediaUrls = new List<string>(value); }
    }

    /// <summary>
    /// Gets or sets the IsDeletable
    /// </summary>
    public bool? IsDeletable
    {
        get { return _IsDeletable; }
        set { _IsDeletable = value; }
    }

    /// <summary>
    /// Gets or sets the Website
    /// </summary>
    public string Website
    {
        get { return _Website; }
        set { _Website = value; }
    }


    /// <summary>
    /// Gets or sets the ImageUrl
    /// </summary>
    public string ImageUrl
    {
        get { return _ImageUrl; }
        set { _ImageUrl = value; }
    }

    /// <summary>
    /// Gets or sets the ImageId
    /// </summary>
    public long? ImageId
    {
        get { return _ImageId; }
        set { _ImageId = value; }
    }

    /// <summary>
    /// Gets or sets the Description
    /// </summary>
    public string Description
    {
        get { return _Description; }
        set { _Description = value; }
    }


    /// <summary>
    /// Gets or sets the Location
    /// </summary>
    public string Location
    {
        get { return _Location; }
        set { _Location = value; }
    }

    /// <summary>
    /// Gets or sets the list of Languages
    /// </summary>
    public IList<string> Languages
    {
        get { return _Languages; }
        set { _Languages = new List<string>(value); }
    }


    /// <summary>
    /// Gets or sets the Frequency
    /// </summary>
    public string Frequency
    {
        get { return _Frequency; }
        set { _Frequency = value; }
    }


    /// <summary>
    /// Gets or sets the Band
    /// </summary>
    public string Band
    {
        get { return _Band; }
        set { _Band = value; }
    }


    /// <summary>
    /// Gets or sets the Email
    /// </summary>
    public string Email
    {
        get { return _Email; }
        set { _Email = value; }
    }


    /// <summary>
    /// Gets or sets the ImportDate
    /// </summary>
    public Eldelin.Msg.Common.DateTime ImportDate
    {
        get { return _ImportDate; }
        set { _ImportDate = value; }
    }

    /// <summary>
    /// Gets or sets the list of SourceIds
    /// </summary>
    public IList<System.Sooid> SourceIds
    {
        get { return _SourceIds; }
        set { _SourceIds = new List<System.Sooid>(value); }
    }

    /// <summary>
    /// Gets or sets the BroadcastLocation
    /// </summary>
    public string BroadcastLocation
    {
        get { return _BroadcastLocation; }
        set { _BroadcastLocation = value; }
    }

    /// <summary>
    /// Gets or sets the list of Genres
    /// </summary>
    public IList<string> Genres
    {
        get { return _Genres; }
        set { _Genres = new List<string>(value); }
    }

    /// <summary>
    /// Gets or sets the list of TwitterIds
    /// </summary>
    public IList<string> TwitterIds
    {
        get { return _TwitterIds; }
        set { _TwitterIds = new List<string>(value); }
    }

    /// <summary>
    /// Gets or sets the Slogan
    /// </summary>
    public string Slogan
    {
        get { return _Slogan; }
        set { _Slogan = value; }
    }

    /// <summary>
    /// Gets or sets the MailingAddress
    /// </summary>
    public string MailingAddress
    {
        get { return _MailingAddress; }
        set { _MailingAddress = value; }
    }

    /// <summary>
    /// Gets or sets the PhoneNumber
    /// </summary>
    public string PhoneNumber
    {
        get { return _PhoneNumber; }
        set { _PhoneNumber = value; }
    }



    /// <summary>
    /// Returns a human-readable string representation of this message (for debugging)
    /// </summary>
    public override string ToString()
    {
    	#if !SILVERLIGHT

        return StringMessageWriter.MessageToStringForLog(this);

        #else

        return MessageTypeName + " - <ToString needs stackframe access>";

        #endif
    }

    /// <summary>
    /// Dynamically sets the field on this object with the given value, by name.
    /// This is a completely uninteresting method unless you're doing very dynamic programming, such 
    /// as might occur in scripting environments.
    /// </summary>
    public void SetField(string name, Object value)
    {
        switch (name[0])
        {
        case 'C':
            
            if (name == "ChannelId") {
                System.Sooid val0 = (System.Sooid)value;
                ChannelId = val0;
                break;
            }

            goto default;
        case 'N':
            
            if (name == "Name") {
                string val1 = (string)value;
                Name = val1;
                break;
            }

            goto default;
        case 'M':
            
            if (name == "MediaUrls") {
                string val2 = (string)value;
                _MediaUrls.Add(val2);
                break;
            }

            if (name == "MailingAddress") {
                string val3 = (string)value;
                MailingAddress = val3;
                break;
            }

            goto default;
        case 'I':
            
            if (name == "IsDeletable") {
                bool val4 = (bool)value;
                IsDeletable = val4;
                break;
            }

            if (name == "ImageUrl") {
                string val5 = (string)value;
                ImageUrl = val5;
                break;
            }

            if (name == "ImageId") {
                long val6 = (long)value;
                ImageId = val6;
                break;
            }

            if (name == "ImportDate") {
                Eldelin.Msg.Common.DateTime val7 = (Eldelin.Msg.Common.DateTime)value;
                ImportDate = val7;
                break;
            }

            goto default;
        case 'W':
            
            if (name == "Website") {
                string val8 = (string)value;
                Website = val8;
                break;
            }

            goto default;
        case 'D':
            
            if (name == "Description") {
                string val9 = (string)value;
                Description = val9;
                break;
            }

            goto default;
        case 'L':
            
            if (name == "Location") {
                string val10 = (string)value;
                Location = val10;
                break;
            }

            if (name == "Languages") {
                string val11 = (string)value;
                _Languages.Add(val11);
                break;
            }

            goto default;
        case 'F':
            
            if (name == "Frequency") {
                string val12 = (string)value;
                Frequency = val12;
                break;
            }

            goto default;
        case 'B':
            
            if (name == "Band") {
                string val13 = (string)value;
                Band = val13;
                break;
            }

            if (name == "BroadcastLocation") {
                string val14 = (string)value;
                BroadcastLocation = val14;
                break;
            }

            goto default;
        case 'E':
            
            if (name == "Email") {
                string val15 = (string)value;
                Email = val15;
                break;
            }

            goto default;
        case 'S':
            
            if (name == "SourceIds") {
                System.Sooid val16 = (System.Sooid)value;
                _SourceIds.Add(val16);
                break;
            }

            if (name == "Slogan") {
                string val17 = (string)value;
                Slogan = val17;
                break;
            }

            goto default;
        case 'G':
            
            if (name == "Genres") {
                string val18 = (string)value;
                _Genres.Add(val18);
                break;
            }

            goto default;
        case 'T':
            
            if (name == "TwitterIds") {
                string val19 = (string)value;
                _TwitterIds.Add(val19);
                break;
            }

            goto default;
        case 'P':
            
            if (name == "PhoneNumber") {
                string val20 = (string)value;
                PhoneNumber = val20;
                break;
            }

            goto default;
        default:
            
            if (_dynamicmessage == null) { _dynamicmessage = new DynamicMessage(); }
            _dynamicmessage.SetField(name, value);
            break;
        }
    }

    /// <summary>
    /// Create a copy of the object. Note that this does not clone
    /// any strings or blobs. (They are immutable so it doesn't matter)
    /// </summary>
    public object Clone()
    {
        BasicChannelMetadata copy = new BasicChannelMetadata();
        
        copy.ChannelId = ChannelId;
        copy.Name = Name;
        var list0Enum = _MediaUrls.GetEnumerator();
        while (list0Enum.MoveNext()) {
            copy.MediaUrls.Add(list0Enum.Current);
        }
        copy.IsDeletable = IsDeletable;
        copy.Website = Website;
        
        copy.ImageUrl = ImageUrl;
        copy.ImageId = ImageId;
        copy.Description = Description;
        copy.Location = Location;
        var list1Enum = _Languages.GetEnumerator();
        while (list1Enum.MoveNext()) {
            copy.Languages.Add(list1Enum.Current);
        }
        copy.Frequency = Frequency;
        copy.Band = Band;
        copy.Email = Email;
        if (ImportDate != null) {
            copy.ImportDate = (Eldelin.Msg.Common.DateTime)ImportDate.Clone();
        }
        var list2Enum = _SourceIds.GetEnumerator();
        while (list2Enum.MoveNext()) {
            copy.SourceIds.Add(list2Enum.Current);
        }
        copy.BroadcastLocation = BroadcastLocation;
        var list3Enum = _Genres.GetEnumerator();
        while (list3Enum.MoveNext()) {
            copy.Genres.Add(list3Enum.Current);
        }
        var list4Enum = _TwitterIds.GetEnumerator();
        while (list4Enum.MoveNext()) {
            copy.TwitterIds.Add(list4Enum.Current);
        }
        copy.Slogan = Slogan;
        copy.MailingAddress = MailingAddress;
        copy.PhoneNumber = PhoneNumber;
        #if !SILVERLIGHT
        if (_dynamicmessage != null) {
            copy._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
        }
        #endif
        return copy;
    }

    /// <summary>
    /// Serializes the object to the given writer.
    /// </summary>
    public void Serialize(IMessageWriter writer)
    {
        writer.WriteField("ChannelId", _ChannelId);
        writer.WriteField("Name", _Name);
        writer.BeginArray("MediaUrls");
        var list0Enum = _MediaUrls.GetEnumerator();
        while (list0Enum.MoveNext()) {
            writer.WriteField("MediaUrls", list0Enum.Current);
           
        }
        writer.EndArray("MediaUrls");

        if (_IsDeletable.HasValue) { writer.WriteField("IsDeletable", _IsDeletable.Value); }
        if (_Website != null) { writer.WriteField("Website", _Website); }
        if (_ImageUrl != null) { writer.WriteField("ImageUrl", _ImageUrl); }
        if (_ImageId.HasValue) { writer.WriteField("ImageId", _ImageId.Value); }
        if (_Description != null) { writer.WriteField("Description", _Description); }
        if (_Location != null) { writer.WriteField("Location", _Location); }
        writer.BeginArray("Languages");
        var list1Enum = _Languages.GetEnumerator();
        while (list1Enum.MoveNext()) {
            writer.WriteField("Languages", list1Enum.Current);
           
        }
        writer.EndArray("Languages");

        if (_Frequency != null) { writer.WriteField("Frequency", _Frequency); }
        if (_Band != null) { writer.WriteField("Band", _Band); }
        if (_Email != null) { writer.WriteField("Email", _Email); }
        if (_ImportDate != null) { writer.WriteObject("ImportDate", _ImportDate); }
        writer.BeginArray("SourceIds");
        var list2Enum = _SourceIds.GetEnumerator();
        while (list2Enum.MoveNext()) {
            writer.WriteField("SourceIds", list2Enum.Current);
           
        }
        writer.EndArray("SourceIds");

        if (_BroadcastLocation != null) { writer.WriteField("BroadcastLocation", _BroadcastLocation); }
        writer.BeginArray("Genres");
        var list3Enum = _Genres.GetEnumerator();
        while (list3Enum.MoveNext()) {
            writer.WriteField("Genres", list3Enum.Current);
           
        }
        writer.EndArray("Genres");
        writer.BeginArray("TwitterIds");
        var list4Enum = _TwitterIds.GetEnumerator();
        while (list4Enum.MoveNext()) {
            writer.WriteField("TwitterIds", list4Enum.Current);
           
        }
        writer.EndArray("TwitterIds");

        if (_Slogan != null) { writer.WriteField("Slogan", _Slogan); }
        if (_MailingAddress != null) { writer.WriteField("MailingAddress", _MailingAddress); }
        if (_PhoneNumber != null) { writer.WriteField("PhoneNumber", _PhoneNumber); }
        
        #if !SILVERLIGHT
        if (_dynamicmessage != null) { _dynamicmessage.Serialize(writer); }
        #endif
    }    

    /// <summary>
    /// Returns the object field with the given name. Use this method with caution.
    /// Some messages may have fields of type IMessage that have not been set
    /// at creation time. This method will allow the caller to fill in the
    /// object in question. (Filling in an object does not mark the field
    /// it is associated with as set)
    /// </summary>
    public IMessage MakeObjectField(string name)
    {
        switch (name[0])
        {
        case 'I':

            if (name == "ImportDate") {
                _ImportDate = new Eldelin.Msg.Common.DateTime();
                return _ImportDate;
            }

            goto default;
        default:

            if (_dynamicmessage == null) { _dynamicmessage = new DynamicMessage(); }
            return _dynamicmessage.MakeObjectField(name);
        }
    }

    /// <summary>
    /// Gives an exception if any of the non-nullable fields or child
    /// messages are not set. If no exceptions are thrown, it is safe to 
    /// assume that this message is fully materialized and ready 
    /// for processing.
    /// </summary>
    public void Validate(String prefix)
    {
        if ((_setFlag0 & (uint)(1U << 0)) == 0) {
            throw new System.FormatException(String.Format("Non-nullable field {0}/ChannelId is missing",
                prefix));
        }
        if (_Name == null) {
            throw new System.FormatException(String.Format("Non-nullable field {0}/Name is missing",
                prefix));
        }

        if  (_ImportDate != null) { _ImportDate.Validate(prefix + "/ImportDate"); }
    }

    /// <summary>
    /// Clears the object to all defaults.
    /// </summary>
    public void Clear()
    {
        _ChannelId = default(System.Sooid);
        _Name  = null;
        _MediaUrls.Clear();
        _IsDeletable = null;
        _Website  = null;
        _ImageUrl = null;
        _ImageId = null;
        _Description  = null;
        _Location  = null;
        _Languages.Clear();
        _Frequency  = null;
        _Band  = null;
        _Email  = null;
        _ImportDate  = null;
        _SourceIds.Clear();
        _BroadcastLocation  = null;
        _Genres.Clear();
        _TwitterIds.Clear();
        _Slogan  = null;
        _MailingAddress  = null;
        _PhoneNumber  = null;
    }
    


    
}
}
