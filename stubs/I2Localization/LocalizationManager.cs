// Stand-in for I2 Localization's I2.Loc.LocalizationManager / ScriptLocalization: terms read from Resources/I2Languages.csv.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace I2.Loc
{
    public interface ILocalizationParamsManager
    {
        string GetParameterValue(string Param);
    }

    // One language table: the CSV's header `Key,English[,More...]` and a `TERM,text...` row per term.
    public class LanguageSourceData
    {
        internal readonly List<string> Languages = new List<string>();
        internal readonly Dictionary<string, string[]> Terms = new Dictionary<string, string[]>();

        internal static LanguageSourceData Load(string path)
        {
            var rows = ParseCsv(File.ReadAllText(path));
            var source = new LanguageSourceData();
            if (rows.Count == 0) return source;
            for (int i = 1; i < rows[0].Count; i++) source.Languages.Add(rows[0][i].Trim());
            for (int r = 1; r < rows.Count; r++)
            {
                var row = rows[r];
                if (row.Count == 0 || string.IsNullOrEmpty(row[0])) continue;
                var texts = new string[source.Languages.Count];
                for (int i = 0; i < texts.Length; i++) texts[i] = i + 1 < row.Count ? row[i + 1] : string.Empty;
                source.Terms[row[0].Trim()] = texts;
            }
            return source;
        }

        internal bool TryGetTranslation(string term, string language, out string translation)
        {
            translation = null;
            string[] texts;
            int index = Languages.IndexOf(language);
            if (term == null || index < 0 || !Terms.TryGetValue(term, out texts) || string.IsNullOrEmpty(texts[index])) return false;
            translation = texts[index];
            return true;
        }

        // Standard CSV: commas split fields, quoted fields may hold commas, newlines and doubled quotes.
        static List<List<string>> ParseCsv(string text)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                    else if (c == '"') quoted = false;
                    else field.Append(c);
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { row.Add(field.ToString()); field.Clear(); }
                else if (c == '\r') { }
                else if (c == '\n') { row.Add(field.ToString()); field.Clear(); rows.Add(row); row = new List<string>(); }
                else field.Append(c);
            }
            if (field.Length > 0 || row.Count > 0) { row.Add(field.ToString()); rows.Add(row); }
            rows.RemoveAll(r => r.Count == 1 && r[0].Length == 0);
            return rows;
        }
    }

    public static class LocalizationManager
    {
        public delegate void OnLocalizeCallback();

        public static event OnLocalizeCallback OnLocalizeEvent;
        public static List<LanguageSourceData> Sources = new List<LanguageSourceData>();
        public static List<ILocalizationParamsManager> ParamManagers = new List<ILocalizationParamsManager>();

        static string _currentLanguage;
        static bool _triedLoad;

        internal static string CSVPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv"); }
        }

        // Loads the languages file once; a missing file leaves no sources (terms then read as themselves).
        public static void UpdateSources()
        {
            if (Sources.Count > 0 || _triedLoad) return;
            _triedLoad = true;
            if (File.Exists(CSVPath)) Sources.Add(LanguageSourceData.Load(CSVPath));
            else Debug.LogError("I2 Localization: missing " + CSVPath);
        }

        // Setting a language that no source has is ignored; a change re-localizes every Localize.
        public static string CurrentLanguage
        {
            get
            {
                if (_currentLanguage == null)
                {
                    var languages = GetAllLanguages();
                    _currentLanguage = languages.Count > 0 ? languages[0] : "English";
                }
                return _currentLanguage;
            }
            set
            {
                if (value == null || !GetAllLanguages().Contains(value) || value == CurrentLanguage) return;
                _currentLanguage = value;
                LocalizeAll();
            }
        }

        public static List<string> GetAllLanguages(bool SkipDisabled = true)
        {
            // SkipDisabled is ignored because the CSV marks no language as disabled, while I2
            // leaves disabled languages out when it is true.
            UpdateSources();
            var list = new List<string>();
            foreach (var source in Sources)
                foreach (var language in source.Languages)
                    if (!list.Contains(language)) list.Add(language);
            return list;
        }

        // The term's text in the current language; an unknown term (or no languages file) gives the term itself.
        public static string GetTranslation(string Term)
        {
            // I2's GetTranslation also takes optional arguments, such as RTL fixing, applying
            // parameters and an override language, which this one lacks.
            UpdateSources();
            string translation;
            foreach (var source in Sources)
                if (source.TryGetTranslation(Term, CurrentLanguage, out translation)) return translation;
            return Term;
        }

        // Replaces each {[NAME]} with the value of the first params manager (local ones under root first, then the global ones) that knows it.
        public static void ApplyLocalizationParams(ref string translation, GameObject root)
        {
            if (string.IsNullOrEmpty(translation)) return;
            translation = Regex.Replace(translation, @"\{\[([^\]]+)\]\}", m =>
            {
                string name = m.Groups[1].Value;
                if (root != null)
                    foreach (var local in root.GetComponents<ILocalizationParamsManager>())
                    {
                        string v = local.GetParameterValue(name);
                        if (v != null) return v;
                    }
                foreach (var manager in ParamManagers)
                {
                    string v = manager == null || (manager is UnityEngine.Object o && o == null) ? null : manager.GetParameterValue(name);
                    if (v != null) return v;
                }
                return m.Value;
            });
        }

        public static void LocalizeAll()
        {
            // This only raises OnLocalizeEvent, while I2's LocalizeAll also re-localizes each
            // Localize component itself and takes a Force flag.
            OnLocalizeEvent?.Invoke();
        }
    }

    public static class ScriptLocalization
    {
        public static string Get(string Term)
        {
            return LocalizationManager.GetTranslation(Term);
        }
    }
}
