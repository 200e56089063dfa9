/// <summary>
/// The two sides; a CTriggerZone counts only characters matching its m_TriggeredBy value.
/// </summary>
public enum ECharType
{
	OPERATOR,
	TERRORIST,
}
