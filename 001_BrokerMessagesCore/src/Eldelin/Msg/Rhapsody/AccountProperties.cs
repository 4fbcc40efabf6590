/*
 * Holds one account's properties as a message. Named fields arrive either through the typed
 * properties or through SetField and MakeObjectField; these route each known name to its backing
 * field and hand any other name to a DynamicMessage created on demand. Value-typed required fields
 * cannot use null to mark absence, so their setters record presence as bits in _setFlag0. Validate
 * checks those bits along with null checks on the required references. Serialize writes the known
 * fields and then the dynamic ones, Clone copies both, and Clear resets every field, the flags and
 * the dynamic part.
 */
using System;
using Messaging;

namespace Eldelin.Msg.Rhapsody
{
  public class AccountProperties : IMessage, ICloneable
  {
    /// <summary>
    /// Created only when a name outside the known set reaches SetField or MakeObjectField;
    /// otherwise it stays null, and Serialize and Clone skip it.
    /// </summary>
    private DynamicMessage _dynamicmessage;
    /// <summary>
    /// Presence bits for the value-typed required fields: 1 AccountType, 2 FreePlaysAllowed, 4
    /// FreePlaysRemaining, 8 TrialRemainingMilliseconds, 16 IsSuspended. Only the matching setters
    /// set a bit. For example, setting FreePlaysAllowed and then IsSuspended leaves 2 | 16 = 18, so
    /// Validate still throws for AccountType because bit 1 is clear.
    /// </summary>
    private UInt32 _setFlag0;
    private Login _Login;
    private AccountType _AccountType;
    private String _AccountTypeString;
    private Eldelin.Msg.Common.DateTime _DateCreated;
    private Int32 _FreePlaysAllowed;
    private Int32 _FreePlaysRemaining;
    private Int64 _TrialRemainingMilliseconds;
    private Boolean _IsSuspended;
    private String _Country;
    private String _Email;
    private String _FirstName;
    private String _LastName;
    private Eldelin.Msg.Common.DateTime _TrialTerminationDate;
    private Eldelin.Msg.Common.DateTime _Rhapsody25MonthReset;
    private String _Zip;
    private String _CustomerSupportId;

    /// <summary>
    /// Holds the instance returned by Empty; the private constructor keeps the nested class itself
    /// from being instantiated, and the static field initializer builds the instance with no
    /// properties set.
    /// </summary>
    internal class Singleton
    {
      private Singleton()
      {
      }
      public static AccountProperties Instance = new AccountProperties();
    }

    /// <summary>
    /// Return an instance with no properties assigned
    /// </summary>
    public static AccountProperties Empty
    {
      // Returns the same object on every access rather than a new one.
      get { return Singleton.Instance; }
    }

    /// <summary>
    /// Get the full message type name
    /// </summary>
    public String MessageTypeName
    {
      get { return GetType().FullName; }
    }

    /// <summary>
    /// Login, like the other reference-typed properties, sets no flag bit; Validate treats null as
    /// missing for the required ones.
    /// </summary>
    public Login Login
    {
      get { return _Login; }
      set { _Login = value; }
    }
    
    public AccountType AccountType
    {
      get { return _AccountType; }
      set { _AccountType = value;
        // Sets the bit on every assignment, even one that stores the value the field already held,
        // so Validate can tell an explicit assignment from an untouched field.
        _setFlag0 |= 1; }
    }
    
    public String AccountTypeString
    {
      get { return _AccountTypeString; }
      set { _AccountTypeString = value; }
    }
    
    public Eldelin.Msg.Common.DateTime DateCreated
    {
      get { return _DateCreated; }
      set { _DateCreated = value; }
    }
    
    public Int32 FreePlaysAllowed
    {
      get { return _FreePlaysAllowed; }
      set { _FreePlaysAllowed = value;
        _setFlag0 |= 2; }
    }
    
    public Int32 FreePlaysRemaining
    {
      get { return _FreePlaysRemaining; }
      set { _FreePlaysRemaining = value;
        _setFlag0 |= 4; }
    }
    
    public Int64 TrialRemainingMilliseconds
    {
      get { return _TrialRemainingMilliseconds; }
      set { _TrialRemainingMilliseconds = value;
        _setFlag0 |= 8; }
    }
    
    public Boolean IsSuspended
    {
      get { return _IsSuspended; }
      set { _IsSuspended = value;
        _setFlag0 |= 16; }
    }
    
    public String Country
    {
      get { return _Country; }
      set { _Country = value; }
    }
    
    public String Email
    {
      get { return _Email; }
      set { _Email = value; }
    }
    
