using UnityEngine;

/// <summary>
/// Walking through the character's navigation agent, the AP a walk costs (1 AP up to the near walk
/// distance, 2 up to the far one, 3 past it: too far), the impaired state that halves both
/// distances, and the cover envelope the character stands in.
/// </summary>
public class CCharMovement : MonoBehaviour
{
	private const int c_TooFarAPCost = 3;
	private const float c_ArriveTolerance = 0.05f;

	private bool m_Moving = false;
	private bool m_Impaired = false;
	private CCoverEnvelope m_CurrCoverEnv;

	public NavMeshAgent GetNavmeshAgent()
	{
		return GetComponent<NavMeshAgent>();
	}

	#region AP cost
	public int GetWalkAPCost(float pathDist)
	{
		CCharData charData = GetComponent<CCharData>();
		float factor = GetWalkDistFactor();
		if (pathDist <= charData.GetNearMaxWalkDist() * factor)
			return 1;
		if (pathDist <= charData.GetFarMaxWalkDist() * factor)
			return 2;
		return c_TooFarAPCost;
	}

	public int GetWalkAPCost(Vector3 pos)
	{
		int cornerCount;
		float pathDist;
		CCharPath.CalcPath(false, GetComponent<CCharacter>(), pos, false, out cornerCount, out pathDist, false);
		return GetWalkAPCost(pathDist);
	}

	public bool HasEnoughAPToMoveTo(Vector3 pos)
	{
		return GetWalkAPCost(pos) <= GetComponent<CCharData>().GetCurrAP();
	}
	#endregion

	#region walking
	public void MoveTo(Vector3 pos)
	{
		NavMeshAgent agent = GetNavmeshAgent();
		agent.enabled = true;
		agent.SetDestination(pos);
		m_Moving = true;
		GetComponent<CCharAnimation>().PlayAnim("Walk");
	}

	public void StopMoving()
	{
		if (!m_Moving)
			return;
		m_Moving = false;
		GetNavmeshAgent().ResetPath();
		GetComponent<CCharAnimation>().PlayAnim("Idle");
	}

	public bool IsMoving()
	{
		return m_Moving;
	}

	/// <summary>
	/// An interrupted character stands until the interrupt ends.
	/// </summary>
	void Update()
	{
		if (!m_Moving)
			return;

		NavMeshAgent agent = GetNavmeshAgent();
		if (GetComponent<CCharacter>().IsCharActionInterrupted())
			agent.Stop();
		else
			agent.Resume();

		if (!agent.hasPath || agent.remainingDistance <= agent.stoppingDistance + c_ArriveTolerance)
			StopMoving();
	}

	public void SetIsCharImpaired(bool impaired)
	{
		m_Impaired = impaired;
	}

	public bool IsCharImpaired()
	{
		return m_Impaired;
	}

	public float GetWalkDistFactor()
	{
		return m_Impaired ? 0.5f : 1.0f;
	}
	#endregion

	#region cover
	/// <summary>
	/// Leaving an envelope frees the place held in it.
	/// </summary>
	public void SetCurrCoverEnv(CCoverEnvelope env)
	{
		if (m_CurrCoverEnv && m_CurrCoverEnv != env)
			m_CurrCoverEnv.Release(GetComponent<CCharacter>());
		m_CurrCoverEnv = env;
	}

	public CCoverEnvelope GetCurrCoverEnv()
	{
		return m_CurrCoverEnv;
	}
	#endregion
}
