/*
 * Turns a bag of raw, multi-valued audio tag pairs into one typed track description, and
 * serializes that description back to a dictionary with fixed uppercase keys. The tags come from
 * ID3 frame names, Vorbis and FLAC fields, MP4 atoms and tool-specific keys. The parsing
 * constructor first normalizes keys, then runs _ParseRawTags for format-specific keys and fallback
 * chains, then _ParseCleanTags for the keys that ToCleanTags writes. Because the clean pass runs
 * second, its values win. _FixMissingMediaTrackNumbers then adds path-based and album-title disc
 * numbers, and the constructor finally nulls any nonpositive counts and lengths. The static
 * _TryParse helpers turn single values into ints, doubles, bools, dates and lists, returning null
 * or an empty date instead of throwing, while MusicTagsSettings supplies the delimiter sets that
 * split multi-artist and multi-genre values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Base;
using ZalsabexBase;

namespace Zalsabex
{
    /// <summary>
    /// Holds the parsed result. Every list property starts as an empty list in the parameterless
    /// constructor, so the parse code can call AddNoDups without null checks. Scalar and nullable
    /// properties stay null until some tag supplies them, which lets the parse passes use ?? and
    /// null checks to tell "unset" from a real value.
    /// </summary>
    public class MusicTags 
    {
        /// <summary>
        /// Supplies ArtistDelimiters and GenreDelimiters for splitting multi-valued tags. The
        /// parsing constructor assigns it again after chaining to the parameterless one, which a
        /// readonly field allows inside any constructor body; a null argument falls back to
        /// MusicTagsSettings.Default in both places.
        /// </summary>
        readonly MusicTagsSettings Settings;

        //basic.  flag if "music", not some loop/intro/external/etc
        public bool   IsMusic      { get; set; }
        /// <summary>
        /// The podcast and audiobook flags are set in _ParseRawTags from marker keys or a TCON
        /// value, and setting either one also clears IsMusic. Neither is written back by
        /// ToCleanTags.
        /// </summary>
        public bool   IsPodcast    { get; set; }
        public bool   IsAudioBook  { get; set; }
        /// <summary>
        /// Set only when ROONRADIOBAN holds a true-like string, and written back as ROONRADIOBAN=1.
        /// A false value produces no key at all.
        /// </summary>
        public bool   IsRadioBan   { get; set; }

        /// <summary>
        /// Title and Album first come from the ID3 frames TIT2 and TALB in the raw pass, but a
        /// TITLE or ALBUM value read in the clean pass replaces them. Album can afterwards lose a
        /// trailing disc marker in _FixMissingMediaTrackNumbers.
        /// </summary>
        public string Title        { get; set; }
        public string Album        { get; set; }
        /// <summary>
        /// A path passed to the constructor takes precedence; otherwise _ParseCleanTags takes the
        /// ORIGINALPATH tag. When set, the path feeds TrackNumberFromFilename and
        /// MediaNumberFromFilename.
        /// </summary>
        public string OriginalPath { get; set; }
        /// <summary>
        /// The raw pass uses the first parseable value among TDOR, TDRC, TDRL, RELEASED, DATE and
        /// YEAR. A RELEASEDATE tag read in the clean pass then replaces it when that tag parses.
        /// </summary>
        public Eldelin.NullDateValue ReleaseDate { get; set; }

        //more detail
        public int? TrackNumber           { get; set; }

        /// <summary>
        /// Comes from the part after a slash in TRCK/TRACK/TRACKNUMBER, e.g. "3/12" gives 12.
        /// Failing that it comes from TRACKTOTAL/TRACKCOUNT/TOTALTRACKS, and a clean TRACKCOUNT
        /// value overrides either.
        /// </summary>
        public int? TrackCount            { get; set; }

        /// <summary>
        /// Set from the path whenever a path is known, even to null. This parsing code never copies
        /// it into TrackNumber, so both numbers stay available side by side.
        /// </summary>
        public int? TrackNumberFromFilename { get; set; }

        //from /disc 1/ or maybe something altogether different in future
        public int? MediaNumberFromFilename { get; set; }
                            
        /// <summary>
        /// Taken from TPOS/DISCNUMBER/DISC/MEDIA/"DISC #" in the raw pass, then from MEDIANUMBER.
        /// If both are absent, it is filled from a disc number found in the album title.
        /// </summary>
        public int? MediaNumber           { get; set; }
        
        /// <summary>
        /// Raised to MediaNumber whenever it is smaller, so a count of 1 with disc 2 becomes 2.
        /// </summary>
        public int? MediaCount            { get; set; }

        /// <summary>
        /// Whole seconds. BestEffortLengthMs multiplies it by 1000 only when neither FrameCount
        /// with SampleRate nor LengthMs gives a length.
        /// </summary>
        public int? Length                { get; set; }

        /// <summary>
        /// The raw pass fills this from LENGTH (seconds times 1000), then LENGTHMS, then TLEN, and
        /// the later positive values overwrite earlier ones; a clean LENGTHMS value read afterwards
        /// replaces all of them.
        /// </summary>
        public int? LengthMs              { get; set; }

        public string AlbumArtist         { get; set; }

        public string Artist              { get; set; }

        /// <summary>
        /// The streaming import dates are stored in tag text as DateTime.ToBinary longs and read
        /// back with DateTime.FromBinary, so both the ticks and the DateTimeKind survive a round
        /// trip.
        /// </summary>
        public DateTime? TidalImportDate { get; set; }

        public DateTime? QobuzImportDate { get; set; }

        public DateTime? KKBoxImportDate { get; set; }

        /// <summary>
        /// Parsed with DateTime.Parse from ITUNESIMPORTDATE. ToCleanTags does not write this value
        /// or ITunesPlayCount.
        /// </summary>
        public DateTime? ITunesImportDate { get; set; }

        public int? ITunesPlayCount { get; set; }

        public string AlbumUid { get; set; }


        /// <summary>
        /// The CD sector length and the CD track fields are only read from and written to their own
        /// keys. The constructor nulls a sector length of zero or less.
        /// </summary>
        public int? CdSectorLength { get; set; }

        public int? CdTrackNumber { get; set; }

        public int? CdTrackCount { get; set; }


        /// <summary>
        /// Each id is built from the tag text paired with the matching SooType, and ToCleanTags
        /// writes back its StringData.
        /// </summary>
        public Sooid? TidalAlbumId { get; set; }

        public Sooid? TidalTrackId { get; set; }

        public Sooid? QobuzAlbumId { get; set; }

        public Sooid? QobuzTrackId { get; set; }

        public Sooid? KKBoxAlbumId { get; set; }

        public Sooid? KKBoxTrackId { get; set; }


        /// <summary>
        /// Stored under the key TIDALTRACKCOPYRIGHT, both when read and when written.
        /// </summary>
        public string TrackRights { get; set; }

        /// <summary>
        /// Read back by splitting on commas and dropping empty entries; ToCleanTags joins the list
        /// with commas.
        /// </summary>
        public IList<string> UserTags { get; set; }

        /// <summary>
        /// These flags are nullable so that an absent tag stays distinct from an explicit "0". Each
        /// one is written as "1" or "0" when set.
        /// </summary>
        public bool? IsSingle       { get; set; }
        public bool? IsLive         { get; set; }
        public bool? IsBootleg      { get; set; }
        /// <summary>
        /// The parsing code only ever sets this flag to true, from an ISCOMPILATION, COMPILATION or
        /// TCMP value that is true-like or equals "compilation".
        /// </summary>
        public bool? IsCompilation  { get; set; }
        public bool? IsExtendedPlay { get; set; }
        public bool? IsSoundtrack   { get; set; }


        /// <summary>
        /// Serialized as a pipe-joined list of Sooid.Encode strings. When read back, any entry that
        /// Sooid.Decode rejects is dropped instead of failing the whole tag.
        /// </summary>
        public IList<Sooid> ImageFileKeys { get; set; }
        public IList<String> ImageUrls { get; set; }

        /// <summary>
        /// FORMATDETECTVERSION is passed through as an int. Format keeps only the names listed in
        /// the FORMAT switch, so other values leave it unchanged.
        /// </summary>
        public int? FormatDetectVersion { get; set; }
        public string Format            { get; set; }

        /// <summary>
        /// A sample rate is accepted only when it is a multiple of 44100 or 48000, or one of the
        /// listed low rates. MQASampleRate accepts the two multiples only.
        /// </summary>
        public int? SampleRate          { get; set; }
        public int? MQASampleRate       { get; set; }

        public int? BitsPerSample       { get; set; }
        public int? Channels            { get; set; }
        public string ChannelLayout     { get; set; }

        public int? BitRate             { get; set; }
        /// <summary>
        /// Together with a positive SampleRate, this gives the most exact duration in
        /// BestEffortLengthMs.
        /// </summary>
        public long? FrameCount         { get; set; }

// ReplayGain stuff
        public double? ReplayGainTrackGainDb          { get; set; }
        /// <summary>
        /// The peaks are plain linear numbers, and their tags are parsed without any suffix
        /// stripping. The gain values have a trailing "dB" removed before parsing.
        /// </summary>
        public double? ReplayGainTrackPeakLinear      { get; set; }
        public double? ReplayGainAlbumGainDb          { get; set; }
        public double? ReplayGainAlbumPeakLinear      { get; set; }
        /// <summary>
        /// Always held in LUFS. A value tagged in dB has 107 subtracted, so "89 dB" becomes -18.
        /// </summary>
        public double? ReplayGainReferenceLoudnessLUFS { get; set; }

// comment & version tags
        public string Comment { get; set; }
        public string Version { get; set; }

        /// <summary>
        /// Written in the round-trip format "o" and read back with DateTime.Parse. An unparseable
        /// value only logs a warning and leaves this null.
        /// </summary>
        public DateTime? ImportDate { get; set; }

        /// <summary>
        /// Work and Part each take the first non-blank value from a chain of keys used by different
        /// taggers; Section and WorkId are read from a single key each.
        /// </summary>
        public string Work { get; set; }
        public string Part { get; set; }
        public string Section { get; set; }
        public string WorkId { get; set;}

        public string PerformanceLocation { get; set; }

        public Eldelin.NullDateValue PerformanceDate { get; set; }

        public Eldelin.NullDateValue PerformanceStartDate { get; set; }
        public Eldelin.NullDateValue PerformanceEndDate { get; set; }

        /// <summary>
        /// Read from PRIMARYVERSION when that key is present, otherwise from BESTVERSION, and
        /// written back only as PRIMARYVERSION.
        /// </summary>
        public bool? IsPrimaryVersion { get; set; }

        /// <summary>
        /// Filled from whichever fallback source finally produced AlbumArtist, and then from every
        /// album-artist style key, each value added without duplicates.
        /// </summary>
        public IList<String> AlbumPerformers { get; set; }
        public IList<String> Performers { get; set; }
        public IList<String> Soloists { get; set; }
        public IList<String> Conductors { get; set; }
        public IList<String> Producers { get; set; }
        public IList<String> Lyricists { get; set; }
        public IList<String> Librettists { get; set; }
        public IList<String> Vocalists { get; set; }
        public IList<String> RemixedBy { get; set; }
        public IList<String> Featuring { get; set; }
        public IList<String> DjMixers { get; set; }
        public IList<String> Mixers { get; set; }
        public IList<String> Engineers { get; set; }
        public IList<String> Arrangers { get; set; }
        public IList<String> Composers { get; set; }
        public IList<String> Ensembles { get; set; }
        public IList<String> Orchestras { get; set; }
        public IList<String> Authors { get; set; }
        public IList<String> Writers { get; set; }
        /// <summary>
        /// Pairs built from the PERSONNEL and involved-people tags. ToCleanTags writes each pair as
        /// Item1, a tab, then Item2, and the PERSONNEL parser splits on a tab first, so written
        /// pairs read back the same way.
        /// </summary>
        public IList<Tuple<string, string>> Personnel { get; set; }
        /// <summary>
        /// Read from and written to ROONTRACKTAG and ROONALBUMTAG, split using
        /// MusicTagDelimiters.SemiLine rather than the artist delimiters.
        /// </summary>
        public IList<String> ZalsabexTrackTags { get; set; }
        public IList<String> ZalsabexAlbumTags { get; set; }

        /// <summary>
        /// Collected without duplicates from GENRE, STYLE, STYLES and GENRES, split by
        /// Settings.GenreDelimiters.
        /// </summary>
        public IList<String> Genres { get; set; }


        /// <summary>
        /// For each single-valued field here, the last value returned across its alias keys wins.
        /// </summary>
        public string ProductCode { get; set; }
        public string Country { get; set; }
        public string Isrc { get; set; }
        /// <summary>
        /// Filled with Add rather than AddNoDups, so the same label found under TPUB and LABEL
        /// appears twice.
        /// </summary>
        public IList<String> Labels { get; set; }
        public string CatalogNumber { get; set; }
        /// <summary>
        /// Assigned once for every value found under its alias keys, so the last one decides, even
        /// when it fails to parse and leaves an empty date.
        /// </summary>
        public Eldelin.NullDateValue OriginalReleaseDate { get; set; }

        /// <summary>
        /// Each lyric value goes to SyncedLyrics when IsLRCish accepts it, and to Lyrics otherwise.
        /// </summary>
        public string Lyrics { get; set; }
        public string SyncedLyrics { get; set; }

        /// <summary>
        /// Holds at least two integers parsed from a comma list; any non-number makes the whole
        /// list null. TocIndex is stored alongside as a plain int.
        /// </summary>
        public int[] Toc { get; set; }
        public int? TocIndex { get; set; }

        /// <summary>
        /// Emits one "KEY ==&gt; value" line for each value in ToCleanTags, so multi-valued keys
        /// such as GENRE appear once per value, in the order the dictionary enumerates them.
        /// </summary>
        public override string ToString()
        {
            //treat this as a random access key value store....
            var buf = new System.Text.StringBuilder();
            foreach (var group in ToCleanTags())
            {
                foreach (var val in group)
                {
                    buf.AppendLine(group.Key + " ==> " + val);
                }
            }
            return buf.ToString();
        }


        /// <summary>
        /// Both MultiDictionary overloads normalize keys by uppercasing them and expanding TXXX
        /// entries. The overload without a path leaves OriginalPath to the ORIGINALPATH tag.
        /// </summary>
        public MusicTags(Base.MultiDictionary<string, string> tags, MusicTagsSettings settings = null)
            : this(tags, null, true, settings)
        {
        }

        public MusicTags(Base.MultiDictionary<string, string> tags, string originalpath, MusicTagsSettings settings = null)
            : this(tags, originalpath, true, settings)
        {
        }

        /// <summary>
        /// The tuple and pair overloads uppercase keys in _MakeDictionary and skip TXXX expansion.
        /// </summary>
        public MusicTags(IEnumerable<Tuple<string, string>> tags, MusicTagsSettings settings = null)
            : this(_MakeDictionary(tags), null, false, settings)
        {
        }

        public MusicTags(IEnumerable<KeyValuePair<string, string>> tags, MusicTagsSettings settings = null)
            : this(_MakeDictionary(tags), null, false, settings)
        {
        }

        /// <summary>
        /// Starts a track as plain music with every list empty. The parsing constructor chains here
        /// first, so all later parse steps can add to the lists directly.
        /// </summary>
        public MusicTags(MusicTagsSettings settings = null)
        {
            Settings = settings ?? MusicTagsSettings.Default;

            IsMusic     = true;
            IsPodcast   = false;
            IsRadioBan  = false;
            IsAudioBook = false;

            ImageFileKeys = new List<Sooid>();
            ImageUrls = new List<String>();

            Genres = new List<String>();

            UserTags = new List<String>();
            Performers = new List<String>();
            AlbumPerformers = new List<String>();
            Soloists = new List<String>();
            Conductors = new List<String>();
            Producers = new List<String>();
            Lyricists = new List<String>();
            Librettists = new List<String>();
            Vocalists = new List<String>();
            RemixedBy = new List<String>();
            Featuring = new List<String>();
            DjMixers = new List<String>();
            Arrangers = new List<String>();
            Ensembles = new List<String>();
            Orchestras = new List<String>();
            Engineers = new List<String>();
            Mixers = new List<String>();
            Composers = new List<String>();
            Authors = new List<String>();
            Writers = new List<String>();
            ZalsabexTrackTags = new List<String>();
            ZalsabexAlbumTags = new List<String>();
            Personnel = new List<Tuple<string, string>>();
            Labels = new List<String>();
        }

        // parses tags.  normalzekeys will also handle "TXXX[ORIGINALARTIST]" type tags
        MusicTags(Base.MultiDictionary<string, string> tags, string originalpath, bool normalizekeys, MusicTagsSettings settings = null)
            : this((MusicTagsSettings)null) // just to parse using default settings
        {
            ST.Start("parse tags");
            // Assigned again because the chained call ran with the default settings; the value set
            // here is what the parse steps below use for their delimiters.
            Settings = settings ?? MusicTagsSettings.Default;

            OriginalPath = originalpath;
            // Rebuilds the dictionary with uppercased keys, e.g. "title" becomes "TITLE", so every
            // lookup below can use uppercase names only.
            if (normalizekeys)
            {
                var ntags = tags;
                tags = new MultiDictionary<string, string>();
                foreach (var group in ntags)
                {
                    foreach (var val in group)
                    {
                        tags.Add(group.Key.ToUpper(), val);
                    }
                }
                // TXXX values are read from the original dictionary, so only a key spelled exactly
                // "TXXX" is expanded. The text between the first '[' and the first ']' becomes the
                // new key, uppercased, e.g. "[originalartist]" gives ORIGINALARTIST.
                foreach (var val in ntags.GetValues("TXXX"))
                {
                    // Any out-of-range substring on a malformed value is swallowed, which skips
                    // just that entry.
                    try
                    {
                        var off0 = val.IndexOf('[');
                        if (off0 != -1)
                        {
                            int off1 = val.IndexOf(']');
                            if (off1 != -1 && off1 > off0)
                            {
                                int len = (off1 - off0 - 1);
                                string key = val.Substring(off0 + 1, len).ToUpper();
                                string parsedval = val.Substring(4 + 2 * len);
                                tags.Add(key, parsedval);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            // The raw pass runs first and the clean pass second, so a value under a key that
            // ToCleanTags writes overrides one guessed from format-specific keys.
            _ParseRawTags(tags);
            _ParseCleanTags(tags);

            // This step runs after both passes because it strips disc text from the final Album
            // and fills MediaNumber only when both passes left it null.
            _FixMissingMediaTrackNumbers(OriginalPath, tags);

            // Repeats the clamp, e.g. MEDIACOUNT "1" with MEDIANUMBER "3" gives a count of 3.
            if (MediaCount.HasValue && MediaNumber.HasValue && (MediaCount.Value < MediaNumber.Value))
                MediaCount = MediaNumber;

            // remove malformed numbers
            if(TrackNumber.HasValue && TrackNumber <= 0)
                TrackNumber = null;
            // Zero or negative numbers count as absent, e.g. a track "0" or a length "-5" becomes
            // null, so readers only ever see positive values in these fields.
            if (TrackNumberFromFilename.HasValue && TrackNumberFromFilename <= 0)
                TrackNumberFromFilename = null;
            if (MediaNumberFromFilename.HasValue && MediaNumberFromFilename <= 0)
                MediaNumberFromFilename = null;
            if (Length.HasValue && Length <= 0)
                Length = null;
            if (LengthMs.HasValue && LengthMs <= 0)
                LengthMs = null;
            if (CdSectorLength.HasValue && CdSectorLength <= 0)
                CdSectorLength = null;
            ST.End("parse tags");

        }

        /// <summary>
        /// Picks the most exact source available. For example, FrameCount 1323000 at SampleRate
        /// 44100 gives 30000 ms. If that pair is missing, a positive LengthMs is used as is, and as
        /// a last step Length 215 gives 215000.
        /// </summary>
        public int BestEffortLengthMs
        {
            get
            {
                int ret = 0;
                if (FrameCount.HasValue && FrameCount.Value > 0 && SampleRate.HasValue && SampleRate.Value>0)
                {
                    // Multiplying by 1000d makes the division floating point before the result is
                    // truncated to int, so the frame count cannot overflow the multiplication.
                    ret=(int)(1000d * FrameCount.Value / SampleRate.Value);
                }
                else if (LengthMs.HasValue && LengthMs.Value>0)
                {
                    ret=LengthMs.Value;
                }
                else if (Length.HasValue)
                {
                    // This is the last resort. The property returns 0 when no length source is
                    // known at all.
                    ret = Length.Value*1000;
                }
                return ret;
            }
        }


        /// <summary>
        /// Uppercases keys so that callers passing "Artist" or "ARTIST" both reach the same
        /// lookups; TXXX entries are not expanded here.
        /// </summary>
        static MultiDictionary<string, string> _MakeDictionary(IEnumerable<Tuple<string, string>> tags)
        {
            var ret = new MultiDictionary<string, string>();
            foreach (var tuple in tags)
            {
                ret.Add(tuple.Item1.ToUpper(), tuple.Item2);
            }
            return ret;
        }

        static MultiDictionary<string, string> _MakeDictionary(IEnumerable<KeyValuePair<string, string>> tags)
        {
            var ret = new MultiDictionary<string, string>();
            foreach (var tuple in tags)
            {
                ret.Add(tuple.Key.ToUpper(), tuple.Value);
            }
            return ret;
        }

        /// <summary>
        /// Serializes to the keys that _ParseCleanTags and _ParseRawTags read back. Single values
        /// use Replace, and each list item is added with Add so the lists can be rebuilt. Unset
        /// nullable fields and empty lists produce no key at all.
        /// </summary>
        public MultiDictionary<string, string> ToCleanTags()
        {
            var ret = new MultiDictionary<string, string>();
            
            if (CdSectorLength != null)      ret.Replace("CDSECTORLENGTH",CdSectorLength.ToString());
            if (CdTrackCount != null)        ret.Replace("CDTRACKCOUNT",CdTrackCount.ToString());
            if (CdTrackNumber != null)       ret.Replace("CDTRACKNUMBER",CdTrackNumber.ToString());
            if (Title != null)               ret.Replace("TITLE",Title);
            if (Album != null)               ret.Replace("ALBUM",Album);
            if (AlbumArtist != null)         ret.Replace("ALBUMARTIST",AlbumArtist);
            if (Artist != null)              ret.Replace("ARTIST",Artist);
            if (TrackCount != null)          ret.Replace("TRACKCOUNT",TrackCount.ToString());
            if (TrackNumber != null)         ret.Replace("TRACKNUMBER",TrackNumber.ToString());
            if (TrackNumberFromFilename != null) ret.Replace("TRACKNUMBERFROMFILENAME", TrackNumberFromFilename.ToString());
            if (MediaNumberFromFilename != null) ret.Replace("MEDIANUMBERFROMFILENAME", MediaNumberFromFilename.ToString());
            if (Length != null)              ret.Replace("LENGTH",Length.ToString());
            if (LengthMs != null)            ret.Replace("LENGTHMS",LengthMs.ToString());
            if (MediaCount != null)          ret.Replace("MEDIACOUNT",MediaCount.ToString());
            if (MediaNumber != null)         ret.Replace("MEDIANUMBER",MediaNumber.ToString());
            if (Comment != null)             ret.Replace("COMMENT",Comment);
            if (Version != null)             ret.Replace("VERSION",Version.ToString());
            if (Work != null)                ret.Replace("WORK",Work.ToString());
            if (Part != null)                ret.Replace("PART",Part.ToString());
            if (Section != null)             ret.Replace("SECTION",Section.ToString());
            if (WorkId != null)              ret.Replace("WORKID",WorkId.ToString());
            // The "o" round-trip format keeps the full precision and kind, and DateTime.Parse in
            // _ParseCleanTags reads it back.
            if (ImportDate != null)          ret.Replace("IMPORTDATE",ImportDate.Value.ToString("o"));
            // Joined with commas; the reader splits on commas and drops empty entries.
            if (UserTags.Count > 0)          ret.Replace("USERTAGS",string.Join(",",UserTags));
            if (AlbumUid != null)            ret.Replace("ALBUMUID", AlbumUid);
            if (TidalAlbumId != null)        ret.Replace("TIDALALBUMID", TidalAlbumId.Value.StringData);
            if (TidalTrackId != null)        ret.Replace("TIDALTRACKID", TidalTrackId.Value.StringData);
            if (QobuzAlbumId != null)        ret.Replace("QOBUZALBUMID", QobuzAlbumId.Value.StringData);
            if (QobuzTrackId != null)        ret.Replace("QOBUZTRACKID", QobuzTrackId.Value.StringData);
            if (KKBoxAlbumId != null)        ret.Replace("KKBOXALBUMID", KKBoxAlbumId.Value.StringData);
            if (KKBoxTrackId != null)        ret.Replace("KKBOXTRACKID", KKBoxTrackId.Value.StringData);
            if (OriginalPath != null)        ret.Replace("ORIGINALPATH",OriginalPath);
            // Booleans become "1" or "0", which IsBooleanTrue maps back to true and false.
            if (IsSingle != null)            ret.Replace("ISSINGLE", IsSingle.Value ? "1" : "0");
            // LIVE, BOOTLEG and PRIMARYVERSION are written under these shorter names, and
            // _ParseCleanTags reads the same names.
            if (IsLive != null)              ret.Replace("LIVE", IsLive.Value ? "1" : "0");
            if (IsBootleg != null)           ret.Replace("BOOTLEG", IsBootleg.Value ? "1" : "0");
            if (IsCompilation != null)       ret.Replace("ISCOMPILATION", IsCompilation.Value ? "1" : "0");
            if (IsExtendedPlay != null)      ret.Replace("ISEXTENDEDPLAY", IsExtendedPlay.Value ? "1" : "0");
            if (IsSoundtrack != null)        ret.Replace("ISSOUNDTRACK", IsSoundtrack.Value ? "1" : "0");
            if (IsPrimaryVersion != null)    ret.Replace("PRIMARYVERSION", IsPrimaryVersion.Value ? "1" : "0");
            // Each key is encoded with Sooid.Encode and the results are joined with '|', which
            // _TryParsePipeDelimitedString splits again.
            if (ImageFileKeys.Count > 0)     ret.Replace("IMAGEFILEKEYS", string.Join("|", ImageFileKeys.Select(x => x.Encode()).ToArray()));
            if (ImageUrls.Count > 0)         ret.Replace("IMAGEURLS", string.Join("|", ImageUrls));
            if (FormatDetectVersion != null) ret.Replace("FORMATDETECTVERSION",FormatDetectVersion.ToString());
            if (Format != null)              ret.Replace("FORMAT",Format);
            if (SampleRate != null)          ret.Replace("SAMPLERATE",SampleRate.ToString());
            if (MQASampleRate != null)       ret.Replace("MQASAMPLERATE",MQASampleRate.ToString());
            if (BitsPerSample != null)       ret.Replace("BITSPERSAMPLE",BitsPerSample.ToString());
            if (ChannelLayout != null)       ret.Replace("CHANNELLAYOUT",ChannelLayout);
            if (Channels != null)            ret.Replace("CHANNELS",Channels.ToString());
            if (FrameCount != null)          ret.Replace("FRAMECOUNT",FrameCount.ToString());
            if (BitRate != null)             ret.Replace("BITRATE",BitRate.ToString());
            // Only a true value is written; false leaves the key out.
            if (IsRadioBan)                  ret.Replace("ROONRADIOBAN","1");
            // Written as a plain comma list, which _TryParseToc reads back if it holds at least
            // two numbers.
            if (Toc != null)                 ret.Replace("TOC", string.Join(",", Toc.Select(x => x.ToString())));
            if (TocIndex != null)            ret.Replace("TOCINDEX", TocIndex.ToString());
            if (TrackRights != null)         ret.Replace("TIDALTRACKCOPYRIGHT", TrackRights);
            // ToBinary longs as text, decoded with DateTime.FromBinary in the raw pass.
            if (TidalImportDate != null)     ret.Replace("TIDALIMPORTDATE", TidalImportDate.Value.ToBinary().ToString());
            if (QobuzImportDate != null)     ret.Replace("QOBUZIMPORTDATE", QobuzImportDate.Value.ToBinary().ToString());
            if (KKBoxImportDate != null)     ret.Replace("KKBOXIMPORTDATE", KKBoxImportDate.Value.ToBinary().ToString());
            foreach (var item in Genres)
                ret.Add("GENRE", item);
            foreach (var item in Composers)
                ret.Add("COMPOSER", item);
            foreach (var item in Performers)
                ret.Add("PERFORMER", item);
            foreach (var item in AlbumPerformers)
                ret.Add("ALBUMPERFORMER", item);
            foreach (var item in Soloists)
                ret.Add("SOLOIST", item);
            foreach (var item in Lyricists)
                ret.Add("LYRICIST", item);
            // Written as LIBRETTO, one of the keys the raw pass collects into Librettists.
            foreach (var item in Librettists)
                ret.Add("LIBRETTO", item);
            foreach (var item in Vocalists)
                ret.Add("VOCALIST", item);
            foreach (var item in RemixedBy)
                ret.Add("REMIXED BY", item);
            foreach (var item in DjMixers)
                ret.Add("DJMIXER", item);
            foreach (var item in Mixers)
                ret.Add("MIXER", item);
            foreach (var item in Arrangers)
                ret.Add("ARRANGER", item);
            foreach (var item in Ensembles)
                ret.Add("ENSEMBLE", item);
            foreach (var item in Orchestras)
                ret.Add("ORCHESTRA", item);
            foreach (var item in Engineers)
                ret.Add("ENGINEER", item);
            foreach (var item in Authors)
                ret.Add("AUTHOR", item);
            foreach (var item in Writers)
                ret.Add("WRITER", item);
            // Role and name are tab-separated; the PERSONNEL parser tries a tab before any other
            // separator.
            foreach (var item in Personnel)
                ret.Add("PERSONNEL", item.Item1 + "\t" + item.Item2);
            foreach (var item in Producers)
                ret.Add("PRODUCER", item);
            foreach (var item in Featuring)
                ret.Add("FEATURING", item);
            foreach (var item in Conductors)
                ret.Add("CONDUCTOR", item);
            // These keys are split with MusicTagDelimiters.SemiLine when read back.
            foreach (var item in ZalsabexTrackTags)
                ret.Add("ROONTRACKTAG", item);
            foreach (var item in ZalsabexAlbumTags)
                ret.Add("ROONALBUMTAG", item);
            try
            {
                // The invariant "d" pattern is month/day/year, e.g. 5 March 1999 becomes
                // "03/05/1999". On reading, _TryParseDate splits that into three parts and hands
                // it to the invariant DateTime.TryParse, which reads the same order.
                if (ReleaseDate.HasValue)
                    ret.Replace("RELEASEDATE", ReleaseDate.ToDateTime().ToString("d", CultureInfo.InvariantCulture));
            }
            catch (System.ArgumentException ) {}
            try
            {
                if (OriginalReleaseDate.HasValue)
                    ret.Replace("ORIGINALRELEASEDATE", OriginalReleaseDate.ToDateTime().ToString("d", CultureInfo.InvariantCulture));
            }
            catch (System.ArgumentException ) {}
            if (ProductCode != null)
                ret.Replace("PRODUCTCODE", ProductCode);
            if (Country != null)
                ret.Replace("COUNTRY", Country);
            if (Isrc != null)
                ret.Replace("ISRC", Isrc);
            foreach (var item in Labels)
                ret.Add("LABEL", item);
            if (CatalogNumber != null)
                ret.Replace("CATALOGNUMBER", CatalogNumber);
            // Performance dates use NullDateValue.ToTagString instead of "d", and are written
            // under RECORDING* keys that the raw pass reads back.
            if (PerformanceDate.HasValue)
                ret.Replace("RECORDINGDATE", PerformanceDate.ToTagString());
            if (PerformanceStartDate.HasValue)
                ret.Replace("RECORDINGSTARTDATE", PerformanceStartDate.ToTagString());
            if (PerformanceEndDate.HasValue)
                ret.Replace("RECORDINGENDDATE", PerformanceEndDate.ToTagString());
            if (PerformanceLocation != null)
                ret.Replace("RECORDINGLOCATION", PerformanceLocation);
            if (Lyrics != null)
                ret.Replace("LYRICS", Lyrics);
            // "SYNCED LYRICS" is one of the keys the raw lyrics loop reads, where IsLRCish decides
            // again which field it lands in.
            if (SyncedLyrics != null)
                ret.Replace("SYNCED LYRICS", SyncedLyrics);
            return ret;
        }


        /// <summary>
        /// Reads the keys that ToCleanTags writes. Each block assigns a property only when a usable
        /// value is found, so anything set by _ParseRawTags survives unless one of these keys
        /// overrides it.
        /// </summary>
        void _ParseCleanTags(Base.MultiDictionary<string, string> tags)
        {
            // try the clean tags
            {
                var sval = _TryGetValue(tags, "TITLE");
                if (sval != null)
                    Title = sval;
            }
            {
                var sval = _TryGetValue(tags, "ALBUM");
                if (sval != null)
                    Album = sval;
            }
            {
                var sval = _TryGetValue(tags, "ARTIST");
                if (sval != null)
                    Artist = sval;
            }
            {
                var sval = _TryGetValue(tags, "ALBUMARTIST");
                if (sval != null)
                    AlbumArtist = sval;
            }
            {
                // A raw "3/12" under TRACKNUMBER fails the plain int parse here, so the number and
                // count already split out in the raw pass are kept.
                var pval = _TryParseInt(tags, "TRACKNUMBER");
                if (pval != null)
                    TrackNumber = pval;
            }
            {
                var pval = _TryParseInt(tags, "TRACKCOUNT");
                if (pval != null)
                    TrackCount = pval;
            }
            {
                // Here LENGTH is read as seconds into Length; the raw pass has already turned the
                // same key into LengthMs.
                var pval = _TryParseInt(tags, "LENGTH");
                if (pval != null)
                    Length = pval;
            }
            {
                var pval = _TryParseInt(tags, "LENGTHMS");
                if (pval != null)
                    LengthMs = pval;
            }
            {
                var pval = _TryParseInt(tags, "MEDIANUMBER");
                if (pval != null)
                    MediaNumber = (int)pval;
            }
            {
                var pval = _TryParseInt(tags, "MEDIACOUNT");
                if (pval != null)
                    MediaCount = (int)pval;
            }
            {
                var pval = _TryParseInt(tags, "CDTRACKNUMBER");
                if (pval != null)
                    CdTrackNumber = pval;
            }
            {
                var pval = _TryParseInt(tags, "CDSECTORLENGTH");
                if (pval != null)
                    CdSectorLength = pval;
            }
            {
                var pval = _TryParseInt(tags, "CDTRACKCOUNT");
                if (pval != null)
                    CdTrackCount = pval;
            }
            {
                // Only a date that parses replaces the raw-pass value; an unparseable RELEASEDATE
                // leaves it unchanged.
                var pDateTime = _TryParseDate(_TryGetValue(tags, "RELEASEDATE"));
                if(pDateTime.HasValue)
                    ReleaseDate = pDateTime;
            }
            {
                // Replaces the whole list, so user tags are never merged from several sources.
                var pval = _TryParseCommaDelimitedString(tags, "USERTAGS");
                if(pval!=null)
                    UserTags = pval;
            }
            {
                var key = _TryGetValue(tags, "ALBUMUID");
                if (key!=null)
                    AlbumUid = key;
            }
            // A path passed to the constructor takes precedence over the ORIGINALPATH tag.
            if (OriginalPath == null)
            {
                var path = _TryGetValue(tags, "ORIGINALPATH");
                if (path != null)
                    OriginalPath = path;
            }
            {
                // Each id tag is wrapped with its fixed SooType; the text itself is not checked
                // here.
                var key = _TryGetValue(tags, "TIDALTRACKID");
                if(key!=null)
                    TidalTrackId = new Sooid(SooType.TidalTrack, key);
            }
            {
                var key = _TryGetValue(tags, "TIDALALBUMID");
                if(key!=null)
                    TidalAlbumId = new Sooid(SooType.TidalAlbum, key);
            }
            {
                var key = _TryGetValue(tags, "QOBUZTRACKID");
                if(key!=null)
                    QobuzTrackId = new Sooid(SooType.QobuzTrack, key);
            }
            {
                var key = _TryGetValue(tags, "QOBUZALBUMID");
                if(key!=null)
                    QobuzAlbumId = new Sooid(SooType.QobuzAlbum, key);
            }
            {
                var key = _TryGetValue(tags, "KKBOXTRACKID");
                if(key!=null)
                    KKBoxTrackId = new Sooid(SooType.KKBoxTrack, key);
            }
            {
                var key = _TryGetValue(tags, "KKBOXALBUMID");
                if(key!=null)
                    KKBoxAlbumId = new Sooid(SooType.KKBoxAlbum, key);
            }
            {
                // Any present value that is not true-like yields false, so an explicit "0" or "no"
                // clears a flag that the raw pass set.
                var key = _TryParseBool(tags, "ISSINGLE");
                if(key!=null)
                    IsSingle = key;
            }
            {
                var key = _TryParseBool(tags, "LIVE");
                if(key!=null)
                    IsLive = key;
            }
            {
                var key = _TryParseBool(tags, "BOOTLEG");
                if(key!=null)
                    IsBootleg = key;
            }
            {
                var key = _TryParseBool(tags, "ISEXTENDEDPLAY");
                if(key!=null)
                    IsExtendedPlay = key;
            }
            {
                var key = _TryParseBool(tags, "ISSOUNDTRACK");
                if(key!=null)
                    IsSoundtrack = key;
            }
            // prefer PRIMARYVERSION, fall back to BESTVERSION (which is what beets writes)
            {
                // _TryParseBool returns null only for a missing key. A PRIMARYVERSION of "no"
                // therefore gives false and stops the fallback to BESTVERSION.
                var key = _TryParseBool(tags, "PRIMARYVERSION") ?? _TryParseBool(tags, "BESTVERSION");
                if(key!=null)
                    IsPrimaryVersion = key;
            }
            {
                // One true-like or literal "compilation" value among these keys is enough; nothing
                // here sets the flag to false.
                foreach(var v in Extensions.GetValues(tags, "ISCOMPILATION", "COMPILATION", "TCMP"))
                {
                    if(IsBooleanTrue(v))
                        IsCompilation = true;
                    if (v.ToLowerInvariant() == "compilation")
                        IsCompilation = true;
                }
            }
            {
                // Entries that Sooid.Decode rejects become null and are filtered out, so one bad
                // key does not discard the others.
                var pval = _TryParsePipeDelimitedString(tags, "IMAGEFILEKEYS");
                if (pval!=null)
                    ImageFileKeys
                        = pval
                            .Select(
                                x =>
                                    {
                                        try
                                        {
                                            return new Sooid?(Sooid.Decode(x));
                                        }
                                        catch
                                        {
                                            return null;
                                        }
                                    })
                            .Where(x => x != null)
                            .Select(x => x.Value)
                            .ToArray();
            }
            {
                //note: doesn't have to be loadable into local image cache
                var pval = _TryParsePipeDelimitedString(tags, "IMAGEURLS");
                if (pval!=null)
                    ImageUrls = pval;
            }
            // The last recognized value wins, and unrecognized values leave Format as it was.
            foreach (var format in tags.GetValues("FORMAT"))
            {
                switch (format.ToLowerInvariant())
                {
                    case "flac":
                        Format = "flac";
                        break;
                    case "mp3":
                        Format  = "mp3";
                        break;
                    case "dsf":
                        Format = "dsf";
                        break;
                    case "dff":
                        Format = "dff";
                        break;
                    case "aac":
                        Format = "aac";
                        break;
                    case "alac":
                        Format = "alac";
                        break;
                    case "wav":
                        Format = "wav";
                        break;
                    case "ogg":
                        Format = "ogg";
                        break;
                    case "aiff":
                        Format = "aiff";
                        break;
                    case "wma":
                        Format = "Wma";
                        break;
                     default:
                        break;
                }
            }
            {
                var pval = _TryGetValue(tags, "TIDALTRACKCOPYRIGHT");
                if (pval!=null)
                    TrackRights = pval;
            }
            {
                var pval = _TryParseInt(tags, "FORMATDETECTVERSION");
                if (pval != null)
                    FormatDetectVersion = pval;
            }
            // The last acceptable value wins. For example, 88200 passes as a multiple of 44100,
            // 96000 as a multiple of 48000, and 22050 as a listed rate, while 12345 is ignored.
            foreach (var val in tags.GetValues("SAMPLERATE"))
            {
                var pval = _TryParseInt(val);
                if (pval != null)
                {
                    if ((pval.Value % 44100 == 0 ||
                        pval.Value % 48000 == 0 ||
                        pval.Value == 8000 ||
                        pval.Value == 11025 ||
                        pval.Value == 12000 ||
                        pval.Value == 16000 ||
                        pval.Value == 22050 ||
                        pval.Value == 24000 ||
                        pval.Value == 32000))
                        SampleRate = pval;
                }
            }
            // Only multiples of 44100 or 48000 are accepted. A valid value here overrides the ORFS
            // or ORIGINALSAMPLERATE value that the raw pass took for MQA files.
            foreach (var val in tags.GetValues("MQASAMPLERATE"))
            {
                var pval = _TryParseInt(val);
                if (pval != null)
                {
                    if ((pval.Value % 44100 == 0 ||
                            pval.Value % 48000 == 0))
                        MQASampleRate = pval;
                }
            }
            {
                var pval = _TryParseInt(tags, "BITSPERSAMPLE");
                if (pval != null)
                    BitsPerSample = pval;
            }
            {
                var pval = _TryGetValue(tags, "CHANNELLAYOUT");
                if (pval!=null)
                    ChannelLayout= pval;
            }
            {
                var pval = _TryParseInt(tags, "CHANNELS");
                if (pval != null)
                    Channels = pval;
            }

            {
                var pval = _TryParseInt(tags, "BITRATE");
                if (pval != null)
                    BitRate = pval;
            }
            {
                // Only counts that fit in an int parse here; they are then widened to long.
                var pval = _TryParseInt(tags, "FRAMECOUNT");
                if (pval != null)
                    FrameCount = pval==null?null:(long?)pval;
            }
            {
                // Any non-numeric item, or fewer than two items, leaves Toc unset.
                var pval = _TryParseToc(tags, "TOC");
                if (pval != null)
                    Toc = pval;
            }
            {
                var pval = _TryParseInt(tags, "TOCINDEX");
                if (pval != null)
                    TocIndex = pval;
            }

            {
                // The first non-blank value in the chain wins, and a blank value falls through to
                // the next key because _TryGetValue turns it into null.
                var val = _TryGetValue(tags, "WORK") ?? // beets, foobar
                          _TryGetValue(tags, "COMPOSITION") ?? // foobar
                          _TryGetValue(tags, "©WRK") ?? // mp4
                          _TryGetValue(tags, "MVNM"); // id3
                if (val!=null)
                    Work = val;
            }
            {
                var val = _TryGetValue(tags, "PART") ?? // beets, foobar
                          _TryGetValue(tags, "MOVEMENT") ?? // foobar
                          _TryGetValue(tags, "©MVN") ?? // mp4
                          _TryGetValue(tags, "MVIN"); // id3
                if (val!=null)
                    Part = val;
            }
            {
                var val = _TryGetValue(tags, "SECTION");
                if (val!=null)
                    Section = val;
            }
            {
                var val = _TryGetValue(tags, "WORKID");
                if (val!=null)
                    WorkId = val;
            }
            {
                // A failed parse logs a warning and leaves ImportDate as it was.
                var val = _TryGetValue(tags, "IMPORTDATE");
                if (val!=null)
                {
                    try
                    {
                        ImportDate= DateTime.Parse(val);
                    }
                    catch
                    {
                        Log.WriteWarning("[musictags] invalid import date: " + val);
                    }
                }
            }
            {
                var val = _TryGetValue(tags, "VERSION");
                if (val!=null)
                    Version = val;
            }
            // ReplayGain
            {
                // With removedb set, a trailing "dB" is removed before parsing, e.g. "-6.50 dB"
                // becomes -6.5.
                var pval = _TryParseDouble(tags, "REPLAYGAIN_TRACK_GAIN", removedb: true);
                if (pval != null)
                    ReplayGainTrackGainDb = pval;
                pval = _TryParseDouble(tags, "REPLAYGAIN_TRACK_PEAK");
                if (pval != null)
                    ReplayGainTrackPeakLinear = pval;
                pval = _TryParseDouble(tags, "REPLAYGAIN_ALBUM_GAIN", removedb: true);
                if (pval != null)
                    ReplayGainAlbumGainDb = pval;
                pval = _TryParseDouble(tags, "REPLAYGAIN_ALBUM_PEAK");
                if (pval != null)
                    ReplayGainAlbumPeakLinear = pval;

                // Only values ending in LUFS or dB are accepted; a bare number under this key is
                // ignored.
                double? reference_loudness = null;
                var val = _TryGetValue(tags, "REPLAYGAIN_REFERENCE_LOUDNESS");
                if (val != null)
                {
                    double v;
                    // A LUFS value is taken as is, e.g. "-18 LUFS" gives -18.
                    if (val.ToUpperInvariant().EndsWith("LUFS", StringComparison.Ordinal))
                    {
                        val = val.Substring(0, val.Length - 4).Trim();
                        if (Eldelin.Utils.TryParseDouble(val, out v))
                            reference_loudness = v;
                    }
                    else if (val.ToUpperInvariant().EndsWith("DB", StringComparison.Ordinal))
                    {
                        // A dB value is shifted by 107, e.g. "89 dB" gives -18 LUFS.
                        val = val.Substring(0, val.Length - 2).Trim();
                        if (Eldelin.Utils.TryParseDouble(val, out v))
                            reference_loudness = v - 107;
                    }
                }
                if (reference_loudness.HasValue)
                    ReplayGainReferenceLoudnessLUFS = reference_loudness;
            }
        }

        /// <summary>
        /// The match ignores case and surrounding spaces, so " Yes" and "TRUE" give true, while
        /// "0", "no" and anything else give false.
        /// </summary>
        static bool IsBooleanTrue(string sval)
        {
            sval = sval.ToLowerInvariant().Trim();
            //some programs write "yes" instead of "1"
            return sval == "1" || sval == "yes" || sval == "true";
        }

        /// <summary>
        /// A present but unrecognized value gives false rather than null; only a missing key gives
        /// null.
        /// </summary>
        static bool? _TryParseBool(MultiDictionary<string, string> tags, string tagname)
        {
            string sval;
            if (tags.TryGetValue(tagname, out sval))
                return IsBooleanTrue(sval);
            return null;
        }

        /// <summary>
        /// Empty entries are dropped, e.g. "a||b|" gives ["a", "b"]. A missing key gives null, so
        /// callers keep their current list.
        /// </summary>
        static string[] _TryParsePipeDelimitedString(MultiDictionary<string, string> tags, string tagname)
        {
            string sval;
            if (tags.TryGetValue(tagname, out sval))
                return sval.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            return null;
        }

        /// <summary>
        /// Empty entries are dropped, e.g. "rock,,live," gives ["rock", "live"].
        /// </summary>
        static string[] _TryParseCommaDelimitedString(MultiDictionary<string, string> tags, string tagname)
        {
            string sval;
            if (tags.TryGetValue(tagname, out sval))
                return sval.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            return null;
        }

        /// <summary>
        /// The parse uses the invariant culture, so '.' is the decimal point on every machine. Only
        /// a trailing "DB" (any case) is stripped, and only when removedb is set.
        /// </summary>
        static double? _TryParseDouble(MultiDictionary<string, string> tags, string tagname, bool removedb=false)
        {
            string sval;
            if (!tags.TryGetValue(tagname, out sval))
                return null;

            if (removedb && sval.ToUpperInvariant().EndsWith("DB", StringComparison.Ordinal))
                sval = sval.Substring(0, sval.Length - 2).Trim();

            double ret;
            if (!double.TryParse(sval, NumberStyles.Number, CultureInfo.InvariantCulture, out ret))
                return null;

            return ret;
        }

        /// <summary>
        /// Used for per-value loops such as SAMPLERATE; a blank value gives null before parsing is
        /// tried.
        /// </summary>
        static int? _TryParseInt(string sval)
        {
            int ret;
            
            if (String.IsNullOrWhiteSpace(sval))
                //just not valid value... so nothing to do.
                return null;
            
            // NumberStyles.Number with the invariant culture allows surrounding spaces, a leading
            // sign and thousands separators, e.g. "1,000" gives 1000.
            if (!int.TryParse(sval,NumberStyles.Number,CultureInfo.InvariantCulture,out ret))
                return null;

            return ret;
        }

        /// <summary>
        /// The tag-lookup version of the int parse: a missing key or an unparseable value both give
        /// null.
        /// </summary>
        static int? _TryParseInt(MultiDictionary<string, string> tags, string tagname)
        {
            string sval;
            if (!tags.TryGetValue(tagname, out sval))
                return null;
            
            int ret;
            
            if (!int.TryParse(sval,NumberStyles.Number,CultureInfo.InvariantCulture,out ret))
                return null;

            return ret;
        }

        /// <summary>
        /// For example, "150, 20000, 40000" gives [150, 20000, 40000], while "150,x" and a single
        /// "150" both give null.
        /// </summary>
        static int[] _TryParseToc(MultiDictionary<string, string> tags, string tagname)
        {
            string sval;
            if (!tags.TryGetValue(tagname, out sval))
                return null;

            if (string.IsNullOrEmpty(sval))
                return null;

            var comma_separated = sval.Split(',').Select(x => x.Trim());
            var vals = new List<int>();
            foreach (var item in comma_separated)
            {
                int x;
                if (!int.TryParse(item, out x))
                    return null;

                vals.Add(x);
            }

            if (vals.Count < 2)
                return null;

            return vals.ToArray();
        }

        /// <summary>
        /// Reads format-specific and tool-specific keys with fallback chains, and runs before
        /// _ParseCleanTags. Because the object is fresh, every nullable property is still null on
        /// entry, and each ?? chain takes the first usable key.
        /// </summary>
        void _ParseRawTags(MultiDictionary<string, string> rawtags)
        {
            // also try some rawtags stuff

            bool IsLRCish(string val)
            {
                // look for [01:23.45] pattern, check 3/4 of the lines have that format,
                // which should help avoid other multi-line tags
                var total = 0;
                var totallrc = 0;
                // Lines are split on '\n'. Blank lines after trimming are not counted, so the
                // ratio is measured over real lines only.
                foreach (var item in val.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var trimmed = item.Trim();
                    if (trimmed == "")
                        continue;
                    total++;

                    // A line counts only if it starts with '[' and has integer minutes before ':',
                    // integer seconds before '.', and integer hundredths before ']', e.g.
                    // "[01:23.45] words". A header such as "[ar:Name]" has no dot and does not
                    // count.
                    var off0 = trimmed.IndexOf('[');
                    if (off0 == 0)
                    {
                        var off1 = trimmed.IndexOf(':', 1);
                        if (off1 != -1)
                        {
                            var off2 = trimmed.IndexOf('.', off1 + 1);
                            if (off2 != -1)
                            {
                                var off3 = trimmed.IndexOf(']', off2 + 1);
                                if (off3 != -1)
                                {
                                    var first = trimmed.Substring(off0 + 1, off1 - off0 - 1);
                                    var second = trimmed.Substring(off1 + 1, off2 - off1 - 1);
                                    var third = trimmed.Substring(off2 + 1, off3 - off2 - 1);
                                    int v;
                                    if (int.TryParse(first, out v) && int.TryParse(second, out v) && int.TryParse(third, out v))
                                        totallrc++;
                                }
                            }
                        }
                    }
                }
                // Strictly more than three quarters of the lines must match, using integer math: 4
                // lines need 4 matches (4*3/4 = 3), and 8 lines need 7.
                return totallrc > total * 3 / 4;
            }

            // Title and Album are still null here, so TIT2 beats TITLE and TALB beats ALBUM. A
            // clean TITLE or ALBUM read later replaces either.
            var rt = rawtags;
            // id3 the authority for title right now, followed by ogg, then mp4
            Title = Title ?? _TryGetValue(rt, "TIT2");
            Title = Title ?? _TryGetValue(rt, "TITLE");

            // album name from album, followed by mp4
            Album = Album ?? _TryGetValue(rt, "TALB");
            Album = Album ?? _TryGetValue(rt, "ALBUM");

            // try to parse out the release date
            // http://id3.org/id3v2.4.0-frames search for TDRC
            // must be in order of yyyy-mm-ddThh:mm:ss
            ReleaseDate = ReleaseDate.HasValue ? ReleaseDate : _TryParseDate(_TryGetValue(rt, "TDOR"));
            // Each step parses only while no earlier key succeeded, so the first parseable key in
            // the order TDOR, TDRC, TDRL, RELEASED, DATE, YEAR decides.
            ReleaseDate = ReleaseDate.HasValue ? ReleaseDate : _TryParseDate(_TryGetValue(rt, "TDRC"));
            ReleaseDate = ReleaseDate.HasValue ? ReleaseDate : _TryParseDate(_TryGetValue(rt, "TDRL"));
            ReleaseDate = ReleaseDate.HasValue ? ReleaseDate : _TryParseDate(_TryGetValue(rt, "TDRL"));

            ReleaseDate = ReleaseDate.HasValue ? ReleaseDate : _TryParseDate(_TryGetValue(rt, "RELEASED")); // same as foobar2000's $date variable
            ReleaseDate = ReleaseDate.HasValue ? ReleaseDate : _TryParseDate(_TryGetValue(rt, "DATE")); // DATE in vorbis comments is the recording date (could still be a year - it's not restricted to yyyy-mm-dd)
            ReleaseDate = ReleaseDate.HasValue ? ReleaseDate : _TryParseDate(_TryGetValue(rt, "YEAR")); // year

            // track number
            {
                // A value such as "3/12" gives TrackNumber 3 and TrackCount 12, and "3" gives the
                // number only. An unparseable value leaves both unchanged.
                string trackval = null;
                trackval = trackval ?? _TryGetValue(rt, "TRCK");
                trackval = trackval ?? _TryGetValue(rt, "TRACK");
                trackval = trackval ?? _TryGetValue(rt, "TRACKNUMBER");
                
                int? trackNumber = null;
                int? trackCount = null;
                if (trackval != null && _TryParseNumCount(trackval, out trackNumber, out trackCount))
                {
                    if (trackNumber != null)
                        TrackNumber = trackNumber;
                    if (trackCount != null)
                        TrackCount = trackCount;
                }
            }

            // This fallback runs only when the slash form gave no count; a non-numeric value is
            // swallowed by the catch.
            if (TrackCount == null)
            {
                var trackval = _TryGetValue(rt, "TRACKTOTAL");
                trackval = trackval ?? _TryGetValue(rt, "TRACKCOUNT");
                trackval = trackval ?? _TryGetValue(rt, "TOTALTRACKS");

                if (trackval != null)
                {
                    try { TrackCount = int.Parse(trackval    ); }
                    catch { }
                }
            }

            // remove malformed numbers
            if (TrackNumber <= 0)
                TrackNumber = null;
            // disc number
            {
                // Same number/count split as for tracks, e.g. "1/2" gives disc 1 of 2.
                string discval = null;
                discval = discval ?? _TryGetValue(rt, "TPOS");
                discval = discval ?? _TryGetValue(rt, "DISCNUMBER");
                discval = discval ?? _TryGetValue(rt, "DISC");
                discval = discval ?? _TryGetValue(rt, "MEDIA");
                discval = discval ?? _TryGetValue(rt, "DISC #");

                int? discNumber = null;
                int? discCount = null;
                if (discval != null && _TryParseNumCount(discval, out discNumber, out discCount))
                {
                    if (discNumber != null)
                        MediaNumber = discNumber;
                    if (discCount != null)
                        MediaCount = discCount;
                }
            }

            // Used only when the slash form gave no count; a parse failure leaves MediaCount null.
            if (MediaCount == null)
            {
                var trackval = _TryGetValue(rt, "DISCTOTAL");
                trackval = trackval ?? _TryGetValue(rt, "DISCCOUNT");
                trackval = trackval ?? _TryGetValue(rt, "TOTALDISCS");
                trackval = trackval ?? _TryGetValue(rt, "DISCC");

                if (trackval != null)
                {
                    try { MediaCount = int.Parse(trackval    ); }
                    catch { }
                }
            }

            {
                // This value is in seconds, e.g. "215" gives 215000. LENGTHMS and TLEN below
                // overwrite it when they hold a positive number, so TLEN has the final say.
                var len = _TryGetValue(rt, "LENGTH"); // from .ogg conversions
                if (len != null)
                {
                    try
                    {
                        LengthMs = int.Parse(len) * 1000;
                    }
                    catch
                    {
                    }
                }
            }

            {
                // Plain milliseconds; zero, negative and non-numeric values keep the earlier
                // result.
                var len = _TryGetValue(rt, "LENGTHMS");
                if (len != null)
                {
                    try
                    {
                        int lenms = int.Parse(len);
                        if (lenms > 0)
                            LengthMs = lenms;
                    }
                    catch
                    {
                    }
                }
            }

            {
                // id3
                var len = _TryGetValue(rt, "TLEN");
                if (len != null)
                {
                    try
                    {
                        var lenms = int.Parse(len);
                        if (lenms > 0)
                            LengthMs = lenms;
                    }
                    catch
                    {
                    }
                }
            }

            // import treats everything not vaguely intended to be as real group the same as any other artist
            if (AlbumArtist == null)
            {
                // first try id3
                AlbumArtist = _TryGetValue_ConcatMulti(rt, Settings.ArtistDelimiters, "TPE2");
                // The TPE2 values also go into AlbumPerformers one by one, while AlbumArtist gets
                // them joined with " / ".
                foreach (var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "TPE2"))
                    AlbumPerformers.AddNoDups(v);
            }
            // Each later source is consulted only if every earlier one gave nothing, in the order
            // TPE2, ALBUMARTIST, ALBUM_ARTIST, ALBUM ARTIST, ARTIST, TPE1, PERFORMER.
            if (AlbumArtist == null)
            {
                // try flac, ogg, mp4, and some arbitrary choice from beets/foobar
                AlbumArtist = _TryGetValue_ConcatMulti(rt, Settings.ArtistDelimiters, "ALBUMARTIST");
            }
            if (AlbumArtist == null)
            {
                AlbumArtist = _TryGetValue_ConcatMulti(rt, Settings.ArtistDelimiters, "ALBUM_ARTIST");
            }
            if (AlbumArtist == null)
            {
                AlbumArtist = _TryGetValue_ConcatMulti(rt, Settings.ArtistDelimiters, "ALBUM ARTIST");
            }
            if (AlbumArtist == null)
            {
                // The track-artist keys are last resorts. A file without any album-artist tag gets
                // its track artists as AlbumArtist and in AlbumPerformers.
                AlbumArtist = _TryGetValue_ConcatMulti(rt, Settings.ArtistDelimiters, "ARTIST");
                foreach (var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "ARTIST"))
                    AlbumPerformers.AddNoDups(v);
            }
            if (AlbumArtist == null)
            {
                AlbumArtist = _TryGetValue_ConcatMulti(rt, Settings.ArtistDelimiters, "TPE1");
                foreach (var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "TPE1"))
                    AlbumPerformers.AddNoDups(v);
            }
            if (AlbumArtist == null)
            {
                AlbumArtist = _TryGetValue_ConcatMulti(rt, Settings.ArtistDelimiters, "PERFORMER");
                foreach (var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "PERFORMER"))
                    AlbumPerformers.AddNoDups(v);
            }

            // The role lists below are filled from every matching key, not first-wins, with each
            // value split by the artist delimiters and added only once.
            foreach (var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "COMPOSER","TCOM"))
                Composers.AddNoDups(v);

            // Performers collects ARTIST, PERFORMER and TPE1 together, and AddNoDups keeps a name
            // that appears under several keys from being listed twice.
            foreach (var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "ARTIST"))
                Performers.AddNoDups(v);
            foreach (var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "PERFORMER", "TPE1"))
                Performers.AddNoDups(v);
            // These album-artist keys feed AlbumPerformers whether or not they were the source of
            // AlbumArtist.
            foreach (var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "ALBUM ARTIST"))
                AlbumPerformers.AddNoDups(v);
            foreach (var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "ALBUMARTIST"))
                AlbumPerformers.AddNoDups(v);
            foreach (var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "ALBUM_ARTIST"))
                AlbumPerformers.AddNoDups(v);
            foreach (var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "ALBUMPERFORMER"))
                AlbumPerformers.AddNoDups(v);
            foreach (var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "SOLOIST", "SOLOISTS", "©PRF"))
                Soloists.AddNoDups(v);
            foreach (var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "LYRICIST"))
                Lyricists.AddNoDups(v);
            foreach (var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "LIBRETTO","LIBRETTIST"))
                Librettists.AddNoDups(v);
            foreach (var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "VOCALS","VOCALIST"))
                Vocalists.AddNoDups(v);
            foreach(var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "REMIXED BY", "MIXARTIST", "REMIXER"))
                RemixedBy.AddNoDups(v);
            foreach(var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "DJMIXER"))
                DjMixers.AddNoDups(v);
            foreach(var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "MIXER"))
                Mixers.AddNoDups(v);
            foreach(var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "ARRANGER"))
                Arrangers.AddNoDups(v);
            foreach(var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "ENSEMBLE"))
                Ensembles.AddNoDups(v);
            foreach(var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "ORCHESTRA"))
                Orchestras.AddNoDups(v);
            foreach(var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "ENGINEER"))
                Engineers.AddNoDups(v);
            foreach(var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "AUTHOR","IWRI"))
                Authors.AddNoDups(v);
            foreach(var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "WRITER"))
                Writers.AddNoDups(v);
            foreach (var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "CONDUCTOR", "TPE3", "©CON"))
                Conductors.AddNoDups(v);
            foreach (var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "PRODUCER", "IPRO"))
                Producers.AddNoDups(v);
            foreach (var v in Extensions.GetValues(rt, Settings.ArtistDelimiters, "FEATURING"))
                Featuring.AddNoDups(v);
            // Genres use the separate genre delimiter set, and STYLE and STYLES values are merged
            // into the same list.
            foreach (var v in Extensions.GetValues(rt, Settings.GenreDelimiters, "GENRE", "STYLE"))
                Genres.AddNoDups(v);
            foreach (var v in Extensions.GetValues(rt, Settings.GenreDelimiters, "STYLES"))
                Genres.AddNoDups(v);
            foreach (var v in Extensions.GetValues(rt, Settings.GenreDelimiters, "GENRES"))
                Genres.AddNoDups(v);
            // These keys use MusicTagDelimiters.SemiLine regardless of the configured settings.
            foreach (var v in Extensions.GetValues(rt, MusicTagDelimiters.SemiLine, "ROONTRACKTAG"))
                ZalsabexTrackTags.AddNoDups(v);
            foreach (var v in Extensions.GetValues(rt, MusicTagDelimiters.SemiLine, "ROONALBUMTAG"))
                ZalsabexAlbumTags.AddNoDups(v);
            // Every non-blank value across these keys is classified. Later values overwrite
            // earlier ones of the same kind, so at most one synced and one plain lyric survive.
            foreach (var v in Extensions.GetValues(rt, "SYLT", "SYNCED LYRICS", "LYRICS", "©LYR", "UNSYNCED LYRICS", "USLT"))
            {
                var t = v.Trim();
                if (!string.IsNullOrEmpty(t))
                {
                    if (IsLRCish(t))
                        SyncedLyrics = t;
                    else
                        Lyrics = t;
                }
            }
            // Each line is one credit, and its separator is tried in the order tab, two spaces,
            // then " - ". p_off holds that separator's length, so the value starts just past it.
            foreach (var v in Extensions.GetValues(rt, new[]{ "\n" }, "PERSONNEL"))
            {
                int p_off;
                var p_off0 = v.IndexOf("\t", StringComparison.Ordinal);
                p_off = 1;
                if (p_off0 == -1)
                {
                    p_off0 = v.IndexOf("  ", StringComparison.Ordinal);
                    p_off = 2;
                }
                if (p_off0 == -1)
                {
                    p_off0 = v.IndexOf(" - ", StringComparison.Ordinal);
                    p_off = 3;
                }
                if (p_off0 != -1)
                {
                    // For example, "Guitar - Name" splits into the role "Guitar" and the value
                    // "Name". A line with a blank side is skipped.
                    var role = v.Substring(0, p_off0).Trim();
                    var value = v.Substring(p_off0 + p_off).Trim();
                    if (!string.IsNullOrWhiteSpace(role) && !string.IsNullOrWhiteSpace(value))
                    {
                        foreach (var v2 in value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            // assume it's a bug to split commas in this context, it's comma-delimited for a reason
                            Personnel.Add(Tuple.Create(role, value.Trim()));
                        }
                    }
                }
            }

            // Each line is tried against several layouts in turn. The first layout that matches
            // adds its pairs and moves on to the next line.
            foreach (var v in Extensions.GetValues(rt, new[] { "\n" }, "INVOLVEDPEOPLE", "TIPL","IPLS","TMCL"))
            {
                // bracket trimming
                // Cello [John Smith] (with tag like this: Cello (John Smith [test]), but not in such a way that splitting failed here)
                const string bracketpattern0 = @"([^\(]+)\(([^\)]+)\)";
                // "Cello (Name [note])" matches as role "Cello " and value "Name [note]". The
                // inner bracket is then rebuilt with trimmed spacing as "Name [note]", and the
                // pair is stored as (role, value).
                var m0 = System.Text.RegularExpressions.Regex.Match(v.Trim(), bracketpattern0);
                if (m0.Success)
                {
                    var role0 = m0.Groups[1].ToString();
                    var val0 = m0.Groups[2].ToString();
                    const string bracketpattern1 = @"([^\[]+)\[([^\]]+)\]";
                    var m1 = System.Text.RegularExpressions.Regex.Match(val0.Trim(), bracketpattern1);
                    if (m1.Success)
                    {
                        // this bracket is now an oh-by-the-way, not the actual person, so push it to the outside
                        val0 = m1.Groups[1].ToString().Trim() + " [" + m1.Groups[2].ToString().Trim() + "]";
                    }
                    Personnel.Add(Tuple.Create(role0, val0));
                    continue;
                }
                // The literal text "0x00" separates alternating person and role items, e.g.
                // "A0x00Guitar0x00B0x00Drums" gives (Guitar, A) and (Drums, B). An odd item count
                // falls through to the ';' check.
                if (v.Contains("0x00"))
                {
                    var items0 = v.Split(new[] { "0x00" }, StringSplitOptions.None).Select(x => x.Trim()).ToArray();
                    if (items0.Length%2==0)
                    {
                        for (int n=0;n<items0.Length;n+=2)
                        {
                            var someperson = items0[n].Trim();
                            var somerole = items0[n + 1].Trim();
                            Personnel.Add(Tuple.Create(somerole, someperson));
                        }
                        continue;
                    }
                }

                if (v.Contains(";"))
                {
                    // site rip sort of format
                    var items0 = v.Split(';').Select(x => x.Trim()).ToArray();
                    // When every item has a colon, text after the first colon goes into Item1 and
                    // text before it into Item2, e.g. "A: Piano; B: Bass" gives (Piano, A) and
                    // (Bass, B).
                    if (items0.All(x => x.Contains(":")))
                    {
                        // person: role
                        foreach (var item1 in items0)
                        {
                            var colonIndex = item1.IndexOf(':');
                            var somerole = item1.Substring(0, colonIndex).Trim();
                            var someperson = item1.Substring(colonIndex + 1).Trim();
                            Personnel.Add(Tuple.Create(someperson, somerole));
                        }
                    }
                    else
                    {
                        // Without colons the items are taken in pairs, with the second of each
                        // pair stored first, e.g. "Piano; A; Bass; B" gives (A, Piano) and (B,
                        // Bass). An odd count adds nothing.
                        if (items0.Length % 2 == 0)
                        {
                            for (int n = 0; n < items0.Length; n+=2)
                            {
                                var somerole = items0[n].Trim();
                                var someperson = items0[n+1].Trim();
                                // hope it's the right...
                                Personnel.Add(Tuple.Create(someperson, somerole));
                            }
                        }
                    }
                }
            }


            // Single-valued fields take whatever value comes last across their alias keys.
            foreach (var v in Extensions.GetValues(rt, "BARCODE", "UPC", "EAN/UPN"))
                ProductCode = v;
            foreach (var v in Extensions.GetValues(rt, "CATALOGNUMBER", "CATALOGUE #", "CATALOGNO", "CATALOG NUMBER", "CATALOGUE NUMBER", "CATALOG", "CATALOGUE", "LABELNO"))
                CatalogNumber = v;
            // Labels are split by the artist delimiters and kept with duplicates.
            foreach(var v in Extensions.GetValues(rt,Settings.ArtistDelimiters, "TPUB", "ORGANIZATION", "LABEL"))
                Labels.Add(v);
            foreach (var v in Extensions.GetValues(rt, "TSRC", "ISRC"))
                Isrc = v;
            foreach (var v in Extensions.GetValues(rt, "RELEASECOUNTRY", "COUNTRY", "RELEASE COUNTRY"))
                Country = v;
            // Each value overwrites the field, including with NullDateValue.Empty when it does not
            // parse, so the last value decides.
            foreach (var v in Extensions.GetValues(rt, "ORIGINALDATE", "TDOR", "TORY", "ORIGINALRELEASEDATE"))
                OriginalReleaseDate = _TryParseDate(v);
            foreach (var v in Extensions.GetValues(rt, "RECORDING DATE", "PERFORMANCE DATE", "RECORDINGDATE", "PERFORMANCEDATE"))
                PerformanceDate = _TryParseDate(v);
            foreach (var v in Extensions.GetValues(rt, "RECORDING END DATE", "PERFORMANCE END DATE", "RECORDINGENDDATE", "PERFORMANCEENDDATE"))
                PerformanceEndDate = _TryParseDate(v);
            foreach (var v in Extensions.GetValues(rt, "RECORDING START DATE", "PERFORMANCE START DATE", "RECORDINGSTARTDATE", "PERFORMANCESTARTDATE"))
                PerformanceStartDate = _TryParseDate(v);
            foreach (var v in Extensions.GetValues(rt, "RECORDING LOCATION", "PERFORMANCE LOCATION", "RECORDINGLOCATION", "PERFORMANCELOCATION", "LOCATION"))
                PerformanceLocation = v;
            {
                // An unparseable iTunes date only logs a warning.
                var val = _TryGetValue(rt, "ITUNESIMPORTDATE");
                if (val != null)
                {
                    try
                    {
                        ITunesImportDate = DateTime.Parse(val);
                    }
                    catch
                    {
                        Log.WriteWarning("[musictags] invalid itunes import date: " + val);
                    }

                }
            }
            {
                // The value must be a ToBinary long, as written by ToCleanTags.
                var val = _TryGetValue(rt, "TIDALIMPORTDATE");
                if (val != null)
                    TidalImportDate = DateTime.FromBinary(Eldelin.Utils.ParseLong(val));
            }            
            {
                var val = _TryGetValue(rt, "QOBUZIMPORTDATE");
                if (val != null)
                    QobuzImportDate = DateTime.FromBinary(Eldelin.Utils.ParseLong(val));
            }
            {
                var val = _TryGetValue(rt, "KKBOXIMPORTDATE");
                if (val != null)
                    KKBoxImportDate = DateTime.FromBinary(Eldelin.Utils.ParseLong(val));
            }
            {
                var val = _TryGetValue(rt, "ITUNESPLAYCOUNT");
                if (val != null)
                    ITunesPlayCount = Convert.ToInt32(val);
            }

            // A podcast marker key or a TCON value of exactly "Podcast" clears IsMusic, while the
            // type is still recorded.
            if (rawtags.ContainsKey("PCST") || _TryGetValue(rt, "TCON") == "Podcast" || rawtags.ContainsKey("ISPODCAST"))
            {
                // not really music, but we need to keep track of it for legacy compat...
                IsMusic = false;
                IsPodcast = true;
            }

            // The audiobook check works the same way, using its own marker keys or a TCON value of
            // exactly "Literature".
            if (rawtags.ContainsKey("PCSp") || _TryGetValue(rt, "TCON") == "Literature" || rawtags.ContainsKey("ISAUDIOBOOK"))
            {
                // not really music, but we need to keep track of it for legacy compat...
                IsMusic = false;
                IsAudioBook = true;
            }

            // ISOTHERNONMUSIC only clears IsMusic and sets no specific type.
            if (rawtags.ContainsKey("ISOTHERNONMUSIC"))
            {
                IsMusic = false;
            }

            // The key must exist and hold a true-like value; a "0" leaves IsRadioBan false.
            if (rt.Contains("ROONRADIOBAN") && IsBooleanTrue(_TryGetValue(rt, "ROONRADIOBAN")))
            {
                IsRadioBan = true;
            }
            // The original-rate tags are read only when an encoder string mentions MQAEncode, and
            // ORIGINALSAMPLERATE overrides ORFS because it is read second.
            foreach (var v in Extensions.GetValues(rt, "ENCODER", "ENCODEDBY"))
            {
                //handle MQA written
                if (v.Contains("MQAEncode"))
                {
                    var decodesampleratelegacy = _TryParseInt(rt,"ORFS");
                    if (decodesampleratelegacy != null)
                        MQASampleRate = decodesampleratelegacy.Value;
                    var decodesamplerateoverride = _TryParseInt(rt,"ORIGINALSAMPLERATE");
                    if (decodesamplerateoverride != null)
                        MQASampleRate = decodesamplerateoverride.Value;
                }
            }
            // Any of these keys equal to "bootleg" in any case sets the flag. A clean BOOTLEG tag
            // read later can still replace it.
            foreach (var key in new[] {"MEDIATYPE","MEDIA_TYPE","RELEASETYPE","RELEASE_TYPE","MUSICBRAINZ ALBUM TYPE"})
            {
                var val = _TryGetValue(rt, key);
                if (val?.ToLowerInvariant() == "bootleg")
                    IsBootleg = true;
            }
        }

        /// <summary>
        /// Found values are trimmed, and an empty or whitespace-only value becomes null, so ??
        /// chains skip blank tags and move on to the next key.
        /// </summary>
        private static string _TryGetValue(MultiDictionary<string, string> dictionary, string key)
        {
            string ret = null;
            if (dictionary.TryGetValue(key, out ret))
            {
                ret = ret.Trim();
                if (ret == "")
                    return null;
            }
            return ret;
        }

        /// <summary>
        /// Distinct values are joined with " / " in first-seen order, e.g. "A", "B", "A" gives "A /
        /// B". No values, or a blank result, gives null.
        /// </summary>
        static string _TryGetValue_ConcatMulti(MultiDictionary<string, string> tags, string[] delim, string key)
        {
            var seen = new HashSet<string>();
            var lst = new List<string>();
            foreach (var item in Extensions.GetValues(tags, delim, key))
            {
                if (!seen.Add(item))
                    continue;
                lst.Add(item);
            }
            string ret;
            if (lst.Count == 0)
                ret = null;
            else
            {
                if (lst.Count == 1)
                    ret = lst[0];
                else
                    ret = string.Join(" / ", lst);
            }

            if (string.IsNullOrWhiteSpace(ret))
                ret = null;
            return ret;
        }

        /// <summary>
        /// Tries month-and-year first, then a bare four-digit year, then a general invariant
        /// DateTime parse. Null or unparseable text gives NullDateValue.Empty.
        /// </summary>
        private static Eldelin.NullDateValue _TryParseDate(string s)
        {
            // e.g. "October 1940" or "10/1940"
            if (s != null)
            {
                // Splitting on space, '/' and ':' turns "October 1940" and "10/1940" into two
                // parts. A full date such as "03/05/1999" gives three parts and skips this branch.
                var sbits = s.Split(new[] { ' ', '/', ':' }, StringSplitOptions.RemoveEmptyEntries);
                if (sbits.Length == 2)
                {
                    var month = sbits[0].ToLowerInvariant();
                    var yearstr = sbits[1];
                    if (yearstr.Length == 4
                        && char.IsDigit(yearstr[0])
                        && char.IsDigit(yearstr[1])
                        && char.IsDigit(yearstr[2])
                        && char.IsDigit(yearstr[3]))
                    {
                        int year;
                        if (int.TryParse(yearstr, NumberStyles.Number, CultureInfo.InvariantCulture, out year))
                        {
                            // A numeric month is used as is, e.g. "10/1940" gives year 1940, month
                            // 10; this code does not check the month's range.
                            if (month.All(x => char.IsDigit(x)))
                            {
                                int monthnum;
                                if (int.TryParse(month, NumberStyles.Number, CultureInfo.InvariantCulture,out monthnum))
                                    return new Eldelin.NullDateValue(year,monthnum);
                            }
                            // Month names are compared in lowercase against both tables, e.g. "Oct
                            // 1940" gives month 10. "may" sits at index 4 in both tables, so
                            // either one gives 5.
                            var fullmonthi = Array.IndexOf(FullMonths, month);
                            if (fullmonthi != -1)
                                return new Eldelin.NullDateValue(year, fullmonthi+1);
                            var abbrmonthi = Array.IndexOf(AbbrMonths, month);
                            if (abbrmonthi != -1)
                                return new Eldelin.NullDateValue(year, abbrmonthi + 1);
                        }
                    }
                }

                // Exactly four digits give a year-only date, e.g. "1987".
                if (s.Length==4
                    && char.IsDigit(s[0])
                    && char.IsDigit(s[1])
                    && char.IsDigit(s[2])
                    && char.IsDigit(s[3]))
                {
                    // plain year (probably)
                    int year;
                    if (int.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out year))
                        return new Eldelin.NullDateValue(year);
                }

                DateTime ret;
                // Anything else is parsed as a general invariant date, e.g. "1999-03-05".
                if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out ret))
                    return new Eldelin.NullDateValue(ret);
            }
            return Eldelin.NullDateValue.Empty;
        }

        /// <summary>
        /// The entries are lowercase because _TryParseDate lowercases the month text before looking
        /// it up.
        /// </summary>
        static readonly string[] FullMonths = new string[] { "january", "february", "march", "april", "may", "june", "july", "august", "september", "october", "november", "december" };
        static readonly string[] AbbrMonths = new string[] { "jan", "feb", "mar", "apr", "may", "jun", "jul", "aug", "sep", "oct", "nov", "dec" };


        /// <summary>
        /// Splits on '/', e.g. "3/12" gives 3 and 12 and "3" gives 3 with a null count. "/" or
        /// "abc" throws inside and returns false, and the caller then ignores both outputs.
        /// </summary>
        bool _TryParseNumCount(string s, out int? num, out int? count)
        {
            // there are lots of options here...
            num = null;
            count = null;
            try
            {
                string[] bits = s.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                // num may already be set when the count then fails, e.g. "3/x" gives num 3 and
                // returns false. A third part, as in "3/12/9", is ignored and the count stays
                // null.
                num = int.Parse(bits[0]);
                if (bits.Length == 2)
                    count = int.Parse(bits[1]);

                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Adds numbers that come from outside the tags: the file path gives the FromFilename
        /// values, and a disc marker in the album title gives a fallback MediaNumber.
        /// </summary>
        void _FixMissingMediaTrackNumbers(string originalpath, MultiDictionary<string, string> tags)
        {
            int? mediaNumber = null;

            // always set this (though potentially to null) - we'll use it if the other number is missing.
            // for multi-disc albums, people are relocating folders and arbitrarily appending their own
            // name numbering, so we need to trust this our of essentially arbitrary filenames
            if (originalpath != null)
            {
                int? try_media;
                int? try_track;
                // Both results are copied even when null, so a path without numbers clears any
                // values set earlier.
                MusicTagsUtils.TryGetMediaTrackNumbersFromPath(originalpath, out try_media, out try_track);
                TrackNumberFromFilename = try_track;
                MediaNumberFromFilename = try_media;
            }


            // some multi-disc albums have their disc numbers as "Foo - Disc 1"
            // it's good to match album name code so that
            // we pick up artwork from disc 1 and apply it to disc 2,3, etc
            // potentially (i.e. say we only have disc 2), we still make the best
            // decision after artwork rules that we can.
            //
            // + we need to remove " - Disc 1" for albumname equality test
            // - we do not believe the " - Disc 1" if we have a mediaNumber
            {
                string newTitle;
                int? media;
                // When the album title carries a disc marker, Album is replaced by the stripped
                // title so that discs of one album compare equal. The number found is kept only as
                // a fallback.
                if (Album != null
                    && MusicTagsUtils.TryGetMediaNumberFromTitle(Album, out newTitle, out media, false))
                {
                    Album = newTitle;
                    mediaNumber = media;
                }
            }

            // A MediaNumber from tags always beats one parsed out of the album title.
            if (MediaNumber == null && mediaNumber != null)
                MediaNumber = mediaNumber;
            // A lifted comparison with a null on either side is false, so the count changes only
            // when both numbers are known.
            if (MediaCount < MediaNumber)
                MediaCount = MediaNumber;
        }
    }
}
