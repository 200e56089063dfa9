/*
 * Pairs one AI task with one candidate character so each pairing can be scored and the chosen one
 * handed to the doer's AI component. The score is the task's base priority plus a modifier
 * recomputed for this doer, and Assign returns null once the task is flagged assigned.
 */
using UnityEngine;

public class CAIPossibleAssignment
{
    private CAITask m_Task;
    private CCharacter m_PossibleTaskDoer;

    public CAIPossibleAssignment(CAITask task, CCharacter doer)
    {
        m_Task = task;
        m_PossibleTaskDoer = doer;
    }

    public CCharacter Assign()
    {
        if (m_Task.IsAssigned())
            return null;

        m_PossibleTaskDoer.GetAIComponent().AssignAIAssignment(this);
        return m_PossibleTaskDoer;
    }

    public float ComputeScore()
    {
        m_Task.ComputePriorityModifier(m_PossibleTaskDoer);
        return m_Task.GetPriority() + m_Task.GetPriorityModifier();
    }

    public CAITask GetTask()
    {
        return m_Task;
    }

    public CCharacter GetPossibleTaskDoer()
    {
        return m_PossibleTaskDoer;
    }
}
