/*
 * Pins the behaviour of the measures, Reader, Writer.makeCleanPath, ThreadManager and Helpers.find
 * with xUnit facts. Tests that touch files work in fresh temporary folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace SimilarPagesFinder.Tests
{
    public class PartsTests
    {
        [Fact]
        public void MeasuresFollowTheirRules()
        {
            Assert.Equal(100m, LevenshteinDistance.LevenshteinPercentage("", ""));
            // The expected 40 fits lower-cased letter pairs: fr ra an nc ce and fr re en nc ch
            // share fr and nc, so 2 times 2 out of 10 pairs gives 40.
            Assert.Equal(40, SimilarityTool.getSimilarityPercentage("France", "french"));
            // A matched pair is used once: "GGGG" is not a full match for "GG".
            Assert.Equal(50, SimilarityTool.getSimilarityPercentage("GGGG", "GG"));
            // After the mismatch at 'x' the look-ahead finds "cdef" one place further on.
            Assert.Equal(1f, new StringSift3().Distance("abcdef", "abxcdef"));
            Assert.Equal(1f, new StringSift3().Similarity("", ""));
            // Taminoto gives 0 here, so neither the punctuation nor the word order changes the
            // result.
            Assert.Equal(0, TaminotoCoefficient.Taminoto("one, two.", "two one"));
            // The word sets share a and b out of four distinct words, 2 in 4, so the dissimilarity
            // is 50.
            Assert.Equal(50, TaminotoCoefficient.Taminoto("a b c", "a b d"));
        }

        [Fact]
        public void ReaderSplitsThePageFromItsHashLine()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            string page = Path.Combine(folder, "page");
            File.WriteAllText(page, "line one\nline two\nMD5HASH:abc\nafter\n");
            File.WriteAllText(Path.Combine(folder, "plain"), "no hash\n");

            // ReadFile joins the lines before the hash line with no separator and drops the hash
            // line and everything after it.
            Assert.Equal("line oneline two", Reader.ReadFile(page));
            Assert.Equal("MD5HASH:abc", Reader.ReadHashFile(page));
            Assert.Null(Reader.ReadHashFile(Path.Combine(folder, "plain")));
            // A missing file gives an empty string from ReadFile but an exception from
            // ReadHashFile; add calls ReadHashFile only on files it listed from the folder.
            Assert.Equal("", Reader.ReadFile(Path.Combine(folder, "missing")));
            Assert.Throws<FileNotFoundException>(() => Reader.ReadHashFile(Path.Combine(folder, "missing")));
        }

        [Fact]
        public void CleanPathKeepsLettersAndDigitsAndShortensPastFifty()
        {
            Assert.Equal("pagesindexhtml", Writer.makeCleanPath("pages/index.html"));
            Assert.Equal(new string('a', 50) + "10", Writer.makeCleanPath(new string('a', 60)));
        }

        [Fact]
        public async Task ThreadManagerWaitsForEveryItem()
        {
            ThreadManager manager = new ThreadManager();
            int done = 0;
            for (int i = 0; i < 20; i++)
                manager.QueueItem(() => { Thread.Sleep(10); Interlocked.Increment(ref done); });

            // Running the wait on a task with a 10-second limit makes a hang fail the test instead
            // of blocking it.
            await Task.Run(manager.WaitForItemsToComplete).WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(20, done);

            // The last two items both count down before either checks for zero: the all-complete
            // event is still raised once.
            manager = new ThreadManager();
            // Each item's completion handler waits here for the other's, so both items have
            // counted down before either handler returns.
            Barrier bothCounted = new Barrier(2);
            int allComplete = 0;
            manager.OnItemComplete += (container, itemsRemaining) => bothCounted.SignalAndWait(10000);
            manager.OnAllItemsComplete += () => Interlocked.Increment(ref allComplete);
            manager.QueueItem(() => { });
            manager.QueueItem(() => { });
            Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref allComplete) > 0, 10000));
            // Gives a second, late raise of the event time to happen before the count is checked.
            Thread.Sleep(100);
            Assert.Equal(1, allComplete);
        }

        [Fact]
        public async Task ThreadManagerHandsOnAFailingItem()
        {
            ThreadManager manager = new ThreadManager();
            ManualResetEventSlim completed = new ManualResetEventSlim();
            MethodContainer failed = null;
            manager.OnItemComplete += (container, itemsRemaining) =>
            {
                failed = container;
                completed.Set();
            };
            // This overload hands "boom" to the item as its state, which becomes the exception
            // message.
            manager.QueueItem(state => { throw new InvalidOperationException((string)state); }, "boom");

            Assert.True(completed.Wait(10000));
            Assert.Equal("boom", failed.Exception.Message);
            // The wait still returns after an item has thrown.
            await Task.Run(manager.WaitForItemsToComplete).WaitAsync(TimeSpan.FromSeconds(10));
        }

        [Fact]
        public void FindMatchesWholeStringsOnly()
        {
            // A null entry, as ReadHashFile gives for a page without a hash line, must not break
            // the search.
            List<string> hashes = new List<string> { "MD5HASH:AB", null };
            Assert.True(Helpers.find(hashes, "MD5HASH:AB"));
            Assert.False(Helpers.find(hashes, "MD5HASH:A"));
            Assert.False(Helpers.find(null, "MD5HASH:AB"));
        }
    }
}
