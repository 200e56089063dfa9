/// <summary>
/// Ability kinds; NONE is the zero value, so unset fields mean no ability.
/// </summary>
public enum EAbilities
{
	NONE,
	BASIC_SHOT,
	AIMED_SHOT,
	KNIFE_ATTACK,
}
