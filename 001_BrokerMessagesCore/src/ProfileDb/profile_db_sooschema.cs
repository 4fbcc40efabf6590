/*
 * Two message types, a service login and a user profile, that a reader fills by name and that
 * write themselves out field by field through a writer. A reader builds nested objects with
 * MakeObjectField and sets plain values with SetField, and any name the type does not declare is
 * kept in a DynamicMessage that is created on first need, copied by Clone and written by Serialize
 * after the declared fields. Value-type fields, which cannot be null, record that they were set in
 * a bit mask. Validate checks that mask and the required references, so it gives a meaningful
 * answer only after all fields are filled. A User holds a list of ServiceLogin entries that it
 * clones, writes and validates one by one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Messaging;

public class profile_db_sooschema
{
    /// <summary>
    /// The body is empty, so calling it registers nothing.
    /// </summary>
    public static void Register()
    {
    }
}

namespace ProfileDb {
    /// <summary>
    /// One login on an outside service, marked by a ServiceType. Validate requires Type, UserName
    /// and AccessToken, and AccessSecret is optional.
    /// </summary>
    public class ServiceLogin: Messaging.IMessage, System.ICloneable {
        /// <summary>
        /// Holds fields whose names this type does not declare. It stays null until the first such
        /// field arrives, so a message with only declared fields allocates nothing extra.
        /// </summary>
        private Messaging.DynamicMessage t_dynamicmessage;
        /// <summary>
        /// Only bit 0x1 is used, and it marks that Type was assigned, because an enum has no null
        /// to show that it is absent.
        /// </summary>
        private uint _setFlag0;

        public ServiceLogin() {
        }
    #region Properties
        /// <summary>
        /// Returns one shared instance, built once by the nested Singleton's static constructor on
        /// first use. The instance is mutable, so a change made through it is seen by every caller
        /// of Empty.
        /// </summary>
        static public ServiceLogin Empty {
            get {
                return Singleton.Instance;
            }
        }

        /// <summary>
        /// Uses the runtime type, so a subclass reports its own full name rather than this class's
        /// name.
        /// </summary>
        public string MessageTypeName { get { return GetType().FullName; } }

        public ServiceType Type {
            get {
                return _Type;
            }
            // Assigning any value, including the one Clear puts back, marks Type as present for
            // Validate.
            set {
                _Type = value;
                _setFlag0 |= (uint)0x1;
            }
        }
        private ServiceType _Type;

        public string UserName {
            get {
                return _UserName;
            }
            set {
                _UserName = value;
            }
        }
        private string _UserName;

        public string AccessToken {
            get {
                return _AccessToken;
            }
            set {
                _AccessToken = value;
            }
        }
        private string _AccessToken;

        public string AccessSecret {
            get {
                return _AccessSecret;
            }
            set {
                _AccessSecret = value;
            }
        }
        private string _AccessSecret;
    #endregion

        public override string ToString() {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        /// <summary>
        /// Switches on the first character before comparing whole names, so each name is tested
        /// only against fields that share its initial. An empty name throws
        /// IndexOutOfRangeException and a null name throws NullReferenceException. A name that
        /// matches no declared field, for example "TypeCode" or "Tags", is stored in the overflow
        /// message instead of being rejected.
        /// </summary>
        public void SetField(string name, object value) {
            switch(name[0]) {
                case 'T':
                    if (name == "Type") {
                        // The parse helper receives the overflow message by reference, so it may
                        // create or replace it while turning value into a ServiceType.
                        ServiceType t_Type = (ServiceType) Messaging.EnumHelper.SetFieldParse(name, typeof(ServiceType), value, ref t_dynamicmessage);
                        Type = t_Type;
                        break;
                    }
                    // A name starting with T other than Type, such as "Title", ends up here.
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
                case 'U':
                    if (name == "UserName") {
                        // A value that is not a string throws InvalidCastException, and a null
                        // value clears the field.
                        string t_UserName = (string)value;
                        UserName = t_UserName;
                        break;
                    }
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
                case 'A':
                    if (name == "AccessToken") {
                        string t_AccessToken = (string)value;
                        AccessToken = t_AccessToken;
                        break;
                    }
                    if (name == "AccessSecret") {
                        string t_AccessSecret = (string)value;
                        AccessSecret = t_AccessSecret;
                        break;
                    }
                    // Names starting with A other than the two access fields end up here.
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
                // Names whose first letter matches no declared field go straight to the overflow
                // message.
                default:
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
            }
        }

        /// <summary>
        /// Copies the four declared fields and deep-copies any overflow fields, while the strings
        /// are shared by reference. Type is copied through its setter, so the clone always has the
        /// Type bit set even when the source never had Type assigned, and Validate can pass on the
        /// clone where it fails on the source.
        /// </summary>
        public object Clone() {
            ServiceLogin t_rv = new ServiceLogin();
            t_rv.Type = this.Type;
            t_rv.UserName = this.UserName;
            t_rv.AccessToken = this.AccessToken;
            t_rv.AccessSecret = this.AccessSecret;
            if (t_dynamicmessage != null) {
                t_rv.t_dynamicmessage = (DynamicMessage)t_dynamicmessage.Clone();
            }
            return t_rv;
        }

        public void Serialize(Messaging.IMessageWriter writer) {
            // Compares the enum's name as text, so only a member spelled exactly Messaging_Unknown
            // is left out of the output.
            if (Type.ToString() != "Messaging_Unknown")
            {
                writer.WriteField("Type", Type.ToString());
            }
            // UserName and AccessToken are written even when null, and AccessSecret only when it
            // is set.
            writer.WriteField("UserName", UserName);
            writer.WriteField("AccessToken", AccessToken);
            if (AccessSecret != null)
            {
                writer.WriteField("AccessSecret", AccessSecret);
            }
            // Overflow fields are written last, after every declared field.
            if (t_dynamicmessage != null) {
                t_dynamicmessage.Serialize(writer);
            }
        }
        /// <summary>
        /// No declared field of this type is a nested message, so every requested object is created
        /// inside the overflow message.
        /// </summary>
        public Messaging.IMessage MakeObjectField(string name) {
            if (t_dynamicmessage == null) {
                t_dynamicmessage = new Messaging.DynamicMessage();
            }
            return t_dynamicmessage.MakeObjectField(name);
        }

        /// <summary>
        /// Checks the Type bit first, then UserName, then AccessToken, and throws FormatException
        /// at the first one that is missing. With prefix "/u[0]/Services" and no Type set, the
        /// message reads "Non-nullable field /u[0]/Services/Type is missing".
        /// </summary>
        public void Validate(string prefix) {
            if ((_setFlag0 & (uint) 0x1) == 0) {
                throw new System.FormatException(string.Format("Non-nullable field {0}/Type is missing", prefix));
            }
            if (UserName == null) {
                throw new System.FormatException(string.Format("Non-nullable field {0}/UserName is missing", prefix));
            }
            if (AccessToken == null) {
                throw new System.FormatException(string.Format("Non-nullable field {0}/AccessToken is missing", prefix));
            }
        }

        /// <summary>
        /// Puts Type back to ServiceType.Facebook rather than to the enum's default value, and
        /// clears the bit mask, so Validate reports Type as missing until it is assigned again. The
        /// overflow message is left as it is.
        /// </summary>
        public void Clear() {
            this._Type = ServiceType.Facebook;
            this._UserName = null;
            this._AccessToken = null;
            this._AccessSecret = null;
            this._setFlag0 = 0;
        }

    #region Nested classes
        /// <summary>
        /// The static constructor runs before Instance is first read, so Empty never returns a null
        /// instance.
        /// </summary>
        internal class Singleton {
            static Singleton() {
                Instance = new ServiceLogin();
            }
            public static ServiceLogin Instance;
        }
    #endregion
    }

    /// <summary>
    /// A user profile made of identity and contact fields, account keys, linked service logins and
    /// several optional credential fields held as byte arrays. Validate requires DisplayName,
    /// Email, AccountId, AccountKey, PurchasingEnabled and InitialBranding, and it also validates
    /// every nested message the profile holds.
    /// </summary>
    public class User: Messaging.IMessage, System.ICloneable {
        private Messaging.DynamicMessage t_dynamicmessage;
        /// <summary>
        /// Bit 0x1 marks AccountId, 0x2 marks AccountKey and 0x4 marks PurchasingEnabled. Setting
        /// only AccountId and PurchasingEnabled leaves 0x5, and Validate then fails on AccountKey
        /// because 0x5 &amp; 0x2 is 0.
        /// </summary>
        private uint _setFlag0;

        public User() {
        }
    #region Properties
        static public User Empty {
            get {
                return Singleton.Instance;
            }
        }

        public string MessageTypeName { get { return GetType().FullName; } }

        public string DisplayName {
            get {
                return _DisplayName;
            }
            set {
                _DisplayName = value;
            }
        }
        private string _DisplayName;

        /// <summary>
        /// Like the other byte-array properties here, both the getter and the setter pass the array
        /// by reference, so a change to its bytes through either side shows up in this message.
        /// </summary>
        public byte[] Image {
            get {
                return _Image;
            }
            set {
                _Image = value;
            }
        }
        private byte[] _Image;

        public string Email {
            get {
                return _Email;
            }
            set {
                _Email = value;
            }
        }
        private string _Email;

        public Eldelin.Msg.Common.DateTime DateOfBirth {
            get {
                return _DateOfBirth;
            }
            set {
                _DateOfBirth = value;
            }
        }
        private Eldelin.Msg.Common.DateTime _DateOfBirth;

        public string Country {
            get {
                return _Country;
            }
            set {
                _Country = value;
            }
        }
        private string _Country;

        /// <summary>
        /// Like AccountKey and PurchasingEnabled, this setter also sets a bit in _setFlag0, because
        /// these values cannot be null to show that they are absent.
        /// </summary>
        public System.Sooid AccountId {
            get {
                return _AccountId;
            }
            set {
                _AccountId = value;
                _setFlag0 |= (uint)0x1;
            }
        }
        private System.Sooid _AccountId;

        public System.Guid AccountKey {
            get {
                return _AccountKey;
            }
            set {
                _AccountKey = value;
                _setFlag0 |= (uint)0x2;
            }
        }
        private System.Guid _AccountKey;

        /// <summary>
        /// The setter copies the given sequence into a new list, so later changes to the caller's
        /// collection do not reach this one, and a null value throws ArgumentNullException from the
        /// List constructor. The getter hands out the live list, which Clone and SetField append to
        /// directly.
        /// </summary>
        public IList<ServiceLogin> Services {
            get {
                return _Services;
            }
            set {
                _Services = new System.Collections.Generic.List<ServiceLogin>(value);
            }
        }
        /// <summary>
        /// Starts as an empty list and is never set to null, so Serialize, Validate and Clone can
        /// enumerate it without a null check.
        /// </summary>
        private System.Collections.Generic.List<ServiceLogin> _Services = new System.Collections.Generic.List<ServiceLogin>();

        public bool PurchasingEnabled {
            get {
                return _PurchasingEnabled;
            }
            set {
                _PurchasingEnabled = value;
                _setFlag0 |= (uint)0x4;
            }
        }
        private bool _PurchasingEnabled;

        public string SevenDigitalEmail {
            get {
                return _SevenDigitalEmail;
            }
            set {
                _SevenDigitalEmail = value;
            }
        }
        private string _SevenDigitalEmail;

        public string SevenDigitalBackupEmail {
            get {
                return _SevenDigitalBackupEmail;
            }
            set {
                _SevenDigitalBackupEmail = value;
            }
        }
        private string _SevenDigitalBackupEmail;

        public byte[] SevenDigitalBackupPassword {
            get {
                return _SevenDigitalBackupPassword;
            }
            set {
                _SevenDigitalBackupPassword = value;
            }
        }
        private byte[] _SevenDigitalBackupPassword;

        public string SevenDigitalId {
            get {
                return _SevenDigitalId;
            }
            set {
                _SevenDigitalId = value;
            }
        }
        private string _SevenDigitalId;

        public byte[] SevenDigitalAccessToken {
            get {
                return _SevenDigitalAccessToken;
            }
            set {
                _SevenDigitalAccessToken = value;
            }
        }
        private byte[] _SevenDigitalAccessToken;

        public byte[] SevenDigitalAccessSecret {
            get {
                return _SevenDigitalAccessSecret;
            }
            set {
                _SevenDigitalAccessSecret = value;
            }
        }
        private byte[] _SevenDigitalAccessSecret;

        public string InitialBranding {
            get {
                return _InitialBranding;
            }
            set {
                _InitialBranding = value;
            }
        }
        private string _InitialBranding;

        public byte[] BCryptPassword {
            get {
                return _BCryptPassword;
            }
            set {
                _BCryptPassword = value;
            }
        }
        private byte[] _BCryptPassword;

        public byte[] Password {
            get {
                return _Password;
            }
            set {
                _Password = value;
            }
        }
        private byte[] _Password;

        /// <summary>
        /// Nullable so that a missing value can be told apart from false, and Serialize writes it
        /// only when it has a value.
        /// </summary>
        public bool? HasPassword {
            get {
                return _HasPassword;
            }
            set {
                _HasPassword = value;
            }
        }
        private bool? _HasPassword;
    #endregion

        public override string ToString() {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        /// <summary>
        /// Uses the same first-letter switch as ServiceLogin.SetField. Services is the only name
        /// that appends instead of replacing, so three calls with "Services" leave three entries.
        /// </summary>
        public void SetField(string name, object value) {
            switch(name[0]) {
                case 'D':
                    if (name == "DisplayName") {
                        string t_DisplayName = (string)value;
                        DisplayName = t_DisplayName;
                        break;
                    }
                    if (name == "DateOfBirth") {
                        // A DateOfBirth set this way is the given object itself, not a copy, while
                        // MakeObjectField is the path that creates a new one.
                        Eldelin.Msg.Common.DateTime t_DateOfBirth = (Eldelin.Msg.Common.DateTime)value;
                        DateOfBirth = t_DateOfBirth;
                        break;
                    }
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
                case 'I':
                    if (name == "Image") {
                        byte[] t_Image = (byte[])value;
                        Image = t_Image;
                        break;
                    }
                    if (name == "InitialBranding") {
                        string t_InitialBranding = (string)value;
                        InitialBranding = t_InitialBranding;
                        break;
                    }
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
                case 'E':
                    if (name == "Email") {
                        string t_Email = (string)value;
                        Email = t_Email;
                        break;
                    }
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
                case 'C':
                    if (name == "Country") {
                        string t_Country = (string)value;
                        Country = t_Country;
                        break;
                    }
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
                case 'A':
                    if (name == "AccountId") {
                        System.Sooid t_AccountId = (System.Sooid)value;
                        AccountId = t_AccountId;
                        break;
                    }
                    if (name == "AccountKey") {
                        // Unboxing requires an actual boxed Guid, so a string form of a Guid
                        // throws InvalidCastException.
                        System.Guid t_AccountKey = (System.Guid)value;
                        AccountKey = t_AccountKey;
                        break;
                    }
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
                case 'S':
                    if (name == "Services") {
                        // The value must be a ServiceLogin that is already built, and it is
                        // appended as it is, without being cloned.
                        ProfileDb.ServiceLogin t_Services = (ProfileDb.ServiceLogin)value;
                        _Services.Add(t_Services);
                        break;
                    }
                    if (name == "SevenDigitalEmail") {
                        string t_SevenDigitalEmail = (string)value;
                        SevenDigitalEmail = t_SevenDigitalEmail;
                        break;
                    }
                    if (name == "SevenDigitalBackupEmail") {
                        string t_SevenDigitalBackupEmail = (string)value;
                        SevenDigitalBackupEmail = t_SevenDigitalBackupEmail;
                        break;
                    }
                    if (name == "SevenDigitalBackupPassword") {
                        byte[] t_SevenDigitalBackupPassword = (byte[])value;
                        SevenDigitalBackupPassword = t_SevenDigitalBackupPassword;
                        break;
                    }
                    if (name == "SevenDigitalId") {
                        string t_SevenDigitalId = (string)value;
                        SevenDigitalId = t_SevenDigitalId;
                        break;
                    }
                    if (name == "SevenDigitalAccessToken") {
                        byte[] t_SevenDigitalAccessToken = (byte[])value;
                        SevenDigitalAccessToken = t_SevenDigitalAccessToken;
                        break;
                    }
                    if (name == "SevenDigitalAccessSecret") {
                        byte[] t_SevenDigitalAccessSecret = (byte[])value;
                        SevenDigitalAccessSecret = t_SevenDigitalAccessSecret;
                        break;
                    }
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
                case 'P':
                    if (name == "PurchasingEnabled") {
                        bool t_PurchasingEnabled = (bool)value;
                        PurchasingEnabled = t_PurchasingEnabled;
                        break;
                    }
                    if (name == "Password") {
                        byte[] t_Password = (byte[])value;
                        Password = t_Password;
                        break;
                    }
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
                case 'B':
                    if (name == "BCryptPassword") {
                        byte[] t_BCryptPassword = (byte[])value;
                        BCryptPassword = t_BCryptPassword;
                        break;
                    }
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
                case 'H':
                    if (name == "HasPassword") {
                        // Unboxes to a plain bool, so a null value throws instead of clearing
                        // HasPassword, and Clear is the only way back to null.
                        bool t_HasPassword = (bool)value;
                        HasPassword = t_HasPassword;
                        break;
                    }
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
                default:
                    if (t_dynamicmessage == null) {
                        t_dynamicmessage = new Messaging.DynamicMessage();
                    }
                    t_dynamicmessage.SetField(name, value);
                    break;
            }
        }

        /// <summary>
        /// Produces a copy in which DateOfBirth, the service logins and the overflow fields are
        /// cloned, while the strings and every byte array are shared with the source. AccountId,
        /// AccountKey and PurchasingEnabled go through their setters, so the clone has all three
        /// bits set even when the source did not.
        /// </summary>
        public object Clone() {
            User t_rv = new User();
            t_rv.DisplayName = this.DisplayName;
            t_rv.Image = this.Image;
            t_rv.Email = this.Email;
            // Tests the field first, because calling Clone on a null DateOfBirth would throw
            // NullReferenceException.
            if (this._DateOfBirth != null) {
                t_rv.DateOfBirth = (Eldelin.Msg.Common.DateTime)this.DateOfBirth.Clone();
            }
            t_rv.Country = this.Country;
            t_rv.AccountId = this.AccountId;
            t_rv.AccountKey = this.AccountKey;
            // Each entry is cloned before it is added, so editing a login in the copy leaves the
            // source's list unchanged.
            System.Collections.Generic.IEnumerator<ProfileDb.ServiceLogin> t_cIter1 = this._Services.GetEnumerator();
            while (t_cIter1.MoveNext()) {
                t_rv.Services.Add((ProfileDb.ServiceLogin)t_cIter1.Current.Clone());
            }
            t_rv.PurchasingEnabled = this.PurchasingEnabled;
            t_rv.SevenDigitalEmail = this.SevenDigitalEmail;
            t_rv.SevenDigitalBackupEmail = this.SevenDigitalBackupEmail;
            t_rv.SevenDigitalBackupPassword = this.SevenDigitalBackupPassword;
            t_rv.SevenDigitalId = this.SevenDigitalId;
            t_rv.SevenDigitalAccessToken = this.SevenDigitalAccessToken;
            t_rv.SevenDigitalAccessSecret = this.SevenDigitalAccessSecret;
            t_rv.InitialBranding = this.InitialBranding;
            t_rv.BCryptPassword = this.BCryptPassword;
            t_rv.Password = this.Password;
            t_rv.HasPassword = this.HasPassword;
            if (t_dynamicmessage != null) {
                t_rv.t_dynamicmessage = (DynamicMessage)t_dynamicmessage.Clone();
            }
            return t_rv;
        }

        /// <summary>
        /// Always writes DisplayName, Email, AccountId, AccountKey, the Services array,
        /// PurchasingEnabled and InitialBranding, and writes every other declared field only when
        /// it is non-null.
        /// </summary>
        public void Serialize(Messaging.IMessageWriter writer) {
            writer.WriteField("DisplayName", DisplayName);
            if (Image != null)
            {
                writer.WriteField("Image", Image);
            }
            writer.WriteField("Email", Email);
            if (DateOfBirth != null)
            {
                writer.WriteObject("DateOfBirth", DateOfBirth);
            }
            if (Country != null)
            {
                writer.WriteField("Country", Country);
            }
            // AccountId and AccountKey are written even if they were never set, and in that case
            // they carry their field defaults.
            writer.WriteField("AccountId", AccountId);
            writer.WriteField("AccountKey", AccountKey);
            // The array is opened and closed even when Services is empty, so an empty list still
            // produces an array with no entries.
            writer.BeginArray("Services");
            System.Collections.Generic.IEnumerator<ProfileDb.ServiceLogin> t_iter1 = this._Services.GetEnumerator();
            while (t_iter1.MoveNext()) {
                writer.WriteObject("Services", t_iter1.Current);
            }
            writer.EndArray("Services");
            writer.WriteField("PurchasingEnabled", PurchasingEnabled);
            if (SevenDigitalEmail != null)
            {
                writer.WriteField("SevenDigitalEmail", SevenDigitalEmail);
            }
            if (SevenDigitalBackupEmail != null)
            {
                writer.WriteField("SevenDigitalBackupEmail", SevenDigitalBackupEmail);
            }
            if (SevenDigitalBackupPassword != null)
            {
                writer.WriteField("SevenDigitalBackupPassword", SevenDigitalBackupPassword);
            }
            if (SevenDigitalId != null)
            {
                writer.WriteField("SevenDigitalId", SevenDigitalId);
            }
            if (SevenDigitalAccessToken != null)
            {
                writer.WriteField("SevenDigitalAccessToken", SevenDigitalAccessToken);
            }
            if (SevenDigitalAccessSecret != null)
            {
                writer.WriteField("SevenDigitalAccessSecret", SevenDigitalAccessSecret);
            }
            writer.WriteField("InitialBranding", InitialBranding);
            if (BCryptPassword != null)
            {
                writer.WriteField("BCryptPassword", BCryptPassword);
            }
            if (Password != null)
            {
                writer.WriteField("Password", Password);
            }
            if (HasPassword != null)
            {
                // The null case was ruled out just above, so the cast to bool cannot fail here.
                writer.WriteField("HasPassword", (bool)HasPassword);
            }
            if (t_dynamicmessage != null) {
                t_dynamicmessage.Serialize(writer);
            }
        }
        /// <summary>
        /// Creates the nested object for a name and links it into this message before returning it,
        /// so whatever the caller fills in lands here. A second DateOfBirth request replaces the
        /// first one, while each Services request appends a new entry.
        /// </summary>
        public Messaging.IMessage MakeObjectField(string name) {
            if (name == "DateOfBirth") {
                _DateOfBirth = new Eldelin.Msg.Common.DateTime();
                return _DateOfBirth;
            }
            if (name == "Services") {
                ProfileDb.ServiceLogin t_rv = new ProfileDb.ServiceLogin();
                _Services.Add(t_rv);
                return t_rv;
            }
            if (t_dynamicmessage == null) {
                t_dynamicmessage = new Messaging.DynamicMessage();
            }
            return t_dynamicmessage.MakeObjectField(name);
        }

        /// <summary>
        /// Checks fields in declaration order and throws FormatException at the first problem.
        /// Nested messages get longer prefixes: with prefix "/u", DateOfBirth is checked under
        /// "/u/DateOfBirth" and the second login under "/u[1]/Services".
        /// </summary>
        public void Validate(string prefix) {
            if (DisplayName == null) {
                throw new System.FormatException(string.Format("Non-nullable field {0}/DisplayName is missing", prefix));
            }
            if (Email == null) {
                throw new System.FormatException(string.Format("Non-nullable field {0}/Email is missing", prefix));
            }
            // DateOfBirth is optional, but when it is present it must itself be valid.
            if (DateOfBirth != null) {
                DateOfBirth.Validate(prefix + "/DateOfBirth");
            }
            if ((_setFlag0 & (uint) 0x1) == 0) {
                throw new System.FormatException(string.Format("Non-nullable field {0}/AccountId is missing", prefix));
            }
            if ((_setFlag0 & (uint) 0x2) == 0) {
                throw new System.FormatException(string.Format("Non-nullable field {0}/AccountKey is missing", prefix));
            }
            // Counts from 0, so each login's error names its position in the list.
            int t_index2 = 0;
            System.Collections.Generic.IEnumerator<ProfileDb.ServiceLogin> t_iter3 = this._Services.GetEnumerator();
            while (t_iter3.MoveNext()) {
                t_iter3.Current.Validate(prefix + "[" + t_index2.ToString() + "]/Services");
                t_index2 += 1;
            }
            if ((_setFlag0 & (uint) 0x4) == 0) {
                throw new System.FormatException(string.Format("Non-nullable field {0}/PurchasingEnabled is missing", prefix));
            }
            if (InitialBranding == null) {
                throw new System.FormatException(string.Format("Non-nullable field {0}/InitialBranding is missing", prefix));
            }
        }

        /// <summary>
        /// Resets every declared field and the bit mask. Services is emptied in place, so code that
        /// holds the list from the getter also sees it empty. Overflow fields in t_dynamicmessage
        /// are not cleared.
        /// </summary>
        public void Clear() {
            this._DisplayName = null;
            this._Image = null;
            this._Email = null;
            this._DateOfBirth = null;
            this._Country = null;
            // AccountId and AccountKey get fresh default values and their bits are cleared below,
            // so Validate treats them as missing.
            this._AccountId = new System.Sooid();
            this._AccountKey = new System.Guid();
            this._Services.Clear();
            this._PurchasingEnabled = false;
            this._SevenDigitalEmail = null;
            this._SevenDigitalBackupEmail = null;
            this._SevenDigitalBackupPassword = null;
            this._SevenDigitalId = null;
            this._SevenDigitalAccessToken = null;
            this._SevenDigitalAccessSecret = null;
            this._InitialBranding = null;
            this._BCryptPassword = null;
            this._Password = null;
            this._HasPassword = null;
            this._setFlag0 = 0;
        }

    #region Nested classes
        /// <summary>
        /// Builds the shared instance behind User.Empty once, on first access.
        /// </summary>
        internal class Singleton {
            static Singleton() {
                Instance = new User();
            }
            public static User Instance;
        }
    #endregion
    }
}
