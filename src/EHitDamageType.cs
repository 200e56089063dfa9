/// <summary>
/// A hit comes from a shot or an explosion; SHOT is the zero default.
/// </summary>
public enum EHitDamageType
{
	SHOT,
	EXPLOSION,
}
