/*
 * Holds one AI task: its type, the character it targets, a base priority, a per-doer priority
 * modifier and an assigned flag. ComputePriorityModifier overwrites the single stored modifier, so
 * a caller must run it for a doer before reading GetPriorityModifier, as
 * CAIPossibleAssignment.ComputeScore does.
 */
using UnityEngine;

public class CAITask
{
    public CAITask(EAITaskType taskType, CCharacter target)
    {
        m_TaskType = taskType;
        m_CharacterTarget = target;
        // The base priority is the numeric value of the task type, so the enum's member order
        // ranks task types; a member with value 3 starts at priority 3 before any modifier.
        m_Priority = (float)m_TaskType;
    }

    public void Assign(CCharacter doer)
    {
        //if the task is already assigned - don't assign it once more
        if (m_Assigned)
            return;
        m_Assigned = true;
    }

    public bool IsAssigned()
    {
        return m_Assigned;
    }

    public EAITaskType GetTaskType()
    {
        return m_TaskType;
    }

    public CCharacter GetCharacterTarget()
    {
        return m_CharacterTarget;
    }

    public float GetPriority()
    {
        return m_Priority;
    }

    public float GetPriorityModifier()
    {
        return m_PriorityModifier;
    }

    public void ComputePriorityModifier(CCharacter doer)
    {
        // Reset first so GET_INTO_COVER and any type not listed get a zero modifier instead of
        // keeping the previous doer's value.
        m_PriorityModifier = 0;
        switch (m_TaskType)
        {
            case EAITaskType.ATTACK_ENEMY:
                m_PriorityModifier = doer.GetAIComponent().ComputeAttackPriorityModifier(m_CharacterTarget);
                break;

            case EAITaskType.MOVE_TO_ENEMY:
                m_PriorityModifier = doer.GetAIComponent().ComputeMovePriorityModifier(m_CharacterTarget);
                break;

            case EAITaskType.GET_INTO_COVER:
                break;

            case EAITaskType.THROW_GRENADE:
                m_PriorityModifier = doer.GetAIComponent().ComputeThrowGrenadePriorityModifier(m_CharacterTarget);
                break;
        }
        return;
    }

    private EAITaskType m_TaskType;
    private bool m_Assigned = false;
    private float m_Priority;
    private float m_PriorityModifier;

    private CCharacter m_CharacterTarget;
}
