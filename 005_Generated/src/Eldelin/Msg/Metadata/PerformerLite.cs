/*
 * Carries one performer's identifiers, names, images, counts and scores, and converts them between
 * object form, a positional binary layout and a named-field writer. The binary Serialize and
 * Deserialize touch the seventeen fields in one fixed order, so a field added to one must go to
 * the same place in the other. SetField and MakeObjectField let a reader fill the object by name:
 * list fields grow by one element per call, and names that are not matched go to a DynamicMessage
 * created on first use. PerformerId and Name are required; Validate checks them, using a bit in
 * _setFlag0 for PerformerId, and then validates every image.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Messaging;

namespace Eldelin.Msg.Metadata {
public class PerformerLite : IBinaryMessage, ICloneable
{
    private DynamicMessage _dynamicmessage;
    /// <summary>
    /// Bit 0x1 records that PerformerId was assigned through its setter; Sooid is a value type, so
    /// the field itself cannot show absence and Validate relies on this bit instead.
    /// </summary>
    private uint _setFlag0;
    private Sooid _PerformerId;
    private Sooid? _ZalsabexPerformerId;
    /// <summary>
    /// Lists start empty rather than null, so Serialize, Clone and Validate can enumerate them
    /// without null checks.
    /// </summary>
    private List<Sooid> _SourcePerformerIds = new List<Sooid>();
    private string _Name;
    private string _LastFirstName;
    private string _Description;
    private List<Image> _Images = new List<Image>();
    private int? _MainPerformerAlbumCount;
    private int? _WorkCount;
    private int? _GloballyInterestingWorkCount;
    private bool? _IsClassicalComposer;
    private double? _PerformerPopularity;
    private double? _PerformerWeight;
    private double? _ComposerPopularity;
    private double? _ComposerWeight;
    private double? _Classicalness;
    private bool? _IsNameOnly;

    public PerformerLite() {
    }
    public virtual int TypeId {
        get {
            return 10;
        }
    }
    public virtual int SchemaId {
        get {
            return 2;
        }
    }

    /// <summary>
    /// One shared instance is returned, so mutating it through setters or the live lists changes it
    /// for every caller of Empty.
    /// </summary>
    public static PerformerLite Empty {
        get {
            return Singleton.Instance;
        }
    }

    internal class Singleton {
        private Singleton() {
        }

        public static PerformerLite Instance = new PerformerLite();
    }

    public string MessageTypeName {
        get {
            return this.GetType().FullName;
        }
    }
    public Sooid PerformerId {
        get {
            return this._PerformerId;
        }
        set {
            this._PerformerId = value;
            // The flag is set on every assignment, even of default(Sooid), which lets Validate
            // tell an explicitly assigned default from a value that was never set.
            this._setFlag0 |= 0x1;
        }
    }
    public Sooid? ZalsabexPerformerId {
        get {
            return this._ZalsabexPerformerId;
        }
        set {
            this._ZalsabexPerformerId = value;
        }
    }
    /// <summary>
    /// The getter returns the live list, so a caller's Add changes this object; the setter copies
    /// the given sequence into a new list, and a null argument throws ArgumentNullException from
    /// the List constructor.
    /// </summary>
    public IList<Sooid> SourcePerformerIds {
        get {
            return this._SourcePerformerIds;
        }
        set {
            this._SourcePerformerIds = new List<Sooid>(value);
        }
    }
    public string Name {
        get {
            return this._Name;
        }
        set {
            this._Name = value;
        }
    }
    public string LastFirstName {
        get {
            return this._LastFirstName;
        }
        set {
            this._LastFirstName = value;
        }
    }
    public string Description {
        get {
            return this._Description;
        }
        set {
            this._Description = value;
        }
    }
    /// <summary>
    /// As with SourcePerformerIds, the setter copies the sequence while the getter exposes the live
    /// list; the Image objects themselves are shared, not cloned.
    /// </summary>
    public IList<Eldelin.Msg.Metadata.Image> Images {
        get {
            return this._Images;
        }
        set {
            this._Images = new List<Eldelin.Msg.Metadata.Image>(value);
        }
    }
    public int? MainPerformerAlbumCount {
        get {
            return this._MainPerformerAlbumCount;
        }
        set {
            this._MainPerformerAlbumCount = value;
        }
    }
    public int? WorkCount {
        get {
            return this._WorkCount;
        }
        set {
            this._WorkCount = value;
        }
    }
    public int? GloballyInterestingWorkCount {
        get {
            return this._GloballyInterestingWorkCount;
        }
        set {
            this._GloballyInterestingWorkCount = value;
        }
    }
    public bool? IsClassicalComposer {
        get {
            return this._IsClassicalComposer;
        }
        set {
            this._IsClassicalComposer = value;
        }
    }
    public double? PerformerPopularity {
        get {
            return this._PerformerPopularity;
        }
        set {
            this._PerformerPopularity = value;
        }
    }
    public double? PerformerWeight {
        get {
            return this._PerformerWeight;
        }
        set {
            this._PerformerWeight = value;
        }
    }
    public double? ComposerPopularity {
        get {
            return this._ComposerPopularity;
        }
        set {
            this._ComposerPopularity = value;
        }
    }
    public double? ComposerWeight {
        get {
            return this._ComposerWeight;
        }
        set {
            this._ComposerWeight = value;
        }
    }
    public double? Classicalness {
        get {
            return this._Classicalness;
        }
        set {
            this._Classicalness = value;
        }
    }
    public bool? IsNameOnly {
        get {
            return this._IsNameOnly;
        }
        set {
            this._IsNameOnly = value;
        }
    }
    public virtual void Serialize(Stream s)
    {
        // Fields go out in declaration order, with the Optional writers taking the nullable
        // values; Deserialize must read them in exactly this order, or every later field is
        // misread.
        BinaryMessageUtils.WriteSooid(this.PerformerId, s);
        BinaryMessageUtils.WriteOptionalSooid(this.ZalsabexPerformerId, s);
        BinaryMessageUtils.WriteSooidArray(this.SourcePerformerIds, s);
        BinaryMessageUtils.WriteString(this.Name, s);
        BinaryMessageUtils.WriteOptionalString(this.LastFirstName, s);
        BinaryMessageUtils.WriteOptionalString(this.Description, s);
        BinaryMessageUtils.WriteObjectArray<Eldelin.Msg.Metadata.Image>(this.Images, s);
        BinaryMessageUtils.WriteOptionalInteger(this.MainPerformerAlbumCount, s);
        BinaryMessageUtils.WriteOptionalInteger(this.WorkCount, s);
        BinaryMessageUtils.WriteOptionalInteger(this.GloballyInterestingWorkCount, s);
        BinaryMessageUtils.WriteOptionalBoolean(this.IsClassicalComposer, s);
        BinaryMessageUtils.WriteOptionalDouble(this.PerformerPopularity, s);
        BinaryMessageUtils.WriteOptionalDouble(this.PerformerWeight, s);
        BinaryMessageUtils.WriteOptionalDouble(this.ComposerPopularity, s);
        BinaryMessageUtils.WriteOptionalDouble(this.ComposerWeight, s);
        BinaryMessageUtils.WriteOptionalDouble(this.Classicalness, s);
        BinaryMessageUtils.WriteOptionalBoolean(this.IsNameOnly, s);
    }

    public virtual void Deserialize(byte[] r, ref int pos)
    {
        // Assigning through the setter also sets bit 0x1 in _setFlag0, so a decoded message passes
        // the PerformerId check in Validate.
        this.PerformerId = BinaryMessageUtils.ReadSooid(r, ref pos);
        this.ZalsabexPerformerId = BinaryMessageUtils.ReadOptionalSooid(r, ref pos);
        // The setter copies the returned array into a new list; Images below is handled the same
        // way.
        this.SourcePerformerIds = (BinaryMessageUtils.ReadSooidArray(r, ref pos));
        this.Name = BinaryMessageUtils.ReadString(r, ref pos);
        this.LastFirstName = BinaryMessageUtils.ReadOptionalString(r, ref pos);
        this.Description = BinaryMessageUtils.ReadOptionalString(r, ref pos);
        this.Images = (BinaryMessageUtils.ReadObjectArray<Eldelin.Msg.Metadata.Image>(2, 26, "Eldelin.Msg.Metadata.Image", r, ref pos));
        this.MainPerformerAlbumCount = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
        this.WorkCount = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
        this.GloballyInterestingWorkCount = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
        this.IsClassicalComposer = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
        this.PerformerPopularity = BinaryMessageUtils.ReadOptionalDouble(r, ref pos);
        this.PerformerWeight = BinaryMessageUtils.ReadOptionalDouble(r, ref pos);
        this.ComposerPopularity = BinaryMessageUtils.ReadOptionalDouble(r, ref pos);
        this.ComposerWeight = BinaryMessageUtils.ReadOptionalDouble(r, ref pos);
        this.Classicalness = BinaryMessageUtils.ReadOptionalDouble(r, ref pos);
        this.IsNameOnly = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
    }

    public override string ToString() {
        return StringMessageWriter.MessageToStringForLog(this);
    }

    public void SetField(string name, object value) {
        // The switch on the first character is followed by a full name comparison. An empty name
        // throws IndexOutOfRangeException, and each cast unboxes exactly, so a boxed int passed
        // for PerformerPopularity throws InvalidCastException instead of becoming a double.
        switch (name[0]) {
            case 'P':
                if (name == "PerformerId") {
                    Sooid tyPerformerId = (Sooid)value;
                    this.PerformerId = tyPerformerId;
                    return;
                }
                if (name == "PerformerPopularity") {
                    double tyPerformerPopularity = (double)value;
                    this.PerformerPopularity = tyPerformerPopularity;
                    return;
                }
                if (name == "PerformerWeight") {
                    double tyPerformerWeight = (double)value;
                    this.PerformerWeight = tyPerformerWeight;
                    return;
                }
                break;
            case 'R':
                if (name == "ZalsabexPerformerId") {
                    Sooid tyZalsabexPerformerId = (Sooid)value;
                    this.ZalsabexPerformerId = tyZalsabexPerformerId;
                    return;
                }
                break;
            case 'S':
                if (name == "SourcePerformerIds") {
                    Sooid tySourcePerformerIds = (Sooid)value;
                    // List fields append instead of replacing: three calls with
                    // "SourcePerformerIds" leave three ids in the list.
                    this._SourcePerformerIds.Add(tySourcePerformerIds);
                    return;
                }
                break;
            case 'N':
                if (name == "Name") {
                    string tyName = (string)value;
                    this.Name = tyName;
                    return;
                }
                break;
            case 'L':
                if (name == "LastFirstName") {
                    string tyLastFirstName = (string)value;
                    this.LastFirstName = tyLastFirstName;
                    return;
                }
                break;
            case 'D':
                if (name == "Description") {
                    string tyDescription = (string)value;
                    this.Description = tyDescription;
                    return;
                }
                break;
            case 'I':
                if (name == "Images") {
                    Eldelin.Msg.Metadata.Image tyImages = (Eldelin.Msg.Metadata.Image)value;
                    this._Images.Add(tyImages);
                    return;
                }
                if (name == "IsClassicalComposer") {
                    bool tyIsClassicalComposer = (bool)value;
                    this.IsClassicalComposer = tyIsClassicalComposer;
                    return;
                }
                if (name == "IsNameOnly") {
                    bool tyIsNameOnly = (bool)value;
                    this.IsNameOnly = tyIsNameOnly;
                    return;
                }
                break;
            case 'M':
                if (name == "MainPerformerAlbumCount") {
                    int tyMainPerformerAlbumCount = (int)value;
                    this.MainPerformerAlbumCount = tyMainPerformerAlbumCount;
                    return;
                }
                break;
            case 'W':
                if (name == "WorkCount") {
                    int tyWorkCount = (int)value;
                    this.WorkCount = tyWorkCount;
                    return;
                }
                break;
            case 'G':
                if (name == "GloballyInterestingWorkCount") {
                    int tyGloballyInterestingWorkCount = (int)value;
                    this.GloballyInterestingWorkCount = tyGloballyInterestingWorkCount;
                    return;
                }
                break;
            case 'C':
                if (name == "ComposerPopularity") {
                    double tyComposerPopularity = (double)value;
                    this.ComposerPopularity = tyComposerPopularity;
                    return;
                }
                if (name == "ComposerWeight") {
                    double tyComposerWeight = (double)value;
                    this.ComposerWeight = tyComposerWeight;
                    return;
                }
                if (name == "Classicalness") {
                    double tyClassicalness = (double)value;
                    this.Classicalness = tyClassicalness;
                    return;
                }
                break;
        }

        // Names not matched above end up here and are kept, then copied by Clone and written last
        // by the writer-based Serialize.
        if (this._dynamicmessage == null) {
            this._dynamicmessage = new DynamicMessage();
        }
        this._dynamicmessage.SetField(name, value);
    }

    public object Clone() {
        PerformerLite clone = new PerformerLite();
        clone.PerformerId = this.PerformerId;
        clone.ZalsabexPerformerId = this.ZalsabexPerformerId;
        // Ids are copied by value into the clone's own list, which starts empty, so the two lists
        // can change independently.
        IEnumerator<Sooid> mySourcePerformerIdsEnum = this._SourcePerformerIds.GetEnumerator();
        while (mySourcePerformerIdsEnum.MoveNext()) {
            clone.SourcePerformerIds.Add(mySourcePerformerIdsEnum.Current);
        }
        clone.Name = this.Name;
        clone.LastFirstName = this.LastFirstName;
        clone.Description = this.Description;
        IEnumerator<Eldelin.Msg.Metadata.Image> myImagesEnum = this._Images.GetEnumerator();
        while (myImagesEnum.MoveNext()) {
            // Each Image is deep-copied through its own Clone, so the clone does not share image
            // objects with this instance.
            clone.Images.Add((Eldelin.Msg.Metadata.Image)myImagesEnum.Current.Clone());
        }
        clone.MainPerformerAlbumCount = this.MainPerformerAlbumCount;
        clone.WorkCount = this.WorkCount;
        clone.GloballyInterestingWorkCount = this.GloballyInterestingWorkCount;
        clone.IsClassicalComposer = this.IsClassicalComposer;
        clone.PerformerPopularity = this.PerformerPopularity;
        clone.PerformerWeight = this.PerformerWeight;
        clone.ComposerPopularity = this.ComposerPopularity;
        clone.ComposerWeight = this.ComposerWeight;
        clone.Classicalness = this.Classicalness;
        clone.IsNameOnly = this.IsNameOnly;
        if (this._dynamicmessage != null) {
            clone._dynamicmessage = (DynamicMessage)this._dynamicmessage.Clone();
        }
        return clone;
    }

    public void Serialize(IMessageWriter writer) {
        // PerformerId and Name are written unconditionally; the nullable fields below are written
        // only when they hold a value, so an absent field produces no output.
        writer.WriteField("PerformerId", this._PerformerId);
        if (this._ZalsabexPerformerId != null) {
            writer.WriteField("ZalsabexPerformerId", this._ZalsabexPerformerId.Value);
        }
        // Arrays are always wrapped in BeginArray and EndArray, even when they are empty, and each
        // element is written under the array's name.
        writer.BeginArray("SourcePerformerIds");
        IEnumerator<Sooid> mySourcePerformerIdsEnum = this._SourcePerformerIds.GetEnumerator();
        while (mySourcePerformerIdsEnum.MoveNext()) {
            writer.WriteField("SourcePerformerIds", mySourcePerformerIdsEnum.Current);
        }
        writer.EndArray("SourcePerformerIds");
        writer.WriteField("Name", this._Name);
        if (this._LastFirstName!= null) {
            writer.WriteField("LastFirstName", this._LastFirstName);
        }
        if (this._Description!= null) {
            writer.WriteField("Description", this._Description);
        }
        writer.BeginArray("Images");
        IEnumerator<Eldelin.Msg.Metadata.Image> myImagesEnum = this._Images.GetEnumerator();
        while (myImagesEnum.MoveNext()) {
            writer.WriteObject("Images", myImagesEnum.Current);
        }
        writer.EndArray("Images");
        if (this._MainPerformerAlbumCount != null) {
            writer.WriteField("MainPerformerAlbumCount", this._MainPerformerAlbumCount.Value);
        }
        if (this._WorkCount != null) {
            writer.WriteField("WorkCount", this._WorkCount.Value);
        }
        if (this._GloballyInterestingWorkCount != null) {
            writer.WriteField("GloballyInterestingWorkCount", this._GloballyInterestingWorkCount.Value);
        }
        if (this._IsClassicalComposer != null) {
            writer.WriteField("IsClassicalComposer", this._IsClassicalComposer.Value);
        }
        if (this._PerformerPopularity != null) {
            writer.WriteField("PerformerPopularity", this._PerformerPopularity.Value);
        }
        if (this._PerformerWeight != null) {
            writer.WriteField("PerformerWeight", this._PerformerWeight.Value);
        }
        if (this._ComposerPopularity != null) {
            writer.WriteField("ComposerPopularity", this._ComposerPopularity.Value);
        }
        if (this._ComposerWeight != null) {
            writer.WriteField("ComposerWeight", this._ComposerWeight.Value);
        }
        if (this._Classicalness != null) {
            writer.WriteField("Classicalness", this._Classicalness.Value);
        }
        if (this._IsNameOnly != null) {
            writer.WriteField("IsNameOnly", this._IsNameOnly.Value);
        }
        // Fields collected by SetField or MakeObjectField under unknown names follow all the
        // declared fields.
        if (this._dynamicmessage != null) {
            this._dynamicmessage.Serialize(writer);
        }
    }

    public IMessage MakeObjectField(string name) {
        switch (name) {
            // A new Image is appended and returned so the reader can fill it in place; each call
            // adds one more element.
            case "Images":
                Eldelin.Msg.Metadata.Image newImage = new Eldelin.Msg.Metadata.Image();
                this._Images.Add(newImage);
                return newImage;
        }
        if (this._dynamicmessage == null) {
            this._dynamicmessage = new DynamicMessage();
        }
        return this._dynamicmessage.MakeObjectField(name);
    }

    public void Validate(string prefix) {
        // A missing PerformerId is detected from the setter bit, not from the value, because a
        // Sooid cannot be null.
        if ((this._setFlag0 & (uint)0x1) == 0) {
            throw new FormatException(string.Format("Non-nullable field {0}/PerformerId is missing", prefix));
        }
        if (this._Name == null) {
            throw new FormatException(string.Format("Non-nullable field {0}/Name is missing", prefix));
        }
        int ImagesIndex = 0;
        IEnumerator<Eldelin.Msg.Metadata.Image> myImagesEnum = this._Images.GetEnumerator();
        while (myImagesEnum.MoveNext()) {
            // Example: with prefix "/Root", the second image is validated under "/Root[1]/Images",
            // with the index placed before the field name.
            myImagesEnum.Current.Validate(prefix + "[" + ImagesIndex + "]" + "/Images");
            ImagesIndex++;
        }
    }

    public void Clear() {
        // The lists are emptied in place rather than replaced, so a list reference taken earlier
        // from a getter also becomes empty.
        this._PerformerId = default(Sooid);
        this._ZalsabexPerformerId = null;
        this._SourcePerformerIds.Clear();
        this._Name = null;
        this._LastFirstName = null;
        this._Description = null;
        this._Images.Clear();
        this._MainPerformerAlbumCount = null;
        this._WorkCount = null;
        this._GloballyInterestingWorkCount = null;
        this._IsClassicalComposer = null;
        this._PerformerPopularity = null;
        this._PerformerWeight = null;
        this._ComposerPopularity = null;
        this._ComposerWeight = null;
        this._Classicalness = null;
        this._IsNameOnly = null;
    }

}
}
