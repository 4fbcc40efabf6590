using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Base;

namespace Zalsabex
{
	/// <summary>
	/// Key name helper.
	/// </summary>
	public static class KeyNameHelper
	{
		/// <summary>
		/// The table.   0 = ignore char
		/// </summary>
		private static char[] __table;

		/// <summary>
		/// The secondtable, for chars that map to 2
		/// </summary>
		private static Dictionary<int,string> __secondtable;

		/// <summary>
		/// Chars from 768 up pass through unchanged. Table entry 0 drops the char, and 0xffff means
		/// the two-char form is in the second table.
		/// </summary>
		public static void AppendKeyChar(char c, StringBuilder sb)
		{
			var table = __table;
			var secondtable = __secondtable;

			if (c >= table.Length) {
				sb.Append(c);
				return;
			}

			// The table index is always below 768 here, so the 0xffff marker cannot clash with a
			// real U+FFFF entry.
			var v = table[(int)c];
			switch (v) {
				case '\0':
					return;
				// A missing second-table entry appends nothing.
				case '\xffff':
					// 2-chars - use fallback lookup
					string v2;
					if (secondtable.TryGetValue(c, out v2))
						sb.Append(v2);
					return;
				default:
					sb.Append(v);
					return;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		static KeyNameHelper()
		{
			// Create the translation table
			__table = new char[768];
			__secondtable = new Dictionary<int, string>();

			// Builds the mapping for U+0000 through U+02FF once. The first matching branch below
			// decides each char.
			for (char c=(char)0; c<__table.Length; c++) {
				var sb=new StringBuilder(2);

				// All whitespace, including non-ASCII spaces, maps to a plain space.
				if (char.IsWhiteSpace(c))
				{
					sb.Append(' ');
				}
				else if (c<128)
				{
					// ASCII, control chars included, maps to itself.
					sb.Append(c);	// Passthrough
				}
				else
				{
					// Smooth out the various accents used
					switch (c)
					{
						// ae special cases
						case '\u00c6':		// Æ
						case '\u00e6':		// æ
						case '\u01fc':		// Ǽ
						case '\u01fd':		// ǽ
							sb.Append("ae");
							break;

						// Chars with no branch leave sb empty and are handled as case 0 below.
						default:
							// Remaining accents
							if ((c >= 0x00c0 && c <= 0x00c5) ||
								(c >= 0x00e0 && c <= 0x00e5) ||
								(c >= 0x0100 && c <= 0x0105) ||
								(c >= 0x01cd && c <= 0x01ce) ||
								(c >= 0x01d3 && c <= 0x01e1) ||
								(c >= 0x01fa && c <= 0x01fb) ||
								(c >= 0x0200 && c <= 0x0203))
								sb.Append('a');
							else if (c == 0xDF)
								sb.Append("ss");
							else if ((c == 0x00c7 || c == 0x00e7) ||
									(c >= 0x0106 && c <= 0x010d))
								sb.Append('c');
							else if (c >= 0x010e && c <= 0x0111)
								sb.Append('d');
							else if ((c >= 0x00c8 && c <= 0x00cb) ||
									(c >= 0x00e8 && c <= 0x00eb) ||
									(c >= 0x0112 && c <= 0x011b) ||
									(c >= 0x0204 && c <= 0x0207) ||
									(c >= 0x0228 && c <= 0x0229))
								sb.Append('e');
							else if (c >= 0x011c && c <= 0x0123)
								sb.Append('g');
							else if (c >= 0x0124 && c <= 0x0127)
								sb.Append('h');
							else if (c >= 0x0132 && c <= 0x0133)
								sb.Append("ij");
							else if ((c >= 0x00cc && c <= 0x00cf) ||
									(c >= 0x00ec && c <= 0x00ef) ||
									(c >= 0x0128 && c <= 0x0131) ||
									(c >= 0x01cf && c <= 0x01d0) ||
									(c >= 0x0208 && c <= 0x020b))
								sb.Append('i');
							else if (c >= 0x0134 && c <= 0x0135)
								sb.Append('j');
							else if (c >= 0x0136 && c <= 0x0138)
								sb.Append('k');
							else if (c >= 0x0139 && c <= 0x0142)
								sb.Append('l');
							else if (c == 0x00b5)		// 181
								sb.Append("mu");
							else if ((c >= 0x00d1 && c <= 0x00d1) ||
									(c >= 0x00f1 && c <= 0x00f1) ||
									(c >= 0x0143 && c <= 0x014b))
								sb.Append('n');
							else if (c == 0x0152 || c == 0x0153)
								sb.Append("oe");
							else if ((c >= 0x00d2 && c <= 0x00d6) ||
									(c >= 0x00f2 && c <= 0x00f6) ||
									(c == 0x00ba || c == 0x00b0 || c == 0x00d8 || c == 0x00f8 || c == 0x00ba || c == 0x00b0) ||
									(c >= 0x014c && c <= 0x0151) ||
									(c >= 0x01d1 && c <= 0x01d2) ||
									(c >= 0x01ea && c <= 0x01eb) ||
									(c >= 0x020c && c <= 0x020f) ||
									(c >= 0x022a && c <= 0x0231))
								sb.Append('o');
							else if (c >= 0x0154 && c <= 0x0159)
								sb.Append('r');
							else if (c == 0xDF)
								sb.Append("ss");
							else if ((c >= 0x015a && c <= 0x0161) ||
									(c == 0x00df))							// 223
								sb.Append('s');
							else if (c >= 0x0162 && c <= 0x0167)
								sb.Append('t');
							else if ((c >= 0x00d9 && c <= 0x00dc) ||
									(c >= 0x00f9 && c <= 0x00fc) ||
									(c == 0x00b5) ||		// 181
									(c >= 0x0168 && c <= 0x0173) ||
									(c >= 0x01d3 && c <= 0x01dc) ||
									(c >= 0x0214 && c <= 0x0217))
								sb.Append('u');
							else if (c >= 0x0174 && c <= 0x0175)
								sb.Append('w');
							else if (c >= 0x0176 && c <= 0x0178)
								sb.Append('y');
							else if (c >= 0x0179 && c <= 0x017f)
								sb.Append('z');
							else if (c == 0xa1)
								sb.Append('!');
							else if (c == 0xbf)
								sb.Append('?');
							break;
					}
				}

				// Put the translated character(s) into the table
				switch(sb.Length)
				{
					// An unmapped non-ASCII char keeps itself. Only ASCII could map to nothing,
					// and every ASCII char already appended one.
					case 0:
						// Translates to nothing
						if (c>127) {
							__table[(int)c] = c;
						} else {
							__table[(int)c] = (char)0;
						}
						break;

					case 1:
						// One char
						__table[(int)c] = sb[0];
						break;

					// Two-char forms such as "ae", "ss" and "oe" go through the 0xffff marker plus
					// the second table.
					case 2:
						// Putting two chars into the single char array, we store an escape value
						// and keep the 2nd char in a secondary lookup table
						__table[(int)c] = (char)0xffff;
						// One entry exists for each char marked 0xffff, so the lookup in
						// AppendKeyChar finds it.
						__secondtable[(int)c] = sb.ToString();
						break;
				}
			}
		}

        /// <summary>
        /// The default filterkey transform
        /// </summary>
        /// <param name="name">Name to transform.</param>
        /// <param name="normalize">If true, return the normalized byte content instead.</param>
        /// <returns>The modified byte representation.</returns>
        public static string DefaultFilterKey(string name, bool normalize=false)
        {
			if (name == null)
				return null;

			// Escape '|'s
			name = name.Replace("|", "/|");

			// Normalize to byte content?
			if (normalize) {
				// The normalize path returns before trimming, lowercasing and table mapping. Input
				// that Normalize rejects is returned with only the '|' escaping applied.
				try
				{
					return name.Normalize(NormalizationForm.FormD);
				}
				catch
				{
					return name;
				}
			}

			// Build the filter key
            var sb = new StringBuilder(name.Length);
			// Starting as a space, it lets the whitespace check below drop any leading run.
			char lastchar = ' ';

			// Because of the lossy translation we do a last lower case here
			// in case the translation table leaves a char uncased.
			name = name.Trim().ToLowerInvariant();

			// Whitespace is compared against the last char written, so runs of whitespace collapse
			// to one.
			foreach (var c in name) {

				// Skip duplicate white space
                if (char.IsWhiteSpace(c) && char.IsWhiteSpace(lastchar))
                    continue;

                // Convert to lookup char
				AppendKeyChar(c, sb);

				// Save last char
				if (sb.Length > 0)
					lastchar = sb[sb.Length-1];
			}

            return sb.ToString();
        }

		/// <summary>
        /// Combine multiple existing filterkeys back into one.
        /// To reverse it again, split by '|' (bar)
		/// </summary>
		/// <returns>The filter key.</returns>
		/// <param name="args">Arguments.</param>
		public static string CombinedFilterKey(params string[] args)
		{
			if (args == null)
				return null;

			// Null entries are skipped. Each part is the normalized FormD form with '|' escaped.
			return string.Join("|", args.Where(x=>x!=null).Select(x=> KeyNameHelper.DefaultFilterKey(x,true)));
		}

		/// <summary>
		/// The default SEARCH key transform
		/// </summary>
		/// <param name="name">Name to transform.</param>
		/// <returns>The modified byte representation.</returns>
		public static string NormalizedSearchKey(string name)
		{
			if (name == null)
				return null;

			if (name.Length==0)
				return "";

			// The name is lower-cased,
			// characters treated identically are transformed to one another
			// e.g. accented latin characters to their non-accented equivalents,
			// and white-space is converted to spaces
			var sb = new StringBuilder(name.Length);

			// Each whitespace char becomes one space with no collapsing; only the ends are
			// trimmed.
			foreach (var origc in name) {

				char c = origc;
				if (char.IsWhiteSpace(c))
				{
					sb.Append(' ');
				}
				else
				{
					// Because of the lossy translation we do a last lower case here
					// in case the translation table leaves a char uncased.
					c = char.ToLowerInvariant(c);

					// Convert to lookup char
					AppendKeyChar(c, sb);
				}
			}

			// Null gives null, empty gives "", and an all-whitespace name gives "".
			return sb.ToString().Trim();
		}

		/// <summary>
		/// Return the SEARCH with extra search terms applied
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public static string ExpandedSearchKey(string name)
		{
			if(name==null)
				return null;
			if (name.Length == 0)
				return "";

			// If any word equals one of these, all six forms are appended, so any spelling of
			// "number" matches the others.
			string[] NoKeys=new string[] { "nos.", "nrs.", "nr.", "nº.", "nro.", "no." };

			// Normalize
			string sKey = NormalizedSearchKey(name);

			// Need to expand search terms?
			StringBuilder sbOut = new StringBuilder(sKey);

			// Split the title into words
			var words = sKey.Split(' ');
			// Split(' ') gives empty words for repeated spaces; these append nothing.
			foreach (var word in words)
			{
				// check No, Nr and Nr.
				if (NoKeys.Contains(word))
				{
					// The output keeps the full normalized key first; expansions follow, separated
					// by spaces.
					sbOut.Append(" ");
					sbOut.Append(NoKeys.Join(" "));
				}

				// If containing punctuation, add variants without it
				bool bEndsWithPunctuation = false;
				// For a word with punctuation, one form has the punctuation replaced by spaces and
				// one has it removed. For example, "op.1" adds "op 1" and "op1".
				StringBuilder sbWithPunc = new StringBuilder();
				StringBuilder sbWithoutPunc = new StringBuilder();
				foreach(var ch in word)
				{
					if (char.IsPunctuation(ch))
					{
						bEndsWithPunctuation = true;
						sbWithPunc.Append(" ");
					}
					else
					{
						sbWithPunc.Append(ch);
						sbWithoutPunc.Append(ch);
					}
				}

				if(bEndsWithPunctuation)
				{
					string sWithoutPunc = sbWithPunc.ToString().Trim();
					string sWithPunc = sbWithoutPunc.ToString().Trim();

					// A form is added only if it is non-empty and differs from the word itself.
					if (sWithoutPunc.Length > 0 && sWithoutPunc != word)
					{
						sbOut.Append($" {sWithoutPunc}");
					}

					if (sWithPunc.Length > 0 && sWithPunc != word)
					{
						sbOut.Append($" {sWithPunc}");
					}
				}
			}

			return sbOut.ToString();
		}

		/// <summary>
        /// The default merge key transform
        /// Intended for the cases where we need stable keys
        /// for combining matches of intrinsically fuzzy things,
        /// e.g. work names, composer names
        /// </summary>
        /// <param name="name">Name to transform.</param>
        /// <param name="sharememory">A string delegate returning an already processed string with identical contents</param>
        /// <returns>The modified byte representation.</returns>
        public static string DefaultWorkMergeKey(string name, string sharememory=null)
        {
			if (name == null)
				return null;

			if (name.Length == 0)
				return "";

			// Remove parentheses from end
			// e.g. we can dissolve
			//	Violin Sonata (3 versions)
			// into
			//	Violin Sonata
			if (name.EndsWith(')'))
			{
				int startParen = name.LastIndexOf('(');
				// The bracketed tail is cut only when the bracket is not at index 0, so a fully
				// bracketed name stays.
				if (startParen > 0)
					name = name.Substring(0, startParen).Trim();
			}
			else if (name.EndsWith(']'))
			{
				int startBracket = name.LastIndexOf('[');
				if (startBracket > 0)
					name = name.Substring(0, startBracket).Trim();
			}

			if (name.Length == 0)
				return "";

            var sb = new StringBuilder(name.Length);


			// Back to old approach to join things up / Create
			// a better key
			if (char.IsWhiteSpace(name[0]) || char.IsWhiteSpace(name[name.Length - 1]))
				name = name.Trim();

			// " nr." and " nr " are rewritten as "no" forms so both spellings produce one key.
			// This runs before punctuation is stripped.
			var nrKeysAll = name.ToLowerInvariant().Replace(" nr."," no.").Replace(" nr "," no ");
			foreach (var origc in nrKeysAll)
			{

				char c = origc;
				// Punctuation and symbols become spaces, and all whitespace is then dropped. For
				// example, "Sonata No. 3 (arr.)" becomes "sonatano3".
				if (char.IsPunctuation(c) || char.IsSymbol(c))
				{
					c = ' ';
				}

                if (!char.IsWhiteSpace(c))
                {
                    AppendKeyChar(c, sb);
                }
            }
			string converted = sb.ToString();

			// On equal content, the caller's instance is returned so one string can be shared.
			if (converted == sharememory)
				return sharememory;

			return converted;
		}

		/// <summary>
        /// If the work title has a Nr. or the like in it, pull that number out as an integer.
        /// Examples are:
        /// "Trios, Op.1 Nr. 4"-> 4
        /// "12 Trio No. 6"-> 6
        /// "Six Sonatas Nr.4"-> 4
        /// "nr.5" -> 5
        /// "Kreutzer Sonatas no. 9" -> 9
        /// "No 1"
        /// If no suitable nr. it can sensibly be determined from the title, returns false and sets ordinal = 0
		/// </summary>
		/// <param name="title">Title.</param>
		/// <param name="ordinal">Ordinal.</param>
		public static bool TryGetWorkOrdinal(string title, out int ordinal) {
            const long maxOrdinal = 9999;

            ordinal = 0;

			if (string.IsNullOrEmpty(title))
				return false;

            // Returns the first marker that is followed by digits. A later marker is tried when an
            // earlier one has no usable number.
            for (int i = 0; i < title.Length; i++) {
                // Skip letters/digits in middle of word
                if (i > 0 && char.IsLetterOrDigit(title[i - 1])) continue;

                // Try to find xx. (Op. can follow but not Nr.)
                int j = i + 1;
                // '№' counts as a marker on its own. Otherwise the word must start with 'n' or
                // 'N'.
                if (title[i] != '№')
				{
					if (char.ToLowerInvariant(title[i]) != 'n') continue;

					// Without the ordinal mark, Nr is mandatory (technically range should be 1 - 3, but in case),
					// With the ordinal mark, we don't(really), a trailing '.' is sufficient. 
					var numordinals = 0;
					// Any run of o, r, s, º or ° may follow the 'n', which covers "No", "Nr",
					// "Nos" and "Nº".
					while (j < title.Length && "orsº°".IndexOf(char.ToLowerInvariant(title[j])) >= 0) {
						j++;
						numordinals++;
					}
					var nrdot = j < title.Length && title[j] == '.';
					// A bare "n" needs a dot, as in "n.5". "nord 5" fails later because 'd' is
					// neither a dot nor a digit.
					if (numordinals == 0 && !nrdot) continue;
				}
                if (j < title.Length && title[j] == '.')
                    j++;
                while (j < title.Length && char.IsWhiteSpace(title[j]))
                    j++;
                if (j < title.Length && char.IsDigit(title[j])) {
                    long o = 0;
                    var overflow = false;
                    for (; j < title.Length && char.IsDigit(title[j]); j++) {
						o = (o*10) + (title[j]-'0');
						// o is a long, and the loop stops once it passes 9999, so the cast to int
						// below always fits.
						if (o > maxOrdinal) { //chosen arbitrarily to prevent overflow 
							overflow = true;
							break;
						}
                    }
                    // An oversized number rejects only this marker; the scan goes on with later
                    // positions.
                    if (!overflow) {
                        ordinal = (int)o;
						return true;
					}
                }
            }

            return false;
        }

        /// <summary>
        /// Extract a tonality in sortkey-friendly format for identifiying a work's tonality from its title
        /// The requirements this has to fulfill are:
        /// 1) Not know of tonality names in languages besides English
        /// 2) Maintain identifying compositions uniquely by their tonalities vs. their transposed variants,
        /// even when the latter include not having an individual catalogue number (plus when translations / transcriptions exist,
        /// e.g. Dvorak's Serenade in D Minor )
        /// 3) Possibly identify transpositions of works that share an opus number and have only a few tonal variants transposed 
        /// 4) Collate suite movements with the same tonality and different names while keeping intentional discrete ordering by tonality
        //
        /// It does this by identifying a "in <tonality_char> [flat|sharp] [minor|major]" pattern in the string, while ignoring the rest.
        /// tonality_char ranges from a - g (i.e., the default tonality letter set in western culture ) 
		/// </summary>
		/// <param name="title">The work title.</param>
		public static string WorkTonalityKey(string title)
		{
            if (string.IsNullOrEmpty(title))
                return "";

			const int minLen = 4; // "in x" at least

			var p = 0;
			// The condition p + 3 < Length keeps title[p+1] and title[p+2] in range and leaves
			// room for a tonic letter.
			while (p + minLen - 1 < title.Length) {
                // Skip letters/digits in middle of word
                if (p <= 0 || !char.IsLetterOrDigit(title[p - 1])) {
                    if (char.ToLowerInvariant(title[p]) == 'i' &&
                            char.ToLowerInvariant(title[p + 1]) == 'n' &&
                            char.IsWhiteSpace(title[p + 2])) {
                        // ' in ' is the start of words naming a tonality
                        var q = _SkipKeyGap(title, p + 2);

                        if (q < title.Length) {
                            var tonic = char.ToLowerInvariant(title[q]);
                            // Only letters a to g are tonics. For example, "Sonata in B-flat
                            // Minor" gives "bflatminor", and "in C major" gives "cmajor".
                            if (tonic >= 'a' && tonic <= 'g') {
                                // Found the start of a tonality name (English style); boundary on length is the key letter and either boundary or accidental
                                q++;
                                // The tonic must stand alone, so "in Dublin" does not match.
                                if (q >= title.Length || !char.IsLetterOrDigit(title[q])) {
                                    string accidental = "";
                                    // Spaces and hyphens may separate the tonic, accidental and
                                    // mode, as in "B-flat".
                                    int r = _SkipKeyGap(title, q);
									// accidentals given in both unicode and # notation
									if (r < title.Length && (title[r] == '♯' || title[r] == '#')) {
										accidental = "sharp"; r++;
									} else if (r < title.Length && title[r] == '♭') {
										accidental = "flat"; r++;
									} else if (_MatchKeyWord(title, ref r, "sharp")) {
										accidental = "sharp";
									} else if (_MatchKeyWord(title, ref r, "flat")) {
										accidental = "flat";
									} else {
										// No accidental; look for the mode right after the tonic
										r = q;
									}
                                    string mode = "";
                                    int s = _SkipKeyGap(title, r);
                                    if (_MatchKeyWord(title, ref s, "major")) {
                                        mode = "major";
                                    } else if (_MatchKeyWord(title, ref s, "minor")) {
                                        mode = "minor";
                                    }
                                    // A bare letter such as "in E" is not enough; the scan
                                    // continues for a later match.
                                    if (accidental.Length != 0 || mode.Length != 0) {
                                        StringBuilder sb = new StringBuilder(16);
                                        sb.Append(tonic); // always a - g
                                        sb.Append(accidental);
                                        sb.Append(mode);
                                        return sb.ToString();
                                    }
                                }
                            }
                        }
                    }
                }
                p++;
            }

            return "";
		}
		/// <summary>
		/// Returns the first index at or after p that is not whitespace or '-'. It may equal
		/// s.Length.
		/// </summary>
		private static int _SkipKeyGap(string s, int p)
			{
				while (p < s.Length && (char.IsWhiteSpace(s[p]) || s[p] == '-'))
					p++;
				return p;
			}

		/// <summary>
		/// lowerword must be lower-case. p advances past the word only on a match, and the match
		/// must end at a word boundary.
		/// </summary>
		private static bool _MatchKeyWord(string s, ref int p, string lowerword)
			{
				if (p + lowerword.Length > s.Length) {
					return false;
				}

				for (int i = 0; i < lowerword.Length; i++) {
					if (char.ToLowerInvariant(s[p + i]) != lowerword[i]) {
						return false;
					}
				}

				var q = p + lowerword.Length;
				// This rejects prefixes, so "majority" does not count as "major".
				if (q < s.Length && char.IsLetterOrDigit(s[q])) {
					return false;
				}

				p = q;
				return true;
			}

        /// <summary>
        /// The default merge key transform
        /// Intended for the cases where we need stable keys
        /// for combining matches of intrinsically fuzzy things,
        /// e.g. composer names, person names, company names
        /// </summary>
        /// <param name="name">Name to transform.</param>
        /// <param name="sharememory">A string delegate returning an already processed string with identical contents.</param>
        /// <returns>The modified byte representation.</returns>
        public static string DefaultMergeKey(string name, string sharememory=null)
        {
			if (name == null)
				return null;

			if (name.Length == 0)
				return "";

            var sb = new StringBuilder(name.Length);

            if (char.IsWhiteSpace(name[0]) || char.IsWhiteSpace(name[name.Length - 1]))
                name = name.Trim();

            // Unlike DefaultWorkMergeKey, brackets and "nr" are kept. For example, "Bach, J.S."
            // becomes "bachjs".
            foreach (var origc in name) {

				char c = origc;

				if (char.IsPunctuation(c) || char.IsSymbol(c))
				{
					c = ' ';
				}

				// Because of the lossy transformation we do a last lowercase here
				// in case the transformation leaves something uncased
				c = char.ToLowerInvariant(c);

                if (!char.IsWhiteSpace(c))
                {
                    AppendKeyChar(c, sb);
                }
			}
			string converted = sb.ToString();

			// On equal content, the caller's instance is returned so one string can be shared.
			if (converted == sharememory)
				return sharememory;

			return converted;
		}

        /// <summary>
        /// Special printable ASCII chars to remove from a sort key by default.
        /// </summary>
        public static bool SortKey_IsSkipChar(char c) {
            return c == '.' || c == ',' || c == ':' || c == '\'' || c == '"';
        }

        /// <summary>
        /// Translate certain unicode chars into more suitable forms for sorting.
        /// This is done individually instead of via regular expressions to preserve as much as possible of the string within.
        /// </summary>
        private static char SortKey_TranslateChar(char c) {
			// Full-width ASCII forms U+FF01 to U+FF5E shift down by 0xFEE0. For example, U+FF41
			// becomes 'a' (0x61).
			if (c >= 0xff00 && c <= 0xff5e) {
				return (char)(c - 0xfee0);
			}

			switch (c) {
                case '-':
                    return ' ';
					
				//Note that if we don't translate the inverted chars, they're
				//correctly sorted after !? anyway, but not after numbers
                case '¿':
                    return '?';
                case '¡':
                    return '!';
			}

			return c;
        }

        /// <summary>
        /// Null gives null, and a result that would be empty gives "_". Leading "the " moves to the
        /// end, so "The Who" becomes "who the".
        /// </summary>
        public static string DefaultSortKey(string name, bool is_path = false) {
            if (name == null) {
                return null;
            }
            var sb = new StringBuilder(name.Length);

            StringBuilder trailer = null;
            char lastchar = ' ';
            var previous_i = -1;

            name = name.Trim().ToLowerInvariant();

            // Punctuation after the first other character is moved to the end of the key
            var started = false;

            foreach (var c in name)
            {
                previous_i++;    // Index of the current character

                var translatedc = c;
                if (char.IsPunctuation(c) || char.IsSymbol(c))
                {
                    // Before the first non-punctuation char, punctuation stays in place; after it,
                    // the char moves to the trailer and leaves a space.
                    if (started) {
                        // Special case: a quote within a word is dropped
                        if (c == '\'' && previous_i > 0 && char.IsLetter(name[previous_i - 1]) &&
                                previous_i < name.Length - 1 && char.IsLetter(name[previous_i + 1])) {
                            // "don't" sorts as "dont"; the apostrophe does not go to the trailer.
                            continue;
                        }

                        // Paths keep their separators, normalized to '/'
                        if (is_path && c == '\\') {
                            // In path mode, '/' and '\' stay in place as '/' so path segments sort
                            // in order.
                            translatedc = '/';
                        } else if (!is_path || c != '/') {
                            if (trailer == null) {
                                trailer = new StringBuilder();
                            }
                            trailer.Append(c);
                            translatedc = ' ';
                        }
                    }
                }
                else
                {
                    started = true;
                }

                if (translatedc == 161)
                {
                    translatedc = '!';
                }
                else if (translatedc == 191)
                {
                    translatedc = '?';
                }

                translatedc = SortKey_TranslateChar(translatedc);

                // Skip chars always go to the trailer, including leading ones not yet moved above.
                if (SortKey_IsSkipChar(translatedc))
                {
                    if (trailer == null) {
                        trailer = new StringBuilder();
                    }
                    trailer.Append(translatedc);
                }
                else if (!char.IsWhiteSpace(translatedc) || !char.IsWhiteSpace(lastchar))
                {
                    AppendKeyChar(translatedc, sb);

                    if (sb.Length > 0) {
                        lastchar = sb[sb.Length - 1];
                    }
                }
            }
            // The trailer goes after a space, so the moved punctuation only breaks ties between
            // otherwise equal keys.
            if (trailer != null) {
                sb.Append(' ');
                sb.Append(trailer);
            }

            string keyname;
            // The check runs after the trailer is added, so the trailer stays before the appended
            // " the".
            if (sb.Length >= 4 && sb[0] == 't' && sb[1] == 'h' && sb[2] == 'e' && sb[3] == ' ') {
                sb.Append(" the");
                keyname = sb.ToString(4, sb.Length - 4);
            } else {
                keyname = sb.ToString();
            }
            if (keyname.Length == 0) {
                // Force a sortkey that will sort to the end
                keyname = "_";
            }
            return keyname;
        }

        [Obsolete("Use KeyNameHelper.DefaultSortKey instead")]
        public static string DefaultKeyName(string name) {
            return DefaultSortKey(name);
        }

        [Obsolete("Use KeyNameHelper.DefaultSortKey instead")]
        public static string DefaultKeyName(string name, ref string keyname) {
            return DefaultSortKey(name, ref keyname);
        }

        /// <summary>
        /// Stateful version of DefaultSortKey, with string ref for result caching
        /// </summary>
        /// <param name="name">The string to sort on (e.g. a track name)</param>
        /// <param name="cache">A reference to a <c>String</c>, will contain the result after the call.</param>
        /// <returns>The modified string.</returns>
        public static string DefaultSortKey(string name, ref string cache) {
			// A cached value wins even if name differs. A null name leaves cache null, so it is
			// recomputed on every call.
			if (cache != null)
				return cache;
			return cache = KeyNameHelper.DefaultSortKey(name, false);
		}

		/// <summary>
		/// Stateful version of DefaultMergeKey, with string ref for result caching
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="cache">A reference to a <c>String</c>, will contain the result after the call.</param>
		public static string DefaultMergeKey(string name, ref string cache)
		{
			// A cached value wins even if name differs. A null name leaves cache null, so it is
			// recomputed on every call.
			if (cache != null)
				return cache;
            return cache = KeyNameHelper.DefaultMergeKey(name);
        }
    }
}
