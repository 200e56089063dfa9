// The playable levels: a mission of the first campaign and the training ground.
using UnityEngine;

public static partial class Scenes
{
	// a soldier with every component the game reaches through CCharacter (an AI on either side, as a
	// loaded game restores it on all); weapon is an EWeaponList or an EWeaponGroup member name
	public static GameObject BuildCharacter(string name, ECharType type, string weapon, EAIBehaviourType ai = EAIBehaviourType.NORMAL)
	{
		// The root carries the "Character" tag and one of each component added below; between
		// calls only the weapon field, the operator extras and the AI behaviour differ, so placed
		// characters on both sides and the terrorist prefab share one layout.
		GameObject go = new GameObject(name);
		go.tag = "Character";
		CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
		// With its centre at 0.9 and a height of 1.8, the capsule's bottom sits at the root's
		// origin and its top at 1.8; a radius of 0.4 makes the body 0.8 wide.
		capsule.center = new Vector3(0f, 0.9f, 0f);
		capsule.height = 1.8f;
		capsule.radius = 0.4f;
		go.AddComponent<NavMeshAgent>();
		go.AddComponent<CCharacter>().m_CharType = type;
		CCharData data = go.AddComponent<CCharData>();
		// The prefix alone picks the field. "WEAP_M4A1_CARBINE" is stored as a fixed weapon, while
		// "TERRORIST_REGULAR" or "TERRORIST_LONG_RANGE" is stored as a group name; the other field
		// keeps its default.
		if (weapon.StartsWith("WEAP_"))
			data.m_Weapon = weapon;
		else
			data.m_WeaponGroup = weapon;
		go.AddComponent<CCharMovement>();
		go.AddComponent<CCharActionManager>();
		go.AddComponent<CCharAnimation>();
		go.AddComponent<CCharWeaponManager>();
		go.AddComponent<CCharSenses>();
		go.AddComponent<CCharStateManager>();
		go.AddComponent<CCharInventory>();
		go.AddComponent<CCharSkills>();
		go.AddComponent<CCharVisAdjust>();
		Obj("Body", go).AddComponent<SkinnedMeshRenderer>();
		// Only operators get the interaction icons component and the Ring and InteractionIcon
		// children, both passed through Off; terrorists have none of these.
		if (type == ECharType.OPERATOR)
		{
			go.AddComponent<CCharInteractionIcons>();
			Off(Obj("Ring", go));
			Off(Obj("InteractionIcon", go));
		}
		// Every character gets the AI component, operators included, with the behaviour the caller
		// gives (NORMAL unless stated).
		go.AddComponent<CCharAI>().m_AIBehaviourType = ai;
		return go;
	}

	/// <summary>
	/// Places operator idx at (x, z) under the characters root with the given display name. Every
	/// operator gets two frag grenades in slot 1 and a smoke grenade in slot 2. Slot 3 holds a
	/// proximity mine for idx 1 and a flashbang for the others, and only idx 3 also gets a remote
	/// mine in slot 4.
	/// </summary>
	static CCharacter Operator(GameObject chars, int idx, string name, string weapon, float x, float z)
	{
		GameObject go = At(BuildCharacter("Operator" + idx, ECharType.OPERATOR, weapon), x, z);
		go.transform.parent = chars.transform;
		CCharacter ch = go.GetComponent<CCharacter>();
		ch.m_CharName = name;
		CCharInventory inv = go.GetComponent<CCharInventory>();
		inv.ForceStoreItem(1, "FRAG_GRENADE", 2);
		inv.ForceStoreItem(2, "SMOKE_GRENADE", 1);
		inv.ForceStoreItem(3, idx == 1 ? "PROXIMIY_MINE" : "FLASHBANG", 1);
		if (idx == 3)
			inv.ForceStoreItem(4, "REMOTELY_CONTROLED_MINE", 1);
		return ch;
	}

	/// <summary>
	/// Terrorists are turned 180° about the vertical axis, so they face -z. In both levels that is
	/// toward where the operators start (z 8 to 10, with enemies at z 22 and beyond).
	/// </summary>
	static CCharacter Enemy(GameObject chars, int idx, string weapon, EAIBehaviourType ai, float x, float z)
	{
		GameObject go = At(BuildCharacter("Terrorist" + idx, ECharType.TERRORIST, weapon, ai), x, z);
		go.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		go.transform.parent = chars.transform;
		if (ai == EAIBehaviourType.SMART)
			go.GetComponent<CCharInventory>().ForceStoreItem(1, "FRAG_GRENADE", 1);	// the smart ones carry a grenade
		return go.GetComponent<CCharacter>();
	}

