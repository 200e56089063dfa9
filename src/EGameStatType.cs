/// <summary>
/// LEVEL is the only member, so it is also this type's default value.
/// </summary>
public enum EGameStatType
{
	LEVEL,
}
