/// <summary>
/// Only one member, so LOCALYTICS is also the zero default value.
/// </summary>
public enum EAnalyticsService
{
	LOCALYTICS,
}