    public String FirstName
    {
      get { return _FirstName; }
      set { _FirstName = value; }
    }
    
    public String LastName
    {
      get { return _LastName; }
      set { _LastName = value; }
    }
    
    public Eldelin.Msg.Common.DateTime TrialTerminationDate
    {
      get { return _TrialTerminationDate; }
      set { _TrialTerminationDate = value; }
    }
    
    public Eldelin.Msg.Common.DateTime Rhapsody25MonthReset
    {
      get { return _Rhapsody25MonthReset; }
      set { _Rhapsody25MonthReset = value; }
    }
    
    public String Zip
    {
      get { return _Zip; }
      set { _Zip = value; }
    }
    
    public String CustomerSupportId
    {
      get { return _CustomerSupportId; }
      set { _CustomerSupportId = value; }
    }
    
    /// <summary>
    /// Return a short debug string containing the message fields
    /// </summary>
    public override String ToString()
    {
      return StringMessageWriter.MessageToStringForLog(this);
    }

    /// <summary>
    /// Set a field by its name
    /// </summary>
    public void SetField(String name, object value)
    {
      // Dispatches on the first character before comparing the full name, so each inner switch
      // only compares names that share that letter. A null name throws NullReferenceException and
      // an empty one IndexOutOfRangeException at name[0]. A name that matches no case breaks out
      // to the dynamic message below.
      switch (name[0])
      {
        case 'L':
          switch (name)
          {
            case "Login":
              {
                // The 'as' conversion turns a value of any other type into null instead of
                // throwing, so a mistyped Login is stored as missing and only shows up when
                // Validate runs.
                var typedValue = ((object)value as Login);
                Login = typedValue;
                return;
              }
            case "LastName":
              {
                var typedValue = ((object)value as String);
                LastName = typedValue;
                return;
              }
          }
          break;
        case 'A':
          switch (name)
          {
            case "AccountType":
              {
                // EnumHelper.SetFieldParse receives the field name, the enum type, the raw value
                // and _dynamicmessage by reference; its result is cast and assigned through the
                // setter so bit 1 gets set.
                var typedValue = (AccountType)EnumHelper.SetFieldParse(name, typeof(AccountType), value, ref _dynamicmessage);
                AccountType = typedValue;
                return;
              }
            case "AccountTypeString":
              {
                var typedValue = ((object)value as String);
                AccountTypeString = typedValue;
                return;
              }
          }
          break;
        case 'D':
          switch (name)
          {
            case "DateCreated":
              {
                var typedValue = ((object)value as Eldelin.Msg.Common.DateTime);
                DateCreated = typedValue;
                return;
              }
          }
          break;
        case 'F':
          switch (name)
          {
            case "FreePlaysAllowed":
              {
                // A boxed Int32 is taken directly, so a boxed 3 becomes 3 without parsing. Any
                // other value, including null, goes through EnumHelper.GetFieldUnnumerate, whose
                // result is cast to String and handed to Int32.Parse, which throws on text that is
                // not a valid Int32. The setter then sets bit 2.
                var typedValue = (Int32)((value as Int32?) ?? Int32.Parse((String)EnumHelper.GetFieldUnnumerate(typeof(Int32), value, ref _dynamicmessage)));
                FreePlaysAllowed = typedValue;
                return;
              }
            case "FreePlaysRemaining":
              {
                // Same conversion as FreePlaysAllowed; the setter sets bit 4.
                var typedValue = (Int32)((value as Int32?) ?? Int32.Parse((String)EnumHelper.GetFieldUnnumerate(typeof(Int32), value, ref _dynamicmessage)));
                FreePlaysRemaining = typedValue;
                return;
              }
            case "FirstName":
              {
                var typedValue = ((object)value as String);
                FirstName = typedValue;
                return;
              }
          }
          break;
        case 'T':
          switch (name)
          {
            case "TrialRemainingMilliseconds":
              {
                // Same pattern with Int64 and Int64.Parse, so values beyond the Int32 range are
                // accepted; the setter sets bit 8.
                var typedValue = (Int64)((value as Int64?) ?? Int64.Parse((String)EnumHelper.GetFieldUnnumerate(typeof(Int64), value, ref _dynamicmessage)));
                TrialRemainingMilliseconds = typedValue;
                return;
              }
            case "TrialTerminationDate":
              {
                var typedValue = ((object)value as Eldelin.Msg.Common.DateTime);
                TrialTerminationDate = typedValue;
                return;
              }
          }
          break;
        case 'I':
          switch (name)
          {
            case "IsSuspended":
              {
                // Boolean.Parse accepts only the texts True or False, ignoring case and
                // surrounding whitespace, and throws FormatException on anything else; the setter
                // sets bit 16.
                var typedValue = (Boolean)((value as Boolean?) ?? Boolean.Parse((String)EnumHelper.GetFieldUnnumerate(typeof(Boolean), value, ref _dynamicmessage)));
                IsSuspended = typedValue;
                return;
              }
          }
          break;
        case 'C':
          switch (name)
          {
            case "Country":
              {
                var typedValue = ((object)value as String);
                Country = typedValue;
                return;
              }
            case "CustomerSupportId":
              {
                var typedValue = ((object)value as String);
                CustomerSupportId = typedValue;
                return;
              }
          }
          break;
        case 'E':
          switch (name)
          {
            case "Email":
              {
                var typedValue = ((object)value as String);
                Email = typedValue;
                return;
              }
          }
          break;
        case 'R':
          switch (name)
          {
            case "Rhapsody25MonthReset":
              {
                var typedValue = ((object)value as Eldelin.Msg.Common.DateTime);
                Rhapsody25MonthReset = typedValue;
                return;
              }
          }
          break;
        case 'Z':
          switch (name)
          {
            case "Zip":
              {
                var typedValue = ((object)value as String);
                Zip = typedValue;
                return;
              }
          }
          break;
      }

      // Reached only for names that matched no case, including a name whose first letter matches
      // but whose full text does not; the field is kept in the dynamic message so it survives
      // Serialize and Clone.
      if (_dynamicmessage == null)
          _dynamicmessage = new DynamicMessage();

      _dynamicmessage.SetField(name, value);
    }
    
