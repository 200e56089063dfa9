using UnityEngine;
using Xunit;
using static World;

// The combat jobs in the levels: enemy task choice, the move ghost, attacks, grenades, mines, mortar,
// loot boxes and experience zones; then CCombatMath's bands and clamps.
public class CombatJobTests
{
	static float HP(string name) { return C(name).GetCharDataComponent().GetHP(); }

	static int AP(string name) { return C(name).GetCharDataComponent().GetCurrAP(); }

	static void EndTurnUntil(int turn)
	{
		Program.Click(Hud + "AnchorTR/ButtonEndTurn");
		Assert.True(RunUntil(() => CTurnManager.GetCurrentTurn() == turn, 14f));
		World.Run(2f);	// the new turn's announcement, then its start
	}

	static void SelectOperator(int n) { Program.Click(Hud + "Anchor BL/ActiveCharHUD/Char" + n + " New"); }

	// clicks the target buttons until the named enemy is selected and its panel shows
	static void Target(string name)
	{
		int i = 0;
		do Program.Click(Hud + "EnemyButtons/EnemyButton" + i++);
		while (CCharacterManager.GetSelectedEnemy() != C(name));
	}

	static string Chance(string button) { return GameObject.Find(Hud + "Anchor BR/EnemyPanel/" + button + "/InfoText").GetComponent<UILabel>().text; }

	static string Stat(int row) { return CStats.GetFormatedStatValColumn(EGameStatType.LEVEL).Split('\n')[row]; }

	// A normal and a smart enemy hit twice last turn: the normal one (tolerating 2) runs into the nearest cover (1 AP) and shoots with the other, the smart one (3) shoots.
	[Fact]
	public void UnderFireNormalEnemyTakesCoverSmartOneShoots()
	{
		Play();
		foreach (CCharacter op in CCharacterManager.GetCharsOfType(ECharType.OPERATOR))
		{
			op.GetCharDataComponent().SetAP(0);	// no overwatch fire on the moving enemies
			op.transform.position += new Vector3(100f, 0f, 0f);
		}
		Put("Operator1", 9f, 15f);	// the one operator in sight, near enough for the shaken enemies to shoot
		Put("Terrorist1", 8f, 26f);
		foreach (string name in new[] { "Terrorist1", "Terrorist2" })
			for (int i = 0; i < 2; i++)
				C(name).Hit(1, C("Operator1").gameObject, Vector3.forward, false, EHitDamageType.SHOT);

		EndTurnUntil(2);
		CCharacter normal = C("Terrorist1"), smart = C("Terrorist2");
		Assert.Equal("Wall3", normal.GetMovementComponent().GetCurrCoverEnv().name);
		Assert.True(Vector3.Distance(normal.transform.position, new Vector3(5.2f, 0f, 27.3f)) < 0.3f);
		Assert.Equal(0, normal.GetAIComponent().Get_UnderFireCounter());
		Assert.Equal(1, normal.GetAIComponent().Get_m_LastTurnFired());
		Assert.Equal(new Vector3(17f, 0f, 26f), smart.transform.position);
		Assert.Null(smart.GetMovementComponent().GetCurrCoverEnv());
		Assert.Equal(1, smart.GetAIComponent().Get_m_LastTurnFired());
		Assert.Equal(2, smart.GetAIComponent().Get_UnderFireCounter());
	}

