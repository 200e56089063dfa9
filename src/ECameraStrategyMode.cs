/// <summary>
/// Two camera modes; OUTDOOR is the zero value an unset field holds.
/// </summary>
public enum ECameraStrategyMode
{
	OUTDOOR,
	INDOOR,
}
