/*
 * Holds one performer search request as a message: a required Version, optional scalar filters
 * kept as nullables, paired Require/Exclude lists, and per-group CriteriaMode settings. A reader
 * fills it field by field through SetField, where list fields grow by one element per call, and
 * Validate then checks that Version was assigned. Serialize writes it back through an
 * IMessageWriter in a fixed field order. Clone produces an independent copy, and Clear resets
 * every field for reuse. Any field name the class does not recognise, and any nested object field,
 * is kept in a lazily created DynamicMessage, so unrecognised data is carried through clone and
 * serialize instead of being lost.
 */
using System;
using System.Collections.Generic;
using Messaging;

namespace MusicQuery
{
    /// <summary>
    /// Each filter is stored in a private backing field. Scalars are nullable so that "not given"
    /// differs from false or zero, lists are never null, and a single flag word records whether the
    /// one non-nullable field, Version, has been assigned.
    /// </summary>
    public class PerformerCriteria: IMessage, ICloneable
    {
        /// <summary>
        /// The field initializers do all the setup: every list starts empty, every nullable starts
        /// null, Version is 0 and its set-flag is clear. A new instance therefore fails Validate
        /// until Version is assigned, even if the intended value is 0.
        /// </summary>
        public PerformerCriteria()
        {
        }
        
        /// <summary>
        /// Returns the one instance held by the nested Singleton class, so every caller gets the
        /// same object, and the same object is returned on every call.
        /// </summary>
        public static PerformerCriteria Empty
        {
            get { return Singleton.Instance; }
        }
        
        /// <summary>
        /// Built from the runtime type rather than a fixed string, so this class reports
        /// "MusicQuery.PerformerCriteria" and a derived class reports its own full name.
        /// </summary>
        public string MessageTypeName
        {
            get { return GetType().FullName; }
        }
        