	// The dragged ghost labels its path with the AP it costs (green 1, yellow 2, too far beyond), shows the valid or invalid sign and, by a wall, the cover marker.
	[Fact]
	public void DraggedGhostShowsAPCostAndValidity()
	{
		Play();
		UILabel label = CGUIPlacementGhostLabel.GetPlacementGHostLbl();
		Vector3[] spots = { new Vector3(6f, 0f, 10f), new Vector3(2f, 0f, 10f), new Vector3(-3f, 0f, 10f), new Vector3(12f, 0f, 10f) };
		string[] texts = { "[2BFF00]1 AP[BCCCBC] (4.00m)[-]", "[FFDD00]2 AP[BCCCBC] (8.00m)[-]", "Too far[A8A8A8] (+1.0m)", "" };
		Vector2 from = Scr(C("Operator1").transform.position + Vector3.up);
		Finger(from, true);
		for (int i = 0; i < spots.Length; i++)
		{
			Vector2 to = Scr(spots[i]) - new Vector2(0f, 30f);
			for (int step = 1; step <= 3; step++)
				Finger(Vector2.Lerp(from, to, step / 3f), true);
			from = to;
			bool valid = i < 2;
			Assert.Equal(texts[i], label.text);
			Assert.True(label.enabled);
			Assert.Equal(valid, CCharDestGhost.IsCurrDestValid());
			Assert.Equal(valid, Shown("Char_position_G(Clone)"));
			Assert.Equal(!valid, Shown("Char_position_R(Clone)"));
			Assert.Equal(i == 0, Shown("AP1_green(Clone)"));	// the AP left after the walk
		}
		// by a wall the cover marker shows, and goes as the ghost leaves
		Finger(Scr(new Vector3(10.2f, 0f, 15.3f)) - new Vector2(0f, 30f), true);
		Assert.True(Shown(Hud + "CoverInfo"));
		Finger(from, true);
		Assert.False(Shown(Hud + "CoverInfo"));
		Finger(from, false, 30);	// released on Operator2: no walk
		Assert.Equal(new Vector3(10f, 0f, 10f), C("Operator1").transform.position);
		Assert.Equal(2, AP("Operator1"));
		Assert.False(label.enabled);
	}

	// Each attack button shows its hit chance; the roll decides hit or miss, damage lands, a round counts as one shot fired.
	[Fact]
	public void AttacksShowChanceRollHitAndCountStats()
	{
		Play();
		Put("Terrorist1", 16f, 14f);
		Put("Terrorist2", 12f, 9.5f);
		C("Terrorist2").transform.rotation = Quaternion.identity;	// its back to Operator4
		World.Run(0.5f);

		Target("Terrorist1");
		Assert.Equal(new[] { "58%", "83%", "62%" }, new[] { Chance("ButtonBasicShot"), Chance("ButtonAimedShot"), Chance("ButtonKnife") });
		Random.seed = 1;	// every bullet of the round misses
		Program.Click(Hud + "Anchor BR/EnemyPanel/ButtonBasicShot");
		World.Run(0.3f);
		Assert.Equal("Missed", GameObject.Find("FlyOutText_Terrorist1").GetComponent<UILabel>().text);
		World.Run(2f);
		Assert.Equal(100f, HP("Terrorist1"));
		Assert.Equal(1, AP("Operator1"));
		Assert.Equal("1", Stat(2));
		Assert.Equal("0", Stat(5));

		SelectOperator(3);
		Target("Terrorist1");
		Random.seed = 3;	// the sniper's aimed shot hits
		Program.Click(Hud + "Anchor BR/EnemyPanel/ButtonAimedShot");
		World.Run(2f);
		Assert.InRange(HP("Terrorist1"), 1f, 100f - 58f);
		Assert.Equal(0, AP("Operator3"));
		Assert.Equal("2", Stat(2));
		Assert.Equal("1", Stat(5));

		SelectOperator(4);
		Target("Terrorist2");
		Random.seed = 3;
		Program.Click(Hud + "Anchor BR/EnemyPanel/ButtonKnife");
		World.Run(1.5f);
		Assert.Equal(ECharStates.DEAD, C("Terrorist2").GetCurrState());
		Assert.Equal(1, AP("Operator4"));
		Assert.Equal("2", Stat(2));
	}

	// a grenade thrown at a tapped spot: lands there on an arc, goes off 1.5 s after impact
	static void Throw(string button, Vector3 spot)
	{
		ItemButton(button);
		Tap(spot);
		GameObject g = GameObject.Find("Grenade(Clone)");
		Assert.NotNull(g);
		float top = 0f;
		int landed = -1, f = 0;
		Vector3 last = Vector3.zero;
		for (; f < 150 && g; f++)
		{
			last = g.transform.position;
			top = Mathf.Max(top, last.y);
			if (landed < 0 && last.y < 0.2f)
				landed = f;
			Engine.RunFrames(1);
		}
		Assert.True(top > 2.5f);
		Assert.True(Vector3.Distance(new Vector3(last.x, 0f, last.z), spot) < 0.6f, "landed at " + last);
		Assert.InRange(f - landed, 44, 48);
		World.Run(0.2f);
	}

