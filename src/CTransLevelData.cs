/*
 * One object, registered in s_Instance by Awake and kept by DontDestroyOnLoad, carries the
 * campaign and level indices, level mode, generated-mission choice, saved-game flag and a
 * condition string across a scene change. Setters go through GetOrCreate, while getters only read
 * s_Instance, so reading before any set yields -1, NOT_DEF, false, RANDOM or an empty string.
 */
using UnityEngine;

/// <summary>
/// Survives scene loads and tells the loader and the next level what to load and how to start it.
/// The setters create it when it does not exist yet; without it the getters give the defaults.
/// </summary>
public class CTransLevelData : MonoBehaviour
{
    public enum ELevelMode
    {
        NOT_DEF,
        BASIC_TUTORIAL,
        EXP_ZONES,
    }

    public static CTransLevelData s_Instance;

    /// <summary>
    /// -1 stands for no campaign or level chosen, the same value the getters return when no
    /// instance exists.
    /// </summary>
    int m_CampToLoadIdx = -1;
    int m_LevelToLoadIdx = -1;
    ELevelMode m_LevelMode = ELevelMode.NOT_DEF;
    bool m_IsGeneratedMission;
    EGeneratedMissionType m_GeneratedMissionType = EGeneratedMissionType.RANDOM;
    bool m_LoadSavedGameOnInit;
    string m_ConditionToSetOnLoad = string.Empty;

    void Awake()
    {
        // Each newly awoken instance takes over s_Instance, so the static methods use the latest
        // one.
        s_Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    static CTransLevelData GetOrCreate()
    {
        // AddComponent runs Awake immediately on this active object, which sets s_Instance before
        // the return below reads it.
        if (!s_Instance)
            new GameObject("_TransLevelData").AddComponent<CTransLevelData>();

        return s_Instance;
    }

    public static void SetLevelToLoadIdx(int campIdx, int lvlIdx)
    {
        // Only the first assignment needs GetOrCreate; the second relies on s_Instance existing
        // after that call.
        GetOrCreate().m_CampToLoadIdx = campIdx;
        s_Instance.m_LevelToLoadIdx = lvlIdx;
    }

    public static int GetCampToLoadIdx()
    {
        return s_Instance ? s_Instance.m_CampToLoadIdx : -1;
    }

    public static int GetLevelToLoadIdx()
    {
        return s_Instance ? s_Instance.m_LevelToLoadIdx : -1;
    }

    public static void SetLevelMode(ELevelMode mode)
    {
        GetOrCreate().m_LevelMode = mode;
    }

    public static ELevelMode GetLevelMode()
    {
        return s_Instance ? s_Instance.m_LevelMode : ELevelMode.NOT_DEF;
    }

    public static void SetGeneratedMission(bool isGenerated, EGeneratedMissionType type)
    {
        GetOrCreate().m_IsGeneratedMission = isGenerated;
        s_Instance.m_GeneratedMissionType = type;
    }

    public static bool IsGeneratedMission()
    {
        return s_Instance && s_Instance.m_IsGeneratedMission;
    }

    public static EGeneratedMissionType GetGeneratedMissionType()
    {
        return s_Instance ? s_Instance.m_GeneratedMissionType : EGeneratedMissionType.RANDOM;
    }

    public static void SetLoadSavedGameOnInit(bool load)
    {
        GetOrCreate().m_LoadSavedGameOnInit = load;
    }

    public static bool ShouldLoadeSavedGameOnInit()
    {
        return s_Instance && s_Instance.m_LoadSavedGameOnInit;
    }

    public static void SetConditionToSetOnLoad(string condition)
    {
        GetOrCreate().m_ConditionToSetOnLoad = condition;
    }

    public static string GetConditionToSetOnLoad()
    {
        return s_Instance ? s_Instance.m_ConditionToSetOnLoad : string.Empty;
    }
}
