using UnityEngine;

/// <summary>
/// The rings around the selected operator's feet showing how far it walks: the near ring (1 AP)
/// and, with 2 AP left, the far ring (2 AP). One pair of rings serves every operator.
/// </summary>
public class CCharWalkRange
{
	private static GameObject s_NearRing = null;
	private static GameObject s_FarRing = null;
	private static CCharacter s_ShownFor = null;

	public static void ResetStaticVars()
	{
		s_NearRing = null;
		s_FarRing = null;
		s_ShownFor = null;
	}

	public static void Show(CCharacter ch)
	{
		if (!ch || ch.GetCurrState() != ECharStates.NORMAL)
			return;

		if (!s_NearRing)
		{
			s_NearRing = new GameObject("WalkRangeNear");
			s_FarRing = new GameObject("WalkRangeFar");
		}

		CCharData charData = ch.GetCharDataComponent();
		float factor = ch.GetMovementComponent().GetWalkDistFactor();
		int ap = charData.GetCurrAP();

		PlaceRing(s_NearRing, ch, charData.GetNearMaxWalkDist() * factor, ap >= 1);
		PlaceRing(s_FarRing, ch, charData.GetFarMaxWalkDist() * factor, ap >= 2);
		s_ShownFor = ch;
	}

	public static void Hide(CCharacter ch)
	{
		if (!s_NearRing || (ch && s_ShownFor != ch))
			return;
		s_NearRing.SetActive(false);
		s_FarRing.SetActive(false);
		s_ShownFor = null;
	}

	private static void PlaceRing(GameObject ring, CCharacter ch, float radius, bool show)
	{
		ring.transform.position = ch.transform.position + Vector3.up * 0.05f;
		ring.transform.localScale = new Vector3(radius * 2.0f, 1.0f, radius * 2.0f);
		ring.SetActive(show);
	}
}
