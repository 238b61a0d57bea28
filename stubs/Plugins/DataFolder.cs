// Shared by the stand-ins of this assembly (no package of its own): the folder where they keep
// their data (secure storage, settings, device id, pictures, local storage) and a small key=value
// file store that survives a restart of the program.
// The folder is RENMETOR_DATA if that environment variable is set, else
// LocalApplicationData/Renmetor; it is read at first use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Plugin
{
    internal static class DataFolder
    {
        public const string Variable = "RENMETOR_DATA";

        public static string Path
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable(Variable);
                if (string.IsNullOrWhiteSpace(dir))
                    dir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Renmetor");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    /// <summary>A string-to-string map kept in a text file, one "key=value" a line (escaped).</summary>
    internal sealed class KeyValueFile
    {
        readonly string fileName;
        readonly object gate = new object();
        Dictionary<string, string> values;
        string path;

        public KeyValueFile(string fileName) { this.fileName = fileName; }

        public string Get(string key)
        {
            lock (gate) return Load().TryGetValue(key, out var v) ? v : null;
        }

        public bool Contains(string key)
        {
            lock (gate) return Load().ContainsKey(key);
        }

        public void Set(string key, string value)
        {
            lock (gate) { Load()[key] = value; Save(); }
        }

        public bool Remove(string key)
        {
            lock (gate)
            {
                bool removed = Load().Remove(key);
                if (removed) Save();
                return removed;
            }
        }

        public void Clear()
        {
            lock (gate) { Load().Clear(); Save(); }
        }

        Dictionary<string, string> Load()
        {
            if (values != null) return values;
            path = System.IO.Path.Combine(DataFolder.Path, fileName);
            values = new Dictionary<string, string>();
            if (File.Exists(path))
            {
                foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    int eq = line.IndexOf('=');
                    if (eq < 0) continue;
                    values[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
                }
            }
            return values;
        }

        void Save()
        {
            var sb = new StringBuilder();
            foreach (var pair in values)
                sb.Append(Escape(pair.Key)).Append('=').Append(Escape(pair.Value)).Append('\n');
            string tmp = path + ".tmp";
            File.WriteAllText(tmp, sb.ToString(), Encoding.UTF8);
            if (File.Exists(path)) File.Delete(path);
            File.Move(tmp, path);
        }

        static string Escape(string s) =>
            s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e");

        static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c != '\\' || i + 1 == s.Length) { sb.Append(c); continue; }
                char n = s[++i];
                sb.Append(n == 'n' ? '\n' : n == 'r' ? '\r' : n == 'e' ? '=' : n);
            }
            return sb.ToString();
        }
    }
}
