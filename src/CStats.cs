using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The statistics of the level being played: one entry per EStats value, each with an int, a
/// float and a string value. Shown on the end-of-mission screen and kept in the save game.
/// </summary>
public class CStats
{
    class TStat
    {
        public EStats m_Stat;
        public EGameStatType m_Type;
        public int m_IntVal;
        public float m_FloatVal;
        public string m_StrVal = string.Empty;
    }

    // Experience for each hit on an enemy.
    const int XP_PER_ENEMY_HIT = 10;

    static List<TStat> s_Stats = new List<TStat>();
    static int s_CreditsAtLvlStart;

    public static void ClearList()
    {
        s_Stats.Clear();
    }

    public static void PopulateStatsList()
    {
        s_Stats.Clear();
        foreach (EStats stat in Enum.GetValues(typeof(EStats)))
        {
            TStat entry = new TStat();
            entry.m_Stat = stat;
            entry.m_Type = EGameStatType.LEVEL;
            s_Stats.Add(entry);
        }
        s_CreditsAtLvlStart = CCredits.Get();
    }

    static TStat GetStat(EStats stat)
    {
        // Stats adjusted before the list was populated still count.
        if (s_Stats.Count == 0)
            PopulateStatsList();

        return s_Stats.Find(s => s.m_Stat == stat);
    }

    /// <summary>
    /// Adds intVal (or floatVal when isFloat) to the stat, or sets it when set is true. The turn
    /// count is given as the current turn number and keeps the highest one.
    /// </summary>
    public static void AdjValue(EStats stat, int intVal = 1, float floatVal = 0f, string strVal = "", bool set = false, bool isFloat = false)
    {
        TStat entry = GetStat(stat);

        if (isFloat)
            entry.m_FloatVal = set ? floatVal : entry.m_FloatVal + floatVal;
        else if (stat == EStats.TURNS_PLAYED)
            entry.m_IntVal = set ? intVal : Mathf.Max(entry.m_IntVal, intVal);
        else
            entry.m_IntVal = set ? intVal : entry.m_IntVal + intVal;

        if (!string.IsNullOrEmpty(strVal))
            entry.m_StrVal = strVal;
    }

    public static int GetXPAcquiredInLvl()
    {
        return GetStat(EStats.TERRORISTS_TIMES_HIT).m_IntVal * XP_PER_ENEMY_HIT;
    }

    public static int GetCreditsAcquiredInLvl()
    {
        return Mathf.Max(0, CCredits.Get() - s_CreditsAtLvlStart);
    }

    public static string GetFormatedStatNameColumn(EGameStatType type)
    {
        string column = string.Empty;
        foreach (TStat entry in s_Stats)
        {
            if (entry.m_Type == type)
                column += CText.GetText("STAT_" + entry.m_Stat) + "\n";
        }
        return column;
    }

    public static string GetFormatedStatValColumn(EGameStatType type)
    {
        string column = string.Empty;
        foreach (TStat entry in s_Stats)
        {
            if (entry.m_Type != type)
                continue;

            if (entry.m_Stat == EStats.TIME_PLAYED)
            {
                int seconds = (int)entry.m_FloatVal;
                column += (seconds / 60) + ":" + (seconds % 60).ToString("00") + "\n";
            }
            else
            {
                column += entry.m_IntVal + "\n";
            }
        }
        return column;
    }

    /// <summary>
    /// The save game's form of a stat, element "Stat_" + stat: "int;float;string".
    /// </summary>
    public static string GetStatAsString(EStats stat)
    {
        TStat entry = GetStat(stat);
        return entry.m_IntVal + ";" + entry.m_FloatVal.ToString(CultureInfo.InvariantCulture) + ";" + entry.m_StrVal;
    }

    public static void RestoreStatFromString(string elementName, string elementValue)
    {
        string statName = elementName.Substring(elementName.IndexOf("Stat_") + "Stat_".Length);
        EStats stat;
        if (!Enum.TryParse(statName, out stat))
            return;

        string[] parts = elementValue.Split(new char[] { ';' }, 3);
        TStat entry = GetStat(stat);
        entry.m_IntVal = int.Parse(parts[0]);
        entry.m_FloatVal = parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 0f;
        entry.m_StrVal = parts.Length > 2 ? parts[2] : string.Empty;
    }
}
