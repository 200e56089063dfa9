using UnityEngine;

/// <summary>
/// The path a character would walk to a point, through the navigation: its length for the AP cost
/// and, while the destination ghost is dragged, the corners shown on the ground (marked invalid
/// when the destination is).
/// </summary>
public class CCharPath
{
	private static Vector3[] s_Corners = new Vector3[0];
	private static bool s_Visible = false;
	private static bool s_DestInvalid = false;

	public static void ResetStaticVars()
	{
		s_Corners = new Vector3[0];
		s_Visible = false;
		s_DestInvalid = false;
	}

	/// <summary>
	/// doExtraChecks snaps the destination onto the navigation first.
	/// </summary>
	public static void CalcPath(bool draw, CCharacter ch, Vector3 dest, bool destInvalid, out int cornerCount, out float pathDist, bool doExtraChecks)
	{
		if (doExtraChecks)
		{
			NavMeshHit hit;
			if (NavMesh.SamplePosition(dest, out hit, 0.2f, NavMesh.AllAreas))
				dest = hit.position;
		}

		NavMeshPath path = new NavMeshPath();
		NavMesh.CalculatePath(ch.transform.position, dest, NavMesh.AllAreas, path);
		Vector3[] corners = path.corners;

		cornerCount = corners.Length;
		pathDist = 0.0f;
		for (int i = 1; i < corners.Length; i++)
			pathDist += Vector3.Distance(corners[i - 1], corners[i]);

		if (draw)
		{
			s_Corners = corners;
			s_Visible = true;
			s_DestInvalid = destInvalid;
		}
	}

	public static void HidePath()
	{
		s_Visible = false;
	}

	public static bool IsPathVisible()
	{
		return s_Visible;
	}
}
