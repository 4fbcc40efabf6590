/*
 * Tests whether one string contains another, letting accented, ligature and combining-mark
 * characters in the outer string stand for plain letters in the inner one. A static table
 * lowercases only ASCII outer characters. Contains lowercases the inner string and hands it to
 * ContainsInnerStringMustBeLowercase, which calls _Contains. _Contains tries each start position
 * in the outer string and walks the inner string, using an offset so outer characters can be
 * skipped (combining marks) or one outer character can consume two inner ones (ligatures).
 */
namespace Eldelin {
    using System;

    public static class UnicodeSubstringHelper {
        /// <summary>
        /// Lowercase form of each code below 128, indexed by the code itself, filled once by the
        /// static constructor.
        /// </summary>
        private static char[] __lowertable;
        static UnicodeSubstringHelper() {
            __lowertable = new char[128];

            for (int i = 0; i < __lowertable.Length; i++) {
                __lowertable[i] = char.ToLower((char)i);
            }
        }
        /// <summary>
        /// Lowercases only codes under 128 through the table and returns every other character
        /// unchanged, so the switch below sees non-ASCII outer characters in their original case;
        /// that is why both cases of 'Æ', 'Ç' and 'Ñ' are listed.
        /// </summary>
        private static char _char_ToLower(char p) => p < 128 ? __lowertable[p] : p;

        /// <summary>
        /// Applies no lowering to innerstring, while ASCII outer characters are compared after
        /// lowering, so an inner uppercase letter never matches any ASCII outer character; e.g.
        /// inner "A" fails against outer "A".
        /// </summary>
        public static bool ContainsInnerStringMustBeLowercase(string outerstring, string innerstring) {
            return _Contains(outerstring, innerstring);
        }

        /// <summary>
        /// Lowercases the inner string first, so callers may pass any case; e.g. ("Café", "CAF")
        /// compares "caf" against the lowered outer characters and returns true.
        /// </summary>
        public static bool Contains(string outerstring, string innerstring) {
            return ContainsInnerStringMustBeLowercase(outerstring, innerstring.ToLower());
        }

