/// <summary>
/// Character states; CTriggerZone.GetCharsInside drops characters whose state is DEAD.
/// </summary>
public enum ECharStates
{
	NORMAL,
	SLEEPING,
	INCAPACITATED,
	DEAD,
}