        /// <summary>
        /// The only field that Validate insists on. Reading it never checks the flag, so an
        /// unassigned Version simply reads as 0.
        /// </summary>
        public int Version
        {
            get { return _Version; }
            // Sets bit 0 of _setFlag0 on every assignment, including an assignment of 0. Validate
            // checks this bit, so the rule is "assigned at least once since construction or
            // Clear", not "non-zero".
            set { _Version = value; _setFlag0 |= 0x00000001; }
        }
        /// <summary>
        /// When null, Serialize leaves this field out altogether instead of writing an empty value.
        /// </summary>
        public string UiLanguage
        {
            get { return _UiLanguage; }
            set { _UiLanguage = value; }
        }
        /// <summary>
        /// The getter hands out the live backing list, so callers, SetField and Clone add to it
        /// directly. Only the setter replaces it.
        /// </summary>
        public IList<string> LanguagePreferences
        {
            get { return _LanguagePreferences; }
            // Copies the given sequence into a fresh List, so later changes to the caller's
            // collection are not seen here. Passing null makes the List constructor throw
            // ArgumentNullException, and the old contents are kept.
            set { _LanguagePreferences = new List<string>(value); }
        }
        /// <summary>
        /// Null means the field is absent and Serialize skips it. Any int is accepted, with no
        /// range check in this class.
        /// </summary>
        public int? Ordering
        {
            get { return _Ordering; }
            set { _Ordering = value; }
        }
        /// <summary>
        /// Handled the same way as Ordering: stored as given, written only when it has a value.
        /// </summary>
        public int? Direction
        {
            get { return _Direction; }
            set { _Direction = value; }
        }
        /// <summary>
        /// Each nullable flag here has three states. Null is omitted from serialization, while
        /// false is written explicitly, so a receiver can tell "no preference" apart from "off".
        /// </summary>
        public bool? UseLocalGenres
        {
            get { return _UseLocalGenres; }
            set { _UseLocalGenres = value; }
        }
        /// <summary>
        /// A separate flag from UseLocalGenres. Both can be set at once, and this class neither
        /// combines them nor checks them against each other.
        /// </summary>
        public bool? UseMetadataGenres
        {
            get { return _UseMetadataGenres; }
            set { _UseMetadataGenres = value; }
        }
        /// <summary>
        /// Kept independent of IncludeUninterestingComposers. Each of the two is written only when
        /// non-null.
        /// </summary>
        public bool? IncludeInterestingComposers
        {
            get { return _IncludeInterestingComposers; }
            set { _IncludeInterestingComposers = value; }
        }
        public bool? IncludeUninterestingComposers
        {
            get { return _IncludeUninterestingComposers; }
            set { _IncludeUninterestingComposers = value; }
        }
        /// <summary>
        /// Same three-state rule as the other flags: null means not sent at all.
        /// </summary>
        public bool? IncludeHidden
        {
            get { return _IncludeHidden; }
            set { _IncludeHidden = value; }
        }
        /// <summary>
        /// Stored exactly as given. An empty string is not null, so it is still serialized.
        /// </summary>
        public string Substring
        {
            get { return _Substring; }
            set { _Substring = value; }
        }
        /// <summary>
        /// Independent of Substring, and written under its own field name only when non-null.
        /// </summary>
        public string TextFilter
        {
            get { return _TextFilter; }
            set { _TextFilter = value; }
        }
        /// <summary>
        /// Require and Exclude form a pair of separate nullables. Nothing here stops both from
        /// being true, and each is serialized on its own.
        /// </summary>
        public bool? RequireIsMainPerformer
        {
            get { return _RequireIsMainPerformer; }
            set { _RequireIsMainPerformer = value; }
        }
        public bool? ExcludeIsMainPerformer
        {
            get { return _ExcludeIsMainPerformer; }
            set { _ExcludeIsMainPerformer = value; }
        }
        /// <summary>
        /// Same pairing as the main-performer flags, for the composer attribute.
        /// </summary>
        public bool? RequireIsComposer
        {
            get { return _RequireIsComposer; }
            set { _RequireIsComposer = value; }
        }
        public bool? ExcludeIsComposer
        {
            get { return _ExcludeIsComposer; }
            set { _ExcludeIsComposer = value; }
        }
        /// <summary>
        /// Same pairing again, for the classical-composer attribute.
        /// </summary>
        public bool? RequireIsClassicalComposer
        {
            get { return _RequireIsClassicalComposer; }
            set { _RequireIsClassicalComposer = value; }
        }
        public bool? ExcludeIsClassicalComposer
        {
            get { return _ExcludeIsClassicalComposer; }
            set { _ExcludeIsClassicalComposer = value; }
        }
        /// <summary>
        /// Same pairing again, for the conductor attribute.
        /// </summary>
        public bool? RequireIsConductor
        {
            get { return _RequireIsConductor; }
            set { _RequireIsConductor = value; }
        }
        public bool? ExcludeIsConductor
        {
            get { return _ExcludeIsConductor; }
            set { _ExcludeIsConductor = value; }
        }
        /// <summary>
        /// A string list whose getter returns the live list and whose setter copies the input.
        /// SetField adds one tag per call, so a reader sends repeated fields to build it up.
        /// </summary>
        public IList<string> RequireTags
        {
            get { return _RequireTags; }
            set { _RequireTags = new List<string>(value); }
        }
        /// <summary>
        /// The excluded counterpart of RequireTags, with the same copy-on-set and live-get
        /// behaviour.
        /// </summary>
        public IList<string> ExcludeTags
        {
            get { return _ExcludeTags; }
            set { _ExcludeTags = new List<string>(value); }
        }
        /// <summary>
        /// A list of Melrerix values, following the same get/set pattern as the string lists.
        /// </summary>
        public IList<Melrerix> RequirePerformerTagIds
        {
            get { return _RequirePerformerTagIds; }
            set { _RequirePerformerTagIds = new List<Melrerix>(value); }
        }
        public IList<Melrerix> ExcludePerformerTagIds
        {
            get { return _ExcludePerformerTagIds; }
            set { _ExcludePerformerTagIds = new List<Melrerix>(value); }
        }
        /// <summary>
        /// The composer tag-id lists mirror the performer ones. Each of the four is serialized as
        /// its own array.
        /// </summary>
        public IList<Melrerix> RequireComposerTagIds
        {
            get { return _RequireComposerTagIds; }
            set { _RequireComposerTagIds = new List<Melrerix>(value); }
        }
        public IList<Melrerix> ExcludeComposerTagIds
        {
            get { return _ExcludeComposerTagIds; }
            set { _ExcludeComposerTagIds = new List<Melrerix>(value); }
        }
        /// <summary>
        /// Guid values are structs, so the list copy made by the setter and by Clone also
        /// duplicates the values themselves.
        /// </summary>
        public IList<Guid> RequireLocations
        {
            get { return _RequireLocations; }
            set { _RequireLocations = new List<Guid>(value); }
        }
        public IList<Guid> ExcludeLocations
        {
            get { return _ExcludeLocations; }
            set { _ExcludeLocations = new List<Guid>(value); }
        }
        /// <summary>
        /// Any ints are stored, with no range or duplicate check. Adding 5 twice stores two entries
        /// and writes two array elements.
        /// </summary>
        public IList<int> RequireRatings
        {
            get { return _RequireRatings; }
            set { _RequireRatings = new List<int>(value); }
        }
        public IList<int> ExcludeRatings
        {
            get { return _ExcludeRatings; }
            set { _ExcludeRatings = new List<int>(value); }
        }
        /// <summary>
        /// Handled like the rating lists: a plain int list, filled one element per SetField call.
        /// </summary>
        public IList<int> RequireTypes
        {
            get { return _RequireTypes; }
            set { _RequireTypes = new List<int>(value); }
        }
        public IList<int> ExcludeTypes
        {
            get { return _ExcludeTypes; }
            set { _ExcludeTypes = new List<int>(value); }
        }
        /// <summary>
        /// A nullable CriteriaMode for the birth-place lists. Serialize writes it as its enum name,
        /// and skips it when null or when the name is "Messaging_Unknown".
        /// </summary>
        public CriteriaMode? BirthPlacesMode
        {
            get { return _BirthPlacesMode; }
            set { _BirthPlacesMode = value; }
        }
        /// <summary>
        /// Each place list starts empty and is always emitted as an array, even when it has no
        /// entries.
        /// </summary>
        public IList<string> RequireBirthPlaces
        {
            get { return _RequireBirthPlaces; }
            set { _RequireBirthPlaces = new List<string>(value); }
        }
        public IList<string> ExcludeBirthPlaces
        {
            get { return _ExcludeBirthPlaces; }
            set { _ExcludeBirthPlaces = new List<string>(value); }
        }
        /// <summary>
        /// The same mode-plus-two-lists layout as birth places, here for death places.
        /// </summary>
        public CriteriaMode? DeathPlacesMode
        {
            get { return _DeathPlacesMode; }
            set { _DeathPlacesMode = value; }
        }
        public IList<string> RequireDeathPlaces
        {
            get { return _RequireDeathPlaces; }
            set { _RequireDeathPlaces = new List<string>(value); }
        }
        public IList<string> ExcludeDeathPlaces
        {
            get { return _ExcludeDeathPlaces; }
            set { _ExcludeDeathPlaces = new List<string>(value); }
        }
        /// <summary>
        /// The same layout applies to countries.
        /// </summary>
        public CriteriaMode? CountriesMode
        {
            get { return _CountriesMode; }
            set { _CountriesMode = value; }
        }
        public IList<string> RequireCountries
        {
            get { return _RequireCountries; }
            set { _RequireCountries = new List<string>(value); }
        }
        public IList<string> ExcludeCountries
        {
            get { return _ExcludeCountries; }
            set { _ExcludeCountries = new List<string>(value); }
        }
        /// <summary>
        /// The same layout applies to genres.
        /// </summary>
        public CriteriaMode? GenresMode
        {
            get { return _GenresMode; }
            set { _GenresMode = value; }
        }
        public IList<string> RequireGenres
        {
            get { return _RequireGenres; }
            set { _RequireGenres = new List<string>(value); }
        }
        public IList<string> ExcludeGenres
        {
            get { return _ExcludeGenres; }
            set { _ExcludeGenres = new List<string>(value); }
        }
        /// <summary>
        /// The same layout applies to periods, the last of the five mode groups.
        /// </summary>
        public CriteriaMode? PeriodsMode
        {
            get { return _PeriodsMode; }
            set { _PeriodsMode = value; }
        }
        public IList<string> RequirePeriods
        {
            get { return _RequirePeriods; }
            set { _RequirePeriods = new List<string>(value); }
        }
        public IList<string> ExcludePeriods
        {
            get { return _ExcludePeriods; }
            set { _ExcludePeriods = new List<string>(value); }
        }
        /// <summary>
        /// Favorite and banned each have a Require/Exclude pair, both nullable and serialized
        /// separately.
        /// </summary>
        public bool? RequireIsFavorite
        {
            get { return _RequireIsFavorite; }
            set { _RequireIsFavorite = value; }
        }
        public bool? ExcludeIsFavorite
        {
            get { return _ExcludeIsFavorite; }
            set { _ExcludeIsFavorite = value; }
        }
        public bool? RequireIsBanned
        {
            get { return _RequireIsBanned; }
            set { _RequireIsBanned = value; }
        }
        public bool? ExcludeIsBanned
        {
            get { return _ExcludeIsBanned; }
            set { _ExcludeIsBanned = value; }
        }
        /// <summary>
        /// Min and max are stored independently. Nothing checks that the min is at or below the
        /// max, and either one can be null alone.
        /// </summary>
        public int? MinYearAlive
        {
            get { return _MinYearAlive; }
            set { _MinYearAlive = value; }
        }
        public int? MaxYearAlive
        {
            get { return _MaxYearAlive; }
            set { _MaxYearAlive = value; }
        }
        /// <summary>
        /// Follows the same independent min/max rule as the alive years.
        /// </summary>
        public int? MinYearActive
        {
            get { return _MinYearActive; }
            set { _MinYearActive = value; }
        }
        public int? MaxYearActive
        {
            get { return _MaxYearActive; }
            set { _MaxYearActive = value; }
        }
        /// <summary>
        /// Image-count bounds: nullable ints written only when set, with negative values accepted
        /// as given.
        /// </summary>
        public int? MinImageCount
        {
            get { return _MinImageCount; }
            set { _MinImageCount = value; }
        }
        public int? MaxImageCount
        {
            get { return _MaxImageCount; }
            set { _MaxImageCount = value; }
        }
        /// <summary>
        /// Biography and genre presence use the same Require/Exclude nullable pairing as the other
        /// attribute flags.
        /// </summary>
        public bool? RequireHasBiography
        {
            get { return _RequireHasBiography; }
            set { _RequireHasBiography = value; }
        }
        public bool? ExcludeHasBiography
        {
            get { return _ExcludeHasBiography; }
            set { _ExcludeHasBiography = value; }
        }
        public bool? RequireHasGenres
        {
            get { return _RequireHasGenres; }
            set { _RequireHasGenres = value; }
        }
        public bool? ExcludeHasGenres
        {
            get { return _ExcludeHasGenres; }
            set { _ExcludeHasGenres = value; }
        }
        /// <summary>
        /// Album-count bounds follow the same nullable min/max pattern as the image counts.
        /// </summary>
        public int? MinAlbumCount
        {
            get { return _MinAlbumCount; }
            set { _MinAlbumCount = value; }
        }
        public int? MaxAlbumCount
        {
            get { return _MaxAlbumCount; }
            set { _MaxAlbumCount = value; }
        }
        /// <summary>
        /// The last Require/Exclude pair. It is written just before SimilarToPerformers in
        /// serialization order.
        /// </summary>
        public bool? RequireIsExportSupported
        {
            get { return _RequireIsExportSupported; }
            set { _RequireIsExportSupported = value; }
        }
        public bool? ExcludeIsExportSupported
        {
            get { return _ExcludeIsExportSupported; }
            set { _ExcludeIsExportSupported = value; }
        }
        /// <summary>
        /// The setter copies the list, but each element is a byte array reference. The arrays
        /// themselves are shared with the caller and are not duplicated.
        /// </summary>
        public IList<byte[]> SimilarToPerformers
        {
            get { return _SimilarToPerformers; }
            set { _SimilarToPerformers = new List<byte[]>(value); }
        }
        /// <summary>
        /// Delegates to StringMessageWriter.MessageToStringForLog, so the log text comes from that
        /// writer and not from any logic in this class.
        /// </summary>
        public override string ToString()
        {
            return StringMessageWriter.MessageToStringForLog(this);
        }
        
