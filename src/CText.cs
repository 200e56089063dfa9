using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts: one table per language in Resources/Texts_[suffix].txt, "KEY=text" lines
/// ("\n" in a text is a line break). A key missing from the table reads as the key itself.
/// </summary>
public class CText : MonoBehaviour
{
    const string BASE_LANG_SUFFIX = "EN";
    // A translated label never shrinks below this part of its authored size.
    const float MIN_OVERFLOW_SCALE = 0.6f;

    static CText s_Instance;

    static Dictionary<string, string> s_Texts;

    // Every language table read so far, by suffix, and each text of any language to its key.
    static Dictionary<string, Dictionary<string, string>> s_Tables = new Dictionary<string, Dictionary<string, string>>();
    static Dictionary<string, string> s_KeyOfText;

    static Dictionary<UILabel, Vector3> s_AuthoredScales = new Dictionary<UILabel, Vector3>();

    void Awake()
    {
        s_Instance = this;
        InitGameTextsStructSt(GetCurrLangSuffix());
    }

    public static void ResetInstance()
    {
        s_Instance = null;
        // The next scene reads the language setting again.
        s_Texts = null;
        s_AuthoredScales.Clear();
    }

    public static string GetCurrLangSuffix()
    {
        return GetLangSuffix(CLevelInit.GameCurrGameLanguage());
    }

    static string GetLangSuffix(EGameLanguage lang)
    {
        switch (lang)
        {
            case EGameLanguage.FRENCH: return "FR";
            case EGameLanguage.GERMAN: return "DE";
            case EGameLanguage.SPANISH: return "ES";
            case EGameLanguage.CZECH: return "CZ";
            case EGameLanguage.RUSSIAN: return "RU";
            case EGameLanguage.ITALIAN: return "IT";
        }
        return BASE_LANG_SUFFIX;
    }

    public static void InitGameTextsStructSt(string langSuffix)
    {
        s_Texts = GetTable(langSuffix);
    }

    static Dictionary<string, string> GetTable(string langSuffix)
    {
        Dictionary<string, string> table;
        if (s_Tables.TryGetValue(langSuffix, out table))
            return table;

        string path = AppContext.BaseDirectory + "Resources/Texts_" + langSuffix + ".txt";
        table = CTools.ReadKeyValueFile(path);
        if (table == null)
        {
            Debug.LogError("CText: missing text table " + path);
            table = new Dictionary<string, string>();
        }

        s_Tables[langSuffix] = table;
        return table;
    }

    // The current language's table, read on first use.
    static Dictionary<string, string> Texts()
    {
        return s_Texts ?? (s_Texts = GetTable(GetCurrLangSuffix()));
    }

    public static string GetText(string key)
    {
        if (string.IsNullOrEmpty(key))
            return string.Empty;

        string text;
        if (Texts().TryGetValue(key, out text))
            return text;

        return key;
    }

    /// <summary>
    /// The key of a key, or of a text in any language; null when the string is neither.
    /// </summary>
    static string FindKey(string str)
    {
        if (Texts().ContainsKey(str))
            return str;

        if (s_KeyOfText == null)
        {
            s_KeyOfText = new Dictionary<string, string>();
            foreach (EGameLanguage lang in Enum.GetValues(typeof(EGameLanguage)))
            {
                foreach (KeyValuePair<string, string> entry in GetTable(GetLangSuffix(lang)))
                {
                    if (!s_KeyOfText.ContainsKey(entry.Value))
                        s_KeyOfText[entry.Value] = entry.Key;
                }
            }
        }

        string key;
        if (s_KeyOfText.TryGetValue(str, out key))
            return key;

        return null;
    }

    /// <summary>
    /// A key, or a text of any language, in the current language; anything else is returned as it is.
    /// </summary>
    public static string RefreshString(string str)
    {
        if (string.IsNullOrEmpty(str))
            return str;

        string key = FindKey(str);
        if (key == null)
            return str;

        return GetText(key);
    }

    public static void RefreshLabelTexts()
    {
        UILabel[] labels = FindObjectsOfType(typeof(UILabel)) as UILabel[];
        foreach (UILabel label in labels)
        {
            if (label.enabled)
                label.text = RefreshString(label.text);
        }
    }

    /// <summary>
    /// The layout fits the English texts: a longer translation shrinks the label in proportion
    /// (a wrapping label by area), a shorter one gives it back its authored size.
    /// </summary>
    public static void FixTextOverflow(UILabel label)
    {
        if (!s_AuthoredScales.ContainsKey(label))
            s_AuthoredScales[label] = label.transform.localScale;
        Vector3 authored = s_AuthoredScales[label];

        float factor = 1f;
        string key = string.IsNullOrEmpty(label.text) ? null : FindKey(label.text);
        if (key != null)
        {
            string baseText;
            if (GetTable(BASE_LANG_SUFFIX).TryGetValue(key, out baseText) && baseText.Length < label.text.Length)
            {
                factor = (float)baseText.Length / label.text.Length;
                if (label.lineWidth > 0)
                    factor = Mathf.Sqrt(factor);
                factor = Mathf.Max(factor, MIN_OVERFLOW_SCALE);
            }
        }

        label.transform.localScale = new Vector3(authored.x * factor, authored.y * factor, authored.z);
    }
}
