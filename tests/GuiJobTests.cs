/*
 * Drives the game's GUI and small in-scene behaviours as xunit facts, each starting from
 * World.Fresh or Play and then advancing frames while checking labels, sprites, game states and
 * stored preferences. The static World import supplies the scene helpers (Fresh, Load, Tap, C,
 * Shown, Hud, Pad and others), and the small static helpers at the top read or poke the live
 * hierarchy. Game managers such as CTutorial, CTurnManager and the per-player prefs behind CTools
 * are static, so the assertions in each fact depend on the order of its steps. The debug fact sets
 * an environment variable and clears the never-hit flag in a finally block.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static World;
using Object = UnityEngine.Object;
using Obj = CMissionObjective.EMissionObjectiveState;

// The tutorial, the HUD, the datapad, the options, the dialogs, the small behaviours and the debug tools.
public class GuiJobTests
{
	/// <summary>
	/// Looks the object up by its full hierarchy path. GameObject.Find only returns active objects,
	/// so a hidden or misspelt path ends in a NullReferenceException rather than a failed assert.
	/// </summary>
	static T Get<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }
	static string Text(string path) { return Get<UILabel>(path).text; }

	// the clips of the one-shot sounds heard while the frames run
	static List<string> Sounds(float seconds)
	{
		// Clip names in the order their sources were first seen.
		List<string> heard = new List<string>();
		// A source is reported only on the first frame it is found, because HashSet.Add returns
		// false afterwards, so a source that lingers or is reused is not counted twice.
		HashSet<AudioSource> known = new HashSet<AudioSource>();
		// Treats 30 frames as one second and checks seconds × 30 + 1 times; for example
		// Sounds(3.2f) checks 97 times and runs 96 frames, while Sounds(0f) checks once and runs
		// none, so it only lists sources already in the scene.
		for (int i = 0; i <= seconds * 30f; i++)
		{
			foreach (AudioSource s in Object.FindObjectsOfType(typeof(AudioSource)))
				if (s.name == "SingleShotAudio" && known.Add(s))
					heard.Add(s.clip.name);
			// No frame is run after the last check, so the frames run equal the window and no
			// more.
			if (i < seconds * 30f)
				Engine.RunFrames(1);
		}
		return heard;
	}

	/// <summary>
	/// Reads the state of the objective that World.Obj finds by name.
	/// </summary>
	static Obj State(string objective) { return World.Obj(objective).m_State; }
	static string Arrows()
	{
		// One character per child particle system, in hierarchy order: "1" if playing, "0" if not,
		// so "110000" means only the first two of six arrows play.
		string playing = "";
		foreach (ParticleSystem arrow in GameObject.Find("Arrows").GetComponentsInChildren<ParticleSystem>())
			playing += arrow.isPlaying ? "1" : "0";
		return playing;
	}
	/// <summary>
	/// Deals 200 shot damage with no instigator, then runs two frames so the hit's consequences
	/// (tutorial stage, state changes) have been processed before the caller asserts.
	/// </summary>
	static void Down(string name) { C(name).Hit(200, null, Vector3.zero, false, EHitDamageType.SHOT); Engine.RunFrames(2); }

	// Started from the menu, the tutorial's stages 1 to 8 are played through the level's zone, kills, heal and box up to the mission won; the range shooter is heard in stage 1 only.
	[Fact]
	public void TutorialStagesLeadToMissionDone()
	{
		// Starts from a clean world and enters the tutorial through the menu's training button.
		World.Fresh();
		World.FromMenu("ButtonTraining", 2f);
		Assert.Equal(1, CTutorial.GetCurrTutorialStage());
		Assert.False(Shown("LootBox"));
		// Only the first two arrows play at the start.
		Assert.Equal("110000", Arrows());
		// Exactly these two clips, in this order, are heard from the range within the first 3.2 s.
		Assert.Equal(new[] { "BootCampShot", "BootCampReloadOut" }, Sounds(3.2f));
		Assert.False(Shown(Hud + "Anchor BL/ActiveCharHUD/Char3 New"));	// a sleeping operator has no button

		// stage 2: Alpha walks into the zone; the reload at 7 s is not heard
		CCharacter alpha = C("Operator1"), bravo = C("Operator2");
		CCharData ap = alpha.GetCharDataComponent();
		// The double tap moves Alpha into the zone; two AP are left afterwards.
		TapTwice(new Vector3(10f, 0f, 13f));
		// No new one-shot source appears during the walk.
		Assert.Empty(Sounds(2.5f));
		Assert.Equal(2, CTutorial.GetCurrTutorialStage());
		Assert.Equal(Obj.COMPLETED, State("Obj_ReachZone"));
		Assert.Equal(Obj.IN_PROGRESS, State("Obj_TerminateEnemies"));
		Assert.Equal("000000", Arrows());
		Assert.Equal(2, ap.GetCurrAP());

		// stage 3, the first enemy down, fills the magazine; before stage 4 the enemies get no turn
		alpha.GetWeaponManagerComponent().SetAmmoCount(1);
		Down("Terrorist2");
		Assert.Equal(3, CTutorial.GetCurrTutorialStage());
		Assert.Equal(5, alpha.GetWeaponManagerComponent().GetAmmoCount());
		// Ending the turn in stage 3 comes straight back to the player in turn 2.
		CTurnManager.EndTurn();
		World.Run(1f);
		Assert.Equal(2, CTurnManager.GetCurrentTurn());
		Assert.Equal(ETurnState.WAITING_FOR_PLR_ACTION, CTurnManager.GetCurrState());

		// stages 4 and 5 with the second down: Bravo shot down with his weapon's sound, Alpha active, objectives move on in one banner
		CCharacterManager.SetActiveChar(1);
		Down("Terrorist1");
		Assert.Equal(5, CTutorial.GetCurrTutorialStage());
		// A zero window only lists sources already present, so the shot must have started during
		// Down's two frames.
		Assert.Contains("Colt1911a1_Shot", Sounds(0f));
		Assert.Equal(ECharStates.INCAPACITATED, bravo.GetCurrState());
		Assert.Same(alpha, CCharacterManager.GetActiveChar());
		Assert.Equal(Obj.COMPLETED, State("Obj_TerminateEnemies"));
		Assert.Equal(Obj.IN_PROGRESS, State("Obj_HealMarco"));
		// The banner holds two NGUI-coloured lines: the finished objective in green and the new
		// one in white, each closed by "[-]".
		Assert.Equal("[2BFF00]" + CText.GetText("OBJ_0_0_TERMINATE") + "[-]\n[FFFFFF]" + CText.GetText("OBJ_0_0_HEAL") + "[-]", Text(Hud + "Anchor Top/ObjectiveUpdate"));

		// Alpha heals Bravo
		TapTwice(new Vector3(11f, 0f, 11.5f));
		World.Run(2f);
		Tap(bravo.transform.position + Vector3.up * 0.5f);
		Assert.Equal(ECharStates.NORMAL, bravo.GetCurrState());
		Assert.Equal(Obj.COMPLETED, State("Obj_HealMarco"));

		// stage 6: the third enemy wakes and the arrows point him out
		World.Run(0.2f);
		Assert.Equal(ECharStates.NORMAL, C("Terrorist3").GetCurrState());
		Assert.Equal(Obj.IN_PROGRESS, State("Obj_ThirdTerr"));
		Assert.Equal("001100", Arrows());

		// stage 7 with the third down: level 1-1 unlocked, the box shown, a tutorial text kept until skipped
		Down("Terrorist3");
		// The unlock is stored under the current player's name, so it is read back with that name.
		Assert.True(CTools.RestoreBool("Unlock_Lvl_1_1", false, CPlayerID.GetPlayerName()));
		Assert.True(Shown("LootBox"));
		Assert.Equal(Obj.COMPLETED, State("Obj_ThirdTerr"));
		Assert.Equal(Obj.IN_PROGRESS, State("Obj_OpenBox"));
		// Arrows three and four now point at the third enemy; after his kill only the last two, at
		// the box, play.
		Assert.Equal("000011", Arrows());
		World.Run(5.5f);
		Assert.True(CGUICharIngameTalk.IsActive());
		Assert.Equal(CText.GetText("DLG_TUT_7"), Text(Hud + "Anchor Middle/CharTalk/Text"));
		Assert.False(Get<UISprite>(Hud + "Anchor Middle/CharTalk/Face").enabled);
		// AP is zeroed before the text is skipped, so the two AP seen afterwards come from closing
		// the tutorial text.
		ap.SetAP(0);
		CGUICharIngameTalk.ForceNextDialogNode();
		World.Run(1f);
		Assert.False(CGUICharIngameTalk.IsActive());
		Assert.Equal(2, ap.GetCurrAP());

		// stage 8, the box opened: mission won, then on to campaign 101
		TapTwice(new Vector3(15f, 0f, 12.8f));
		World.Run(2f);
		Tap(GameObject.Find("LootBox").transform.position + Vector3.up * 0.3f);
		Assert.Equal(8, CTutorial.GetCurrTutorialStage());
		Assert.False(CTutorial.IsActive());
		Assert.True(CGUIHUD.IsMissionEndTextVisible());
		// After the tutorial, the next campaign index is 101.
		Assert.Equal(101, CLevelInit.GetNextSceneCampIdx());
	}

	// The HUD shows the mission, operators (AP, HP, ammo, state), items, portrait, hints, cover, in-app text and mission end.
	[Fact]
	public void HudShowsTheOperatorsAndTheMission()
	{
		World.Fresh();
		// Wraps the level build so that Operator4 starts asleep, which is why his button is never
		// shown.
		Engine.RegisterScene("Scene_1_1", () => { Scenes.BuildLevel_1_1(); Get<CCharacter>("_Characters/Operator4").m_InitState = ECharStates.SLEEPING; });
		World.Load("Scene_1_1", 3f);
		Assert.Equal(CText.GetText("MISSION_BACKGROUND_1_1"), Text(Hud + "Anchor Middle/MissionTextPanel/Text"));
		const string b = Hud + "Anchor BL/ActiveCharHUD/Char", b1 = b + "1 New", b2 = b + "2 New";
		// No operator button is shown while the mission text is up.
		Assert.False(Shown(b1));
		World.CloseMissionText();

		// the opening talk: Alpha, then at a tap Bravo, whose node gives the shed objective
		const string t = Hud + "Anchor Middle/CharTalk/";
		// Joins the talk's text and speaker name so one assert covers both.
		Func<string> talk = () => Text(t + "Text") + " " + Text(t + "CharName");
		Assert.True(RunUntil(CGUICharIngameTalk.IsActive, 3f));
		World.Run(0.5f);
		Assert.Equal(CText.GetText("DLG_1_1_INTRO_1") + " Alpha", talk());
		Assert.False(World.Obj("Obj_SecureShed").m_IsActive);
		// A tap anywhere moves the talk to Bravo's node, and that node activates the shed
		// objective.
		Tap(new Vector3(10f, 0f, 14f));
		World.Run(0.5f);
		Assert.Equal(CText.GetText("DLG_1_1_INTRO_2") + " Bravo", talk());
		Assert.True(World.Obj("Obj_SecureShed").m_IsActive);
		World.SkipTalk();
		// The in-app text is checked here and again after 4.5 more seconds, by which time it has
		// gone.
		CGUIInAppText.ShowInappText("Purchase restored");
		World.Run(1.1f);
		UILabel inapp = Get<UILabel>(Hud + "Anchor Top/InAppText/InappText");
		Assert.True(inapp.enabled && inapp.text == "Purchase restored" && inapp.color == Color.white);

		// the active operator's button is raised with his items; a sleeper has none
		Assert.False(Shown(b + "4 New"));
		Assert.Equal("Portrait_ALPHA", Get<UISprite>(Hud + "Anchor BL/Portrait").spriteName);

		// Selecting Bravo raises his button to y −66 while Alpha's drops back to −71, a 5-unit
		// lift.
		Program.Click(b2);
		World.Run(0.3f);
		Assert.Equal(-71f, Get<Transform>(b1).localPosition.y);
		Assert.Equal(-66f, Get<Transform>(b2).localPosition.y);
		Assert.Equal("Portrait_BRAVO", Get<UISprite>(Hud + "Anchor BL/Portrait").spriteName);
		UISprite[] items = GameObject.Find(b2 + "/InvItems").GetComponentsInChildren<UISprite>();
		// Five sprites in child order; the null entry is a slot sprite without a name.
		Assert.Equal(new[] { "Action_FRAG_GRENADE", "Action_SMOKE_GRENADE", "Action_FLASHBANG", null, "GUIButtonBasicBlue" }, Array.ConvertAll(items, x => x.spriteName));
		Assert.True(Shown(b2 + "/APBox1") && Shown(b2 + "/APBox2"));

		// a grenade spot's hint shows until cancelled; overwatch takes all AP
		ItemButton("ButtonFragGrenade");
		UILabel hint = Get<UILabel>(Hud + "Anchor Middle/CtrlHints/Text");
		Assert.True(hint.enabled && hint.text == "Tap the spot to throw the grenade at.");
		World.Run(0.5f);
		Program.Click(Hud + "Anchor BR/ActCharPanel/ButtonFragGrenade");
		Assert.False(hint.enabled);
		World.Run(0.5f);
		// Overwatch uses all remaining AP, so both AP boxes disappear.
		Program.Click(Hud + "Anchor BR/ActCharPanel/ButtonOverwatch");
		Assert.False(Shown(b2 + "/APBox1") || Shown(b2 + "/APBox2"));

		// a hit flashes and lowers HP; the fallen turn red; an empty magazine blinks
		CCharacter shooter = C("Terrorist1");
		// 30 damage from an enemy flashes the button dark red and leaves 70 of 100 HP.
		C("Operator1").Hit(30, shooter.gameObject, Vector3.forward, false, EHitDamageType.SHOT);
		Assert.Equal(new Color(0.5f, 0f, 0f, 1f), Get<UISprite>(b1 + "/Bcg").color);
		Assert.Equal("70/100", Text(b1 + "/HPBar/HPLabel"));
		// 100 damage downs Operator3, whose button turns red at alpha 0.6; the empty magazine
		// shows as a red-tinted weapon label.
		C("Operator3").Hit(100, shooter.gameObject, Vector3.forward, false, EHitDamageType.SHOT);
		C("Operator1").GetWeaponManagerComponent().SetAmmoCount(0);
		Program.Click(b1);
		World.Run(0.4f);
		Assert.Equal(new Color(0.7f, 0f, 0f, 0.6f), Get<UISprite>(b + "3 New/Bcg").color);
		Assert.InRange(Get<UILabel>(b1 + "/WeaponBar/Label").color.r, 0.5f, 1f);

		// cover info follows its spot; its colour tells the cover
		Vector3 spot = new Vector3(11f, 0f, 15f);
		CGUICoverInfo.ShowCoverInfo(0.5f, 2, spot);
		Engine.RunFrames(1);
		// The cover info's local position is the spot's screen point moved down by the screen
		// height, that is, measured from the top edge instead of the bottom.
		Vector3 scr = CCameraManager.GetStrategyCamera().GetCameraComponent().WorldToScreenPoint(spot) - new Vector3(0f, Screen.height, 0f);
		Assert.Equal(scr, GameObject.Find(Hud + "CoverInfo").transform.localPosition);
		UISprite shield = Get<UISprite>(Hud + "CoverInfo/Bcg");
		// A cover value of 0.5 tints the shield yellow; 1 tints it green.
		Assert.Equal(new Color(1f, 1f, 0.5f, 0.85f), shield.color);
		CGUICoverInfo.ShowCoverInfo(1f, 2, spot);
		Assert.Equal(new Color(0.5f, 1f, 0.5f, 0.85f), shield.color);
		CGUICoverInfo.HideCoverInfo();
		Assert.False(Shown(Hud + "CoverInfo"));
		World.Run(4.5f);
		Assert.False(inapp.enabled);

		// mission end: the result, the stats columns, the next level
		CGameEvents.ProcessGameEvents(EGameEvent.MISSION_DONE, "WON_OPERATORS_REACHED_EXIT_ZONE");
		Engine.RunFrames(1);
		const string end = Hud + "Anchor Middle/MissionEndPanel/";
		Assert.True(CGUIHUD.IsMissionEndTextVisible());
		Assert.Equal(CText.GetText("MISSION_RESULT_WON_OPERATORS_REACHED_EXIT_ZONE"), Text(end + "Label"));
		Assert.False(Shown(b2));
		Assert.True(Shown(end + "ButtonContinue"));
		// After a win in level 1-1 the next scene index is 2.
		Assert.Equal(2, CLevelInit.GetNextSceneIdx());
		// The stats tab ticks its own button and clears the debrief tick; Label holds the captions
		// and Label2 the values on matching lines: 0 experience, 0 credits and 1 turn.
		Program.Click(end + "ButtonStats");
		Assert.True(Get<UISprite>(end + "ButtonStats/Tick").enabled && !Get<UISprite>(end + "ButtonDebfrief/Tick").enabled);
		Assert.StartsWith("[000000]Statistics[-]\n\nExperience gained\nCredits gained\n\nTurns played\n", Text(end + "Label"));
		Assert.StartsWith("\n\n0\n0\n\n1\n", Text(end + "Label2"));
	}

	// The datapad (the level start's too) pauses the game; its map zones blink in real time; its control panels page through help and close back.
	[Fact]
	public void DatapadShowsMapZonesAndControlPanels()
	{
		World.Fresh();
		World.Load("Scene_1_1", 3f);
		// At the level start the datapad shows the exit zone; closing it hides the zone again.
		Program.Click(Hud + "Anchor Middle/MissionTextPanel/ButtonContinue");
		Renderer zoneRend = GameObject.Find("_Gameplay/ExitZone").renderer;
		Assert.True(zoneRend.enabled);
		Program.Click(Pad + "ButtonExit");
		SkipTalk();
		World.Run(0.5f);
		Assert.False(zoneRend.enabled);
		Program.Click(Hud + "AnchorTL/ButtonMenu/ButtonDatapad");
		Assert.True(CGUIDatapad.IsDatapadActive());
		// An open datapad pauses the game with a time scale of 0 and hides the operator buttons.
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Shown(Hud + "Anchor BL/ActiveCharHUD/Char1 New"));
		Assert.True(zoneRend.enabled);
		float alpha = zoneRend.material.color.a;
		// With time stopped the zone's alpha still changes over ten frames and stays between 0.2
		// and 0.35, so the blink runs on real time.
		Engine.RunFrames(10);
		Assert.InRange(zoneRend.material.color.a, 0.2f, 0.35f);
		Assert.NotEqual(alpha, zoneRend.material.color.a);

		const string c = "_GUIDatapad/Camera/AnchorCenter/", basics = c + "Panel Basics/";
		Program.Click(Pad + "ButtonControls");
		Assert.True(CGUIDatapad.IsControlsPanelVisible() && Shown("_GUIDatapad/Camera/BlackTile"));
		Program.Click(c + "Panel Controls/ButtonBasics");
		Assert.False(Shown(c + "Panel Controls"));
		UITexture picture = Get<UITexture>(basics + "Picture");
		// The basics panel has seven pages: the first five show a picture, the last two large
		// text, and the seventh Next wraps back to the first text.
		for (int i = 0; i < 7; i++)
		{
			// The texture is tested through UnityEngine.Object's bool conversion, so a missing
			// texture counts as false.
			Assert.Equal(i < 5, picture.enabled && picture.mainTexture);
			Assert.Equal(i >= 5, Get<UILabel>(basics + "TextLarge").enabled);
			Program.Click(basics + "ButtonNext");
		}
		Assert.Equal(CText.GetText("GAME_BASIC_TEXT_1"), Text(basics + "Text"));
		Program.Click(basics + "ButtonExit");
		// Leaving the basics panel goes back to the controls panel, not to the datapad.
		Assert.True(!CGUIDatapad.IsBasicControlsPanelVisible() && CGUIDatapad.IsControlsPanelVisible());

		World.Run(0.5f);
		Program.Click(c + "Panel Controls/ButtonGamepad");
		Assert.True(CGUIDatapad.AreGamePadControlsVisible());
		Assert.NotNull(Get<UITexture>(c + "GamePadControlsParent/Xbox/ControllerTexture").mainTexture);
		Program.Click(c + "GamePadControlsParent/ButtonExit");
		World.Run(0.5f);
		Program.Click(c + "Panel Controls/ButtonExit");
		Assert.False(CGUIDatapad.IsControlsPanelVisible() || Shown("_GUIDatapad/Camera/BlackTile"));

		// closing resumes the game; no datapad in the enemy turn
		Program.Click(Pad + "ButtonExit");
		Assert.False(CGUIDatapad.IsDatapadActive() || zoneRend.enabled);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Shown(Hud + "Anchor BL/ActiveCharHUD/Char1 New"));
		// During the enemy turn the datapad's control event is ignored.
		Program.Click(Hud + "AnchorTR/ButtonEndTurn");
		World.Run(0.5f);
		Assert.Equal(ETurnState.ENM_ACTION_UNDERWAY, CTurnManager.GetCurrState());
		CControlEvents.ProcessControlEvents("OpenDatapad", -1, false, Vector3.zero);
		Assert.False(CGUIDatapad.IsDatapadActive());
	}

	// Options: language ring, veteran mode, enhanced graphics objects and camera effect, gamepad switch, volume steps, stored per player.
	[Fact]
	public void OptionsChangeAndStoreThePlayersSettings()
	{
		Play();
		// The enhanced palms and the simple backdrop are siblings; only one of them is active at a
		// time.
		GameObject enhanced = GameObject.Find("_Gameplay/Scenery/Palms"), simple = enhanced.transform.parent.Find("Backdrop").gameObject;
		PostColorsExt fx = CCameraManager.GetStrategyCamera().GetCameraComponent().GetComponent<PostColorsExt>();
		Assert.True(enhanced.activeSelf && !simple.activeSelf && fx.enabled);
		World.Run(2f);	// the jukebox starts a second or two after the opening talk
		Program.Click(Hud + "AnchorTL/ButtonMenu/ButtonDatapad");
		Program.Click(Pad + "ButtonOptions");
		Assert.True(CGUIDatapad.IsOptionsPanelVisible() && CGUIOptions.IsActive());
		// The datapad's exit button is hidden while the options are open.
		Assert.False(Shown(Pad + "ButtonExit"));
		const string o = "_GUIDatapad/Camera/AnchorCenter/PanelOptions/OptionsContent", opt = o + "/BasicOptions/";
		string player = CPlayerID.GetPlayerName();
		Assert.Equal("English", Text(opt + "ButtonLanguage/Label"));
		string ring = "";
		// Each click stores the next language at once; seven clicks pass the six others and come
		// back to English.
		for (int i = 0; i < 7; i++)
		{
			Program.Click(opt + "ButtonLanguage");
			ring += CTools.RestoreString("Prefs_Language", "", player) + " ";
			if (i == 0)
				Assert.Equal("Français / Standard : le défi normal.", Text(opt + "ButtonLanguage/Label") + " / " + Text(opt + "DiffText"));
			World.Run(0.3f);
		}
		Assert.Equal("FRENCH GERMAN SPANISH CZECH RUSSIAN ITALIAN ENGLISH ", ring);

		// Veteran mode changes the operators' hit factor away from 1; the second click further
		// down restores it.
		Program.Click(opt + "ButtonDifficulty");
		Assert.True(CTools.RestoreBool("Prefs_VeteranDiffEnabled", false, player));
		Assert.Equal(CText.GetText("OPTMENU_DIFF_DESC_HARD"), Text(opt + "DiffText"));
		Assert.NotEqual(1f, CDifficultySettings.GetOperatorHitMultiplyFactor());
		World.Run(0.3f);
		// Turning enhanced graphics off swaps in the backdrop and disables the camera's colour
		// effect.
		Program.Click(opt + "ButtonGfx");
		Assert.False(CTools.RestoreBool("Prefs_EnhGFXEnabled", true, player));
		Assert.True(simple.activeSelf && !enhanced.activeSelf && !fx.enabled);
		Program.Click(opt + "ButtonGamepad");
		Assert.False(CTools.RestoreBool("Prefs_GamepadAllowed", true, player));

		// audio panel: each step moves a slider by 0.15 within 0..1
		Program.Click(opt + "ButtonAudio");
		Assert.True(CGUIOptions.audioControlsShown && !Shown(o + "/BasicOptions"));
		Assert.Equal(0.75f, Get<UISlider>(o + "/AudioOptions/SliderMaster").sliderValue);
		foreach (string step in new[] { "MasterPlus", "MasterPlus", "SFXMinus" })
			Program.Click(o + "/AudioOptions/Button" + step);
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(1f, CTools.RestoreFloat("Prefs_MasterVolume", 0f, player));
		Assert.Equal(0.85f, CTools.RestoreFloat("Prefs_SFXVolume", 0f, player), 4);
		// the sound and music switches act at once, are kept for the player and hold after a restart
		AudioSource music = Get<AudioSource>("_Jukebox");
		Assert.True(music.isPlaying);
		// Both switches act at once: the sounds are off, the jukebox stops and the off state is
		// stored for the player.
		Program.Click(o + "/AudioOptions/ButtonSound");
		Program.Click(o + "/AudioOptions/ButtonMusic");
		Assert.False(CGameSounds.AreSoundsEnabled() || music.isPlaying || CTools.RestoreBool("Prefs_SoundsEnabled", true, player));
		Program.Click(o + "/AudioOptions/ButtonBack");
		World.Run(0.3f);
		Program.Click(opt + "ButtonDifficulty");
		Assert.Equal(1f, CDifficultySettings.GetOperatorHitMultiplyFactor());
		World.Run(0.3f);
		Program.Click(opt + "ButtonBack");
		Assert.False(CGUIDatapad.IsOptionsPanelVisible());
		Assert.True(Shown(Pad + "ButtonExit"));

		// After a full engine reset and restart the stored switches still hold, so the sound box
		// is unchecked and the jukebox stays silent.
		Engine.Reset();
		Scenes.Register();
		World.Start();
		Program.Click(Hud + "AnchorTL/ButtonMenu/ButtonDatapad");
		Program.Click(Pad + "ButtonOptions");
		Program.Click(opt + "ButtonAudio");
		Assert.False(Get<UICheckbox>(o + "/AudioOptions/ButtonSound").isChecked || Get<AudioSource>("_Jukebox").isPlaying);
	}

	/// <summary>
	/// Builds a dialog on a new object under "_Gameplay/Dialogs"; the speaker and key arrays are
	/// per node and matched by index.
	/// </summary>
	static CIngameDialog Dialog(string name, string[] speakers, string[] keys)
	{
		CIngameDialog dlg = Scenes.Obj("_Gameplay/Dialogs/" + name).AddComponent<CIngameDialog>();
		dlg.m_InternalName = name;
		dlg.m_NodeSpeakerNames = speakers;
		dlg.m_NodeTextKeys = keys;
		return dlg;
	}

	// A dialog shows nodes with speaker and face, runs its event, skips on demand, and waits for the end of the player's action or for his next turn.
	[Fact]
	public void DialogPlaysNodesAndWaitsForThePlayersTurn()
	{
		Play(() =>
		{
			CIngameDialog talk = Dialog("Dlg_Talk", new[] { "ALPHA", "BRAVO", "ALPHA" }, new[] { "DLG_A", "DLG_B", "DLG_C" });
			// SET_CONDITION with "Cond_Talked" runs before node 1, and the next node is held back
			// 0.5 s after the event.
			talk.m_GameEventToRun = EGameEvent.SET_CONDITION;
			talk.m_RunEventBeforeNodeIdx = 1;
			talk.m_GameEventStringPar = "Cond_Talked";
			talk.m_DelayNextNodeOnEvent = 0.5f;
			// A single node with no speaker, said by whoever triggers it; its key gains the
			// speaker's name, as the final check shows.
			Dialog("Dlg_Report", new[] { "" }, new[] { "DLG_REPORT" }).m_SaidByEventInstigator = true;
			// All terrorists sleep so that no enemy action interferes with the dialog timing.
			foreach (CCharacter enemy in GameObject.Find("_Characters").GetComponentsInChildren<CCharacter>())
				if (enemy.m_CharType == ECharType.TERRORIST)
					enemy.m_InitState = ECharStates.SLEEPING;
		});
		const string t = Hud + "Anchor Middle/CharTalk/";
		Func<string> talk = () => Text(t + "Text") + " " + Text(t + "CharName") + " " + Get<UISprite>(t + "Face").spriteName;
		CGUICharIngameTalk.PlayDialog("Dlg_Talk");
		World.Run(0.5f);
		Assert.True(CGUICharIngameTalk.IsActive());
		// NGUI buttons are disabled while a talk is on screen.
		Assert.False(CInput.NGUIButtonsEnabled());
		Assert.Equal("DLG_A Alpha Portrait_ALPHA", talk());
		Assert.False(CConditions.IsTrue("Cond_Talked"));

		// Forcing the next node first runs the event, so the condition is set while node A's text
		// stays up for the 0.5 s delay.
		CGUICharIngameTalk.ForceNextDialogNode();
		World.Run(0.3f);
		Assert.True(CConditions.IsTrue("Cond_Talked"));
		Assert.Equal("DLG_A", Text(t + "Text"));
		World.Run(0.5f);
		Assert.Equal("DLG_B Bravo Portrait_BRAVO", talk());
		// Node C arrives on its own within 3 s.
		Assert.True(RunUntil(() => Text(t + "Text") == "DLG_C", 3f));
		CGUICharIngameTalk.ForceNextDialogNode();
		Assert.True(RunUntil(() => !CGUICharIngameTalk.IsActive(), 1f));
		World.Run(0.6f);
		Assert.True(CInput.NGUIButtonsEnabled());
		Assert.False(Shown(t + "Text"));

		// While Alpha's move is underway, the report waits and then plays in the same turn once
		// the action ends.
		TapTwice(new Vector3(10f, 0f, 14f));
		Assert.Equal(ETurnState.PLR_ACTION_UNDERWAY, CTurnManager.GetCurrState());
		CGUICharIngameTalk.PlayDialog("Dlg_Report", C("Operator2").gameObject);
		Assert.False(CGUICharIngameTalk.IsActive());
		Assert.True(RunUntil(CGUICharIngameTalk.IsActive, 5f));
		Assert.Equal(1, CTurnManager.GetCurrentTurn());
		SkipTalk();
		World.Run(0.6f);

		// Asked for during the enemy turn, the report is queued and plays only in the player's
		// next turn.
		Program.Click(Hud + "AnchorTR/ButtonEndTurn");
		CGUICharIngameTalk.PlayDialog("Dlg_Report", C("Operator2").gameObject);
		Assert.Equal("Dlg_Report", CGUICharIngameTalk.GetDialogWaitingToBePlayed());
		Assert.True(RunUntil(CGUICharIngameTalk.IsActive, 10f));
		Assert.Equal(2, CTurnManager.GetCurrentTurn());
		World.Run(0.5f);
		Assert.Equal("DLG_REPORT_BRAVO Bravo Portrait_BRAVO", talk());
	}

	/// <summary>
	/// Builds an object with an Animation holding one empty clip of the given name and length.
	/// </summary>
	static Animation Anim(string name, string clip, float length)
	{
		AnimationClip c = new AnimationClip();
		c.name = clip;
		c.length = length;
		Animation anim = new GameObject(name).AddComponent<Animation>();
		anim.AddClip(c, clip);
		return anim;
	}

	// Small behaviours in a level: delayed animation and destroy, child link, billboard, car idle, gizmo, anim-done event, coloured bcg.
	[Fact]
	public void SmallLevelBehavioursDoTheirJob()
	{
		Play();
		// The "Unroll" clip is started only after a 0.5 s delay.
		Animation painting = Anim("Painting", "Unroll", 5f);
		CActivateAnimDelayed delayed = painting.gameObject.AddComponent<CActivateAnimDelayed>();
		delayed.m_DelayTime = 0.5f;
		delayed.m_AnimName = "Unroll";
		// The shell is destroyed 0.5 s after start.
		new GameObject("Shell").AddComponent<CDelayedDestroy>().m_Time = 0.5f;
		// The marker takes its horizontal position from Operator1 and its height from the lift,
		// giving (10, 3, 10).
		CChildLink link = new GameObject("Marker").AddComponent<CChildLink>();
		link.m_HorizontalParent = C("Operator1").transform;
		link.m_VerticalParent = new GameObject("Lift").transform;
		link.m_VerticalParent.position = new Vector3(50f, 3f, 50f);
		// The sign's single normal faces forward, and the billboard turns it about Y to face the
		// camera in the horizontal plane.
		GameObject sign = Scenes.At(new GameObject("Sign"), 20f, 20f);
		sign.AddComponent<MeshFilter>().mesh.normals = new[] { Vector3.forward };
		sign.AddComponent<CPlaneBillboard>().m_RotationAxis = CPlaneBillboard.ERotationAxis.RotateAroundY;
		// The car's height offset is test × sin(time × test2) × deltaTime, here 3 × sin(10 × time)
		// × deltaTime.
		CCarEngineIdle car = Scenes.At(new GameObject("Car"), 5f, 5f).AddComponent<CCarEngineIdle>();
		car.test2 = 10f;
		car.test = 3f;
		Transform gizmo = new GameObject("Gizmo").AddComponent<CSpotSelectGizmo>().transform;
		// The event at the end of the 0.5 s "Hide" clip calls EventOnAnimDone, which raises
		// "NextOperator" and moves the active operator to index 1.
		AnimationEvent done = new AnimationEvent();
		done.functionName = "EventOnAnimDone";
		done.time = 0.5f;
		Animation menu = Anim("MenuAnim", "Hide", 0.5f);
		menu.clip.AddEvent(done);
		menu.Play("Hide");
		menu.gameObject.AddComponent<CGUICallOnAnimDone>().m_EventName = "NextOperator";
		UISprite bcg = new GameObject("Bcg").AddComponent<UISprite>();
		bcg.gameObject.AddComponent<CGUIColoredBcg>();

		// Twelve frames are still short of 0.5 s: the painting is not yet playing and the shell
		// still exists.
		Engine.RunFrames(12);
		Assert.False(painting.isPlaying);
		Assert.True(Shown("Shell"));
		Assert.Equal(new Vector3(10f, 3f, 10f), link.transform.position);
		Vector3 toCam = CCameraManager.GetStrategyCamera().GetCameraComponent().transform.position - sign.transform.position;
		toCam.y = 0f;
		Assert.True(Vector3.Angle(sign.transform.TransformDirection(Vector3.forward), toCam) < 1f);
		Assert.Equal(3f * Mathf.Sin(Time.time * 10f) * Time.deltaTime, car.transform.localPosition.y, 4);
		// After these frames the gizmo's yaw is 50 × 0.4 = 20 degrees.
		Assert.Equal(50f * 0.4f, gizmo.eulerAngles.y, 3);
		// 0.2 s more passes both 0.5 s delays.
		World.Run(0.2f);
		Assert.True(painting.IsPlaying("Unroll"));
		Assert.False(Shown("Shell"));
		Assert.Equal(1, CCharacterManager.GetActiveCharIdx());
		Assert.Equal("GUIButtonBasicBlue", bcg.spriteName);
	}

	// A model spins by drag, coasts and stops under a still finger; body-part hit zones go on a soldier's bones.
	[Fact]
	public void ModelSpinAndBodyPartColliders()
	{
		World.Fresh();
		Transform model = new GameObject("Rifle").AddComponent<ModelSpin>().transform;
		// Holds or releases a finger at the given x, at y = 300, for the given number of frames.
		Action<float, bool, int> finger = (x, down, frames) => Finger(new Vector2(x, 300f), down, frames);
		// A 50-pixel drag turns the model by 10 degrees, 0.2 degrees per pixel.
		finger(600f, true, 1);
		finger(650f, true, 1);
		Assert.Equal(10f, model.eulerAngles.y, 3);
		// Released, it keeps turning, to 19.5 degrees after one more frame.
		finger(650f, false, 1);
		Assert.Equal(19.5f, model.eulerAngles.y, 3);
		// After 80 frames the coast has ended between 190 and 200 degrees and one more frame
		// changes nothing.
		Engine.RunFrames(80);
		float coasted = model.eulerAngles.y;
		Assert.InRange(coasted, 190f, 200f);
		Engine.RunFrames(1);
		Assert.Equal(coasted, model.eulerAngles.y);
		// A finger held still after a drag stops the spin at once.
		finger(600f, true, 1);
		finger(700f, true, 3);
		coasted = model.eulerAngles.y;
		finger(700f, true, 2);
		Assert.Equal(coasted, model.eulerAngles.y);

		// Only the bone chain is built; the creator adds ten trigger capsules, each tagged as a
		// body part.
		GameObject soldier = new GameObject();
		foreach (string bone in new[] { "LeftUpLeg/LeftLeg", "RightUpLeg/RightLeg", "Spine/Spine1/Spine2/LeftShoulder/LeftArm/LeftForeArm",
			"Spine/Spine1/Spine2/RightShoulder/RightArm/RightForeArm", "Spine/Spine1/Spine2/Neck/Head" })
			Scenes.Obj("Hips/" + bone, soldier);
		// With the head at 1.7, a ray at 1.77 from z −5 hits the head's collider at 4.88, that is,
		// 0.12 in front of the bone.
		soldier.transform.Find("Hips/Spine/Spine1/Spine2/Neck/Head").position = new Vector3(0f, 1.7f, 0f);
		CBodyPartsCreator.Create(soldier);
		CBodyPartCollider[] parts = soldier.GetComponentsInChildren<CBodyPartCollider>();
		string[] found = Array.ConvertAll(parts, x => x.transform.parent.name + ":" + x.m_BodyPartName);
		Array.Sort(found);
		Assert.Equal(new[] { "Head:head", "LeftArm:leftArm", "LeftForeArm:leftForeArm", "LeftLeg:leftCalf", "LeftUpLeg:leftThigh",
			"RightArm:rightArm", "RightForeArm:rightForeArm", "RightLeg:rightCalf", "RightUpLeg:rightThigh", "Spine2:chest" }, found);
		CapsuleCollider chest = Array.Find(parts, x => x.m_BodyPartName == "chest").GetComponent<CapsuleCollider>();
		Assert.True(chest.isTrigger && chest.radius == 0.18f && chest.height == 0.65f && chest.direction == 1);
		Assert.True(parts[0].GetComponent<CPhysicalLayers>().m_BodyPart);
		// One frame lets physics register the new colliders before the raycast.
		Engine.RunFrames(1);
		RaycastHit hit;
		Assert.True(Physics.Raycast(new Vector3(0f, 1.77f, -5f), Vector3.forward, out hit));
		Assert.Equal("head", hit.collider.GetComponent<CBodyPartCollider>().m_BodyPartName);
		Assert.Equal(4.88f, hit.distance, 2);
	}

	// CMoveSmoother moves by 85% of the pivot's moves averaged over a ~0.15 s window (starting with 0.1 s at rest), or at once.
	[Fact]
	public void MoveSmootherAveragesOverItsWindow()
	{
		World.Fresh();
		CRealtimeTiming.Init();
		GameObject pivot = new GameObject("Pivot"), flame = new GameObject("Flame");
		flame.transform.parent = pivot.transform;
		flame.transform.localPosition = Vector3.right;
		pivot.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		// Adding the smoother takes the flame off the pivot, so it moves by its own averaging.
		CMoveSmoother smoother = flame.AddComponent<CMoveSmoother>();
		Assert.Null(flame.transform.parent);
		Assert.Equal(Vector3.zero, flame.transform.position);

		// Each moving frame shifts the pivot by 0.3, and the flame follows with 85 % of it, f =
		// 0.255, averaged over the window.
		float f = 0.85f * 0.3f;
		// Frame 1 averages one 1/30 s move with 0.1 s of rest: f × (1/30) / (0.1 + 1/30) = f / 4.
		// Once the window holds only moves, the flame moves f per frame; after the pivot stops,
		// the step falls by quarters.
		float[] expected = { f / 4f, f * 2f / 30f / (0.08f + 2f / 30f), f * 3f / 30f / (0.04f + 3f / 30f), f, f, f * 3f / 4f, f / 2f, f / 4f };
		for (int i = 0; i < expected.Length; i++)
		{
			float before = flame.transform.position.z;
			if (i < 5)
				pivot.transform.position += new Vector3(0f, 0f, 0.3f);
			Engine.RunFrames(1);
			Assert.InRange(flame.transform.position.z - before, expected[i] - 1e-4f, expected[i] + 1e-4f);
		}
		Assert.Equal(90f, flame.transform.eulerAngles.y, 3);

		// With rotation updates off, a 1-unit move of the pivot moves the flame 0.85 at once and
		// leaves its yaw at 90.
		smoother.SetUpdateRotation(false);
		pivot.transform.rotation = Quaternion.identity;
		Vector3 at = flame.transform.position;
		pivot.transform.position += new Vector3(1f, 0f, 0f);
		Engine.RunFrames(1);
		Assert.Equal(at + new Vector3(0.85f, 0f, 0f), flame.transform.position);
		Assert.Equal(90f, flame.transform.eulerAngles.y, 3);
		// Deinit puts the flame back under the pivot.
		smoother.Deinit();
		Assert.Same(pivot.transform, flame.transform.parent);
	}

	// The never-hit key works in a debug build only (shots miss, the muzzle flashes); the perf inspector hides each shader's renderers after 3 s.
	[Fact]
	public void DebugToolsInADebugBuild()
	{
		Play();
		// Without the debug-build variable, F9 does not switch on never-hit.
		Program.Run("key F9");
		Engine.RunFrames(1);
		Assert.False(CShooting.GetDbgNeverHit());
		// The flag is cleared in finally so that later facts shoot normally.
		Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", "1");
		try
		{
			Program.Run("key F9");
			Assert.True(CShooting.GetDbgNeverHit());
			// Within 90 frames the muzzle flashes play and then stop, while the target keeps all
			// 100 HP.
			ParticleSystem[] flashes = GameObject.Find("_WeaponFlashes").GetComponentsInChildren<ParticleSystem>();
			Program.Click(Hud + "EnemyButtons/EnemyButton0");
			Program.Click(Hud + "Anchor BR/EnemyPanel/ButtonBasicShot");
			bool flashed = false;
			for (int i = 0; i < 90; i++)
			{
				Engine.RunFrames(1);
				flashed |= Array.Exists(flashes, x => x.isPlaying);
			}
			Assert.True(flashed && !Array.Exists(flashes, x => x.isPlaying));
			Assert.Equal(100f, C("Terrorist1").GetCharDataComponent().GetHP());

			// The perf inspector hides the renderers only after 3 s: still shown at 2.9 s, hidden
			// at 3.1 s.
			Renderer ground = GameObject.Find("Ground").renderer;
			CPerfInspector.CheckPerformance(false, true);
			World.Run(2.9f);
			Assert.True(ground.enabled);
			World.Run(0.2f);
			Assert.False(ground.enabled || C("Operator2").transform.Find("Body").renderer.enabled);
		}
		finally
		{
			CShooting.SetDbgNeverHit(false);
		}
	}
}