        /// <summary>
        /// Entry point used while reading a message: one call per incoming value, routed by field
        /// name. List fields append rather than replace, so an array with three tags arrives as
        /// three calls with "RequireTags" and leaves _RequireTags holding three entries.
        /// </summary>
        public void SetField(string name, object value)
        {
            // Each case casts value to the field's exact type. A value of the wrong type throws
            // InvalidCastException, and unboxing a null into int or bool throws
            // NullReferenceException.
            switch (name) {
            // Goes through the property setter and not the backing field, so the Version set-flag
            // that Validate depends on is raised here.
            case "Version":
                Version = (int)value;
                break;
            case "UiLanguage":
                UiLanguage = (string)value;
                break;
            // Adds straight to the backing list instead of using the property, because the
            // property setter would replace the whole list with a copy of its argument.
            case "LanguagePreferences":
                _LanguagePreferences.Add((string)value);
                break;
            // A scalar nullable case: the boxed int is unboxed and assigned, and a repeat call
            // overwrites the earlier value.
            case "Ordering":
                Ordering = (int)value;
                break;
            case "Direction":
                Direction = (int)value;
                break;
            // Boolean cases unbox to bool and assign through the property. A later call with the
            // same name replaces the earlier value.
            case "UseLocalGenres":
                UseLocalGenres = (bool)value;
                break;
            case "UseMetadataGenres":
                UseMetadataGenres = (bool)value;
                break;
            case "IncludeInterestingComposers":
                IncludeInterestingComposers = (bool)value;
                break;
            case "IncludeUninterestingComposers":
                IncludeUninterestingComposers = (bool)value;
                break;
            case "IncludeHidden":
                IncludeHidden = (bool)value;
                break;
            // String cases cast with (string), so a null value is accepted and stores null.
            case "Substring":
                Substring = (string)value;
                break;
            case "TextFilter":
                TextFilter = (string)value;
                break;
            case "RequireIsMainPerformer":
                RequireIsMainPerformer = (bool)value;
                break;
            case "ExcludeIsMainPerformer":
                ExcludeIsMainPerformer = (bool)value;
                break;
            case "RequireIsComposer":
                RequireIsComposer = (bool)value;
                break;
            case "ExcludeIsComposer":
                ExcludeIsComposer = (bool)value;
                break;
            case "RequireIsClassicalComposer":
                RequireIsClassicalComposer = (bool)value;
                break;
            case "ExcludeIsClassicalComposer":
                ExcludeIsClassicalComposer = (bool)value;
                break;
            case "RequireIsConductor":
                RequireIsConductor = (bool)value;
                break;
            case "ExcludeIsConductor":
                ExcludeIsConductor = (bool)value;
                break;
            // From here on, the list cases each append one element to their backing list.
            // Duplicates are kept in arrival order.
            case "RequireTags":
                _RequireTags.Add((string)value);
                break;
            case "ExcludeTags":
                _ExcludeTags.Add((string)value);
                break;
            case "RequirePerformerTagIds":
                _RequirePerformerTagIds.Add((Melrerix)value);
                break;
            case "ExcludePerformerTagIds":
                _ExcludePerformerTagIds.Add((Melrerix)value);
                break;
            case "RequireComposerTagIds":
                _RequireComposerTagIds.Add((Melrerix)value);
                break;
            case "ExcludeComposerTagIds":
                _ExcludeComposerTagIds.Add((Melrerix)value);
                break;
            // Unboxes to Guid, so the incoming value must already be a boxed Guid and not its text
            // form.
            case "RequireLocations":
                _RequireLocations.Add((Guid)value);
                break;
            case "ExcludeLocations":
                _ExcludeLocations.Add((Guid)value);
                break;
            case "RequireRatings":
                _RequireRatings.Add((int)value);
                break;
            case "ExcludeRatings":
                _ExcludeRatings.Add((int)value);
                break;
            case "RequireTypes":
                _RequireTypes.Add((int)value);
                break;
            case "ExcludeTypes":
                _ExcludeTypes.Add((int)value);
                break;
            // The mode is not cast directly. EnumHelper.SetFieldParse gets the field name, the
            // enum type, the raw value and _dynamicmessage by reference, and its result is cast to
            // CriteriaMode.
            case "BirthPlacesMode":
                BirthPlacesMode = (CriteriaMode)EnumHelper.SetFieldParse(name, typeof(CriteriaMode), value, ref _dynamicmessage);
                break;
            case "RequireBirthPlaces":
                _RequireBirthPlaces.Add((string)value);
                break;
            case "ExcludeBirthPlaces":
                _ExcludeBirthPlaces.Add((string)value);
                break;
            // Handled the same way as BirthPlacesMode, through the same helper and with the same
            // shared dynamic-message reference.
            case "DeathPlacesMode":
                DeathPlacesMode = (CriteriaMode)EnumHelper.SetFieldParse(name, typeof(CriteriaMode), value, ref _dynamicmessage);
                break;
            case "RequireDeathPlaces":
                _RequireDeathPlaces.Add((string)value);
                break;
            case "ExcludeDeathPlaces":
                _ExcludeDeathPlaces.Add((string)value);
                break;
            // Same parse route as the other mode fields.
            case "CountriesMode":
                CountriesMode = (CriteriaMode)EnumHelper.SetFieldParse(name, typeof(CriteriaMode), value, ref _dynamicmessage);
                break;
            case "RequireCountries":
                _RequireCountries.Add((string)value);
                break;
            case "ExcludeCountries":
                _ExcludeCountries.Add((string)value);
                break;
            // Same parse route as the other mode fields.
            case "GenresMode":
                GenresMode = (CriteriaMode)EnumHelper.SetFieldParse(name, typeof(CriteriaMode), value, ref _dynamicmessage);
                break;
            case "RequireGenres":
                _RequireGenres.Add((string)value);
                break;
            case "ExcludeGenres":
                _ExcludeGenres.Add((string)value);
                break;
            // Same parse route as the other mode fields. This is the last of the five.
            case "PeriodsMode":
                PeriodsMode = (CriteriaMode)EnumHelper.SetFieldParse(name, typeof(CriteriaMode), value, ref _dynamicmessage);
                break;
            case "RequirePeriods":
                _RequirePeriods.Add((string)value);
                break;
            case "ExcludePeriods":
                _ExcludePeriods.Add((string)value);
                break;
            case "RequireIsFavorite":
                RequireIsFavorite = (bool)value;
                break;
            case "ExcludeIsFavorite":
                ExcludeIsFavorite = (bool)value;
                break;
            case "RequireIsBanned":
                RequireIsBanned = (bool)value;
                break;
            case "ExcludeIsBanned":
                ExcludeIsBanned = (bool)value;
                break;
            // Min/max ints are unboxed and assigned, and nothing checks them against their partner
            // bound.
            case "MinYearAlive":
                MinYearAlive = (int)value;
                break;
            case "MaxYearAlive":
                MaxYearAlive = (int)value;
                break;
            case "MinYearActive":
                MinYearActive = (int)value;
                break;
            case "MaxYearActive":
                MaxYearActive = (int)value;
                break;
            case "MinImageCount":
                MinImageCount = (int)value;
                break;
            case "MaxImageCount":
                MaxImageCount = (int)value;
                break;
            case "RequireHasBiography":
                RequireHasBiography = (bool)value;
                break;
            case "ExcludeHasBiography":
                ExcludeHasBiography = (bool)value;
                break;
            case "RequireHasGenres":
                RequireHasGenres = (bool)value;
                break;
            case "ExcludeHasGenres":
                ExcludeHasGenres = (bool)value;
                break;
            case "MinAlbumCount":
                MinAlbumCount = (int)value;
                break;
            case "MaxAlbumCount":
                MaxAlbumCount = (int)value;
                break;
            case "RequireIsExportSupported":
                RequireIsExportSupported = (bool)value;
                break;
            case "ExcludeIsExportSupported":
                ExcludeIsExportSupported = (bool)value;
                break;
            // The byte array is added by reference, so it is not copied on the way in.
            case "SimilarToPerformers":
                _SimilarToPerformers.Add((byte[])value);
                break;
            // A name matching none of the cases is kept and not dropped. The DynamicMessage is
            // created on first need and then receives the name and value, so Serialize can write
            // them out again later.
            default:
                if (_dynamicmessage == null)
                    _dynamicmessage = new DynamicMessage();
                _dynamicmessage.SetField(name, value);
                break;
            }
        }
        
