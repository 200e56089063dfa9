// The prefabs the game loads from Resources, built in code; art is left out.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Each entry pairs a Resources path with a builder lambda or method, and the objects are made
	/// only when a builder is called, not during registration. Weapons come first through Weapon,
	/// then props, effects, level essentials and the GUI.
	/// </summary>
	public static void RegisterPrefabs()
	{
		// After the type come max ammo, the minimum and maximum shots fired at once, hit strength
		// and bullet speed. For example, the M249 row holds 4 ammo, fires 3 to 5 shots at once,
		// hits with 2.5 and flies at 60.
		Weapon("Colt1911a1", "Colt M1911", EWeaponType.PISTOL, 6, 1, 2, 1f, 40f);
		Weapon("M4A1_Carabine", "M4A1", EWeaponType.ASSAULT_RIFLE, 5, 2, 3, 2f, 60f);
		Weapon("M1014_Shotgun", "M1014", EWeaponType.SHOTGUN, 4, 1, 1, 3f, 30f);
		Weapon("M110_Sniper", "M110", EWeaponType.SNIPER_RIFLE, 3, 1, 1, 4f, 90f);
		Weapon("M249_L_MGun", "M249", EWeaponType.LIGHT_MACHINE_GUN, 4, 3, 5, 2.5f, 60f);
		// RPK matches the M249 in every number. AKS-74U swaps the AK-74's strength 2 and speed 60
		// for 1.5 and 50, and fires up to 4 shots.
		Weapon("RPK", "RPK", EWeaponType.LIGHT_MACHINE_GUN, 4, 3, 5, 2.5f, 60f);
		Weapon("SVD", "SVD", EWeaponType.SNIPER_RIFLE, 3, 1, 1, 4f, 85f);
		Weapon("AK74", "AK-74", EWeaponType.ASSAULT_RIFLE, 5, 2, 3, 2f, 60f);
		Weapon("AKS74u", "AKS-74U", EWeaponType.ASSAULT_RIFLE, 5, 2, 4, 1.5f, 50f);
		Weapon("AK107", "AK-107", EWeaponType.ASSAULT_RIFLE, 5, 2, 3, 2f, 65f);
		// Because the grenade's body is kinematic, physics forces do not move it; only code does.
		Engine.RegisterPrefab("Prefabs/Weapons/Grenade", () =>
		{
			GameObject go = new GameObject("Grenade");
			go.AddComponent<SphereCollider>().radius = 0.1f;
			go.AddComponent<Rigidbody>().isKinematic = true;
			go.AddComponent<MeshRenderer>();
			go.AddComponent<CGrenade>();
			return go;
		});
		// This uses the same builder as the levels, so a spawned terrorist matches a placed one:
		// the TERRORIST_REGULAR weapon group and NORMAL behaviour by default.
		Engine.RegisterPrefab("Prefabs/Characters/TerroristAfricanSet", () => BuildCharacter("TerroristAfricanSet", ECharType.TERRORIST, "TERRORIST_REGULAR"));
		// Only a 1-unit trigger sphere and a renderer; no script component is attached here.
		Engine.RegisterPrefab("Prefabs/Props/ProximityMine", () =>
		{
			GameObject go = new GameObject("ProximityMine");
			SphereCollider trigger = go.AddComponent<SphereCollider>();
			trigger.isTrigger = true;
			trigger.radius = 1f;
			go.AddComponent<MeshRenderer>();
			return go;
		});
		foreach (string path in new string[] { "Particles/Char_position_R", "Particles/Char_position_G", "Particles/Flashbang",
			"Particles/SmokeGrenade", "VisualEffects/AP1_green", "VisualEffects/AP2_green", "VisualEffects/SpotSelectGizmo" })
		{
			// name is the text after the first slash: "Particles/Flashbang" gives "Flashbang" and
			// "VisualEffects/AP1_green" gives "AP1_green". It is declared inside the loop body, so
			// each lambda captures its own value.
			string name = path.Substring(path.IndexOf('/') + 1);
			Engine.RegisterPrefab("Prefabs/" + path, () =>
			{
				GameObject go = new GameObject(name);
				go.AddComponent<MeshRenderer>();
				// Only SmokeGrenade (through "Grenade") and Flashbang get a ParticleSystem; the
				// position markers, AP effects and gizmo get a renderer alone.
				if (name.Contains("Grenade") || name == "Flashbang")
					go.AddComponent<ParticleSystem>();
				if (name == "SmokeGrenade")	// the cloud shots pass through
				{
					// The 3-unit trigger sphere sits on a Cloud child, not on the root.
					SphereCollider cloud = Obj("Cloud", go).AddComponent<SphereCollider>();
					cloud.isTrigger = true;
					cloud.radius = 3f;
				}
				return go;
			});
		}
		Engine.RegisterPrefab("Prefabs/LevelEssentials/WeaponFlashes", () =>
		{
			GameObject go = new GameObject("WeaponFlashes");
			// Flash1 to Flash4 each get a CWeaponFlash on the object of the particle system that
			// Particles returns.
			for (int i = 1; i <= 4; i++)
				Particles(go, "Flash" + i).gameObject.AddComponent<CWeaponFlash>();
			return go;
		});
		Engine.RegisterPrefab("Prefabs/LevelEssentials/Jukebox", () =>
		{
			GameObject go = new GameObject("Jukebox");
			go.AddComponent<AudioSource>();
			// Two tracks, looked up by name through Clip.
			go.AddComponent<CMusic>().m_Tracks = new AudioClip[] { Clip("Track1"), Clip("Track2") };
			return go;
		});
		Engine.RegisterPrefab("Prefabs/Gameplay/GenericKillEnmFirstDlg", () =>
		{
			GameObject go = new GameObject("GenericKillEnmFirstDlg");
			// A one-node dialog with an empty speaker, whose internal name,
			// Dlg_GenericKillEnmsFirst, differs from the prefab object's name.
			CIngameDialog dlg = go.AddComponent<CIngameDialog>();
			dlg.m_InternalName = "Dlg_GenericKillEnmsFirst";
			dlg.m_NodeSpeakerNames = new string[] { string.Empty };
			dlg.m_NodeTextKeys = new string[] { "DLG_GENERIC_KILL_ENMS_FIRST" };
			return go;
		});

		// The larger builders are passed as method groups instead of inline lambdas.
		Engine.RegisterPrefab("Prefabs/GUI/GUIHUD", BuildHUD);
		Engine.RegisterPrefab("Prefabs/GUI/GUIDatapad", BuildDatapad);
		Engine.RegisterPrefab("Prefabs/GUI/GUIPOIs", () =>
		{
			GameObject go = new GameObject("GUIPOIs");
			GameObject cam = Obj("Camera", go);
			Cam(cam, true);
			// The POI tree takes AnchorTopLeft under its own GUI camera as the parent anchor.
			go.AddComponent<CGUIPOITree>().m_ParentAnchor = Obj("AnchorTopLeft", cam);
			return go;
		});
		Engine.RegisterPrefab("Prefabs/GUI/GUIFloatNames", () =>
		{
			GameObject go = new GameObject("GUIFloatNames");
			GameObject cam = Obj("GUIFNamesCamera", go);
			Cam(cam, true);
			// The placement ghost label is the only widget under this camera's Anchor.
			Label(cam, "Anchor/PlacementGhostLabel").gameObject.AddComponent<CGUIPlacementGhostLabel>();
			return go;
		});
		Engine.RegisterPrefab("Prefabs/GUI/GUIFPSLabel", () =>
		{
			GameObject go = new GameObject("GUIFPSLabel");
			// The FPS component points at a UILabel on its own object.
			go.AddComponent<CGUIFPSLabel>().m_Label = go.AddComponent<UILabel>();
			return go;
		});
		// Each of these prefabs is a single widget built with a null parent; the enemy button is a
		// message button given no target object.
		Engine.RegisterPrefab("Prefabs/GUI/GUIDatapadCharDot", () => Sprite(null, "GUIDatapadCharDot").gameObject);
		Engine.RegisterPrefab("Prefabs/GUI/GUIFlyOutText", () => Label(null, "GUIFlyOutText").gameObject);
		Engine.RegisterPrefab("Prefabs/GUI/GUIItemScreenText", () => Label(null, "GUIItemScreenText").gameObject);
		Engine.RegisterPrefab("Prefabs/GUI/GUIEnemyButton", () => MsgButton(null, "GUIEnemyButton"));
		Engine.RegisterPrefab("Prefabs/GUI/GUIPOIEntry", () =>
		{
			GameObject go = new GameObject("GUIPOIEntry");
			go.AddComponent<UISprite>();
			// Each POI entry is a sprite with a Label child that CGUIIntelPOI holds.
			go.AddComponent<CGUIIntelPOI>().m_Label = Label(go, "Label");
			return go;
		});
		Engine.RegisterPrefab("Prefabs/GUI/GUIOptionsPanelContent", BuildOptionsContent);
	}

	// a weapon prefab: its stats, the nozzle the shots leave from and a silencer that may be fitted
	static void Weapon(string file, string displayName, EWeaponType type, int maxAmmo, int shotsMin, int shotsMax, float hitStrength, float bulletSpeed)
	{
		// The lambda captures every argument, so each call registers its own builder under
		// "Prefabs/Weapons/" + file.
		Engine.RegisterPrefab("Prefabs/Weapons/" + file, () =>
		{
			GameObject go = new GameObject(file);
			// The 0.9 length spans z -0.45 to 0.45 around the centre, so the nozzle at z 0.45 sits
			// on the front face, 0.05 up.
			go.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.2f, 0.9f);
			Rigidbody body = go.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.useGravity = false;
			CWeaponData data = go.AddComponent<CWeaponData>();
			data.m_WeaponDisplayName = displayName;
			data.m_WeaponType = type;
			data.m_MaxAmmo = maxAmmo;
			data.m_ShotsFiredAtOnceMin = shotsMin;
			data.m_ShotsFiredAtOnceMax = shotsMax;
			data.m_BaseCharHitStrength = hitStrength;
			data.m_BulletSpeed = bulletSpeed;
			// Every type except the shotgun shows a shot trail.
			data.m_ShowShotTrail = type != EWeaponType.SHOTGUN;
			// Sound names come from file: "SVD" looks up "SVD_Shot", "SVD_Reload" and, since only
			// pistols and sniper rifles get one, "SVD_Silenced". Other types get an empty silencer
			// array, not null.
			data.m_ShotSounds = new AudioClip[] { Clip(file + "_Shot") };
			data.m_SilencerShotSounds = type == EWeaponType.PISTOL || type == EWeaponType.SNIPER_RIFLE ? new AudioClip[] { Clip(file + "_Silenced") } : new AudioClip[0];
			data.m_ReloadSounds = new AudioClip[] { Clip(file + "_Reload") };
			// One reload time per reload sound; both arrays hold a single entry.
			data.m_ReloadSoundsTime = new float[] { 0.2f };
			Obj("Nozzle", go).transform.localPosition = new Vector3(0f, 0.05f, 0.45f);
			Off(Obj("Silencer", go));
			return go;
		});
	}

	// ---- GUI ----

	static GameObject BuildHUD()
	{
		// The screen logic is split between components on the root (HUD, game, menu, end turn,
		// portrait, action and enemy panels) and components on their own widgets (talk, hints,
		// cover info, items, operator buttons). Widgets hang under Anchor/Panel HUD below the GUI
		// camera, except the in-game menu and its background under the camera's Anchor.
		GameObject go = new GameObject("GUIHUD");
		CGUIHUD hud = go.AddComponent<CGUIHUD>();
		GameObject cam = Obj("GUICamera", go);
		hud.m_HUDCamera = Cam(cam, true);
		GameObject p = Obj("Anchor/Panel HUD", cam);

		CGUIGame game = go.AddComponent<CGUIGame>();
		// The debug text label is created but kept in no field.
		Label(p, "AnchorTL/DebugText");
		game.m_InfoText = Label(p, "AnchorTL/InfoText");
		game.m_LocationText = Label(p, "AnchorTL/LocationText");
		hud.m_DbgConditionsLbl = Label(p, "AnchorTL/DbgConditions");
		// the menu icon opens the in-game menu; the datapad button beside it shows and hides with it
		CGUIIngameMenu menu = go.AddComponent<CGUIIngameMenu>();
		// One button fills both the HUD's field and the menu's field.
		hud.m_MenuButton = menu.m_OpenMenuButton = Button(p, "AnchorTL/ButtonMenu", "OpenIngameMenu");
		Button(hud.m_MenuButton, "ButtonDatapad", "OpenDatapad");

		hud.m_RotateCamButtL = Button(p, "AnchorTR/ButtonRotateLeft", "RotateCameraLeft");
		hud.m_RotateCamButtR = Button(p, "AnchorTR/ButtonRotateRight", "RotateCameraRight");
		hud.m_NextCharButton = Button(p, "AnchorTR/ButtonNextChar", "NextOperator");
		CGUIEndTurn endTurn = go.AddComponent<CGUIEndTurn>();
		// CGUIEndTurn keeps the button's CGUIButton component rather than its object.
		endTurn.m_EndTurnButton = Button(p, "AnchorTR/ButtonEndTurn", "EndTurn").GetComponent<CGUIButton>();
		// The head-cam exit and buy buttons send messages to the root and are passed through Off.
		hud.m_ExitHeadCamModeButton = Off(MsgButton(p, "AnchorTR/ButtonExitHeadCam", go, "QuitHeadCamMode"));
		hud.m_DemoBuyButton = Off(MsgButton(p, "AnchorTR/ButtonBuy", go, "BuyGame"));

		endTurn.m_TurnAnnouncement = Label(p, "Anchor Top/TurnAnnouncement");
		hud.m_ObjectiveUpdateText = Label(p, "Anchor Top/ObjectiveUpdate");
		Off(hud.m_ObjectiveUpdateText.gameObject);
		go.AddComponent<CGUIEnmTurnIndicator>().m_Indicator = Sprite(p, "Anchor Top/EnemyTurn").gameObject;

		// Both middle panels are fully built before Off is applied to their parents.
		hud.m_MissionTextParent = Obj("Anchor Middle/MissionTextPanel", p);
		hud.m_MissionTextLabel = Label(hud.m_MissionTextParent, "Text");
		Button(hud.m_MissionTextParent, "ButtonContinue", "MissionTextContinue");
		Off(hud.m_MissionTextParent);

		GameObject end = hud.m_MissionEndParent = Obj("Anchor Middle/MissionEndPanel", p);
		hud.m_MissionEndLabel = Label(end, "Label");
		hud.m_MissionEndLabel2 = Label(end, "Label2");
		hud.m_MissionEndNoteText = Label(end, "NoteText");
		hud.m_MissionEndDebriefTick = Sprite(end, "ButtonDebfrief/Tick");
		hud.m_MissionEndStatsTick = Sprite(end, "ButtonStats/Tick");
		// Debrief, stats and continue send messages to the root, while restart goes through
		// Button's event like the menu's restart.
		MsgButton(end, "ButtonDebfrief", go, "EndMissionTextShowDebrief");
		MsgButton(end, "ButtonStats", go, "EndMissionTextShowStats");
		MsgButton(end, "ButtonContinue", go, "ContinueToNextLevel");
		Button(end, "ButtonRestart", "RestartLevel");
		Off(end);

		GameObject actHUD = hud.m_ActiveCharHUD = Obj("Anchor BL/ActiveCharHUD", p);
		for (int i = 0; i < 4; i++)
		{
			// Button gets i as an extra argument, so SelectOperator carries the slot index 0 to 3.
			// The buttons sit 228 apart starting at x 110 (110, 338, 566, 794), all at y -71.
			GameObject ob = Button(actHUD, "Char" + (i + 1) + " New", "SelectOperator", i);
			ob.transform.localPosition = new Vector3(110f + 228f * i, -71f, 0f);
			// Each slot gets the same children: APBox1, APBox2, a weapon icon, a name, a
			// background, and HP and weapon sliders with labels. CGUIOperatorButton gets m_CharIdx
			// equal to the slot and is stored at that index in m_OperatorButtons.
			Obj("APBox1", ob);
			Obj("APBox2", ob);
			Sprite(ob, "WeaponIcon");
			Label(ob, "Name");
			Sprite(ob, "Bcg");
			Obj("HPBar", ob).AddComponent<UISlider>();
			Label(ob, "HPBar/HPLabel");
			Obj("WeaponBar", ob).AddComponent<UISlider>();
			Label(ob, "WeaponBar/Label");
			(hud.m_OperatorButtons[i] = ob.AddComponent<CGUIOperatorButton>()).m_CharIdx = i;
		}
		// Four images and four counts, parallel by index: Item1 with Item1/Count, up to Item4.
		CGUIHUDInvItems items = Obj("InvItems", actHUD).AddComponent<CGUIHUDInvItems>();
		items.m_ItemImages = new UISprite[4];
		items.m_ItemCounts = new UILabel[4];
		for (int i = 0; i < 4; i++)
		{
			items.m_ItemImages[i] = Sprite(items.gameObject, "Item" + (i + 1));
			items.m_ItemCounts[i] = Label(items.gameObject, "Item" + (i + 1) + "/Count");
		}
		go.AddComponent<CGUICharPortrait>().m_ActCharPortrait = Sprite(p, "Anchor BL/Portrait");
		// the active operator's colour behind his portrait and his items
		Sprite(p, "Anchor BL/PortraitBcg").gameObject.AddComponent<CGUIColoredBcg>();
		// The items background and the portrait background each carry CGUIColoredBcg.
		Sprite(items.gameObject, "Bcg").gameObject.AddComponent<CGUIColoredBcg>();

		// ItemButton builds one button per item kind, followed by detonate, overwatch and extra
		// cover; CGUIActCharPanel is handed the panel object.
		GameObject act = Obj("Anchor BR/ActCharPanel", p);
		foreach (string item in new string[] { "FragGrenade", "Flashbang", "SmokeGrenade", "Mine", "RemoteMine" })
			ItemButton(act, item);
		Button(act, "ButtonDetonate", "DetonateRemoteMine");
		Button(act, "ButtonOverwatch", "Overwatch", -1, 1);
		Button(act, "ButtonExtraCover", "ExtraCover", -1, 1);
		go.AddComponent<CGUIActCharPanel>().m_Panel = act;

		CGUIEnemyPanel enemy = go.AddComponent<CGUIEnemyPanel>();
		enemy.m_Panel = Obj("Anchor BR/EnemyPanel", p);
		enemy.m_NameLabel = Label(enemy.m_Panel, "Name");
		enemy.m_HPLabel = Label(enemy.m_Panel, "HP");
		// Each shot button carries its EAbilities value; the aimed shot passes 2 where the basic
		// shot and the knife pass 1.
		Button(enemy.m_Panel, "ButtonBasicShot", "BasicShot", -1, 1, EAbilities.BASIC_SHOT);
		Button(enemy.m_Panel, "ButtonAimedShot", "AimedShot", -1, 2, EAbilities.AIMED_SHOT);
		Button(enemy.m_Panel, "ButtonKnife", "KnifeAttack", -1, 1, EAbilities.KNIFE_ATTACK);
		Obj("EnemyButtons", p).AddComponent<CGUIEnemyButton>();

		GameObject talk = Obj("Anchor Middle/CharTalk", p);
		CGUICharIngameTalk t = talk.AddComponent<CGUICharIngameTalk>();
		// The talk panel's text, face, background, name and picture all sit under CharTalk.
		t.m_Text = Label(talk, "Text");
		t.m_Face = Sprite(talk, "Face");
		t.m_Bcg = Sprite(talk, "Bcg");
		t.m_CharName = Label(talk, "CharName");
		t.m_TalkTexture = Tex(talk, "TalkImage");

		GameObject hints = Obj("Anchor Middle/CtrlHints", p);
		CGUICtrlHints h = hints.AddComponent<CGUICtrlHints>();
		h.m_HintImage = Sprite(hints, "Image");
		h.m_HintText = Label(hints, "Text");

		GameObject inapp = Obj("Anchor Top/InAppText", p);
		Sprite(inapp, "Background");
		Label(inapp, "InappText");
		inapp.AddComponent<CGUIInAppText>();

		GameObject cover = Obj("CoverInfo", p);
		CGUICoverInfo c = cover.AddComponent<CGUICoverInfo>();
		c.m_CoverInfoText = Label(cover, "Text");
		c.m_Bcg = Sprite(cover, "Bcg");
		// The cover info reuses the HUD's camera instead of building one.
		c.m_Camera = hud.m_HUDCamera;

		// The in-game menu panel hangs from the camera's Anchor, outside Panel HUD.
		menu.m_MenuPanel = Obj("Anchor/Panel InGame Menu", cam);
		Button(menu.m_MenuPanel, "ButtonContinue", "CloseIngameMenu");
		Button(menu.m_MenuPanel, "ButtonRestart", "RestartLevel");
		Button(menu.m_MenuPanel, "ButtonMainMenu", "ExitToMainMenu");
		menu.m_Bcg = Sprite(cam, "Anchor/MenuBcg").gameObject;
		return go;
	}

	static GameObject BuildDatapad()
	{
		// CGUIDatapad on the root reaches every button, label and panel through the fields set
		// here. The panels under AnchorCenter are built and then passed through Off, except the
		// options panel, which goes to Options instead.
		GameObject go = new GameObject("GUIDatapad");
		CGUIDatapad pad = go.AddComponent<CGUIDatapad>();
		GameObject cam = Obj("Camera", go);
		pad.m_DatapadGUICamera = Cam(cam, true);
		pad.m_BlackTile = Off(Sprite(cam, "BlackTile").gameObject);

		GameObject obj = Obj("AnchorCenterObj", cam);
		pad.m_ButtonExit = Button(obj, "ButtonExit", "ExitDatapad");
		pad.m_ButtonRestart = Button(obj, "ButtonRestart", "RestartLevel");
		pad.m_ButtonMainMenu = Button(obj, "ButtonMainMenu", "ExitToMainMenu");
		pad.m_ButtonOptions = Button(obj, "ButtonOptions", "OpenOptions");
		pad.m_ButtonControls = Button(obj, "ButtonControls", "ShowControls");
		pad.m_IntelObjectivesParent = Obj("Objectives", obj);
		pad.m_IntelObjectivesText = Label(pad.m_IntelObjectivesParent, "Text");
		pad.m_IntelObjectivesOptText = Label(pad.m_IntelObjectivesParent, "OptText");

		GameObject c = Obj("AnchorCenter", cam);
		GameObject ctrl = pad.m_ControlsPanel = Obj("Panel Controls", c);
		pad.m_ExitControlsButton = Button(ctrl, "ButtonExit", "HideControls");
		Button(ctrl, "ButtonBasics", "ShowBasicControls");
		pad.m_GamepadButton = Button(ctrl, "ButtonGamepad", "ShowGamepadControls");
		pad.m_KeyboardSchemeButton = Button(ctrl, "ButtonKeyboard", "ShowKeyboardControls");
		Off(ctrl);

		GameObject basics = pad.m_ControlsBasicPanel = Obj("Panel Basics", c);
		Button(basics, "ButtonExit", "HideBasicControls");
		// The page buttons send messages to the datapad root.
		pad.m_ControlsBasicNextPageButt = MsgButton(basics, "ButtonNext", go, "ShowBasicControlsNextPage");
		pad.m_ControlsBasicPrevPageButt = MsgButton(basics, "ButtonPrev", go, "ShowBasicControlsPrevPage");
		pad.m_BasicControlsLabel = Label(basics, "Text");
		pad.m_BasicControlsLargeLabel = Label(basics, "TextLarge");
		pad.m_BasicControlsHeaderLabel = Label(basics, "Header");
		pad.m_BasicControlsHeaderLabelLarge = Label(basics, "HeaderLarge");
		pad.m_BasicControlsLabelBcg = Sprite(basics, "TextBcg");
		pad.m_BasicControlsLabelHeaderBcg = Sprite(basics, "HeaderBcg");
		pad.m_BasicControlsLabelBcgLarge = Sprite(basics, "TextBcgLarge");
		pad.m_BasicControlsLabelHeaderBcgLarge = Sprite(basics, "HeaderBcgLarge");
		pad.m_BasicControlsTexture = Tex(basics, "Picture");
		Off(basics);

		GameObject gp = pad.m_GamepadControlsParent = Obj("GamePadControlsParent", c);
		pad.m_GamepadControlsContButt = Button(gp, "ButtonExit", "HideGamepadControls");
		// Five layout children, one for each supported gamepad, each holding only a
		// ControllerTexture and passed through Off.
		pad.m_GamepadControlsParentXbox = Layout(gp, "Xbox");
		pad.m_GamepadControlsParentMogaPro = Layout(gp, "MogaPro");
		pad.m_GamepadControlsParentMogaPocket = Layout(gp, "MogaPocket");
		pad.m_GamepadControlsParentShield = Layout(gp, "Shield");
		pad.m_GamepadControlsParentPS3 = Layout(gp, "PS3");
		Off(gp);
		GameObject kb = pad.m_KeyboardControlsParent = Obj("KeyboardControlsParent", c);
		pad.m_KeyboardControlsContButt = Button(kb, "ButtonExit", "HideKeyboardControls");
		Tex(kb, "ControllerTexture");
		Off(kb);

		GameObject options = pad.m_OptionsPanel = Obj("PanelOptions", c);
		Options(options);
		return go;
	}

	// an item button: it carries the item's definition and fires the event that uses one
	static void ItemButton(GameObject panel, string item)
	{
		// Maps the button suffix to the item name that Operator stores: "Mine" gives
		// PROXIMIY_MINE, and anything that fails the four tests falls to REMOTELY_CONTROLED_MINE,
		// as "RemoteMine" does.
		string name = item == "FragGrenade" ? "FRAG_GRENADE" : item == "Flashbang" ? "FLASHBANG" : item == "SmokeGrenade" ? "SMOKE_GRENADE"
			: item == "Mine" ? "PROXIMIY_MINE" : "REMOTELY_CONTROLED_MINE";
		// Mines get a Drop event and the rest a Select event: "Mine" fires "DropMine",
		// "RemoteMine" fires "DropRemoteMine" and "Flashbang" fires "SelectFlashbang".
		GameObject go = Button(panel, "Button" + item, (item.Contains("Mine") ? "Drop" : "Select") + item, -1, 1);
		// The CInvItemDef and the button's tie fields carry the same name, and the bitmap is
		// "Action_" plus that name, e.g. "Action_FRAG_GRENADE".
		CInvItemDef def = go.AddComponent<CInvItemDef>();
		def.m_ItemName = name;
		def.m_ActionBitmapName = "Action_" + name;
		CGUIButton b = go.GetComponent<CGUIButton>();
		b.m_TiedToInvItemName = name;
		b.m_TiedToInvItem = def;
	}

	static GameObject Layout(GameObject parent, string name)
	{
		// Each layout is a child holding one ControllerTexture, returned after Off.
		GameObject go = Obj(name, parent);
		Tex(go, "ControllerTexture");
		return Off(go);
	}

	// the options content: basic options and the audio sub-panel
	static GameObject BuildOptionsContent()
	{
		// Two sub-panels hang from the root, and only the audio one gets Off at the end; messages
		// from their buttons and sliders go to the root, which holds CGUIOptionsContent.
		GameObject go = new GameObject("GUIOptionsPanelContent");
		CGUIOptionsContent content = go.AddComponent<CGUIOptionsContent>();
		GameObject basic = content.m_BasicPanel = Obj("BasicOptions", go);
		Button(basic, "ButtonBack", "CloseOptions");
		Label(basic, "GFXText");
		Label(basic, "DiffText");
		Button(basic, "ButtonLanguage", "ChangeLanguage");
		Button(basic, "ButtonActionCam", "ToggleActionCam");
		// The gamepad checkbox passes no event, so it sends ToggleGamepad to the root through
		// UIButtonMessage instead.
		UIButtonMessage gamepad = Checkbox(basic, "ButtonGamepad", null, "Prefs_GamepadAllowed").AddComponent<UIButtonMessage>();
		gamepad.target = go;
		gamepad.functionName = "ToggleGamepad";
		// Veteran mode defaults to off in the registry; the other checkboxes default to on.
		Checkbox(basic, "ButtonDifficulty", "ToggleVeteranMode", "Prefs_VeteranDiffEnabled", false);
		Checkbox(basic, "ButtonGfx", "ToggleEnhGFX", "Prefs_EnhGFXEnabled");
		MsgButton(basic, "ButtonAudio", go, "OpenAudioControls");
		MsgButton(basic, "ButtonFacebook", go, "OpenFB");
		MsgButton(basic, "ButtonForums", go, "OpenBIS");
		GameObject audio = content.m_AudioPanel = Obj("AudioOptions", go);
		MsgButton(audio, "ButtonBack", go, "CloseAudioOptions");
		Checkbox(audio, "ButtonSound", "ToggleSounds", "Prefs_SoundsEnabled");
		Checkbox(audio, "ButtonMusic", "ToggleMusic", "Prefs_MusicEnabled");
		// Each step button is named "Button" plus the step and sends the step itself, e.g.
		// ButtonMasterPlus sends MasterPlus.
		foreach (string step in new string[] { "MasterPlus", "MasterMinus", "MusicPlus", "MusicMinus", "SFXPlus", "SFXMinus" })
			MsgButton(audio, "Button" + step, go, step);
		string[] sliders = { "SliderMaster", "OnMasterSliderChange", "SliderMusic", "OnSliderMusicChange", "SliderSFX", "OnSliderSFXChange" };
		// The array holds name and handler pairs, so i steps by 2: i = 0 builds SliderMaster
		// calling OnMasterSliderChange, then i = 2 and i = 4 build the music and SFX sliders.
		for (int i = 0; i < sliders.Length; i += 2)
		{
			UISlider s = Obj(sliders[i], audio).AddComponent<UISlider>();
			s.eventReceiver = go;
			s.functionName = sliders[i + 1];
		}
		Off(audio);
		return go;
	}

	// a checkbox shown from the registry; one with an event fires it when toggled, the others are
	// messages to the options content (ToggleGamepad) or show state only
	static GameObject Checkbox(GameObject parent, string path, string click, string prefsKey, bool byDefault = true)
	{
		// With click null, the button gets an empty event and the UICheckbox a null function name;
		// with an event, the button gets that event and the checkbox CheckBoxClicked. The prefs
		// key and its default go into the button's registry fields.
		GameObject go = Button(parent, path, click ?? string.Empty);
		go.GetComponent<CGUIButton>().m_InitBasedOnRegistry = prefsKey;
		go.GetComponent<CGUIButton>().m_InitBasedOnRegistryDefault = byDefault;
		go.AddComponent<UICheckbox>().functionName = click != null ? "CheckBoxClicked" : null;
		return go;
	}
}
