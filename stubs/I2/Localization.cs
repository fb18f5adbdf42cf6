// Stand-in for I2 Localization (I2.Loc): terms come from the language sheet
// Resources/I2Languages.csv, one row a term and one column a language code.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static Dictionary<string, Dictionary<string, string>> sheet;
        private static string _currentLanguage;
        internal static readonly List<Localize> localizes = new List<Localize>();

        internal static Dictionary<string, Dictionary<string, string>> Sheet
        {
            get
            {
                if (sheet == null)
                {
                    sheet = new Dictionary<string, Dictionary<string, string>>();
                    string[] lines = Resources.Load<TextAsset>("I2Languages").text.Replace("\r", string.Empty).Split('\n');
                    string[] codes = lines[0].Split(',');
                    for (int i = 1; i < lines.Length; i++)
                    {
                        string[] cells = lines[i].Split(',');
                        if (cells.Length < codes.Length)
                        {
                            continue;
                        }
                        Dictionary<string, string> row = new Dictionary<string, string>();
                        for (int j = 1; j < codes.Length; j++)
                        {
                            row[codes[j]] = cells[j];
                        }
                        sheet[cells[0]] = row;
                        _currentLanguage = _currentLanguage ?? codes[1];
                    }
                }
                return sheet;
            }
        }

        /// <summary>A language code of the sheet; the first column until one is set.</summary>
        public static string CurrentLanguage
        {
            get
            {
                if (_currentLanguage == null)
                {
                    _ = Sheet;
                }
                return _currentLanguage;
            }
            set
            {
                // Any value is stored without checking the sheet, and a code with no column makes
                // every Get return an empty string; I2 only switches to a language that its
                // sources support.
                _currentLanguage = value;
                foreach (Localize localize in localizes.ToArray())
                {
                    localize.OnLocalize();
                }
            }
        }

        internal static void Reset()
        {
            _currentLanguage = null;
            sheet = null;
        }
    }

    public static class ScriptLocalization
    {
        public static string Get(string Term)
        {
            Dictionary<string, string> row;
            string text;
            if (Term != null && LocalizationManager.Sheet.TryGetValue(Term, out row) && row.TryGetValue(LocalizationManager.CurrentLanguage, out text))
            {
                return text;
            }
            return string.Empty;
        }
    }

    /// <summary>Writes its term's text into the Text on its object.</summary>
    public class Localize : MonoBehaviour
    {
        public string mTerm = string.Empty;

        private void Awake()
        {
            LocalizationManager.localizes.Add(this);
            OnLocalize();
        }

        private void OnDestroy()
        {
            LocalizationManager.localizes.Remove(this);
        }

        public void SetTerm(string primary)
        {
            mTerm = primary;
            OnLocalize();
        }

        public void OnLocalize()
        {
            // Only a Text on the same object is written; the I2 Localize component also drives
            // other targets, such as TextMesh Pro text.
            Text text = GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(mTerm))
            {
                text.text = ScriptLocalization.Get(mTerm);
            }
        }
    }

    public class SetLanguage : MonoBehaviour
    {
        public string _Language = string.Empty;

        public void ApplyLanguage()
        {
            LocalizationManager.CurrentLanguage = _Language;
        }
    }
}
