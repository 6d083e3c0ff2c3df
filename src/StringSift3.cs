/*
 * Estimates the edit distance between two strings with one forward scan. The scan counts matching
 * characters, and on a mismatch it looks a few positions ahead in either string to realign them.
 * Similarity scales that distance to a score from 0 to 1.
 */
using System;

namespace SimilarPagesFinder
{
    public class StringSift3
    {
        private readonly int _maxOffset;

        public StringSift3() : this(5)
        {
        }

        public StringSift3(int maxOffset)
        {
            _maxOffset = maxOffset;
        }

        public float Distance(string s1, string s2)
        {
            if (string.IsNullOrEmpty(s1)) return string.IsNullOrEmpty(s2) ? 0 : s2.Length;
            if (string.IsNullOrEmpty(s2)) return s1.Length;

            int c = 0;
            int offset1 = 0;
            int offset2 = 0;
            int lcs = 0;

            while ((c + offset1 < s1.Length) && (c + offset2 < s2.Length))
            {
                if (s1[c + offset1] == s2[c + offset2])
                    lcs++;
                else
                {
                    offset1 = 0;
                    offset2 = 0;

                    if (s1[c] == s2[c])
                    {
                        c++;
                        continue;
                    }
                    // Looks ahead from 1 to _maxOffset - 1 positions, so the default of 5 tries up
                    // to 4; the realigning match itself is not counted.
                    for (int i = 1; i < _maxOffset; i++)
                    {
                        if ((c + i < s1.Length) && (s1[c + i] == s2[c]))
                        {
                            offset1 = i;
                            break;
                        }
                        if ((c + i >= s2.Length) || (s1[c] != s2[c + i])) continue;

                        offset2 = i;
                        break;
                    }
                }
                c++;
            }
            // Integer halving truncates: for abcd and acd, lcs is 2 and (4+3)/2 - 2 = 1, so
            // Similarity returns 1 - 1/4 = 0.75.
            return (s1.Length + s2.Length)/2 - lcs;
        }

        public float Similarity(string s1, string s2)
        {
            float dist = Distance(s1, s2);
            float maxLen = Math.Max(Math.Max(s1.Length, s2.Length), dist);
            return maxLen == 0.0 ? 1f : 1f - (dist/maxLen);
        }
    }
}