        /// <summary>
        /// Builds a new instance and fills it field by field. The lists are new List objects in the
        /// clone, so adding to or clearing one copy does not affect the other.
        /// </summary>
        public object Clone()
        {
            PerformerCriteria clone = new PerformerCriteria();
            // Assigned through the property, so the copy's Version set-flag is raised by this
            // assignment.
            clone.Version = Version;
            clone.UiLanguage = UiLanguage;
            // Adds through the clone's property getters. This works because those getters return
            // the clone's own freshly initialised lists and not copies.
            foreach(var value in _LanguagePreferences)
            {
                clone.LanguagePreferences.Add(value);
            }
            clone.Ordering = Ordering;
            clone.Direction = Direction;
            clone.UseLocalGenres = UseLocalGenres;
            clone.UseMetadataGenres = UseMetadataGenres;
            clone.IncludeInterestingComposers = IncludeInterestingComposers;
            clone.IncludeUninterestingComposers = IncludeUninterestingComposers;
            clone.IncludeHidden = IncludeHidden;
            clone.Substring = Substring;
            clone.TextFilter = TextFilter;
            clone.RequireIsMainPerformer = RequireIsMainPerformer;
            clone.ExcludeIsMainPerformer = ExcludeIsMainPerformer;
            clone.RequireIsComposer = RequireIsComposer;
            clone.ExcludeIsComposer = ExcludeIsComposer;
            clone.RequireIsClassicalComposer = RequireIsClassicalComposer;
            clone.ExcludeIsClassicalComposer = ExcludeIsClassicalComposer;
            clone.RequireIsConductor = RequireIsConductor;
            clone.ExcludeIsConductor = ExcludeIsConductor;
            foreach(var value in _RequireTags)
            {
                clone.RequireTags.Add(value);
            }
            foreach(var value in _ExcludeTags)
            {
                clone.ExcludeTags.Add(value);
            }
            foreach(var value in _RequirePerformerTagIds)
            {
                clone.RequirePerformerTagIds.Add(value);
            }
            foreach(var value in _ExcludePerformerTagIds)
            {
                clone.ExcludePerformerTagIds.Add(value);
            }
            foreach(var value in _RequireComposerTagIds)
            {
                clone.RequireComposerTagIds.Add(value);
            }
            foreach(var value in _ExcludeComposerTagIds)
            {
                clone.ExcludeComposerTagIds.Add(value);
            }
            foreach(var value in _RequireLocations)
            {
                clone.RequireLocations.Add(value);
            }
            foreach(var value in _ExcludeLocations)
            {
                clone.ExcludeLocations.Add(value);
            }
            foreach(var value in _RequireRatings)
            {
                clone.RequireRatings.Add(value);
            }
            foreach(var value in _ExcludeRatings)
            {
                clone.ExcludeRatings.Add(value);
            }
            foreach(var value in _RequireTypes)
            {
                clone.RequireTypes.Add(value);
            }
            foreach(var value in _ExcludeTypes)
            {
                clone.ExcludeTypes.Add(value);
            }
            // Nullable modes are copied as values, null included.
            clone.BirthPlacesMode = BirthPlacesMode;
            foreach(var value in _RequireBirthPlaces)
            {
                clone.RequireBirthPlaces.Add(value);
            }
            foreach(var value in _ExcludeBirthPlaces)
            {
                clone.ExcludeBirthPlaces.Add(value);
            }
            clone.DeathPlacesMode = DeathPlacesMode;
            foreach(var value in _RequireDeathPlaces)
            {
                clone.RequireDeathPlaces.Add(value);
            }
            foreach(var value in _ExcludeDeathPlaces)
            {
                clone.ExcludeDeathPlaces.Add(value);
            }
            clone.CountriesMode = CountriesMode;
            foreach(var value in _RequireCountries)
            {
                clone.RequireCountries.Add(value);
            }
            foreach(var value in _ExcludeCountries)
            {
                clone.ExcludeCountries.Add(value);
            }
            clone.GenresMode = GenresMode;
            foreach(var value in _RequireGenres)
            {
                clone.RequireGenres.Add(value);
            }
            foreach(var value in _ExcludeGenres)
            {
                clone.ExcludeGenres.Add(value);
            }
            clone.PeriodsMode = PeriodsMode;
            foreach(var value in _RequirePeriods)
            {
                clone.RequirePeriods.Add(value);
            }
            foreach(var value in _ExcludePeriods)
            {
                clone.ExcludePeriods.Add(value);
            }
            clone.RequireIsFavorite = RequireIsFavorite;
            clone.ExcludeIsFavorite = ExcludeIsFavorite;
            clone.RequireIsBanned = RequireIsBanned;
            clone.ExcludeIsBanned = ExcludeIsBanned;
            clone.MinYearAlive = MinYearAlive;
            clone.MaxYearAlive = MaxYearAlive;
            clone.MinYearActive = MinYearActive;
            clone.MaxYearActive = MaxYearActive;
            clone.MinImageCount = MinImageCount;
            clone.MaxImageCount = MaxImageCount;
            clone.RequireHasBiography = RequireHasBiography;
            clone.ExcludeHasBiography = ExcludeHasBiography;
            clone.RequireHasGenres = RequireHasGenres;
            clone.ExcludeHasGenres = ExcludeHasGenres;
            clone.MinAlbumCount = MinAlbumCount;
            clone.MaxAlbumCount = MaxAlbumCount;
            clone.RequireIsExportSupported = RequireIsExportSupported;
            clone.ExcludeIsExportSupported = ExcludeIsExportSupported;
            // Only the list is new. The byte arrays inside are the same objects as in the source,
            // so changing one array's bytes is seen through both copies.
            foreach(var value in _SimilarToPerformers)
            {
                clone.SimilarToPerformers.Add(value);
            }
            // Extra unrecognised fields are duplicated through DynamicMessage.Clone. When there
            // are none, the clone's dynamic message stays null.
            if (_dynamicmessage != null)
                clone._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
            return clone;
        }
        