	/// <summary>
	/// Builds a trigger box that is size wide on x and z and 3 high; its centre at 1.5 keeps it
	/// between the object's origin and 3 units up. For example, size 8 gives an 8 × 3 × 8 volume
	/// around (x, z). Callers configure the returned CTriggerZone.
	/// </summary>
	static CTriggerZone Zone(GameObject parent, string path, float x, float z, float size)
	{
		GameObject go = At(Obj(path, parent), x, z);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(size, 3f, size);
		box.center = new Vector3(0f, 1.5f, 0f);
		return go.AddComponent<CTriggerZone>();
	}

	/// <summary>
	/// Wraps one game event and its string parameter; callers pass string.Empty where the event
	/// needs none, as with START_MORTAR_FIRE and TUTORIAL_NEXT_STEP.
	/// </summary>
	static CGameEvents.TGameEvent Ev(EGameEvent e, string par)
	{
		CGameEvents.TGameEvent ev = new CGameEvents.TGameEvent();
		ev.m_Event = e;
		ev.m_StringPar = par;
		return ev;
	}

	/// <summary>
	/// The objective lives at "Objectives/" + name, and the OBJECTIVE_COMPLETED and
	/// OBJECTIVE_ACTIVATE events in both levels refer to it by that same string, e.g.
	/// "Obj_ReachExit". An objective created with active false, like "Obj_SecureShed", is given its
	/// activate event elsewhere in the level.
	/// </summary>
	static CMissionObjective Objective(GameObject parent, string name, string key, CMissionObjective.EMissionObjectiveType type, bool active)
	{
		CMissionObjective obj = Obj("Objectives/" + name, parent).AddComponent<CMissionObjective>();
		obj.m_TextKey = key;
		obj.m_Type = type;
		obj.m_IsActive = active;
		return obj;
	}

	// the ammo box: a lid that opens, a glow and the interaction icon
	static GameObject LootBox(float x, float z)
	{
		// The root holds the collider, the interaction icons and CLootBox; the one-second
		// "BoxOpen" clip is added to the ammoboxCover child's Animation under its own name.
		GameObject box = At(new GameObject("LootBox"), x, z);
		box.AddComponent<BoxCollider>().size = new Vector3(1f, 0.6f, 0.6f);
		box.AddComponent<MeshRenderer>();
		box.AddComponent<CCharInteractionIcons>();
		box.AddComponent<CLootBox>();
		AnimationClip open = new AnimationClip();
		open.name = "BoxOpen";
		open.length = 1f;
		Obj("ammoboxCover", box).AddComponent<Animation>().AddClip(open, "BoxOpen");
		Particles(box, "AmmoBox_Particle");
		Off(Obj("InteractionIcon", box));
		return box;
	}

	/// <summary>
	/// Builds a 3 × 1.2 × 0.5 box whose centre at 0.6 puts its base on the ground. Pos1 and Pos2
	/// sit 0.8 to either side and 0.7 toward -z, which is 0.45 past the box's -z face (half-depth
	/// 0.25); that is the side facing the operators' start.
	/// </summary>
	static void Cover(GameObject parent, string name, float x, float z)
	{
		GameObject go = At(Obj(name, parent), x, z);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(3f, 1.2f, 0.5f);
		box.center = new Vector3(0f, 0.6f, 0f);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<CCoverEnvelope>();
		Obj("Pos1", go).transform.localPosition = new Vector3(-0.8f, 0f, -0.7f);
		Obj("Pos2", go).transform.localPosition = new Vector3(0.8f, 0f, -0.7f);
		Off(Obj("Silhouette", go));
	}

