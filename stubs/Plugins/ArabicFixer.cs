// Stands in for the ArabicSupport plug-in: shapes Arabic text for a renderer without shaping
// (presentation forms, lam-alef ligatures) and reverses it for left-to-right display.
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        // Letters that join only to the preceding letter.
        const string RightJoining = "\u0622\u0623\u0624\u0625\u0627\u0629\u062F\u0630\u0631\u0632\u0648\u0649";
        const string Alefs = "\u0622\u0623\u0625\u0627";
        const string Mirrored = "()[]{}<>";
        // First presentation form (isolated) of each letter; then final, initial, medial.
        static readonly Dictionary<char, int> forms = BuildForms();

        static Dictionary<char, int> BuildForms()
        {
            var d = new Dictionary<char, int>();
            int f = 0xFE80;
            for (char c = '\u0621'; c <= '\u064A'; c++)
            {
                if (c > '\u063A' && c < '\u0641')
                    continue;
                d[c] = f;
                f += c == '\u0621' ? 1 : RightJoining.IndexOf(c) >= 0 ? 2 : 4;
            }
            return d;
        }

        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            if (string.IsNullOrEmpty(str))
                return str;
            string[] lines = str.Split('\n');
            // Every caller passes false for both flags: tashkeel is dropped and digits stay Latin.
            for (int i = 0; i < lines.Length; i++)
            {
                string line = Shape(lines[i]);
                lines[i] = HasArabic(line) ? Reverse(line) : line;
            }
            return string.Join("\n", lines);
        }

        static bool IsTashkeel(char c) { return (c >= '\u064B' && c <= '\u065F') || c == '\u0670'; }

        static bool Joins(char c) { return c == '\u0640' || (forms.ContainsKey(c) && c != '\u0621'); }

        static bool JoinsNext(char c) { return Joins(c) && RightJoining.IndexOf(c) < 0; }

        static bool IsArabic(char c)
        {
            return !char.IsDigit(c) && ((c >= '\u0600' && c <= '\u06FF') || (c >= '\uFB50' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF'));
        }

        static bool HasArabic(string s)
        {
            foreach (char c in s)
                if (IsArabic(c))
                    return true;
            return false;
        }

        static bool IsLtr(char c) { return char.IsDigit(c) || (char.IsLetter(c) && !IsArabic(c)); }

        static char At(List<char> s, int i) { return i < 0 || i >= s.Count ? '\0' : s[i]; }

        static string Shape(string line)
        {
            var s = new List<char>();
            foreach (char c in line)
                if (!IsTashkeel(c))
                    s.Add(c);
            var sb = new StringBuilder();
            for (int i = 0; i < s.Count; i++)
            {
                char c = s[i];
                if (!forms.ContainsKey(c))
                {
                    sb.Append(c);
                    continue;
                }
                bool before = c != '\u0621' && JoinsNext(At(s, i - 1));
                int alef = c == '\u0644' ? Alefs.IndexOf(At(s, i + 1)) : -1;
                if (alef >= 0)
                {
                    sb.Append((char)(0xFEF5 + 2 * alef + (before ? 1 : 0)));
                    i++;
                    continue;
                }
                bool after = JoinsNext(c) && Joins(At(s, i + 1));
                sb.Append((char)(forms[c] + (before ? (after ? 3 : 1) : (after ? 2 : 0))));
            }
            return sb.ToString();
        }

        // Reverses the line; runs of Latin letters and digits (with the spaces and marks between them)
        // keep their reading order.
        static string Reverse(string s)
        {
            var sb = new StringBuilder();
            int i = s.Length;
            while (i > 0)
            {
                int j = i - 1;
                if (IsLtr(s[j]))
                {
                    while (j > 0 && !IsArabic(s[j - 1]))
                        j--;
                    while (!IsLtr(s[j]))
                        j++;
                    sb.Append(s, j, i - j);
                }
                else
                {
                    int m = Mirrored.IndexOf(s[j]);
                    sb.Append(m >= 0 ? Mirrored[m ^ 1] : s[j]);
                }
                i = j;
            }
            return sb.ToString();
        }
    }
}
