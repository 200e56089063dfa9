/// <summary>
/// Two behaviour kinds; NORMAL is the zero value an unset field holds.
/// </summary>
public enum EAIBehaviourType
{
	NORMAL,
	SMART,
}
