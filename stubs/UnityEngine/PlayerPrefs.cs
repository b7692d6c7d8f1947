// Stand-in for Unity's UnityEngine.PlayerPrefs (no engine here): kept in the text file Engine.PrefsFile ("key<TAB>value"
// lines), read on first use, written by Save.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> values;

        private static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (Engine.PrefsFile != null && File.Exists(Engine.PrefsFile))
                    {
                        foreach (string line in File.ReadAllLines(Engine.PrefsFile))
                        {
                            int tab = line.LastIndexOf('\t');
                            if (tab > 0)
                            {
                                values[line.Substring(0, tab)] = int.Parse(line.Substring(tab + 1), CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            if (Engine.PrefsFile == null)
            {
                return;
            }
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, int> pair in Values)
            {
                text.Append(pair.Key).Append('\t').Append(pair.Value.ToString(CultureInfo.InvariantCulture)).Append('\n');
            }
            File.WriteAllText(Engine.PrefsFile, text.ToString());
        }

        internal static void Reset()
        {
            values = null;
        }
    }
}
