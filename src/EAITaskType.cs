// the value is the task's base priority (CAITask): a higher one is preferred
public enum EAITaskType
{
	GET_INTO_COVER,
	MOVE_TO_ENEMY,
	ATTACK_ENEMY,
	THROW_GRENADE,
}