    /// <summary>
    /// Clone this instance.
    /// </summary>
    public object Clone()
    {
      // Login and the three DateTime references get their own clones when non-null, so changing
      // the copy's nested objects leaves the original's untouched; strings and value fields are
      // copied as they are.
      AccountProperties copy = new AccountProperties
      {
         Login = _Login != null ? (Login)Login.Clone() : default,
         AccountType = AccountType,
         AccountTypeString = AccountTypeString,
         DateCreated = _DateCreated != null ? (Eldelin.Msg.Common.DateTime)DateCreated.Clone() : default,
         FreePlaysAllowed = FreePlaysAllowed,
         FreePlaysRemaining = FreePlaysRemaining,
         TrialRemainingMilliseconds = TrialRemainingMilliseconds,
         IsSuspended = IsSuspended,
         Country = Country,
         Email = Email,
         FirstName = FirstName,
         LastName = LastName,
        TrialTerminationDate = _TrialTerminationDate != null ? (Eldelin.Msg.Common.DateTime)TrialTerminationDate.Clone() : default,
        Rhapsody25MonthReset = _Rhapsody25MonthReset != null ? (Eldelin.Msg.Common.DateTime)Rhapsody25MonthReset.Clone() : default,
         Zip = Zip,
         CustomerSupportId = CustomerSupportId,

      };

      // The dynamic fields are cloned too, so fields stored under unknown names carry over into
      // the copy.
      if (_dynamicmessage != null)
          copy._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();

      return copy;
    }
    
    /// <summary>
    /// Serialize this instance using the supplied IMessageWriter
    /// </summary>
    public void Serialize(IMessageWriter writer)
    {
      // Login and DateCreated are written even when null, unlike the optional fields further down.
      writer.WriteObject("Login", _Login);
      // AccountType is written by its enum name and skipped only when that name is
      // Messaging_Unknown.
      if (_AccountType.ToString() != "Messaging_Unknown")
          writer.WriteField("AccountType", _AccountType.ToString());
      writer.WriteField("AccountTypeString", _AccountTypeString);
      writer.WriteObject("DateCreated", _DateCreated);
      // The four value fields are always written, even when their flag bit is clear, so an unset
      // one goes out as 0 or false.
      writer.WriteField("FreePlaysAllowed", _FreePlaysAllowed);
      writer.WriteField("FreePlaysRemaining", _FreePlaysRemaining);
      writer.WriteField("TrialRemainingMilliseconds", _TrialRemainingMilliseconds);
      writer.WriteField("IsSuspended", _IsSuspended);
      // Optional strings and dates are written only when non-null, so an absent one produces no
      // field at all.
      if (_Country != null)
        writer.WriteField("Country", _Country);
      if (_Email != null)
        writer.WriteField("Email", _Email);
      if (_FirstName != null)
        writer.WriteField("FirstName", _FirstName);
      if (_LastName != null)
        writer.WriteField("LastName", _LastName);
      if (_TrialTerminationDate != null)
          writer.WriteObject("TrialTerminationDate", _TrialTerminationDate);
      if (_Rhapsody25MonthReset != null)
          writer.WriteObject("Rhapsody25MonthReset", _Rhapsody25MonthReset);
      if (_Zip != null)
        writer.WriteField("Zip", _Zip);
      if (_CustomerSupportId != null)
        writer.WriteField("CustomerSupportId", _CustomerSupportId);

      // Dynamic fields are written last, after all known fields.
      if (_dynamicmessage != null)
          _dynamicmessage.Serialize(writer);
    }
    
