// Stand-in for I2 Localization: the terms come from Resources/I2Languages.csv (first column the term,
// one column a language, headed by its name); GetTranslation answers in CurrentLanguage, null for an
// unknown term.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static List<string> languages;
        static Dictionary<string, List<string>> terms;
        static string current;

        static void Load()
        {
            if (terms != null) return;
            var rows = ParseCsv(Resources.Load<TextAsset>("I2Languages").text);
            languages = rows[0].Skip(1).ToList();
            terms = rows.Skip(1).Where(r => r.Count > 1).ToDictionary(r => r[0], r => r.Skip(1).ToList());
        }

        internal static List<string> Languages { get { Load(); return languages; } }

        public static string CurrentLanguage
        {
            get => current ??= Languages[0];
            set => current = value;
        }

        public static string GetTranslation(string Term)
        {
            Load();
            int column = languages.IndexOf(CurrentLanguage);
            return terms.TryGetValue(Term, out List<string> texts) && column >= 0 && column < texts.Count ? texts[column] : null;
        }

        /// <summary>Comma-separated rows; a quoted field may hold commas, line breaks and doubled quotes.</summary>
        static List<List<string>> ParseCsv(string text)
        {
            var rows = new List<List<string>> { new List<string>() };
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"') field.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') field.Append(text[++i]);
                    else quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { rows[^1].Add(field.ToString()); field.Clear(); }
                else if (c == '\n') { rows[^1].Add(field.ToString()); field.Clear(); rows.Add(new List<string>()); }
                else if (c != '\r') field.Append(c);
            }
            if (field.Length > 0 || rows[^1].Count > 0) rows[^1].Add(field.ToString());
            return rows;
        }
    }

    public class LanguageSource : MonoBehaviour
    {
        /// <summary>The language's column, -1 when the source has none of that name.</summary>
        public int GetLanguageIndex(string language, bool AllowDiscartingRegion = true, bool SkipDisabled = true) =>
            LocalizationManager.Languages.IndexOf(language);
    }
}