	// a generated mission of that type, its zones left inactive until it is chosen
	static void MissionDef(GameObject gameplay, string name, EGeneratedMissionType type, CCharacter[] targets)
	{
		// The definition and its gameplay objects sit under separate roots, "MissionDefs/" and
		// "Gameplay/" plus the name, and the definition reaches the objects only through
		// m_GameplayObjects.
		CGeneratedMissionDef def = Obj("_GeneratedMissions/MissionDefs/" + name, gameplay).AddComponent<CGeneratedMissionDef>();
		def.m_MissionType = type;
		GameObject objects = Obj("_GeneratedMissions/Gameplay/" + name, gameplay);
		// HOLD_POSITION alone gets a 12-wide hold zone at (10, 10) as its move zone. Every other
		// type gets an 8-wide exit zone at (40, 45) instead, so only one of the two fields is ever
		// set.
		if (type == EGeneratedMissionType.HOLD_POSITION)
			def.m_MoveZone = Zone(objects, "HoldZone", 10f, 10f, 12f);
		else
			def.m_ExitZone = Zone(objects, "ExitZone", 40f, 45f, 8f);
		// Only SEARCH_AND_DESTROY builds a kill trigger, with targets as its list; the other types
		// may pass null, as BuildLevel_1_1 does.
		if (type == EGeneratedMissionType.SEARCH_AND_DESTROY)
			(def.m_KillTrigger = Obj("KillTargets", objects).AddComponent<CKillTrigger>()).m_CharsToKill = targets;
		def.m_GameplayObjects = new GameObject[] { Off(objects) };
	}

	// ---- campaign 1, level 1: four operators against a village cell ----

