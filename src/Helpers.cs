/*
 * Declares the SimpleMethod no-argument delegate that ThreadManager queues, and a linear ordinal
 * search of a string list that returns false if the search throws.
 */
using System.Collections.Generic;

namespace SimilarPagesFinder
{
    public delegate void SimpleMethod();
    public static class Helpers
    {
        public static bool find(List<string> List, string str)
        {
            try
            {
                foreach (var item in List)
                {
                    if (item == str)
                        return true;
                }
                return false;
            }
            catch
            {

                return false;
            }

        }
    }
}
