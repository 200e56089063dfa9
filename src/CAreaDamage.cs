using UnityEngine;

/// <summary>
/// Damage of an explosion to every living character within its radius. The damage falls linearly
/// from the type's maximum at the centre to nothing at the edge of the radius.
/// </summary>
public class CAreaDamage
{
	public enum EExplosionType
	{
		FRAG_GRENADE,
		FLASHBANG,
		MORTAR_SHELL,
	}

	// radius (m) and damage at the centre, indexed by EExplosionType
	private static readonly float[] c_Radius = { 5.0f, 4.0f, 6.0f };
	private static readonly int[] c_MaxDamage = { 120, 20, 150 };

	/// <summary>
	/// radiusExtension widens the radius, e.g. a mine laid by a skilled character.
	/// </summary>
	public static void SimulateExplosion(Vector3 pos, EExplosionType type, float radiusExtension = 0)
	{
		float radius = c_Radius[(int)type] + radiusExtension;

		foreach (CCharacter chr in CCharacterManager.AllChars())
		{
			if (!chr.gameObject.activeInHierarchy || chr.GetCharState() == ECharStates.DEAD)
			{
				continue;
			}

			Vector3 toChar = chr.transform.position - pos;
			float dist = toChar.magnitude;
			if (dist >= radius)
			{
				continue;
			}

			int damage = (int)(c_MaxDamage[(int)type] * (1.0f - dist / radius));
			if (damage > 0)
			{
				chr.Hit(damage, null, toChar.normalized, false, EHitDamageType.EXPLOSION);
			}
		}
	}
}
