/// <summary>
/// Two modes, DEFAULT and VETERAN; DEFAULT is the zero value unset fields hold.
/// </summary>
public enum EDiffMode
{
	DEFAULT,
	VETERAN,
}