	// A tap on the active operator opens his panel, its counts follow the throws: smoke harms and alerts nobody but cuts shots through it by 50; a flashbang stuns lightly and is heard; a frag kills; the last AP ends the turn.
	[Fact]
	public void GrenadesHaveTheirEffectsAndTheLastEndsTheTurn()
	{
		Play();
		Put("Terrorist1", 12f, 20f);
		Put("Terrorist4", 28f, 28f);	// unseen, within 20 m of the spots
		C("Operator3").GetCharDataComponent().SetAP(0);
		C("Operator4").GetCharDataComponent().SetAP(0);
		World.Run(0.5f);
		SelectOperator(2);
		Target("Terrorist1");
		int chance = int.Parse(Chance("ButtonBasicShot").TrimEnd('%'));

		Throw("ButtonSmokeGrenade", new Vector3(13f, 0f, 16f));
		Assert.True(Shown("SmokeGrenade(Clone)"));
		Assert.False(GameObject.Find(Hud + "Anchor BR/ActCharPanel/ButtonSmokeGrenade/InfoText").GetComponent<UILabel>().enabled);	// the open panel shows it used
		Assert.Equal(100f, HP("Terrorist1"));
		Assert.False(C("Terrorist4").GetAIComponent().Get_IsAwareOfEnemy());
		Target("Terrorist1");
		Assert.Equal(Mathf.Max(chance - 50, 5) + "%", Chance("ButtonBasicShot"));

		Throw("ButtonFlashbang", new Vector3(12f, 0f, 19.5f));
		Assert.True(Shown("Flashbang(Clone)"));
		Assert.InRange(HP("Terrorist1"), 80f, 99f);
		Assert.True(C("Terrorist4").GetAIComponent().Get_IsAwareOfEnemy());
		Assert.Equal(0, AP("Operator2"));

		Assert.Same(C("Operator1"), CCharacterManager.GetActiveChar());
		C("Operator1").GetCharDataComponent().SetAP(1);
		Throw("ButtonFragGrenade", new Vector3(12f, 0f, 19.5f));
		Assert.Equal(ECharStates.DEAD, C("Terrorist1").GetCurrState());
		Assert.Equal(1, C("Operator1").GetInventoryComponent().GetItemCount("FRAG_GRENADE"));
		World.Run(1f);
		Assert.Equal(ETurnState.ENM_ACTION_UNDERWAY, CTurnManager.GetCurrState());
	}

	// A mine lands in front of its layer and arms after 1 s; an enemy walking onto a proximity mine sets it off, a remote one waits for the detonator.
	[Fact]
	public void MinesArmAndGoOffUnderAnEnemyOrByRemote()
	{
		Play();
		ItemButton("ButtonMine");
		GameObject mine = GameObject.Find("ProximityMine");
		Assert.Equal(new Vector3(10f, 0f, 10.85f), mine.transform.position);
		Assert.Equal(1, AP("Operator1"));
		Assert.Equal(0, C("Operator1").GetInventoryComponent().GetItemCount("PROXIMIY_MINE"));
		World.Run(1.5f);
		Assert.True(mine);	// the layer stood on it while it armed
		Put("Operator1", 10f, 3f);
		Put("Terrorist1", 10f, 16f);
		Walk("Terrorist1", 10f, 9f);
		Assert.False(mine);
		Assert.True(Shown("ProximityMineExplosion"));
		Assert.InRange(HP("Terrorist1"), 0f, 40f);
		Assert.Equal(100f, HP("Operator1"));

		C("Operator2").GetInventoryComponent().ForceStoreItem(4, "REMOTELY_CONTROLED_MINE", 1);
		SelectOperator(2);
		ItemButton("ButtonRemoteMine");
		mine = GameObject.Find("ProximityMine");
		Assert.Same(mine.GetComponent<CMine>(), C("Operator2").GetCharDataComponent().GetRemoteMine());
		Put("Operator2", 12f, 3f);
		Put("Terrorist2", 12f, 16f);
		World.Run(1f);
		Walk("Terrorist2", 12f, 9f);
		Assert.True(mine);
		Assert.Equal(100f, HP("Terrorist2"));
		ItemButton("ButtonDetonate");
		Assert.False(mine);
		Assert.InRange(HP("Terrorist2"), 0f, 40f);
		Assert.Null(C("Operator2").GetCharDataComponent().GetRemoteMine());
	}

