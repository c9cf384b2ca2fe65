using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The app's language: texts by key from Strings/strings.json (shipped beside the assembly),
/// Persian and Arabic shaped by FarsiSaz. The chosen language is kept across runs.
/// </summary>
public class LanguageManager : MonoBehaviour
{
    public enum Languages { Farsi, English, Arabic }
    public Languages curLanguage;
    static Dictionary<string, Dictionary<string, string>> strings;

    void Awake()
    {
        curLanguage = (Languages)PlayerPrefs.GetInt("Language", (int)curLanguage);
    }

    /// <summary>The text for key in the current language, or "" when there is none.</summary>
    public string GetMyName(string key)
    {
        if (strings == null)
            strings = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(
                Path.Combine(Path.GetDirectoryName(typeof(LanguageManager).Assembly.Location), "Strings", "strings.json")));
        Dictionary<string, string> texts;
        string text;
        if (!strings.TryGetValue(key, out texts) || !texts.TryGetValue(curLanguage.ToString(), out text))
            return "";
        return curLanguage == Languages.English ? text : FarsiSaz.MakeMePersian(text);
    }

    /// <summary>Settings screen: switches the language (Languages as int), keeps it and calls OnLanguageChanged on every
    /// script in the scene, hidden screens' too.</summary>
    public void ChangeLanguage(int language)
    {
        curLanguage = (Languages)language;
        PlayerPrefs.SetInt("Language", language);
        PlayerPrefs.Save();
        foreach (MonoBehaviour script in FindObjectsOfType<MonoBehaviour>(true))
        {
            MethodInfo m = script.GetType().GetMethod("OnLanguageChanged", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m == null)
                continue;
            try
            {
                m.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                // As a Unity message: one failing receiver is logged and the others still get it.
                Debug.LogException(e.InnerException);
            }
        }
    }
}
