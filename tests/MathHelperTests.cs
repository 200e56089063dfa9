using UnityEngine;
using Xunit;

// CMathHelper's angle wrapping and clamping, interpolation dynamics and line distance; CWeaponList's mapping.
public class MathHelperTests
{
	[Fact]
	public void BaseAngleWrapsIntoOneTurn()
	{
		Assert.Equal(330f, CMathHelper.BaseAngle(-30f));
		Assert.Equal(5f, CMathHelper.BaseAngle(725f));
		Assert.Equal(0f, CMathHelper.BaseAngle(360f));
	}

	[Fact]
	public void ClampAngleKeepsInRangeAndPicksTheNearerBound()
	{
		Assert.Equal(10f, CMathHelper.ClampAngleToRange(10f, -20f, 20f));   // range across 0
		Assert.Equal(-20f, CMathHelper.ClampAngleToRange(300f, -20f, 20f)); // nearer to min
		Assert.Equal(20f, CMathHelper.ClampAngleToRange(60f, -20f, 20f));   // nearer to max
		Assert.Equal(100f, CMathHelper.ClampAngleToRange(100f, 90f, 180f));
	}

	[Fact]
	public void ClampChangingAngleStopsALargeSweepAtTheBound()
	{
		// from 350 forward to max 20 is 30 degrees: 40 would wrap back into range without the check
		Assert.Equal(20f, CMathHelper.ClampChangingAngleToRange(350f, 40f, 300f, 20f));
		Assert.Equal(300f, CMathHelper.ClampChangingAngleToRange(350f, -60f, 300f, 20f));
		Assert.Equal(360f, CMathHelper.ClampChangingAngleToRange(350f, 10f, 300f, 20f));
	}

	[Fact]
	public void InterpolateFactorDynamics()
	{
		Assert.Equal(0f, CMathHelper.InterpolateFactor(-1f, 3f, 1));
		Assert.Equal(1f, CMathHelper.InterpolateFactor(3f, 3f, 2));
		Assert.Equal(0.5f, CMathHelper.InterpolateFactor(1.5f, 3f, 0), 4);
		// ease in reaches 2/9 at one third, ease out 7/9 at two thirds; both ways is symmetric
		Assert.Equal(2f / 9f, CMathHelper.InterpolateFactor(1f, 3f, 1), 4);
		Assert.Equal(7f / 9f, CMathHelper.InterpolateFactor(2f, 3f, 2), 4);
		Assert.Equal(0.5f, CMathHelper.InterpolateFactor(1.5f, 3f, 3), 4);
		Assert.True(CMathHelper.InterpolateFactor(0.5f, 3f, 1) < CMathHelper.InterpolateFactor(0.5f, 3f, 0));
		Assert.True(CMathHelper.InterpolateFactor(2.5f, 3f, 2) > CMathHelper.InterpolateFactor(2.5f, 3f, 0));
	}

	[Fact]
	public void DistanceBetweenLineAndPoint()
	{
		Assert.Equal(3f, CMathHelper.GetDistanceBetweenLineAndPoint(new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(5, 3, 0)), 4);
	}

	[Fact]
	public void WeaponListMapsPathsAndTypes()
	{
		Assert.Equal("Prefabs/Weapons/M110_Sniper", CWeaponList.GetWeaponResPath(EWeaponList.WEAP_M110_SNIPER));
		Assert.Equal(EWeaponType.LIGHT_MACHINE_GUN, CWeaponList.GetWeaponTypeForListEntry(EWeaponList.WEAP_RPK));
		Assert.Equal("Prefabs/Weapons/", CWeaponList.GetWeaponResPath((EWeaponList)99));
		Assert.Equal(EWeaponType.NONE, CWeaponList.GetWeaponTypeForListEntry((EWeaponList)99));
		Assert.Equal(EWeaponList.WEAP_SVD, CWeaponList.GetRandWeaponFromWeaponGroup(EWeaponGroup.TERRORIST_LONG_RANGE));
	}
}
