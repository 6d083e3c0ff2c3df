/*
 * Runs a command-line tool whose first argument picks one of two commands. add writes each given
 * page file into a pages folder, followed by an MD5HASH line, and skips pages whose hash is
 * already in the folder or appeared earlier in the run. compare scores every unordered pair of
 * pages in a folder with the named measure as parallel ThreadManager items and collects the pairs
 * that reach the minimum under a lock. After waiting for all items, it sorts those pairs, prints
 * them and hands them to Writer.writeTempFile as an HTML table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SimilarPagesFinder
{
    static class Program
    {
        /// <summary>
        /// Maps each measure name accepted on the command line to a function that returns a
        /// percentage, where higher means more alike; sift3 scales its 0 to 1 similarity and rounds
        /// to two decimals, so 0.8 gives 80.
        /// </summary>
        private static readonly Dictionary<string, Func<string, string, double>> measures = new Dictionary<string, Func<string, string, double>>
        {
            { "levenshtein", (s1, s2) => (double)LevenshteinDistance.LevenshteinPercentage(s1, s2) },
            { "dice", SimilarityTool.getSimilarityPercentage },
            { "sift3", (s1, s2) => Math.Round(new StringSift3().Similarity(s1, s2) * 100.0, 2) },
            // Taminoto returns a dissimilarity.
            { "tanimoto", (s1, s2) => 100.0 - TaminotoCoefficient.Taminoto(s1, s2) }
        };

        public static int Main(string[] args)
        {
            // Stays 0 when no minimum is given, so every pair scoring 0 or more is kept.
            double minimum = 0;
            if (args.Length >= 3 && args[0] == "add")
            {
                add(args);
                return 0;
            }
            // The conditions stop at the first false one, so args[2] is read only after the length
            // check, and TryParse runs only when a fourth argument exists.
            if (args.Length >= 3 && args.Length <= 4 && args[0] == "compare" && Directory.Exists(args[1])
                && measures.ContainsKey(args[2]) && (args.Length == 3 || double.TryParse(args[3], out minimum)))
            {
                compare(args[1], measures[args[2]], minimum);
                return 0;
            }
            Console.Error.WriteLine("usage: SimilarPagesFinder add <pages folder> <page file>...");
            Console.Error.WriteLine("       SimilarPagesFinder compare <pages folder> levenshtein|dice|sift3|tanimoto [<minimum percent>]");
            return 1;
        }

        /// <summary>
        /// Saves each page file in args[2..] to the folder args[1], with its MD5HASH: line, unless a
        /// page with the same hash is already there.
        /// </summary>
        private static void add(string[] args)
        {
            // Hashes of the pages already in the folder; a file without a hash line adds null,
            // which Helpers.find tolerates. A missing folder starts the list empty.
            List<string> hashes = new List<string>();
            if (Directory.Exists(args[1]))
            {
                foreach (string saved in Directory.GetFiles(args[1]))
                    hashes.Add(Reader.ReadHashFile(saved));
            }
            for (int i = 2; i < args.Length; i++)
            {
                string content = Reader.OpenReadFile(args[i]);
                if (content == "")
                {
                    Console.WriteLine(args[i] + ": nothing to save");
                    continue;
                }
                // The hash covers only the UTF-8 bytes of the page text, in upper-case hex, so it
                // matches the line stored by an earlier run for the same text.
                string hash = "MD5HASH:" + Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(content)));
                if (Helpers.find(hashes, hash))
                {
                    Console.WriteLine(args[i] + ": already saved");
                    continue;
                }
                string name = Writer.makeCleanPath(args[i]);
                Writer.writeToFile(content + Environment.NewLine + hash, Path.Combine(args[1], name));
                // Recording the hash here catches a later file in the same argument list that has
                // the same text.
                hashes.Add(hash);
                Console.WriteLine(args[i] + ": saved as " + name);
            }
        }

        /// <summary>
        /// Compares every pair of pages in the folder on the ThreadManager, then prints the pairs at
        /// or above the minimum, highest first, and opens them as an HTML report.
        /// </summary>
        private static void compare(string folder, Func<string, string, double> measure, double minimum)
        {
            string[] files = Directory.GetFiles(folder);
            Array.Sort(files);
            string[] texts = new string[files.Length];
            for (int i = 0; i < files.Length; i++)
                texts[i] = Reader.ReadFile(files[i]);

            List<Tuple<double, string, string>> rows = new List<Tuple<double, string, string>>();
            ThreadManager manager = new ThreadManager();
            // Registered before any item is queued, so no completion is missed; a failing item is
            // only reported, and its pair never reaches rows.
            manager.OnItemComplete += (container, itemsRemaining) =>
            {
                if (container.Exception != null)
                    Console.Error.WriteLine(container.Exception.Message);
            };
            for (int i = 0; i < files.Length; i++)
            {
                for (int j = i + 1; j < files.Length; j++)
                {
                    // A for-loop variable is shared by all iterations, so lambdas capturing i and
                    // j directly could read their final values. Three files give the pairs (0,1),
                    // (0,2) and (1,2).
                    int a = i, b = j;
                    manager.QueueItem(() =>
                    {
                        double percent = measure(texts[a], texts[b]);
                        if (percent >= minimum)
                        {
                            lock (rows)
                                rows.Add(Tuple.Create(percent, Path.GetFileName(files[a]), Path.GetFileName(files[b])));
                        }
                    });
                }
            }
            // Blocks until every queued comparison has finished, so rows is complete before it is
            // sorted.
            manager.WaitForItemsToComplete();

            rows.Sort((x, y) => y.Item1.CompareTo(x.Item1));
            StringBuilder html = new StringBuilder("<table>");
            foreach (Tuple<double, string, string> row in rows)
            {
                Console.WriteLine(row.Item1 + "\t" + row.Item2 + "\t" + row.Item3);
                html.Append("<tr><td>" + row.Item1 + "</td><td>" + row.Item2 + "</td><td>" + row.Item3 + "</td></tr>");
            }
            Writer.writeTempFile(html.Append("</table>").ToString());
        }
    }
}