        /// <summary>
        /// Brute-force search: for each start j it tries to match all of innerstring and returns
        /// true at the first full match, false if none; an empty inner string returns true at once,
        /// even for an empty outer string.
        /// </summary>
        public static bool _Contains(string outerstring, string innerstring) {
            if (innerstring.Length == 0) return true;
            for (int j = 0; j < outerstring.Length; j++) {
                bool foundmatch = true;
                // Shift of the outer index relative to i + j: +1 per skipped combining mark, -1
                // per ligature that consumed two inner characters, so the outer position read is
                // always i + j + offset.
                int offset = 0;
                for (int i = 0; i < innerstring.Length; i++) {
                    // Running past the end of the outer string rejects this start only; later
                    // starts are still tried.
                    if (i + j + offset >= outerstring.Length) {
                        foundmatch = false;
                        break;
                    }
                    char innerchar = innerstring[i];
                    // Holds '\0' at the last inner character, so the ligature checks below cannot
                    // consume a second inner letter that does not exist.
                    char peekinner = i == innerstring.Length - 1 ? '\0' : innerstring[i + 1];
                    int outerindex = i + j + offset;
                    char outerchar = _char_ToLower(outerstring[outerindex]);
                    // ASCII outer characters must equal the inner character exactly after
                    // lowering; no folding applies to them.
                    if (outerchar < 128) {
                        if (outerchar == innerchar) {
                            continue;
                        }
                        foundmatch = false;
                        break;
                    }
                    if (outerchar >= 0x300 && outerchar < 0x370) {
                        //Combining accents, strip them and continue.
                        offset++;
                        i--;
                        continue;
                    }
                    // The outer character here is non-ASCII and not a combining mark; each case
                    // accepts only the listed outer codes for that inner character, and a continue
                    // inside a nested switch still continues the loop over i.
                    switch (innerchar) {
                        case 'a':
                            switch (outerchar) {
                                case 'Æ':
                                case 'æ':
                                case 'Ǽ':
                                case 'ǽ':
                                    // A ligature consumes two inner characters: this i++ plus the
                                    // loop's i++ skip the 'e', and offset-- keeps the outer index
                                    // advancing by one. Example: outer "Æon", inner "aeon": 'Æ'
                                    // takes "ae", then i=2 reads outer index 1, 'o'.
                                    if (peekinner == 'e') {
                                        i++;
                                        offset--;
                                        continue;
                                    }
                                    // Without a following 'e' the ligature rejects this start;
                                    // this break leaves only the nested switch, and the check
                                    // after the outer switch ends the loop.
                                    foundmatch = false;
                                    break;
                                default:
                                    // Accepted only if the code lies in one of these inclusive
                                    // ranges; any other non-ASCII character fails this start.
                                    if (!(outerchar >= 192 && outerchar <= 197)
                                        && !(outerchar >= 224 && outerchar <= 229)
                                        && !(outerchar >= 256 && outerchar <= 261)
                                        && !(outerchar >= 461 && outerchar <= 462)
                                        && !(outerchar >= 467 && outerchar <= 481)
                                        && !(outerchar >= 506 && outerchar <= 507)
                                        && !(outerchar >= 512 && outerchar <= 515)) {
                                        foundmatch = false;
                                    }
                                    break;
                            }
                            break;

                        case 'b':
                            if (!(outerchar == 223)) {
                                foundmatch = false;
                            }
                            break;

                        case 'c':
                            switch (outerchar) {
                                case 'Ç':
                                case 'ç':
                                    break;
                                default:
                                    if (!(outerchar >= 262 && outerchar <= 269)) {
                                        foundmatch = false;
                                    }
                                    break;
                            }
                            break;

                        case 'd':
                            if (!(outerchar >= 270 && outerchar <= 273)) {
                                foundmatch = false;
                            }
                            break;

                        case 'e':
                            if (!(outerchar >= 200 && outerchar <= 203)
                                && !(outerchar >= 232 && outerchar <= 235)
                                && !(outerchar >= 274 && outerchar <= 283)
                                && !(outerchar >= 516 && outerchar <= 519)
                                && !(outerchar >= 552 && outerchar <= 553)) {
                                foundmatch = false;
                            }
                            break;

                        case 'g':
                            if (!(outerchar >= 284 && outerchar <= 291)) {
                                foundmatch = false;
                            }
                            break;

                        case 'h':
                            if (!(outerchar >= 292 && outerchar <= 295)) {
                                foundmatch = false;
                            }
                            break;

						case 'i':
							// Codes 306 and 307 consume "ij" the same way the 'a' case consumes
							// "ae"; without a following 'j' they reject the start instead of
							// reaching the range test.
							if (outerchar == 306 || outerchar == 307) {
								if (peekinner == 'j') {
									i++;
									offset--;
									continue;
								}
								foundmatch = false;
								break;
							}
							if (!(outerchar >= 204 && outerchar <= 207)
                                && !(outerchar >= 236 && outerchar <= 239)
                                && !(outerchar >= 296 && outerchar <= 305)
                                && !(outerchar >= 463 && outerchar <= 464)
                                && !(outerchar >= 520 && outerchar <= 523)) {
                                foundmatch = false;
                            }
                            break;

                        case 'j':
                            if (!(outerchar >= 308 && outerchar <= 309)) {
                                foundmatch = false;
                            }
                            break;

                        case 'k':
                            if (!(outerchar >= 310 && outerchar <= 312)) {
                                foundmatch = false;
                            }
                            break;

                        case 'l':
                            if (!(outerchar >= 313 && outerchar <= 322)) {
                                foundmatch = false;
                            }
                            break;

                        case 'm':
                            // Code 181 followed by inner 'u' consumes both characters; every other
                            // outer character, including 181 alone, fails inner 'm'.
                            if (outerchar == 181) {
                                if (peekinner == 'u') {
                                    i++;
                                    offset--;
                                    continue;
                                }
                            }
                            foundmatch = false;
                            break;

                        case 'n':
                            switch (outerchar) {
                                case 'Ñ':
                                case 'ñ':
                                    break;
                                default:
                                    if (!(outerchar >= 323 && outerchar <= 331)) {
                                        foundmatch = false;
                                    }
                                    break;
                            }
                            break;

                        case 'o':
							// Codes 338 and 339 consume "oe"; alone they fail.
							if (outerchar == 338 || outerchar == 339) {
								if (peekinner == 'e') {
									i++;
									offset--;
									continue;
								}
								foundmatch = false;
								break;
							}
							if (!(outerchar >= 210 && outerchar <= 214)
                                && !(outerchar >= 242 && outerchar <= 246)
                                && !(outerchar == 186 || outerchar == 176
                                    || outerchar == 216 || outerchar == 248
                                    || outerchar == 186 || outerchar == 176)
                                && !(outerchar >= 332 && outerchar <= 337)
                                && !(outerchar >= 465 && outerchar <= 466)
                                && !(outerchar >= 490 && outerchar <= 491)
                                && !(outerchar >= 524 && outerchar <= 527)
                                && !(outerchar >= 554 && outerchar <= 561)) {
                                foundmatch = false;
                            }
                            break;

                        case 'r':
                            if (!(outerchar >= 340 && outerchar <= 345)) {
                                foundmatch = false;
                            }
                            break;

                        case 's':
                            // Code 223 followed by inner 's' consumes "ss"; otherwise it still
                            // matches a single 's', as do codes 346 to 353.
                            if (outerchar == 223 && peekinner == 's') {
                                i++;
                                offset--;
                                continue;
                            }
                            if (!(outerchar >= 346 && outerchar <= 353) && !(outerchar == 223)) {
                                foundmatch = false;
                            }
                            break;

                        case 't':
                            if (!(outerchar >= 354 && outerchar <= 359)) {
                                foundmatch = false;
                            }
                            break;

                        case 'u':
                            if (!(outerchar >= 217 && outerchar <= 220)
                                && !(outerchar >= 249 && outerchar <= 252)
                                && !(outerchar == 181)
                                && !(outerchar >= 360 && outerchar <= 371)
                                && !(outerchar >= 467 && outerchar <= 476)
                                && !(outerchar >= 532 && outerchar <= 535)) {
                                foundmatch = false;
                            }
                            break;

                        case 'w':
                            if (!(outerchar >= 372 && outerchar <= 373)) {
                                foundmatch = false;
                            }
                            break;

                        case 'y':
                            if (!(outerchar >= 374 && outerchar <= 376)) {
                                foundmatch = false;
                            }
                            break;

                        case 'z':
                            if (!(outerchar >= 377 && outerchar <= 383)) {
                                foundmatch = false;
                            }
                            break;

                        case '?':
                            if (!(outerchar == 191)) {
                                foundmatch = false;
                            }
                            break;

                        case '!':
                            if (!(outerchar == 161)) {
                                foundmatch = false;
                            }
                            break;

                        // Inner characters with no case of their own, including non-ASCII ones,
                        // match when the lowercased outer character equals them; e.g. inner 'é'
                        // matches outer 'É'.
                        default:
                            if (char.ToLower(outerchar) != innerchar) {
                                foundmatch = false;
                            }
                            break;
                    }

                    if (!foundmatch) {
                        break;
                    }
                }
                // Every inner character was consumed without failure, so the match starts at j.
                if (foundmatch) return true;
            }
            return false;
        }
    }
}
