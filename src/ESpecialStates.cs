/// <summary>
/// NONE, the zero value, means neither OVERWATCH nor EXTRA_COVER applies to the holder.
/// </summary>
public enum ESpecialStates
{
	NONE,
	OVERWATCH,
	EXTRA_COVER,
}