	// Mortar fire arms spots near the squad with a 1-2 turn countdown; at the turn start a spot run out explodes, hurting by distance, and the others count down once.
	[Fact]
	public void MortarSpotsCountDownAndExplode()
	{
		Play();
		UnityEngine.Random.seed = 0;
		CMortarExplosion.EnableMortarFire(true, true);
		CMortarExplosion[] spots = new CMortarExplosion[3];
		for (int i = 0; i < 3; i++)
			spots[i] = GameObject.Find("_Gameplay/Mortar/MortarSpot" + (i + 1)).GetComponent<CMortarExplosion>();
		Assert.Equal(new[] { false, true, true }, System.Array.ConvertAll(spots, s => s.m_Active));
		Assert.Equal(new[] { false, true, true }, System.Array.ConvertAll(spots, s => s.m_ParticleSystem.enableEmission));
		Assert.Equal(1, spots[1].m_TurnsTillExplodes);
		Assert.Equal(2, spots[2].m_TurnsTillExplodes);

		foreach (CCharacter enemy in CCharacterManager.GetCharsOfType(ECharType.TERRORIST))
			enemy.transform.position += new Vector3(100f, 0f, 0f);
		foreach (CCharacter op in CCharacterManager.GetCharsOfType(ECharType.OPERATOR))
			op.GetCharDataComponent().SetAP(0);
		Put("Operator1", 14f, 23f);
		Put("Operator2", 16.5f, 23f);
		Put("Operator3", 14f, 30f);
		EndTurnUntil(2);

		Assert.False(spots[1].m_Active);
		Assert.False(spots[1].m_ParticleSystem.enableEmission);
		Assert.True(Shown("MortarShellExplosion"));
		Assert.Equal(ECharStates.INCAPACITATED, C("Operator1").GetCurrState());
		Assert.Equal(13f, HP("Operator2"));
		Assert.Equal(100f, HP("Operator3"));
		Assert.True(spots[2].m_Active);
		Assert.Equal(1, spots[2].m_TurnsTillExplodes);
		Assert.Equal(2, spots[0].m_TurnsTillExplodes);	// armed after the countdown

		// a spot going off counts the others down once only
		EndTurnUntil(3);
		Assert.False(spots[2].m_Active);
		Assert.True(spots[0].m_Active);
		Assert.Equal(1, spots[0].m_TurnsTillExplodes);
	}

	// Opening a box (1 AP, within 2 m) grants its credits once; in the tutorial it completes the box objective and ends the mission.
	[Fact]
	public void LootBoxGrantsCreditsOnceAndAdvancesTheTutorial()
	{
		Play();
		int credits = CCredits.Get();
		GameObject box = GameObject.Find("LootBox");
		Vector3 lid = box.transform.position + Vector3.up * 0.3f;
		TapTwice(new Vector3(7f, 0f, 12.5f));
		World.Run(2.7f);
		Assert.True(Shown("LootBox/InteractionIcon"));
		Tap(lid);
		Assert.Equal(credits + 200, CCredits.Get());
		Assert.Equal(0, AP("Operator1"));
		Assert.False(Shown("LootBox/InteractionIcon"));
		Assert.False(Shown("LootBox/AmmoBox_Particle"));

		Put("Operator2", 6f, 12.5f);
		SelectOperator(2);
		Tap(lid);
		Assert.Equal(credits + 200, CCredits.Get());
		Assert.Equal(2, AP("Operator2"));

		World.FromMenu("ButtonTraining");
		CTutorial.SetCurrTutorialStage(6);
		CTutorial.NextTutorialStep();	// stage 7: the box and its objective
		box = GameObject.Find("LootBox");
		World.Run(1f);
		Tap(new Vector3(4f, 0f, 4f));	// past the tutorial text
		World.Run(1.5f);
		TapTwice(new Vector3(15f, 0f, 10.5f));
		World.Run(2.7f);
		Tap(box.transform.position + Vector3.up * 0.3f);
		Assert.Equal(credits + 400, CCredits.Get());
		Assert.Equal(8, CTutorial.GetCurrTutorialStage());
		Assert.False(CTutorial.IsActive());
		Assert.Equal(CMissionObjective.EMissionObjectiveState.COMPLETED, Obj("Obj_OpenBox").m_State);
		Assert.Equal(EMissionDoneResult.WON_OPERATORS_REACHED_EXIT_ZONE, CLevelInit.GetMissionDoneState());
	}

