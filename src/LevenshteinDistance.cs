/*
 * Scores how alike two strings are from their edit distance. Compute fills a dynamic-programming
 * table of insert, delete and substitute costs, and LevenshteinPercentage turns that distance into
 * a share of the longer string's length.
 */
using System;

namespace SimilarPagesFinder
{
        static class LevenshteinDistance {
            private static int Compute(string s, string t)
            {
                int n = s.Length;
                int m = t.Length;
                int[,] d = new int[n + 1, m + 1];

                if (n == 0)
                {
                    return m;
                }

                if (m == 0)
                {
                    return n;
                }

                // Row and column zero hold the cost of building each prefix from an empty string;
                // the assignment sits in the loop header.
                for (int i = 0; i <= n; d[i, 0] = i++)
                {
                }

                for (int j = 0; j <= m; d[0, j] = j++)
                {
                }

                for (int i = 1; i <= n; i++)
                {
                    for (int j = 1; j <= m; j++)
                    {
                        int cost = (t[j - 1] == s[i - 1]) ? 0 : 1;

                        d[i, j] = Math.Min(
                            Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1),
                            d[i - 1, j - 1] + cost);
                    }
                }
                return d[n, m];
            }

            public static decimal LevenshteinPercentage(string s1,string s2)
            {
                decimal Maxlen = s1.Length > s2.Length ? s1.Length : s2.Length;
                decimal distance = s1.Length > s2.Length ? Compute(s1, s2) : Compute(s2, s1);
                decimal percentlev = 0;
                // Two empty strings give distance 0 and land here, so the division by a zero
                // Maxlen below is never reached.
                if (distance == 0)
                {
                    percentlev = 100;
                }
                if (distance > 0)
                {
                    // Equals (1 - distance/Maxlen) * 100; for kitten and sitting, distance 3 and
                    // Maxlen 7 give 57.14.
                    percentlev = Math.Round(Math.Abs((distance / Maxlen) - 1) * 100 ,2);
                }

                return percentlev;
            }

        }
}
