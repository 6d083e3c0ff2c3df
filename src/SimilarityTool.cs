using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SimilarPagesFinder
{
    public static class SimilarityTool
    {
        /// <summary>
        /// Returns CompareStrings scaled to a 0-100 percent, rounded to 2 places.
        /// </summary>
        public static double getSimilarityPercentage(string str1,string str2)
        {
            return Math.Round(100.0 * CompareStrings(str1, str2), 2);
        }
        /// <summary>
        /// compares two strings and returns a similarity between 0 and 1
        /// </summary>
        public static double CompareStrings(string str1, string str2)
        {
            List<string> pairs1 = WordLetterPairs(str1.ToUpper());
            List<string> pairs2 = WordLetterPairs(str2.ToUpper());
            int intersection = 0;
            // Dice coefficient: twice the shared letter pairs over the total pairs, e.g. "FRANCE"
            // vs "FRENCH" share FR, NC out of 10, giving 0.4.
            int union = pairs1.Count + pairs2.Count;
            for (int i = 0; i < pairs1.Count; i++)
            {
                for (int j = 0; j < pairs2.Count; j++)
                {
                    if (pairs1[i] == pairs2[j])
                    {
                        intersection++;
                        pairs2.RemoveAt(j);//Must remove the match to prevent "GGGG" from appearing to match "GG" with 100% success
                        break;
                    }
                }
            }
            // When neither string has a two-letter word, union is 0 and the result is NaN.
            return (2.0 * intersection) / union;
        }

        /// <summary>
        /// breaks a string into words and generates a list of adjacent letters contained in those words
        /// </summary>
        private static List<string> WordLetterPairs(string str)
        {
            List<string> pairs = new List<string>();
            // Splitting on single whitespace characters leaves empty entries for runs of spaces,
            // which are skipped below.
            string[] words = Regex.Split(str, @"\s");
            for (int w = 0; w < words.Length; w++)
            {
                if (!string.IsNullOrEmpty(words[w]))
                {
                    string[] pairsInWord = LetterPairs(words[w]);
                    for (int p = 0; p < pairsInWord.Length; p++)
                    {
                        pairs.Add(pairsInWord[p]);
                    }
                }
            }
            return pairs;
        }

        /// <summary>
        /// generates an array containing every two adjacent letters in the string 
        /// </summary>
        private static string[] LetterPairs(string str)
        {
            // A one-character word yields no pairs; an empty string would give a negative size,
            // but callers pass only non-empty words.
            int numPairs = str.Length - 1;
            string[] pairsArray = new string[numPairs];
            for (int i = 0; i < numPairs; i++)
            {
                pairsArray[i] = str.Substring(i, 2);
            }
            return pairsArray;
        }

    }
}
