/*
 * Measures how different two texts are by their words. Each text is split into \w+ tokens, and the
 * Tanimoto ratio of shared words to all words becomes a dissimilarity percentage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SimilarPagesFinder
{
    public static class TaminotoCoefficient
    {
        public static double Taminoto(string s1, string s2)
        {
            //make st1 the longer string and st2 the shorter
            List<string> st1 = s1.Length > s2.Length ? makeList(s1) : makeList(s2);
            List<string> st2 = s1.Length > s2.Length ? makeList(s2) : makeList(s1);
            double taminoto = TanimotoCoefficient(st1, st2);
            taminoto = Math.Round(100.0 - (taminoto * 100.0), 2);
            return taminoto;
        }
        private static List<string> makeList(string s)
        {
            List<string> st = new List<string>();
            Regex reg = new Regex(@"\w+");

            foreach (var item in reg.Matches(s))
            {
                st.Add(item.ToString());
            }

            return st;

        }
        private static double TanimotoCoefficient(this List<string> query, List<string> target)
        {
            var intersection = query.Intersect(target);
            // Intersect counts distinct shared words: [a,b,c] and [a,b,d] give 2/(3+3-2) = 0.5, so
            // Taminoto returns 50. Two texts with no words give 0/0, which is NaN.
            return (double)intersection.Count() / (query.Count() + target.Count() - intersection.Count());
        }
    }
}
