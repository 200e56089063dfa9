/// <summary>
/// GRENADE is the only member, so it is also the default value.
/// </summary>
public enum ESelectSpotMode
{
	GRENADE,
}
