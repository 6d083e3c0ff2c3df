/*
 * Turns text into file-name-safe strings and writes text to a path after creating its folder. It
 * shows HTML by saving it to a uniquely named temp file and opening that file with the shell's
 * default handler.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Diagnostics;

namespace SimilarPagesFinder
{
    class Writer
    {

        public static string makeCleanPath(string str)
        {
            string myPath = Regex.Replace(str, "[^0-9a-zA-Z]+", "");
            if (myPath.Length > 50)
            {
                // A 60-character result keeps its first 50 characters and gains "10", the number
                // of characters cut off.
                myPath = myPath.Substring(0, 50) + (myPath.Length - 50).ToString();
            }
            return myPath;

        }


        public static void writeToFile(string str, string path)
        {
            FileInfo file = new FileInfo(path); //for using file information
            file.Directory.Create();

            TextWriter outFile = new StreamWriter(path);


            outFile.WriteLine(str);
            outFile.Close();

        }
        
        public static void writeTempFile(string s)
        {
            string path = string.Format("{0}\\{1}", Path.GetTempPath(), "tmp" + Guid.NewGuid().ToString("N") + ".htm");
            File.WriteAllText(path, s);
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }
    }
}