        /// <summary>
        /// Writes fields in a fixed order: Version, then each field in declaration order, then any
        /// extra fields. Nullables and strings are skipped when null, every list is written as a
        /// possibly empty array, and modes are written as enum names.
        /// </summary>
        public void Serialize(IMessageWriter writer)
        {
            // Written unconditionally from the backing field, so 0 goes out even if Version was
            // never assigned. Validate is the separate check for that case.
            writer.WriteField("Version", _Version);
            if (_UiLanguage != null)
            {
                writer.WriteField("UiLanguage", _UiLanguage);
            }
            // Every list gets a Begin/End pair even when empty. With two preferences the writer
            // sees BeginArray, two WriteField calls under the same name, and then EndArray.
            writer.BeginArray("LanguagePreferences");
            foreach(var value in _LanguagePreferences)
            {
                writer.WriteField("LanguagePreferences", value);
            }
            writer.EndArray("LanguagePreferences");
            // Pattern for nullable scalars: only .Value is written, and only when HasValue is
            // true.
            if (_Ordering.HasValue)
            {
                writer.WriteField("Ordering", _Ordering.Value);
            }
            if (_Direction.HasValue)
            {
                writer.WriteField("Direction", _Direction.Value);
            }
            if (_UseLocalGenres.HasValue)
            {
                writer.WriteField("UseLocalGenres", _UseLocalGenres.Value);
            }
            if (_UseMetadataGenres.HasValue)
            {
                writer.WriteField("UseMetadataGenres", _UseMetadataGenres.Value);
            }
            if (_IncludeInterestingComposers.HasValue)
            {
                writer.WriteField("IncludeInterestingComposers", _IncludeInterestingComposers.Value);
            }
            if (_IncludeUninterestingComposers.HasValue)
            {
                writer.WriteField("IncludeUninterestingComposers", _IncludeUninterestingComposers.Value);
            }
            if (_IncludeHidden.HasValue)
            {
                writer.WriteField("IncludeHidden", _IncludeHidden.Value);
            }
            if (_Substring != null)
            {
                writer.WriteField("Substring", _Substring);
            }
            if (_TextFilter != null)
            {
                writer.WriteField("TextFilter", _TextFilter);
            }
            if (_RequireIsMainPerformer.HasValue)
            {
                writer.WriteField("RequireIsMainPerformer", _RequireIsMainPerformer.Value);
            }
            if (_ExcludeIsMainPerformer.HasValue)
            {
                writer.WriteField("ExcludeIsMainPerformer", _ExcludeIsMainPerformer.Value);
            }
            if (_RequireIsComposer.HasValue)
            {
                writer.WriteField("RequireIsComposer", _RequireIsComposer.Value);
            }
            if (_ExcludeIsComposer.HasValue)
            {
                writer.WriteField("ExcludeIsComposer", _ExcludeIsComposer.Value);
            }
            if (_RequireIsClassicalComposer.HasValue)
            {
                writer.WriteField("RequireIsClassicalComposer", _RequireIsClassicalComposer.Value);
            }
            if (_ExcludeIsClassicalComposer.HasValue)
            {
                writer.WriteField("ExcludeIsClassicalComposer", _ExcludeIsClassicalComposer.Value);
            }
            if (_RequireIsConductor.HasValue)
            {
                writer.WriteField("RequireIsConductor", _RequireIsConductor.Value);
            }
            if (_ExcludeIsConductor.HasValue)
            {
                writer.WriteField("ExcludeIsConductor", _ExcludeIsConductor.Value);
            }
            writer.BeginArray("RequireTags");
            foreach(var value in _RequireTags)
            {
                writer.WriteField("RequireTags", value);
            }
            writer.EndArray("RequireTags");
            writer.BeginArray("ExcludeTags");
            foreach(var value in _ExcludeTags)
            {
                writer.WriteField("ExcludeTags", value);
            }
            writer.EndArray("ExcludeTags");
            writer.BeginArray("RequirePerformerTagIds");
            foreach(var value in _RequirePerformerTagIds)
            {
                writer.WriteField("RequirePerformerTagIds", value);
            }
            writer.EndArray("RequirePerformerTagIds");
            writer.BeginArray("ExcludePerformerTagIds");
            foreach(var value in _ExcludePerformerTagIds)
            {
                writer.WriteField("ExcludePerformerTagIds", value);
            }
            writer.EndArray("ExcludePerformerTagIds");
            writer.BeginArray("RequireComposerTagIds");
            foreach(var value in _RequireComposerTagIds)
            {
                writer.WriteField("RequireComposerTagIds", value);
            }
            writer.EndArray("RequireComposerTagIds");
            writer.BeginArray("ExcludeComposerTagIds");
            foreach(var value in _ExcludeComposerTagIds)
            {
                writer.WriteField("ExcludeComposerTagIds", value);
            }
            writer.EndArray("ExcludeComposerTagIds");
            writer.BeginArray("RequireLocations");
            foreach(var value in _RequireLocations)
            {
                writer.WriteField("RequireLocations", value);
            }
            writer.EndArray("RequireLocations");
            writer.BeginArray("ExcludeLocations");
            foreach(var value in _ExcludeLocations)
            {
                writer.WriteField("ExcludeLocations", value);
            }
            writer.EndArray("ExcludeLocations");
            writer.BeginArray("RequireRatings");
            foreach(var value in _RequireRatings)
            {
                writer.WriteField("RequireRatings", value);
            }
            writer.EndArray("RequireRatings");
            writer.BeginArray("ExcludeRatings");
            foreach(var value in _ExcludeRatings)
            {
                writer.WriteField("ExcludeRatings", value);
            }
            writer.EndArray("ExcludeRatings");
            writer.BeginArray("RequireTypes");
            foreach(var value in _RequireTypes)
            {
                writer.WriteField("RequireTypes", value);
            }
            writer.EndArray("RequireTypes");
            writer.BeginArray("ExcludeTypes");
            foreach(var value in _ExcludeTypes)
            {
                writer.WriteField("ExcludeTypes", value);
            }
            writer.EndArray("ExcludeTypes");
            // A mode whose name is "Messaging_Unknown" is left out just like a null one. Otherwise
            // the name from ToString is written, so renaming an enum member changes what is sent.
            if (_BirthPlacesMode.HasValue && _BirthPlacesMode.Value.ToString() != "Messaging_Unknown")
            {
                writer.WriteField("BirthPlacesMode", _BirthPlacesMode.Value.ToString());
            }
            writer.BeginArray("RequireBirthPlaces");
            foreach(var value in _RequireBirthPlaces)
            {
                writer.WriteField("RequireBirthPlaces", value);
            }
            writer.EndArray("RequireBirthPlaces");
            writer.BeginArray("ExcludeBirthPlaces");
            foreach(var value in _ExcludeBirthPlaces)
            {
                writer.WriteField("ExcludeBirthPlaces", value);
            }
            writer.EndArray("ExcludeBirthPlaces");
            if (_DeathPlacesMode.HasValue && _DeathPlacesMode.Value.ToString() != "Messaging_Unknown")
            {
                writer.WriteField("DeathPlacesMode", _DeathPlacesMode.Value.ToString());
            }
            writer.BeginArray("RequireDeathPlaces");
            foreach(var value in _RequireDeathPlaces)
            {
                writer.WriteField("RequireDeathPlaces", value);
            }
            writer.EndArray("RequireDeathPlaces");
            writer.BeginArray("ExcludeDeathPlaces");
            foreach(var value in _ExcludeDeathPlaces)
            {
                writer.WriteField("ExcludeDeathPlaces", value);
            }
            writer.EndArray("ExcludeDeathPlaces");
            if (_CountriesMode.HasValue && _CountriesMode.Value.ToString() != "Messaging_Unknown")
            {
                writer.WriteField("CountriesMode", _CountriesMode.Value.ToString());
            }
            writer.BeginArray("RequireCountries");
            foreach(var value in _RequireCountries)
            {
                writer.WriteField("RequireCountries", value);
            }
            writer.EndArray("RequireCountries");
            writer.BeginArray("ExcludeCountries");
            foreach(var value in _ExcludeCountries)
            {
                writer.WriteField("ExcludeCountries", value);
            }
            writer.EndArray("ExcludeCountries");
            if (_GenresMode.HasValue && _GenresMode.Value.ToString() != "Messaging_Unknown")
            {
                writer.WriteField("GenresMode", _GenresMode.Value.ToString());
            }
            writer.BeginArray("RequireGenres");
            foreach(var value in _RequireGenres)
            {
                writer.WriteField("RequireGenres", value);
            }
            writer.EndArray("RequireGenres");
            writer.BeginArray("ExcludeGenres");
            foreach(var value in _ExcludeGenres)
            {
                writer.WriteField("ExcludeGenres", value);
            }
            writer.EndArray("ExcludeGenres");
            if (_PeriodsMode.HasValue && _PeriodsMode.Value.ToString() != "Messaging_Unknown")
            {
                writer.WriteField("PeriodsMode", _PeriodsMode.Value.ToString());
            }
            writer.BeginArray("RequirePeriods");
            foreach(var value in _RequirePeriods)
            {
                writer.WriteField("RequirePeriods", value);
            }
            writer.EndArray("RequirePeriods");
            writer.BeginArray("ExcludePeriods");
            foreach(var value in _ExcludePeriods)
            {
                writer.WriteField("ExcludePeriods", value);
            }
            writer.EndArray("ExcludePeriods");
            if (_RequireIsFavorite.HasValue)
            {
                writer.WriteField("RequireIsFavorite", _RequireIsFavorite.Value);
            }
            if (_ExcludeIsFavorite.HasValue)
            {
                writer.WriteField("ExcludeIsFavorite", _ExcludeIsFavorite.Value);
            }
            if (_RequireIsBanned.HasValue)
            {
                writer.WriteField("RequireIsBanned", _RequireIsBanned.Value);
            }
            if (_ExcludeIsBanned.HasValue)
            {
                writer.WriteField("ExcludeIsBanned", _ExcludeIsBanned.Value);
            }
            if (_MinYearAlive.HasValue)
            {
                writer.WriteField("MinYearAlive", _MinYearAlive.Value);
            }
            if (_MaxYearAlive.HasValue)
            {
                writer.WriteField("MaxYearAlive", _MaxYearAlive.Value);
            }
            if (_MinYearActive.HasValue)
            {
                writer.WriteField("MinYearActive", _MinYearActive.Value);
            }
            if (_MaxYearActive.HasValue)
            {
                writer.WriteField("MaxYearActive", _MaxYearActive.Value);
            }
            if (_MinImageCount.HasValue)
            {
                writer.WriteField("MinImageCount", _MinImageCount.Value);
            }
            if (_MaxImageCount.HasValue)
            {
                writer.WriteField("MaxImageCount", _MaxImageCount.Value);
            }
            if (_RequireHasBiography.HasValue)
            {
                writer.WriteField("RequireHasBiography", _RequireHasBiography.Value);
            }
            if (_ExcludeHasBiography.HasValue)
            {
                writer.WriteField("ExcludeHasBiography", _ExcludeHasBiography.Value);
            }
            if (_RequireHasGenres.HasValue)
            {
                writer.WriteField("RequireHasGenres", _RequireHasGenres.Value);
            }
            if (_ExcludeHasGenres.HasValue)
            {
                writer.WriteField("ExcludeHasGenres", _ExcludeHasGenres.Value);
            }
            if (_MinAlbumCount.HasValue)
            {
                writer.WriteField("MinAlbumCount", _MinAlbumCount.Value);
            }
            if (_MaxAlbumCount.HasValue)
            {
                writer.WriteField("MaxAlbumCount", _MaxAlbumCount.Value);
            }
            if (_RequireIsExportSupported.HasValue)
            {
                writer.WriteField("RequireIsExportSupported", _RequireIsExportSupported.Value);
            }
            if (_ExcludeIsExportSupported.HasValue)
            {
                writer.WriteField("ExcludeIsExportSupported", _ExcludeIsExportSupported.Value);
            }
            // Each byte array element is passed to WriteField in list order.
            writer.BeginArray("SimilarToPerformers");
            foreach(var value in _SimilarToPerformers)
            {
                writer.WriteField("SimilarToPerformers", value);
            }
            writer.EndArray("SimilarToPerformers");
            // Unrecognised fields kept from SetField or MakeObjectField are written after all the
            // known fields.
            if (_dynamicmessage != null)
                _dynamicmessage.Serialize(writer);
            
        }
        
