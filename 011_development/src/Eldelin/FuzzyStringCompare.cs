/*
 * Scores how alike two strings are on a 0 to 100 scale in two ways: by recursively matching
 * longest common substrings (Compare) and by Levenshtein edit distance (CompareEditDistance). Both
 * uppercase their inputs first. The Unicode variants run Normalize instead, which also strips
 * diacritics, quotes and, where most of the text survives, punctuation. num_alike finds the
 * longest common substring with find_gt_com, counts its characters in both strings, then repeats
 * on the text left and right of it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Eldelin
{
    public class FuzzyStringCompare
    {
        public static int Compare(string a, string b)
        {
            // Convert string to upper case.
            a = a.ToUpper();
            b = b.ToUpper();

            // Each matched character counts once in each string, so identical strings score 100.
            // Example: "ABC" vs "ABD" share "AB" (4 points), "C" vs "D" adds 0, giving 4/6*100 =
            // 66.
            return (int)(((double)(num_alike(a, b)) / (a.Length + b.Length)) * 100.0);
        }

        public static int CompareUnicode(string a, string b)
        {
            // Convert string to upper case.
            a = FuzzyStringCompare.Normalize(a);
            b = FuzzyStringCompare.Normalize(b);

            return (int)(((double)(num_alike(a, b)) / (a.Length + b.Length)) * 100.0);
        }

        public static string Normalize(string s) {
            // FormD splits accented letters into a base letter plus combining marks, which the
            // loop below drops. Example: "Café-Déjà" becomes "CAFE DEJA".
            s = s.Normalize(NormalizationForm.FormD);
            bool strip_spaces = false;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; ++i) {
                var c = s[i];
                switch (c) { 
                    case '\"': case '\'': case '`': case '´': case '‘': case '’': case '“': case '”':
                        continue;
                    default:
                        break;
                }

                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark) {

                    if (c == '-' || c == '_') {
                        c = ' ';
                    }
                    if (Char.IsWhiteSpace(c)) {
                        c = ' ';
                    }
                    // Collapses each run of spaces to one space, counting hyphens, underscores and
                    // any whitespace as spaces; a single leading or trailing space is kept.
                    if (!strip_spaces || c != ' ') {
                        strip_spaces = c == ' ';
                        // '&' becomes "and" with no spaces added, so "R&B" gives "RANDB".
                        if (c == '&') {
                            sb.Append("and");
                        } else {
                            sb.Append(c);
                        }
                    }
                }
            }
            s = sb.ToString();

            var clean_delims = new[]{'~', ',', '.', ':', ';', '[', ']', '{', '}', '(', ')', '<', '>', '|', '/', '\\', '?', '!'};
            sb = new StringBuilder();
            for (int i = 0; i < s.Length; ++i) {
                var c = s[i];
                if (Array.IndexOf(clean_delims, c) == -1) {
                    sb.Append(c);
                }
            }
            var cleand = sb.ToString();
            // Delimiters are removed only if more than half of the text survives, so a string made
            // mostly of punctuation keeps it. Example: "(!)" would shrink from 3 characters to 0,
            // so it is kept as is.
            if (cleand.Length > (s.Length / 2)) {
                s = cleand;
            }

            return s.ToUpper();
        }

        private static double num_alike(string a, string b)
        {
            // Returns matched characters summed over both strings, with half points possible.
            // Equal strings, including two empty ones, give twice their length.
            if (a == b) 
            {
                return a.Length * 2;
            }
            
            if (a.Length == 1 && b.Length == 1) 
            {
                return 0;
            }
            
            // Swapping makes a the shorter string for the single-character test below.
            if (a.Length > b.Length)
            {
                string t = a;
                a = b;
                b = t;
            }
            
            if (a.Length == 1)
            {
                return (in_string(a, b) >= 0) ? 2 : 0;
            }
            
            // When several substrings tie for longest, find_gt_com returns the one starting first
            // in the shorter string, and IndexOf below takes its first occurrence in each string.
            string common = find_gt_com(a, b);
            
            if (common == "") 
            {
                return 0;
            }

            int common_length = common.Length;
            double num_comm = common_length * 2.0;
            
            int a_start = in_string(common, a);
            int a_end = a_start + common_length;
            
            int b_start = in_string(common, b);
            int b_end = b_start + common_length;
            
            string a_pre = "";
            string b_pre = "";
            string a_post = "";
            string b_post = "";
            
            if (a_start > 0)
            {
                a_pre = a.Substring(0, a_start);
            }
            if (b_start > 0)  
            {
                b_pre = b.Substring(0, b_start);
            }
            
            // If the character after the match equals the match's last character, it is absorbed
            // for half a point. Example: "AB" vs "ABB" gives 4 for "AB" plus 0.5 for the extra B,
            // so Compare returns 4.5/5*100 = 90.
            if (a_end < a.Length && common.EndsWith(a.Substring(a_end, 1), StringComparison.Ordinal))
            {
                ++a_end;
                num_comm += .5;
            }
            
            if (b_end < b.Length && common.EndsWith(b.Substring(b_end, 1), StringComparison.Ordinal))
            {
                ++b_end;
                num_comm += .5;
            }
            
            a_post = a.Substring(a_end);
            b_post = b.Substring(b_end);
            
            // Left remainders and right remainders are matched separately, so later matches never
            // cross the first common substring.
            num_comm += num_alike(a_pre, b_pre);
            num_comm += num_alike(a_post, b_post);
            
            return num_comm;
        }

        private static int in_string(string needle, string haystack)
        {
            return haystack.IndexOf(needle, StringComparison.Ordinal);
        }

        /// <summary>
        /// Tries every substring of the shorter string with IndexOf. Only a strictly longer hit
        /// replaces best, and no match gives "".
        /// </summary>
        private static string find_gt_com(string a, string b)
        {
            if (a.Length > b.Length)
            {
                string t = a;
                a = b;
                b = t;
            }

            string best = "";
            for (int i = 0; i < a.Length; i++) 
            {
                for (int j = i; j < a.Length; j++)
                {
                    int len = j - i + 1;
                    string sub = a.Substring(i, len);
                    if (in_string(sub, b) != -1 && len > best.Length) 
                    {
                        best = sub;
                    }
                }
            }
            return best;
        }

        public static int CompareEditDistance(string a, string b)
        {
            // Convert string to upper case.
            a = a.ToUpper();
            b = b.ToUpper();
            // The distance is scaled by the longer length and truncated before being subtracted.
            // Example: "KITTEN" vs "SITTING" has distance 3, and 3/7*100 truncates to 42, giving
            // 58.
            return 100 - (int)((double)(levenshtein_distance(a, b)) / Math.Max(a.Length, b.Length) * 100);
        }

        public static int CompareEditDistanceUnicode(string a, string b)
        {
            // Convert string to upper case.
            a = FuzzyStringCompare.Normalize(a);
            b = FuzzyStringCompare.Normalize(b);
            return 100 - (int)((double)(levenshtein_distance(a, b)) / Math.Max(a.Length, b.Length) * 100);
        }

        public static int levenshtein_distance(string s, string t)
        {
            // degenerate cases
            int s_length = s.Length;
            int t_length = t.Length;

            // d[i, j] holds the distance between the first i characters of s and the first j
            // characters of t; the matrix is allocated before the empty-string shortcuts below.
            int[,] d = new int[s_length + 1, t_length + 1];

            if (s_length == 0)
            {
                return t_length;
            }
            if (t_length == 0)
            {
                return s_length;
            }

            // initialize the first row of the array:
            int i = 0;
            do
            {
                d[i, 0] = i++;
            } while (i <= s_length);

            // initialize the first column of the array:
            int j = 0;
            do
            {
                d[0, j] = j++;
            } while (j <= t_length);

            // Step through string s from left to right:
            for (i = 1; i <= s_length; i++)
            {
                // Step through string t from top to bottom:
                for (j = 1; j <= t_length; j++)
                {
                    // If the current characters match...
                    int cost;
                    if (t[j - 1] == s[i - 1])
                    {
                        cost = 0;
                    }
                    else
                    {
                        cost = 1;
                    }

                    // Look at cells that are adjacent horizontally and vertically
                    // and add the minimum value that number could hold.
                    d[i, j] = Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + cost);
                }
            }

            // return the number of operations performed.
            return d[s_length, t_length];
        }
    }
}