	// In the experience-zone mode each zone counts its turns down from the second turn and goes at 0; with the last gone the mission is won.
	[Fact]
	public void ExperienceZonesCountDownToMissionWon()
	{
		World.Fresh();
		Engine.RegisterScene("Scene_0_0", () =>
		{
			Scenes.BuildLevel_0_0();
			GameObject.Find("_Gameplay/ExpZones/ExpZone1/Countdown").GetComponent<CValueStorage>().m_InitialValue = 1;
			GameObject.Find("_Gameplay/ExpZones/ExpZone2/Countdown").GetComponent<CValueStorage>().m_InitialValue = 2;
		});
		World.FromMenu("ButtonExpZones");
		World.CloseMissionText();
		World.Run(0.5f);
		foreach (CCharacter enemy in CCharacterManager.GetCharsOfType(ECharType.TERRORIST))
			enemy.transform.position += new Vector3(100f, 0f, 0f);
		Assert.Equal(new[] { "Turns left: 1", "Turns left: 2" }, LabelTexts());

		EndTurnUntil(2);
		Assert.False(Shown("_Gameplay/ExpZones/ExpZone1"));
		Assert.Equal(new[] { "Turns left: 1" }, LabelTexts());
		Assert.Equal(EMissionDoneResult.NOT_DONE, CLevelInit.GetMissionDoneState());

		EndTurnUntil(3);
		Assert.False(Shown("_Gameplay/ExpZones/ExpZone2"));
		Assert.Empty(LabelTexts());
		Assert.Equal(EMissionDoneResult.WON_POSITION_HELD, CLevelInit.GetMissionDoneState());
		Assert.True(Shown(Hud + "Anchor Middle/MissionEndPanel"));
	}

	static string[] LabelTexts()
	{
		System.Collections.Generic.List<string> texts = new System.Collections.Generic.List<string>();
		foreach (UILabel l in Object.FindObjectsOfType(typeof(UILabel)))
			if (l.name == "ItemScreenText_Label" && l.enabled)
				texts.Add(l.text);
		texts.Sort();
		return texts.ToArray();
	}