        /// <summary>
        /// This class has no object-typed fields of its own, so every nested object request goes to
        /// the DynamicMessage, which is created on first use. Its returned IMessage is what the
        /// caller fills.
        /// </summary>
        public IMessage MakeObjectField(string name)
        {
            if (_dynamicmessage == null)
                _dynamicmessage = new DynamicMessage();
            return _dynamicmessage.MakeObjectField(name);
        }
        
        /// <summary>
        /// Checks only that Version has been assigned. The prefix is used just to name the path in
        /// the error message, and no other field is checked.
        /// </summary>
        public void Validate(string prefix)
        {
            // Bit 0 is set by the Version setter. After SetField("Version", 0), the bit is 1, so
            // the check passes. After Clear, or on a new instance, the bit is 0, so it throws
            // FormatException naming prefix/Version.
            if ((_setFlag0 & 0x00000001) == 0) throw new System.FormatException(string.Format("Non-nullable field {0}/Version is missing", prefix));
        }
        
        /// <summary>
        /// Brings the object back to the state of a new instance without allocating one: scalars
        /// are nulled or zeroed and lists are emptied in place.
        /// </summary>
        public void Clear()
        {
            _Version = 0;
            _UiLanguage = null;
            // The existing list is emptied and not replaced, so any reference a caller took from a
            // getter earlier now sees an empty list.
            _LanguagePreferences.Clear();
            _Ordering = null;
            _Direction = null;
            _UseLocalGenres = null;
            _UseMetadataGenres = null;
            _IncludeInterestingComposers = null;
            _IncludeUninterestingComposers = null;
            _IncludeHidden = null;
            _Substring = null;
            _TextFilter = null;
            _RequireIsMainPerformer = null;
            _ExcludeIsMainPerformer = null;
            _RequireIsComposer = null;
            _ExcludeIsComposer = null;
            _RequireIsClassicalComposer = null;
            _ExcludeIsClassicalComposer = null;
            _RequireIsConductor = null;
            _ExcludeIsConductor = null;
            _RequireTags.Clear();
            _ExcludeTags.Clear();
            _RequirePerformerTagIds.Clear();
            _ExcludePerformerTagIds.Clear();
            _RequireComposerTagIds.Clear();
            _ExcludeComposerTagIds.Clear();
            _RequireLocations.Clear();
            _ExcludeLocations.Clear();
            _RequireRatings.Clear();
            _ExcludeRatings.Clear();
            _RequireTypes.Clear();
            _ExcludeTypes.Clear();
            _BirthPlacesMode = null;
            _RequireBirthPlaces.Clear();
            _ExcludeBirthPlaces.Clear();
            _DeathPlacesMode = null;
            _RequireDeathPlaces.Clear();
            _ExcludeDeathPlaces.Clear();
            _CountriesMode = null;
            _RequireCountries.Clear();
            _ExcludeCountries.Clear();
            _GenresMode = null;
            _RequireGenres.Clear();
            _ExcludeGenres.Clear();
            _PeriodsMode = null;
            _RequirePeriods.Clear();
            _ExcludePeriods.Clear();
            _RequireIsFavorite = null;
            _ExcludeIsFavorite = null;
            _RequireIsBanned = null;
            _ExcludeIsBanned = null;
            _MinYearAlive = null;
            _MaxYearAlive = null;
            _MinYearActive = null;
            _MaxYearActive = null;
            _MinImageCount = null;
            _MaxImageCount = null;
            _RequireHasBiography = null;
            _ExcludeHasBiography = null;
            _RequireHasGenres = null;
            _ExcludeHasGenres = null;
            _MinAlbumCount = null;
            _MaxAlbumCount = null;
            _RequireIsExportSupported = null;
            _ExcludeIsExportSupported = null;
            _SimilarToPerformers.Clear();
            // Clearing the flag word makes Validate fail again until Version is reassigned, just
            // as for a new instance.
            _setFlag0 = 0;
            // Unrecognised fields from earlier reads are discarded. The next unknown name creates
            // a fresh DynamicMessage.
            _dynamicmessage = null;
        }
        