	public static void BuildLevel_1_1()
	{
		General(true);
		Ground();
		StrategyCamera(11f, 11f);

		GameObject chars = new GameObject("_Characters");
		Operator(chars, 1, "Alpha", "WEAP_M4A1_CARBINE", 10f, 10f);
		Operator(chars, 2, "Bravo", "WEAP_M249_LIGHT_MACHGUN", 12f, 10f);
		Operator(chars, 3, "Charlie", "WEAP_M110_SNIPER", 10f, 8f);
		Operator(chars, 4, "Delta", "WEAP_M1014_SHOTGUN", 12f, 8f);
		// The enemies array keeps the terrorists in order, so index 0 is Terrorist1. The kill-all
		// trigger takes the whole array, the shed takes its first two, and the search-and-destroy
		// mission takes only enemies[3], the AK74 rifleman at (30, 42).
		CCharacter[] enemies = {
			Enemy(chars, 1, "TERRORIST_REGULAR", EAIBehaviourType.NORMAL, 11f, 24f),
			Enemy(chars, 2, "TERRORIST_REGULAR", EAIBehaviourType.SMART, 17f, 26f),
			Enemy(chars, 3, "TERRORIST_LONG_RANGE", EAIBehaviourType.SMART, 4f, 36f),
			Enemy(chars, 4, "WEAP_AK74", EAIBehaviourType.NORMAL, 30f, 42f) };

		GameObject gameplay = new GameObject("_Gameplay");
		Cover(gameplay, "Covers/Wall1", 11f, 16f);
		Cover(gameplay, "Covers/Wall2", 18f, 20f);
		Cover(gameplay, "Covers/Wall3", 6f, 28f);

		Objective(gameplay, "Obj_ReachExit", "OBJ_1_1_REACH_EXIT", CMissionObjective.EMissionObjectiveType.PRIMARY, true);
		Objective(gameplay, "Obj_KillAll", "OBJ_1_1_KILL_ALL", CMissionObjective.EMissionObjectiveType.SECONDARY, true);
		// The extraction zone needs all operators inside. Its event list puts completing
		// Obj_ReachExit before the mission-done event with its won reason string.
		CTriggerZone exit = Zone(gameplay, "ExitZone", 34f, 48f, 8f);
		exit.m_AllOperatorsNeeded = true;
		exit.m_CreatePOI = true;
		exit.m_POIText = "POI_EXTRACTION";
		exit.m_GameEvents = new CGameEvents.TGameEvent[] {
			Ev(EGameEvent.OBJECTIVE_COMPLETED, "Obj_ReachExit"),
			Ev(EGameEvent.MISSION_DONE, "WON_OPERATORS_REACHED_EXIT_ZONE") };
		// This trigger is the secondary objective's only completion event here, and it lists all
		// four terrorists.
		CKillTrigger kill = Obj("KillAll", gameplay).AddComponent<CKillTrigger>();
		kill.m_CharsToKill = enemies;
		kill.m_GameEvents = new CGameEvents.TGameEvent[] { Ev(EGameEvent.OBJECTIVE_COMPLETED, "Obj_KillAll") };

		for (int i = 0; i < 3; i++)
		{
			// The spots step 6 along x and 3 along z from (8, 20), giving (8, 20), (14, 23) and
			// (20, 26). Each CMortarExplosion gets the particle system made on its own spot.
			GameObject spot = At(Obj("Mortar/MortarSpot" + (i + 1), gameplay), 8f + 6f * i, 20f + 3f * i);
			spot.AddComponent<CMortarExplosion>().m_ParticleSystem = Particles(spot, "Particle");
		}
		// mortar fire starts once an operator comes near the spots
		Zone(gameplay, "Mortar/MortarZone", 14f, 19f, 6f).m_GameEvents = new CGameEvents.TGameEvent[] { Ev(EGameEvent.START_MORTAR_FIRE, string.Empty) };
		// Of the four generated variants, only the search-and-destroy one has targets: the last
		// terrorist.
		MissionDef(gameplay, "TestMissionEscape1", EGeneratedMissionType.ESCAPE_AND_EVASION, null);
		MissionDef(gameplay, "TestMissionHoldPos1", EGeneratedMissionType.HOLD_POSITION, null);
		MissionDef(gameplay, "TestMissionMoveThru1", EGeneratedMissionType.MOVE_THROUGH, null);
		MissionDef(gameplay, "TestMissionKillTerrorist1", EGeneratedMissionType.SEARCH_AND_DESTROY, new CCharacter[] { enemies[3] });

		// the opening talk of the operators: before its second node the shed objective is given
		CIngameDialog intro = Obj("Dialogs/Dlg_1_1_Intro", gameplay).AddComponent<CIngameDialog>();
		// m_InternalName repeats the object's name. Speaker names and text keys are parallel
		// arrays with one entry per node; index 1 (BRAVO, DLG_1_1_INTRO_2) is the node the event
		// runs before.
		intro.m_InternalName = "Dlg_1_1_Intro";
		intro.m_PlayOnLevelInit = true;
		intro.m_NodeSpeakerNames = new string[] { "ALPHA", "BRAVO", "CHARLIE" };
		intro.m_NodeTextKeys = new string[] { "DLG_1_1_INTRO_1", "DLG_1_1_INTRO_2", "DLG_1_1_INTRO_3" };
		intro.m_GameEventToRun = EGameEvent.OBJECTIVE_ACTIVATE;
		intro.m_RunEventBeforeNodeIdx = 1;
		intro.m_GameEventStringPar = "Obj_SecureShed";
		// The objective is created inactive, so the dialog's OBJECTIVE_ACTIVATE event is what
		// brings it in.
		Objective(gameplay, "Obj_SecureShed", "OBJ_1_1_SECURE_SHED", CMissionObjective.EMissionObjectiveType.SECONDARY, false);
		// the shed: entered while its two guards live, the squad is told to kill them first
		CTriggerZone shed = Zone(gameplay, "ShedZone", 5f, 18f, 4f);
		// The 4-wide zone at (5, 18) lists the guards Terrorist1 at (11, 24) and Terrorist2 at
		// (17, 26); its only event completes Obj_SecureShed.
		shed.m_KillEnemiesFirst = true;
		shed.m_CharsToKill = new CCharacter[] { enemies[0], enemies[1] };
		shed.m_GameEvents = new CGameEvents.TGameEvent[] { Ev(EGameEvent.OBJECTIVE_COMPLETED, "Obj_SecureShed") };
		// the datapad's map blinks the exit zone
		exit.gameObject.AddComponent<MeshRenderer>();
		// The blinking component goes on the exit zone's own object, next to the renderer added
		// just above; Zone itself adds no renderer.
		exit.gameObject.AddComponent<CGUIDatapadBlinkingZone>();
		// palms only with enhanced graphics, a flat backdrop only without
		for (int i = 0; i < 2; i++)
		{
			// With i = 0, Palms goes at (20, 50) with m_IsSimpleGFXFeature false; with i = 1,
			// Backdrop goes at (20, 52) with it true.
			GameObject scenery = At(Obj(i == 0 ? "Scenery/Palms" : "Scenery/Backdrop", gameplay), 20f, 50f + 2f * i);
			scenery.AddComponent<MeshRenderer>();
			scenery.AddComponent<CEnhancedGFXFeature>().m_IsSimpleGFXFeature = i == 1;
		}
		// two crates in one alternative group: the level start keeps one
		LootBox(6f, 14f).GetComponent<CLootBox>().m_BelongsToAltGroup = 0;
		LootBox(24f, 30f).GetComponent<CLootBox>().m_BelongsToAltGroup = 0;
	}