	// Shot chance by distance band (borders 2/5/9/14/20 m scaled by the spot range, the last band beyond) and damage by band.
	[Fact]
	public void CombatMathBands()
	{
		Play();
		CCharacter at = C("Terrorist4"), tg = C("Terrorist3");	// a normal enemy's rifle: no skill, no correction
		at.transform.position = new Vector3(40f, 0f, 40f);
		System.Func<float, EAbilities, float> prob = (d, ability) =>
		{
			tg.transform.position = new Vector3(40f + d, 0f, 40f);
			return CCombatMath.GetAbilityProb(ability, at, tg);
		};
		float[] dist = { 2f, 2.1f, 5f, 5.1f, 9.1f, 14.1f, 30f };
		float[] basic = { 0.85f, 0.75f, 0.75f, 0.5f, 0.45f, 0.2f, 0.2f };
		float[] aimed = { 0.95f, 0.9f, 0.9f, 0.75f, 0.65f, 0.5f, 0.5f };
		for (int i = 0; i < dist.Length; i++)
		{
			Assert.Equal(basic[i], prob(dist[i], EAbilities.BASIC_SHOT), 4);
			Assert.Equal(aimed[i], prob(dist[i], EAbilities.AIMED_SHOT), 4);
		}
		at.GetSensesComponent().m_MaxSpotDist = 30f;	// borders 3/7.5/13.5/21/30 m
		Assert.Equal(0.85f, prob(2.9f, EAbilities.BASIC_SHOT), 4);
		Assert.Equal(0.75f, prob(7.4f, EAbilities.BASIC_SHOT), 4);
		at.GetSensesComponent().m_MaxSpotDist = 20f;

		// extra cover costs a target 20, an operator target 1.5 times that
		tg.GetStateManagerComponent().SetCurrentSpecialState(ESpecialStates.EXTRA_COVER);
		Assert.Equal(0.3f, prob(7f, EAbilities.BASIC_SHOT), 4);
		CCharacter op = C("Operator1");
		op.transform.position = new Vector3(47f, 0f, 40f);
		op.GetStateManagerComponent().SetCurrentSpecialState(ESpecialStates.EXTRA_COVER);
		Assert.Equal(0.2f, CCombatMath.GetAbilityProb(EAbilities.BASIC_SHOT, at, op), 4);
		tg.GetStateManagerComponent().SetCurrentSpecialState(ESpecialStates.NONE);

		// a rifle doubles the damage roll in the nearest band, 1.5x in the next, plain from 5 m on
		System.Func<float, int> damage = d =>
		{
			tg.transform.position = new Vector3(40f + d, 0f, 40f);
			Random.seed = 11;
			bool crit;
			return CCombatMath.GetHitDamage(EAbilities.BASIC_SHOT, at, tg, out crit);
		};
		int plain = damage(7f);
		Assert.InRange(plain, 30, 140);
		Assert.Equal(2 * plain, damage(1f));
		Assert.InRange(damage(4f), (int)(plain * 1.5f) - 1, (int)(plain * 1.5f));
	}

	// Shots clamp to 5-95 % (aimed at least 10 %); a shaken attacker costs 15, a shaken target nothing; a knife from behind is capped at 98 %; other abilities give 0.
	[Fact]
	public void CombatMathClamps()
	{
		Play();
		foreach (CCharSkills.ECharSkills skill in new[] { CCharSkills.ECharSkills.SHOTGUNS, CCharSkills.ECharSkills.CLOSE_COMBAT })
			CTools.StoreFloat(0f, CCharSkills.GetSkillPrefKey("Operator4", skill), CPlayerID.GetPlayerName());
		CCharacter at = C("Operator4"), tg = C("Terrorist3");	// a shotgun: +20 near, -60 far
		at.transform.position = new Vector3(40f, 0f, 40f);
		at.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		System.Func<float, EAbilities, float> prob = (d, ability) =>
		{
			tg.transform.position = new Vector3(40f + d, 0f, 40f);
			return CCombatMath.GetAbilityProb(ability, at, tg);
		};
		Assert.Equal(0.95f, prob(1f, EAbilities.BASIC_SHOT), 4);
		Assert.Equal(0.95f, prob(1f, EAbilities.AIMED_SHOT), 4);
		Assert.Equal(0.05f, prob(18f, EAbilities.BASIC_SHOT), 4);
		Assert.Equal(0.1f, prob(18f, EAbilities.AIMED_SHOT), 4);
		Assert.Equal(0.85f, prob(4f, EAbilities.BASIC_SHOT), 4);
		tg.GetStateManagerComponent().SetShaken();
		Assert.Equal(0.85f, prob(4f, EAbilities.BASIC_SHOT), 4);
		at.GetStateManagerComponent().SetShaken();
		Assert.Equal(0.7f, prob(4f, EAbilities.BASIC_SHOT), 4);

		tg.transform.rotation = Quaternion.Euler(0f, 270f, 0f);	// facing the attacker
		Assert.Equal(0.6f, prob(1.5f, EAbilities.KNIFE_ATTACK), 4);
		tg.transform.rotation = Quaternion.Euler(0f, 90f, 0f);	// its back to the attacker
		Assert.Equal(0.98f, prob(1.5f, EAbilities.KNIFE_ATTACK), 4);
		Assert.Equal(0f, prob(1.5f, EAbilities.NONE));
	}
}
