/// <summary>
/// Action kinds a TCharAction carries; NOTDEF, the zero value, marks an unset action.
/// </summary>
public enum ECharActions
{
	NOTDEF,
	MOVE,
	COVERING_FROM_GRENADE,
	DEAD,
}
