/// <summary>
/// Lists only NONE, the zero value any unset field of this type holds.
/// </summary>
public enum EInfoTextType
{
	NONE,
}
