// Stand-in for Unity's PlayerPrefs: typed key/values kept in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");
        internal static void Unload() => data = null;
        static Dictionary<string, object> D
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return data;
                foreach (var line in File.ReadAllLines(FilePath, Encoding.UTF8))
                {
                    var p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string k = Unescape(p[0]), v = Unescape(p[2]);
                    data[k] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                }
                return data;
            }
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            var b = new StringBuilder();
            foreach (var kv in D)
            {
                string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                b.Append(Escape(kv.Key)).Append('\t').Append(t).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(FilePath, b.ToString(), Encoding.UTF8);
        }
        /// <summary>
        /// Each set rewrites the whole file at once, and so does DeleteAll. Unity keeps changes in
        /// memory until Save or quit.
        /// </summary>
        static void Set(string k, object v) { D[k] = v; Save(); }
        public static void SetInt(string k, int v) => Set(k, v);
        public static void SetFloat(string k, float v) => Set(k, v);
        public static void SetString(string k, string v) => Set(k, v ?? "");
        public static int GetInt(string k, int def = 0) => D.TryGetValue(k, out var v) && v is int i ? i : def;
        public static float GetFloat(string k, float def = 0) => D.TryGetValue(k, out var v) && v is float f ? f : def;
        public static string GetString(string k, string def = "") => D.TryGetValue(k, out var v) && v is string s ? s : def;
        public static bool HasKey(string k) => D.ContainsKey(k);
        public static void DeleteAll() { D.Clear(); Save(); }
    }
}