	// ---- training ground: the tutorial and, in the experience-zone mode, zones held for turns ----

	public static void BuildLevel_0_0()
	{
		General(true);
		Ground();
		StrategyCamera(10f, 10f);

		GameObject chars = new GameObject("_Characters");
		// Only Alpha and Bravo start near the tutorial area, at (10, 10) and (12, 10), and Bravo
		// carries a pistol.
		Operator(chars, 1, "Alpha", "WEAP_M4A1_CARBINE", 10f, 10f);
		Operator(chars, 2, "Bravo", "WEAP_COLT1911_PISTOL", 12f, 10f);
		// the squad's other two stay asleep here: a sleeping operator gets no HUD button
		Operator(chars, 3, "Charlie", "WEAP_M4A1_CARBINE", -30f, -30f).m_InitState = ECharStates.SLEEPING;
		Operator(chars, 4, "Delta", "WEAP_M4A1_CARBINE", -32f, -30f).m_InitState = ECharStates.SLEEPING;
		CCharacter[] enemies = {
			Enemy(chars, 1, "WEAP_AK74", EAIBehaviourType.NORMAL, 10f, 22f),
			Enemy(chars, 2, "WEAP_AKS74U", EAIBehaviourType.NORMAL, 14f, 23f),
			Enemy(chars, 3, "WEAP_AK74", EAIBehaviourType.NORMAL, 22f, 30f) };
		// The third terrorist, at (22, 30), starts asleep; it is the one Kill4, and so tutorial
		// stage 6, waits for.
		enemies[2].m_InitState = ECharStates.SLEEPING;
		// Terrorist4 is kept out of enemies, so no tutorial trigger lists it; its spawn group name
		// is its only extra setting.
		Enemy(chars, 4, "TERRORIST_REGULAR", EAIBehaviourType.SMART, 26f, 34f).m_SpawnGroupName = "GatherXPSpawnGrp";

		GameObject gameplay = new GameObject("_Gameplay");
		Cover(gameplay, "Covers/Sandbags1", 10f, 16f);
		// Only Obj_ReachZone starts active, and the other four wait for OBJECTIVE_ACTIVATE events;
		// here only Obj_TerminateEnemies gets one, from the tutorial zone.
		Objective(gameplay, "Obj_ReachZone", "OBJ_0_0_REACH_ZONE", CMissionObjective.EMissionObjectiveType.PRIMARY, true);
		Objective(gameplay, "Obj_TerminateEnemies", "OBJ_0_0_TERMINATE", CMissionObjective.EMissionObjectiveType.PRIMARY, false);
		Objective(gameplay, "Obj_HealMarco", "OBJ_0_0_HEAL", CMissionObjective.EMissionObjectiveType.PRIMARY, false);
		Objective(gameplay, "Obj_ThirdTerr", "OBJ_0_0_THIRD", CMissionObjective.EMissionObjectiveType.PRIMARY, false);
		Objective(gameplay, "Obj_OpenBox", "OBJ_0_0_OPEN_BOX", CMissionObjective.EMissionObjectiveType.PRIMARY, false);
		// the tutorial's stages end: 1 in the zone, 2 and 3 as the first and the second enemy go down, 4 with
		// both down, 5 on healing (CCharInteractionIcons), 6 as the third goes down, 7 on opening the box
		CTriggerZone zone = Zone(gameplay, "TutorialZone", 10f, 14f, 4f);
		// The zone works only under the "Tutorial" condition. Its three events complete
		// Obj_ReachZone, activate Obj_TerminateEnemies and move the tutorial on by one step.
		zone.m_ActiveOnConditions = new string[] { "Tutorial" };
		zone.m_GameEvents = new CGameEvents.TGameEvent[] {
			Ev(EGameEvent.OBJECTIVE_COMPLETED, "Obj_ReachZone"), Ev(EGameEvent.OBJECTIVE_ACTIVATE, "Obj_TerminateEnemies"),
			Ev(EGameEvent.TUTORIAL_NEXT_STEP, string.Empty) };
		// kills[i] becomes trigger Kill(i + 1). Kill1 and Kill2 each wait on one rifleman, Kill3
		// lists both, and Kill4 lists the sleeper; each one only moves the tutorial on by one
		// step.
		CCharacter[][] kills = { new[] { enemies[0] }, new[] { enemies[1] }, new[] { enemies[0], enemies[1] }, new[] { enemies[2] } };
		for (int i = 0; i < kills.Length; i++)
		{
			CKillTrigger kill = Obj("TutorialKills/Kill" + (i + 1), gameplay).AddComponent<CKillTrigger>();
			kill.m_CharsToKill = kills[i];
			kill.m_GameEvents = new CGameEvents.TGameEvent[] { Ev(EGameEvent.TUTORIAL_NEXT_STEP, string.Empty) };
		}

		// Unlike the level 1 intro, this dialog neither plays on level init nor runs an event; it
		// has one node with an empty speaker name.
		CIngameDialog dlg = Obj("Dialogs/Dlg_Tut7", gameplay).AddComponent<CIngameDialog>();
		dlg.m_InternalName = "Dlg_Tut7";
		dlg.m_NodeSpeakerNames = new string[] { string.Empty };
		dlg.m_NodeTextKeys = new string[] { "DLG_TUT_7" };

		Obj("Tutorial", gameplay).AddComponent<CTutorial>();
		// The arrows root is created on its own, outside _Gameplay; its six particle children are
		// named two each for the zone, a terrorist and the box.
		GameObject arrows = new GameObject("Arrows");
		foreach (string arrow in new string[] { "Arrow1_ToZone", "Arrow2_ToZone", "Arrow3_ToTerrorist", "Arrow4_ToTerrorist", "Arrow5_ToBox", "Arrow6_ToBox" })
			Particles(arrows, arrow);

		// A single crate at (16, 12), with no alternative group set.
		LootBox(16f, 12f);

		// a soldier firing on the range behind the fence
		GameObject shooter = At(new GameObject("BootCampShooter"), 9.7f, 11f);
		// An 11-second clip set to loop, added under its own name and played at once.
		AnimationClip firing = new AnimationClip();
		firing.name = "F_firing_soldier1";
		firing.length = 11f;
		firing.wrapMode = WrapMode.Loop;
		Animation anim = shooter.AddComponent<Animation>();
		anim.AddClip(firing, firing.name);
		anim.Play(firing.name);
		CNPCBootCampShooter npc = shooter.AddComponent<CNPCBootCampShooter>();
		// The three sounds are looked up by name through Clip.
		npc.m_ShootSound = Clip("BootCampShot");
		npc.m_ReloadOutSound = Clip("BootCampReloadOut");
		npc.m_ReloadInSound = Clip("BootCampReloadIn");

		// experience zones: each counts down while held and goes when its count runs out
		for (int i = 0; i < 2; i++)
		{
			// With i = 0, ExpZone1 goes at (6, 18) with a count of 3; with i = 1, ExpZone2 goes at
			// (16, 18) with 5. Dropping by 1 per turn, the first runs out after three turns and
			// the second after five.
			GameObject expZone = At(Obj("ExpZones/ExpZone" + (i + 1), gameplay), 6f + 10f * i, 18f);
			// Each countdown shows on its own yellow label, with its text prefixed by the key
			// EXP_ZONE_TURNS_LEFT.
			CItemScreenText label = Obj("Label", expZone).AddComponent<CItemScreenText>();
			label.m_LabelColor = Color.yellow;
			CValueStorage countdown = Obj("Countdown", expZone).AddComponent<CValueStorage>();
			countdown.m_InitialValue = 3 + 2 * i;
			countdown.m_DecreasePerTurn = 1;
			countdown.m_DisplayItem = label;
			countdown.m_TextPrefix = "EXP_ZONE_TURNS_LEFT";
		}
	}
}
