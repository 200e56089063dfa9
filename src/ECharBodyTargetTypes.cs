/// <summary>
/// CHEST is the only member, so it is also the default value.
/// </summary>
public enum ECharBodyTargetTypes
{
	CHEST,
}
