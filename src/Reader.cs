/*
 * Reads text files that may hold a line marked MD5HASH:. ReadFile returns the content before that
 * line, ReadHashFile returns the marked line itself, and OpenReadFile returns the whole file.
 * ReadFile and OpenReadFile turn any read error into an empty string, while ReadHashFile passes
 * errors on to its caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace SimilarPagesFinder
{
    public static class Reader
    {
        public static string ReadFile(string path)
        {

            try
            {
                using StreamReader str = new StreamReader(path);
                StringBuilder strBuilder = new StringBuilder();

                string st = null;
                while ((st = str.ReadLine()) != null)
                {
                    if (st.IndexOf("MD5HASH:") == -1)
                    {
                        // Lines are joined with no separator, so line breaks are lost: lines "ab"
                        // and "cd" become "abcd".
                        strBuilder.Append(st);
                    }
                    else
                    {
                        break;
                    }
                }
                str.Close();

                return strBuilder.ToString();


            }
            catch (Exception)
            {
                return string.Empty;
            }

        }

        public static string ReadHashFile(string path)
        {
            try
            {
                using StreamReader str = new StreamReader(path);

                string hashStr = "";
                while ((hashStr = str.ReadLine()) != null)
                {
                    if (hashStr.IndexOf("MD5HASH:") != -1)
                    {
                        break;
                    }

                }
                str.Close();
                // If no line holds the marker, the loop ends on a null read, so null is returned.
                return hashStr;


            }
            catch (Exception e)
            {
                throw e;
            }

        }
        public static string OpenReadFile(string path)
        {
            try
            {
                using StreamReader str = new StreamReader(path);

                string file = str.ReadToEnd();
                str.Close();
                return file;
            }
            catch (Exception)
            {
                return "";

            }


        }
    }
}
