/// <summary>
/// Hands the game's analytics events on to GameAnalytics; the session is started once a run.
/// </summary>
public class CAnalytics
{
    static bool s_SessionStarted = false;

    public static void StartSession(EAnalyticsService service)
    {
        if (s_SessionStarted)
            return;

        s_SessionStarted = true;
        GA.API.Design.NewEvent("Analytics:SessionStarted:" + service);
    }

    public static void LogEvent(EAnalyticsEvent analyticsEvent, string paramName, string paramValue)
    {
        GA.API.Design.NewEvent("Analytics:" + analyticsEvent + ":" + paramName + ":" + paramValue);
    }
}
