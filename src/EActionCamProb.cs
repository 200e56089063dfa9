/// <summary>
/// Three values ordered NEVER, LOW, HIGH; NEVER is the default zero value.
/// </summary>
public enum EActionCamProb
{
	NEVER,
	LOW,
	HIGH,
}