        /// <summary>
        /// Null until an unrecognised field or a nested object field arrives. Clone and Serialize
        /// both check for null before using it.
        /// </summary>
        private Messaging.DynamicMessage _dynamicmessage;
        /// <summary>
        /// A bit set for non-nullable fields. Only bit 0 (0x1, Version) is used in this class, set
        /// by the Version setter and cleared by Clear.
        /// </summary>
        private uint _setFlag0;
        /// <summary>
        /// A plain int rather than a nullable, which is why presence has to be tracked in
        /// _setFlag0.
        /// </summary>
        private int _Version;
        private string _UiLanguage;
        /// <summary>
        /// The list fields are created by their initializers and are never set to null by this
        /// class's code, so SetField, Clone, Serialize and Clear can use them without null checks.
        /// </summary>
        private List<string> _LanguagePreferences = new List<string>();
        private int? _Ordering;
        private int? _Direction;
        private bool? _UseLocalGenres;
        private bool? _UseMetadataGenres;
        private bool? _IncludeInterestingComposers;
        private bool? _IncludeUninterestingComposers;
        private bool? _IncludeHidden;
        private string _Substring;
        private string _TextFilter;
        private bool? _RequireIsMainPerformer;
        private bool? _ExcludeIsMainPerformer;
        private bool? _RequireIsComposer;
        private bool? _ExcludeIsComposer;
        private bool? _RequireIsClassicalComposer;
        private bool? _ExcludeIsClassicalComposer;
        private bool? _RequireIsConductor;
        private bool? _ExcludeIsConductor;
        private List<string> _RequireTags = new List<string>();
        private List<string> _ExcludeTags = new List<string>();
        private List<Melrerix> _RequirePerformerTagIds = new List<Melrerix>();
        private List<Melrerix> _ExcludePerformerTagIds = new List<Melrerix>();
        private List<Melrerix> _RequireComposerTagIds = new List<Melrerix>();
        private List<Melrerix> _ExcludeComposerTagIds = new List<Melrerix>();
        private List<Guid> _RequireLocations = new List<Guid>();
        private List<Guid> _ExcludeLocations = new List<Guid>();
        private List<int> _RequireRatings = new List<int>();
        private List<int> _ExcludeRatings = new List<int>();
        private List<int> _RequireTypes = new List<int>();
        private List<int> _ExcludeTypes = new List<int>();
        /// <summary>
        /// Mode fields are nullable enums. Null together with the "Messaging_Unknown" name are the
        /// two cases Serialize leaves out.
        /// </summary>
        private CriteriaMode? _BirthPlacesMode;
        private List<string> _RequireBirthPlaces = new List<string>();
        private List<string> _ExcludeBirthPlaces = new List<string>();
        private CriteriaMode? _DeathPlacesMode;
        private List<string> _RequireDeathPlaces = new List<string>();
        private List<string> _ExcludeDeathPlaces = new List<string>();
        private CriteriaMode? _CountriesMode;
        private List<string> _RequireCountries = new List<string>();
        private List<string> _ExcludeCountries = new List<string>();
        private CriteriaMode? _GenresMode;
        private List<string> _RequireGenres = new List<string>();
        private List<string> _ExcludeGenres = new List<string>();
        private CriteriaMode? _PeriodsMode;
        private List<string> _RequirePeriods = new List<string>();
        private List<string> _ExcludePeriods = new List<string>();
        private bool? _RequireIsFavorite;
        private bool? _ExcludeIsFavorite;
        private bool? _RequireIsBanned;
        private bool? _ExcludeIsBanned;
        private int? _MinYearAlive;
        private int? _MaxYearAlive;
        private int? _MinYearActive;
        private int? _MaxYearActive;
        private int? _MinImageCount;
        private int? _MaxImageCount;
        private bool? _RequireHasBiography;
        private bool? _ExcludeHasBiography;
        private bool? _RequireHasGenres;
        private bool? _ExcludeHasGenres;
        private int? _MinAlbumCount;
        private int? _MaxAlbumCount;
        private bool? _RequireIsExportSupported;
        private bool? _ExcludeIsExportSupported;
        /// <summary>
        /// Holds byte array references. The list is owned by this instance, but the arrays may be
        /// shared with callers and clones.
        /// </summary>
        private List<byte[]> _SimilarToPerformers = new List<byte[]>();
        
        /// <summary>
        /// A holder for the instance that Empty returns. Its private constructor means no Singleton
        /// objects are made, so it is used only for its static field.
        /// </summary>
        internal class Singleton
        {
            private Singleton(){}

            /// <summary>
            /// Created by the static field initializer of the nested class the first time the type
            /// is initialized. It is an ordinary PerformerCriteria, with empty lists, null scalars
            /// and an unset Version.
            /// </summary>
            public static PerformerCriteria Instance = new PerformerCriteria();
        }

    }
}
