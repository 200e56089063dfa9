using UnityEngine;
using Xunit;

// Input: the engine's mouse through CInput and CControls, taps in the level, grenade spots and the HUD's events.
public class InputTests
{
	const string Hud = "_GUIHUD/GUICamera/Anchor/Panel HUD/";

	// the mission of campaign 1 after its mission text and datapad are closed: the player's first turn
	static void Play()
	{
		World.Fresh();
		World.Load("Scene_1_1", 3f);
		World.CloseMissionText();
		World.Run(0.5f);
	}

	static CCharacter Op(int idx) { return CCharacterManager.GetOperatorForIdx(idx); }

	static Vector2 Scr(Vector3 pos)
	{
		Vector3 s = CCameraManager.GetStrategyCamera().GetCameraComponent().WorldToScreenPoint(pos);
		return new Vector2(s.x, s.y);
	}

	static void Finger(Vector2 pos, bool down, float seconds = 0f)
	{
		Engine.SetMouse(pos, down);
		Engine.RunFrames(1 + (int)(seconds * 30f));
	}

	static void Tap(Vector3 pos)
	{
		Vector2 s = Scr(pos);
		Finger(s, true);
		Finger(s, false);
	}

	// Raw presses become taps, holds, double taps and drags, which CControls turns into previews, walks and camera pans.
	[Fact]
	public void GesturesFromRawInputReachTheControls()
	{
		Play();
		CCharacter op = Op(0);
		Vector2 g = Scr(new Vector3(6f, 0f, 10f));
		Finger(g, true, 1f);
		Finger(g, false);
		Assert.False(CCharDestGhost.GhostActive());

		Finger(g, true);
		Finger(g + new Vector2(6f, 0f), true);
		Finger(g + new Vector2(6f, 0f), false, 1f);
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
		Finger(g + new Vector2(0f, 100f), false, 0.5f);
		Assert.True(Vector3.Distance(camPos, cam.position) > 1f);
		Assert.False(CCharDestGhost.GhostActive());

		// a drag from the active operator carries the ghost (30 px above the finger at 96 dpi); its release walks him there
		Vector2 from = Scr(op.transform.position + Vector3.up), to = Scr(new Vector3(4f, 0f, 7f)) - new Vector2(0f, 30f);
		for (int i = 0; i <= 5; i++)
			Finger(Vector2.Lerp(from, to, i / 5f), true);
		Assert.True(CCharDestGhost.GhostActive());
		Finger(to, false, 3f);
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

		CCharacter seen = CCharacterManager.GetAnyCharForName("Terrorist1"), unseen = CCharacterManager.GetAnyCharForName("Terrorist4");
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

	// A grenade spot is valid from 2.5 m to 12 m + 0.05 m per thrower's grenade skill point; an invalid release cancels, a valid one throws.
	[Fact]
	public void GrenadeSpotValidBetweenMinAndThrowersMax()
	{
		Play();
		CTools.StoreFloat(40f, CCharSkills.GetSkillPrefKey("Operator1", CCharSkills.ECharSkills.GRENADE), CPlayerID.GetPlayerName());
		CCharacter op = Op(0);
		CGUIActCharPanel.ToggleActiveCharPanel(true, 0);
		Engine.RunFrames(1);
		Program.Click(Hud + "Anchor BR/ActCharPanel/ButtonFragGrenade");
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

		CGUIActCharPanel.ToggleActiveCharPanel(true, 0);
		Engine.RunFrames(1);
		Program.Click(Hud + "Anchor BR/ActCharPanel/ButtonFragGrenade");
		Tap(new Vector3(4f, 0f, 10f));
		Assert.False(CLevelSpotSelection.IsActive());
		Assert.Equal(1, op.GetCharDataComponent().GetCurrAP());
		Assert.Equal(1, op.GetInventoryComponent().GetItemCount("FRAG_GRENADE"));
		Assert.Equal(ETurnState.PLR_ACTION_UNDERWAY, CTurnManager.GetCurrState());
	}

	// The panel's shot fires on the selected enemy for its AP (not again while underway); end turn leads to the next player turn.
	[Fact]
	public void AttackAndEndTurnEventsDispatch()
	{
		Play();
		CCharacter op = Op(0), enemy = CCharacterManager.GetAnyCharForName("Terrorist1");
		CCharWeaponManager weapon = op.GetWeaponManagerComponent();
		int ammo = weapon.GetAmmoCount();
		CCameraManager.GetStrategyCamera().CenterTo(enemy.transform.position);
		World.Run(1f);
		Tap(enemy.transform.position + Vector3.up);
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
		for (int f = 0; f < 900 && (CTurnManager.GetCurrentTurn() < 2 || CTurnManager.GetCurrState() != ETurnState.WAITING_FOR_PLR_ACTION); f++)
			Engine.RunFrames(1);
		Assert.Equal(2, CTurnManager.GetCurrentTurn());
		Assert.Equal(ETurnState.WAITING_FOR_PLR_ACTION, CTurnManager.GetCurrState());
	}
}
