using UnityEngine;
using Xunit;
using static World;

// Input: the engine's mouse through CInput and CControls, taps in the level, grenade spots and the HUD's events.
public class InputTests
{
	// Raw presses become taps, holds, double taps and drags, which CControls turns into previews, walks and camera pans.
	[Fact]
	public void GesturesFromRawInputReachTheControls()
	{
		Play();
		CCharacter op = Op(0);
		Vector2 g = Scr(new Vector3(6f, 0f, 10f));
		Finger(g, true, 31);
		Finger(g, false);
		Assert.False(CCharDestGhost.GhostActive());

		Finger(g, true);
		Finger(g + new Vector2(6f, 0f), true);
		Finger(g + new Vector2(6f, 0f), false, 31);
		Assert.True(CCharDestGhost.GhostActive() && CCharDestGhost.FirstSceneTapActive());
		Assert.Equal(2, op.GetCharDataComponent().GetCurrAP());

		Tap(new Vector3(6f, 0f, 10f));
		World.Run(3f);
		Assert.True(Vector3.Distance(op.transform.position, new Vector3(6f, 0f, 10f)) < 0.5f);
		Assert.Equal(1, op.GetCharDataComponent().GetCurrAP());

		// a drag on the ground pans the camera and its release is no tap
		Transform cam = CCameraManager.GetStrategyCamera().GetCameraComponent().transform;
		Vector3 camPos = cam.position;
		g = Scr(new Vector3(2f, 0f, 14f));
		for (int i = 0; i <= 5; i++)
			Finger(g + new Vector2(0f, 20f * i), true);
		Finger(g + new Vector2(0f, 100f), false, 16);
		Assert.True(Vector3.Distance(camPos, cam.position) > 1f);
		Assert.False(CCharDestGhost.GhostActive());

		// a drag from the active operator carries the ghost (30 px above the finger at 96 dpi); its release walks him there
		Vector2 from = Scr(op.transform.position + Vector3.up), to = Scr(new Vector3(4f, 0f, 7f)) - new Vector2(0f, 30f);
		for (int i = 0; i <= 5; i++)
			Finger(Vector2.Lerp(from, to, i / 5f), true);
		Assert.True(CCharDestGhost.GhostActive());
		Finger(to, false, 91);
		Assert.True(Vector3.Distance(op.transform.position, new Vector3(4f, 0f, 7f)) < 0.5f);
		Assert.Equal(0, op.GetCharDataComponent().GetCurrAP());

		// a double tap previews and confirms at once: the next operator walks
		Assert.Equal(1, CCharacterManager.GetActiveCharIdx());
		Tap(new Vector3(14f, 0f, 12f));
		Tap(new Vector3(14f, 0f, 12f));
		World.Run(3f);
		Assert.True(Vector3.Distance(Op(1).transform.position, new Vector3(14f, 0f, 12f)) < 0.5f);

		// with scene touches off, a tap does nothing
		CInput.EnableSceneTouchControls(false, false);
		Tap(new Vector3(8f, 0f, 12f));
		Assert.False(CCharDestGhost.GhostActive());
	}

	// A tap on an operator activates him, on a seen enemy selects it with its panel, on an unseen one or the ground shows the ghost.
	[Fact]
	public void TapResolvesOperatorEnemyAndGround()
	{
		Play();
		Tap(Op(1).transform.position + Vector3.up);
		Assert.Equal(1, CCharacterManager.GetActiveCharIdx());
		Assert.False(CCharDestGhost.GhostActive());

		CCharacter seen = C("Terrorist1"), unseen = C("Terrorist4");
		Assert.True(seen.IsSeenByOperators());
		Assert.False(unseen.IsSeenByOperators());
		CCameraManager.GetStrategyCamera().CenterTo(seen.transform.position);
		World.Run(1f);
		Tap(seen.transform.position + Vector3.up);
		Assert.Same(seen, CCharacterManager.GetSelectedEnemy());
		Assert.True(CGUIEnemyPanel.IsPanelVisible());

		CCameraManager.GetStrategyCamera().CenterTo(unseen.transform.position);
		World.Run(1f);
		Tap(unseen.transform.position + Vector3.up);
		Assert.Same(seen, CCharacterManager.GetSelectedEnemy());
		Assert.True(CCharDestGhost.GhostActive() && CCharDestGhost.FirstSceneTapActive());
		Assert.Equal(1, CCharacterManager.GetActiveCharIdx());
	}

	// A grenade spot is valid from 2.5 m to 12 m + 0.05 m per thrower's grenade skill point; an invalid release cancels.
	[Fact]
	public void GrenadeSpotValidBetweenMinAndThrowersMax()
	{
		Play();
		CTools.StoreFloat(40f, CCharSkills.GetSkillPrefKey("Operator1", CCharSkills.ECharSkills.GRENADE), CPlayerID.GetPlayerName());
		CCharacter op = Op(0);
		ItemButton("ButtonFragGrenade");
		Assert.True(CLevelSpotSelection.IsActive());

		float[] dists = { 1.5f, 3f, 13.5f, 14.5f };
		bool[] valid = { false, true, true, false };
		Finger(Scr(new Vector3(10f - dists[0], 0f, 10f)), true);
		for (int i = 0; i < dists.Length; i++)
		{
			Finger(Scr(new Vector3(10f - dists[i], 0f, 10f)), true);
			Assert.Equal(valid[i], CLevelSpotSelection.IsCurrPosValid());
		}
		Finger(Scr(new Vector3(-4.5f, 0f, 10f)), false);
		Assert.False(CLevelSpotSelection.IsActive());
		Assert.Equal(2, op.GetCharDataComponent().GetCurrAP());
	}

	// The panel's shot fires on the selected enemy for its AP (not again while underway); end turn ends the player's turn.
	[Fact]
	public void AttackAndEndTurnEventsDispatch()
	{
		Play();
		CCharacter op = Op(0), enemy = C("Terrorist1");
		CCharWeaponManager weapon = op.GetWeaponManagerComponent();
		int ammo = weapon.GetAmmoCount();
		Program.Click(Hud + "EnemyButtons/EnemyButton0");
		Assert.Same(enemy, CCharacterManager.GetSelectedEnemy());
		Program.Click(Hud + "Anchor BR/EnemyPanel/ButtonBasicShot");
		Assert.Equal(ETurnState.PLR_ACTION_UNDERWAY, CTurnManager.GetCurrState());
		Assert.Equal(1, op.GetCharDataComponent().GetCurrAP());
		Assert.Equal(ammo - 1, weapon.GetAmmoCount());
		Assert.False(CGUIEnemyPanel.IsPanelVisible());
		CControlEvents.ProcessControlEvents("BasicShot", 1, false, Vector3.zero, 0);
		Assert.Equal(ammo - 1, weapon.GetAmmoCount());
		World.Run(3f);
		Assert.Equal(ETurnState.WAITING_FOR_PLR_ACTION, CTurnManager.GetCurrState());

		Program.Click(Hud + "AnchorTR/ButtonEndTurn");
		Assert.NotEqual(ETurnState.WAITING_FOR_PLR_ACTION, CTurnManager.GetCurrState());
	}
}
