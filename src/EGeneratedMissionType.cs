// RANDOM last: the mission types before it can be drawn by index
public enum EGeneratedMissionType
{
	SEARCH_AND_DESTROY,
	HOLD_POSITION,
	ESCAPE_AND_EVASION,
	MOVE_THROUGH,
	RANDOM,
}
