/*
 * Records how the current mission ended and reports it. MissionDone stores the result and derives
 * the failure flag from it, then tells CLevelInit, unlocks the next campaign level on a win and
 * posts an event named after the result and the loaded scene. ResetMissionData clears both fields
 * before a new mission.
 */
using UnityEngine;

/// <summary>
/// How the mission ended. A result not named WON_... is a failure.
/// </summary>
public class CMissionState
{
    public static bool s_MissionFailed = false;

    static EMissionDoneResult s_Result = EMissionDoneResult.NOT_DONE;

    public static void ResetStaticVars()
    {
        ResetMissionData();
    }

    public static void ResetMissionData()
    {
        s_MissionFailed = false;
        s_Result = EMissionDoneResult.NOT_DONE;
    }

    public static void MissionDone(EMissionDoneResult result)
    {
        s_Result = result;
        // Decided by the enum name: a value starting with WON_ clears the flag, and any other
        // value, NOT_DONE included, sets it.
        s_MissionFailed = !result.ToString().StartsWith("WON_");

        CLevelInit.SetMissionDoneState(result);
        CLevelInit.RefreshTimePlayedStat();

        // A won campaign mission opens the next one.
        if (!s_MissionFailed && !CLevelInit.IsGeneratedMission() && CLevelInit.GetCurrCampaignIdx() > 0 && CLevelInit.GetCurrLevelIdx() < 5)
            CLevelUnlocking.SetLevelUnlockState(CLevelInit.GetCurrCampaignIdx(), CLevelInit.GetCurrLevelIdx() + 1, true);

        GA.API.Design.NewEvent("GameFlow:MissionDone:" + result + ":" + Application.loadedLevelName);
    }

    public static string GetMissionResultText()
    {
        if (s_MissionFailed)
            return CText.GetText("MISSION_RESULT_FAILED");

        // Reached for a win, or with NOT_DONE before any MissionDone, which gives the key
        // MISSION_RESULT_NOT_DONE.
        return CText.GetText("MISSION_RESULT_" + s_Result);
    }
}
