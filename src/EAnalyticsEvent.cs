/// <summary>
/// A single member, LEVEL_STARTED, which is also this type's default value.
/// </summary>
public enum EAnalyticsEvent
{
	LEVEL_STARTED,
}
