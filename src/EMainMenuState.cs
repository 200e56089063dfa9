/// <summary>
/// Menu screens; MAIN, the zero value, is what an unset state reads as.
/// </summary>
public enum EMainMenuState
{
	MAIN,
	OPTIONS,
}
