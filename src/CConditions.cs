using System.Collections.Generic;

/// <summary>
/// Named mission flags set by events and read by buttons, points of interest and triggers. A
/// condition never set is false.
/// </summary>
public class CConditions
{
    static Dictionary<string, bool> s_Conditions = new Dictionary<string, bool>();

    public static void Clear()
    {
        s_Conditions.Clear();
    }

    public static void Set(string name, bool state)
    {
        s_Conditions[name] = state;
    }

    public static bool IsTrue(string name)
    {
        bool state;
        return s_Conditions.TryGetValue(name, out state) && state;
    }

    /// <summary>
    /// The names of every condition set so far, for the save game (element "Cond_" + name, value
    /// "True" or "False").
    /// </summary>
    public static List<string> GetConditionNames()
    {
        return new List<string>(s_Conditions.Keys);
    }

    /// <summary>
    /// One line per condition, true ones green and false ones red.
    /// </summary>
    public static string GetFormatedCondList()
    {
        string list = string.Empty;
        foreach (KeyValuePair<string, bool> cond in s_Conditions)
            list += (cond.Value ? "[00FF00]" : "[FF0000]") + cond.Key + "[-]\n";
        return list;
    }

    public static void RestoreCondFromString(string elementName, string elementValue)
    {
        string name = elementName.Substring(elementName.IndexOf("Cond_") + "Cond_".Length);
        Set(name, bool.Parse(elementValue));
    }
}
