using UnityEngine;

/// <summary>
/// Finds the cover envelope near a point the destination ghost is dragged to, and highlights it by
/// its "Silhouette" child.
/// </summary>
public class CCoverEnvSilhouette
{
	private static CCoverEnvelope s_HilitedEnv = null;

	public static void ResetStaticVars()
	{
		s_HilitedEnv = null;
	}

	/// <summary>
	/// The envelope with the free position nearest to point, counting envelopes within envDist of
	/// point or whose free position lies within posDist.
	/// </summary>
	public static void EvaluateNearCoverEnvelopes(Vector3 point, float envDist, float posDist, out CCoverEnvelope env, out Vector3 envPos)
	{
		env = null;
		envPos = Vector3.zero;
		float bestDist = float.PositiveInfinity;

		foreach (CCoverEnvelope candidate in Object.FindObjectsOfType(typeof(CCoverEnvelope)) as CCoverEnvelope[])
		{
			int idx = candidate.GetFreeIdxNearestTo(point);
			if (idx < 0)
				continue;
			Vector3 pos = candidate.GetPositionByOccupyIndex(idx);
			float dist = Vector3.Distance(point, pos);
			if ((dist <= posDist || Vector3.Distance(point, candidate.transform.position) <= envDist) && dist < bestDist)
			{
				bestDist = dist;
				env = candidate;
				envPos = pos;
			}
		}
	}

	/// <summary>
	/// The lit cover also gets the HUD's cover marker, with its quality (1 full, 0.5 half); no
	/// cover hides it. The marker shows no threat count.
	/// </summary>
	public static void RefreshEnvHilite(CCoverEnvelope env)
	{
		if (s_HilitedEnv == env)
			return;
		ShowSilhouette(s_HilitedEnv, false);
		s_HilitedEnv = env;
		ShowSilhouette(env, true);

		if (env)
			CGUICoverInfo.ShowCoverInfo(env.m_FullCover ? 1f : 0.5f, 0, env.transform.position);
		else
			CGUICoverInfo.HideCoverInfo();
	}

	public static void HideAllSilhouettes()
	{
		foreach (CCoverEnvelope env in Object.FindObjectsOfType(typeof(CCoverEnvelope)) as CCoverEnvelope[])
			ShowSilhouette(env, false);
		s_HilitedEnv = null;
		CGUICoverInfo.HideCoverInfo();
	}

	private static void ShowSilhouette(CCoverEnvelope env, bool show)
	{
		Transform silhouette = env ? env.transform.Find("Silhouette") : null;
		if (silhouette)
			silhouette.gameObject.SetActive(show);
	}
}
