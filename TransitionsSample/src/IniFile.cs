using System;
using System.IO;

namespace TransitionsSample
{
    /// <summary>
    /// Reads values from an INI file, with the rules of READ_VALUE: a section header is a whole
    /// line "[SECTION]", the first line of that section whose text before the first '=' equals
    /// the key wins, and a missing file throws.
    /// </summary>
    public class IniFile
    {
        private readonly string path;

        public IniFile(string INIPath)
        {
            path = INIPath;
        }

        /// <summary>
        /// Returns the value, or an empty string when the section or key is absent.
        /// </summary>
        public string IniReadValue(string Section, string Key)
        {
            string header = String.Format("[{0}]", Section);
            string section = "";
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line;
                }
                else if (section == header)
                {
                    string[] pair = line.Split(new[] { '=' }, 2);
                    if (pair[0] == Key)
                    {
                        return pair.Length < 2 ? "" : pair[1];
                    }
                }
            }
            return "";
        }
    }
}
