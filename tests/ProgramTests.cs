/*
 * Drives Program.Main end to end with argument arrays, capturing its standard output through run
 * and checking exit codes, printed lines and the files written.
 */
using System;
using System.IO;
using Xunit;

namespace SimilarPagesFinder.Tests
{
    public class ProgramTests
    {
        private static int run(out string output, params string[] args)
        {
            // Console.Out is restored in finally, so the real console comes back even when Main
            // throws; carriage returns are removed so expectations can use \n on every platform.
            TextWriter old = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                return Program.Main(args);
            }
            finally
            {
                Console.SetOut(old);
                output = writer.ToString().Replace("\r", "");
            }
        }

        [Fact]
        public void AddSavesNewPagesWithTheirHashLines()
        {
            // Changes the process's current folder, so the relative names a.txt and pages resolve
            // inside a fresh temporary folder.
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
            File.WriteAllText("a.txt", "first page");
            File.WriteAllText("b.txt", "second page");
            File.WriteAllText("c.txt", "first page");

            string output;
            // c.txt has the same text as a.txt, so the hash recorded earlier in the same run
            // rejects it, and a missing file has nothing to save.
            Assert.Equal(0, run(out output, "add", "pages", "a.txt", "c.txt", "missing.txt", "b.txt"));
            Assert.Equal("a.txt: saved as atxt\nc.txt: already saved\nmissing.txt: nothing to save\nb.txt: saved as btxt\n", output);
            Assert.Equal("first page\nMD5HASH:5798C9E47CE8B1F58A8D73F93C054D0D\n", File.ReadAllText("pages/atxt"));
            Assert.Equal("MD5HASH:A762B134721711C6CC7ADF00AEAAD9C1", Reader.ReadHashFile("pages/btxt"));

            // A page saved by an earlier run is found through the folder's hash lines.
            Assert.Equal(0, run(out output, "add", "pages", "b.txt"));
            Assert.Equal("b.txt: already saved\n", output);
            Assert.Equal(2, Directory.GetFiles("pages").Length);
        }

        [Fact]
        public void ComparePrintsPairsHighestFirstAboveTheMinimum()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            // p1's two lines are read as abcdefgh, which differs from abcdefxy in 2 of 8 letters
            // and gives 75.
            File.WriteAllText(Path.Combine(folder, "p1"), "abcd\nefgh\nMD5HASH:1\n");
            File.WriteAllText(Path.Combine(folder, "p2"), "abcdefxy\nMD5HASH:2\n");
            File.WriteAllText(Path.Combine(folder, "p3"), "abcdxxxx\nMD5HASH:3\n");

            string output;
            Assert.Equal(0, run(out output, "compare", folder, "levenshtein"));
            Assert.Equal("75\tp1\tp2\n62.5\tp2\tp3\n50\tp1\tp3\n", output);
            // A minimum of 60 drops the pair at 50.
            Assert.Equal(0, run(out output, "compare", folder, "levenshtein", "60"));
            Assert.Equal("75\tp1\tp2\n62.5\tp2\tp3\n", output);
        }

        [Fact]
        public void WrongArgumentsGiveTheUsage()
        {
            string output;
            string folder = Directory.CreateTempSubdirectory().FullName;
            // Each call fails one check: an unknown measure, a missing folder, a minimum that is
            // not a number, and add without any page files.
            Assert.Equal(1, run(out output, "compare", folder, "hamming"));
            Assert.Equal(1, run(out output, "compare", Path.Combine(folder, "missing"), "dice"));
            Assert.Equal(1, run(out output, "compare", folder, "dice", "most"));
            Assert.Equal(1, run(out output, "add", folder));
        }
    }
}