    /// <summary>
    /// Return an instance based upon name
    /// </summary>
    /// <returns>a non-null instance</returns>
    public IMessage MakeObjectField(String name)
    {
      // Each known object name gets a fresh instance that is stored in its field and returned for
      // the caller to fill, replacing any earlier object under that name. Other names get a nested
      // object from the dynamic message, which is created here if needed.
      if (name == "Login")
      {
        _Login = new Login();
        return _Login;
      }

      if (name == "DateCreated")
      {
        _DateCreated = new Eldelin.Msg.Common.DateTime();
        return _DateCreated;
      }

      if (name == "TrialTerminationDate")
      {
        _TrialTerminationDate = new Eldelin.Msg.Common.DateTime();
        return _TrialTerminationDate;
      }

      if (name == "Rhapsody25MonthReset")
      {
        _Rhapsody25MonthReset = new Eldelin.Msg.Common.DateTime();
        return _Rhapsody25MonthReset;
      }

      if (_dynamicmessage == null)
          _dynamicmessage = new DynamicMessage();

      return _dynamicmessage.MakeObjectField(name);
    }
    
    /// <summary>
    /// Validate required properties have been set
    /// </summary>
    public void Validate(String prefix)
    {
      // Checks run in declaration order and stop at the first missing field. Nested messages get
      // an extended path: with prefix "Account", Login.Validate receives "Account/Login".
      if (_Login == null)
        throw new FormatException(String.Format("Non-nullable field {0}/Login is missing", prefix));
      _Login.Validate(prefix + "/Login");
      // AccountType has no null state, so its presence is read from bit 1 of _setFlag0.
      if ((_setFlag0 & 1) == 0)
        throw new FormatException(String.Format("Non-nullable field {0}/AccountType is missing", prefix));
      if (_AccountTypeString == null)
        throw new FormatException(String.Format("Non-nullable field {0}/AccountTypeString is missing", prefix));
      if (_DateCreated == null)
        throw new FormatException(String.Format("Non-nullable field {0}/DateCreated is missing", prefix));
      _DateCreated.Validate(prefix + "/DateCreated");
      if ((_setFlag0 & 2) == 0)
        throw new FormatException(String.Format("Non-nullable field {0}/FreePlaysAllowed is missing", prefix));
      if ((_setFlag0 & 4) == 0)
        throw new FormatException(String.Format("Non-nullable field {0}/FreePlaysRemaining is missing", prefix));
      if ((_setFlag0 & 8) == 0)
        throw new FormatException(String.Format("Non-nullable field {0}/TrialRemainingMilliseconds is missing", prefix));
      if ((_setFlag0 & 16) == 0)
        throw new FormatException(String.Format("Non-nullable field {0}/IsSuspended is missing", prefix));
      // TrialTerminationDate and Rhapsody25MonthReset are optional: an absent one passes, but a
      // present one must pass its own Validate. Country, Email, FirstName, LastName, Zip and
      // CustomerSupportId are not checked.
      if (_TrialTerminationDate != null)
        _TrialTerminationDate.Validate(prefix + "/TrialTerminationDate");
      if (_Rhapsody25MonthReset != null)
        _Rhapsody25MonthReset.Validate(prefix + "/Rhapsody25MonthReset");
    }

    /// <summary>
    /// Clear the message of any set field and release any references
    /// </summary>
    public void Clear()
    {
      _Login = null;
      // AccountType is reset to Rhapsody25; because bit 1 is cleared below, Validate still reports
      // it missing until it is assigned again.
      _AccountType = AccountType.Rhapsody25;
      _AccountTypeString = null;
      _DateCreated = null;
      _FreePlaysAllowed = 0;
      _FreePlaysRemaining = 0;
      _TrialRemainingMilliseconds = 0;
      _IsSuspended = false;
      _Country = null;
      _Email = null;
      _FirstName = null;
      _LastName = null;
      _TrialTerminationDate = null;
      _Rhapsody25MonthReset = null;
      _Zip = null;
      _CustomerSupportId = null;
      // Zeroing the flags makes Validate treat all five value fields as missing again.
      _setFlag0 = 0;
      // Dropping the dynamic message discards every field stored under an unknown name.
      _dynamicmessage = null;
    }


  }
}
