/*
 * Carries three required strings: Login, Password and PlaybackSession. There are no nested
 * objects, so MakeObjectField always hands the name to the DynamicMessage, which is created on
 * first use. Clone copies the string references and clones any dynamic part.
 */
using System;
using Messaging;

namespace Eldelin.Msg.Rhapsody
{
  public class PlaybackSessionInfo: IMessage, ICloneable {

    Messaging.DynamicMessage _dynamicmessage;

    static public PlaybackSessionInfo Empty { get { return PlaybackSessionInfo.Singleton.Instance; } }

    public string MessageTypeName { get { return this.GetType().FullName; } }

    public  PlaybackSessionInfo ()
    {
    }

    private String _Login;

    public String Login 
    {
      get { return _Login; }
      set { _Login = value; }
    }

    private String _Password;

    public String Password 
    {
      get { return _Password; }
      set { _Password = value; }
    }

    private String _PlaybackSession;

    public String PlaybackSession 
    {
      get { return _PlaybackSession; }
      set { _PlaybackSession = value; }
    }

    public override string ToString ()
    {
      return Messaging.StringMessageWriter.MessageToStringForLog (this);
    }

    public void SetField (String name, Object value)
    {
      switch (name[0]) {
        case 'L':
        if (name == "Login") {
          String tmp = (String)value;
          this.Login = tmp;
          return;
        }
        break;
        // Password and PlaybackSession share their first letter, so both are tested in this case.
        case 'P':
        if (name == "Password") {
          String tmp = (String)value;
          Password = tmp;
          return;
        }
        if (name == "PlaybackSession") {
          String tmp = (String)value;
          PlaybackSession = tmp;
          return;
        }
        break;
      }
      if (this._dynamicmessage == null) {
        this._dynamicmessage = new Messaging.DynamicMessage ();
      }
      this._dynamicmessage.SetField (name, value);
    }

    public object Clone ()
    {
      PlaybackSessionInfo clone = new PlaybackSessionInfo ();
      clone.Login = this.Login;
      clone.Password = Password;
      clone.PlaybackSession = PlaybackSession;
      if (this._dynamicmessage != null) {
        clone._dynamicmessage = (Messaging.DynamicMessage)this._dynamicmessage.Clone ();
      }
      return clone;
    }

    public void Serialize (Messaging.IMessageWriter writer)
    {
      // All three fields are written unconditionally, null included.
      writer.WriteField ("Login", _Login);
      writer.WriteField ("Password", _Password);
      writer.WriteField ("PlaybackSession", _PlaybackSession);
      if (this._dynamicmessage != null) {
        _dynamicmessage.Serialize (writer);
      }
    }

    /// <summary>
    /// No declared field is an object, so every name goes to the dynamic message.
    /// </summary>
    public IMessage MakeObjectField (String name)
    {
      if (this._dynamicmessage == null) {
        this._dynamicmessage = new Messaging.DynamicMessage ();
      }
      return this._dynamicmessage.MakeObjectField (name);
    }

    /// <summary>
    /// Only null fails: an empty string passes. With prefix "s", a null Login gives "Non-nullable
    /// field s/Login is missing", and the first missing field throws.
    /// </summary>
    public void Validate (String prefix)
    {
      if (_Login == null) {
        throw new System.FormatException (String.Format ("Non-nullable field {0}/Login is missing", prefix));
      }
      if (_Password == null) {
        throw new System.FormatException (String.Format ("Non-nullable field {0}/Password is missing", prefix));
      }
      if (_PlaybackSession == null) {
        throw new System.FormatException (String.Format ("Non-nullable field {0}/PlaybackSession is missing", prefix));
      }
    }

    /// <summary>
    /// After Clear, Validate fails until all three fields are set again.
    /// </summary>
    public void Clear ()
    {
      _Login = null;
      _Password = null;
      _PlaybackSession = null;
    }

    internal class Singleton {
      private Singleton ()
      {
      }
      public static PlaybackSessionInfo Instance = new PlaybackSessionInfo ();
    }

  } // PlaybackSessionInfo

} // Eldelin.Msg.Rhapsody
