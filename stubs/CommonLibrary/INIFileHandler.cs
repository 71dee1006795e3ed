/*
 * Replacement for the maker's CommonLibrary INI handling (not to be had here): INIFile reads a
 * plain INI file into sections and keys and writes values back to it; INICollection keeps one
 * INIFile per path.
 */
using System.Text.RegularExpressions;

namespace CommonLibrary.INIFileHandler
{
    public class INIFile
    {
        private readonly string path;
        private readonly Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public INIFile(string path)
        {
            this.path = path;
            ReadSections();
        }

        /// <summary>
        /// Reads the file again; a missing file gives no sections.
        /// </summary>
        public void ReadSections()
        {
            lock (sections)
            {
                sections.Clear();
                if (string.IsNullOrEmpty(path) || !File.Exists(path)) return;
                Dictionary<string, string> current = null;
                foreach (string raw in File.ReadAllLines(path))
                {
                    string line = raw.Trim();
                    if (line.Length == 0 || line[0] == ';' || line[0] == '#') continue;
                    if (line[0] == '[' && line.EndsWith("]"))
                    {
                        string name = line.Substring(1, line.Length - 2).Trim();
                        if (!sections.TryGetValue(name, out current))
                        {
                            current = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                            sections[name] = current;
                        }
                    }
                    else if (current != null && line.IndexOf('=') > 0)
                    {
                        int eq = line.IndexOf('=');
                        current[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                    }
                }
            }
        }

        public string ReadValue(string section, string key, string defaultValue)
        {
            lock (sections)
            {
                return sections.TryGetValue(section, out var keys) && keys.TryGetValue(key, out var value) ? value : defaultValue;
            }
        }

        public int ReadValue(string section, string key, int defaultValue)
        {
            return int.TryParse(ReadValue(section, key, string.Empty), out int value) ? value : defaultValue;
        }

        /// <summary>
        /// A version such as 1.2.3; a value that is not three dot-separated numbers gives the default.
        /// </summary>
        public string Read3DigitVersion(string section, string key, string defaultValue)
        {
            return ReadVersion(section, key, defaultValue, 3);
        }

        /// <summary>
        /// A version such as 1.2.3.4; a value that is not four dot-separated numbers gives the default.
        /// </summary>
        public string Read4DigitVersion(string section, string key, string defaultValue)
        {
            return ReadVersion(section, key, defaultValue, 4);
        }

        private string ReadVersion(string section, string key, string defaultValue, int digits)
        {
            string value = ReadValue(section, key, string.Empty);
            return Regex.IsMatch(value, "^\\d+(\\.\\d+){" + (digits - 1) + "}$") ? value : defaultValue;
        }

        /// <summary>
        /// Sets the value and rewrites the file, keeping the other lines as they are.
        /// </summary>
        public void WriteValue(string section, string key, string value)
        {
            lock (sections)
            {
                List<string> lines = File.Exists(path) ? File.ReadAllLines(path).ToList() : new List<string>();
                int start = lines.FindIndex(l => string.Equals(l.Trim(), "[" + section + "]", StringComparison.OrdinalIgnoreCase));
                if (start < 0)
                {
                    lines.Add("[" + section + "]");
                    lines.Add(key + "=" + value);
                }
                else
                {
                    int end = lines.FindIndex(start + 1, l => l.Trim().StartsWith("["));
                    if (end < 0) end = lines.Count;
                    int at = lines.FindIndex(start + 1, end - start - 1, l => l.IndexOf('=') > 0 && string.Equals(l.Substring(0, l.IndexOf('=')).Trim(), key, StringComparison.OrdinalIgnoreCase));
                    if (at < 0) lines.Insert(end, key + "=" + value);
                    else lines[at] = key + "=" + value;
                }
                File.WriteAllLines(path, lines);
                ReadSections();
            }
        }
    }

    public class INICollection
    {
        private static readonly INICollection instance = new INICollection();
        private readonly Dictionary<string, INIFile> files = new Dictionary<string, INIFile>();

        public static INICollection Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The INIFile read for this path, read on the first request.
        /// </summary>
        public INIFile GetINIFile(string path)
        {
            lock (files)
            {
                if (!files.TryGetValue(path, out var file))
                {
                    file = new INIFile(path);
                    files[path] = file;
                }
                return file;
            }
        }
    }
}
