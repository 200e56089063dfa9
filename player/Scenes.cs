// The scenes the game loads, built in code as the editor would have saved them; art is left out.
using UnityEngine;

public static partial class Scenes
{
	public static void Start()
	{
		Engine.Reset();
		Register();
		Engine.LoadScene("Scene_Downloader");
		// the downloader's first OnGUI asks for the start scene
		Engine.RunFrames(1);
	}

	public static void Register()
	{
		Engine.RegisterScene("Scene_Downloader", BuildDownloader);
		Engine.RegisterScene("Scene_Starter", BuildStarter);
		Engine.RegisterScene("Scene_Loader", BuildLoader);
		Engine.RegisterScene("Scene_Intro", () => BuildCutscene(1, 1));
		Engine.RegisterScene("Scene_2_1_Cutscene", () => BuildCutscene(-1, -1));
		Engine.RegisterScene("Scene_1_1", BuildLevel_1_1);
		Engine.RegisterScene("Scene_0_0", BuildLevel_0_0);
		RegisterPrefabs();
		foreach (string tex in new string[] { "Cursor", "LoadingScreenMenu", "LoadingScreenLevel_1_1", "LoadingScreenLevel_0_0",
			"LoadingScreenLevel_1_5", "LoadingScreenLevel_2_1", "Help_Moga_Pocket_Layout", "Help_Moga_Pro_Layout", "Help_PS3",
			"GUIGamePadLayout", "Help_keyboard_PC", "Help_movement_PC", "Help_movement", "Help_healing_PC", "Help_healing", "Help_shooting" })
			Engine.RegisterTexture("Textures/" + tex, 1024, 512);
	}

	// ---- helpers ----

	// the object at path below parent (a new root when parent is null), made where missing
	public static GameObject Obj(string path, GameObject parent = null)
	{
		GameObject go = parent;
		foreach (string part in path.Split('/'))
		{
			Transform t = go ? go.transform.Find(part) : null;
			if (t)
			{
				go = t.gameObject;
				continue;
			}
			GameObject child = new GameObject(part);
			if (go)
				child.transform.parent = go.transform;
			go = child;
		}
		return go;
	}

	public static GameObject At(GameObject go, float x, float z)
	{
		go.transform.position = new Vector3(x, 0f, z);
		return go;
	}

	static GameObject Off(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	static UILabel Label(GameObject parent, string path, string text = "")
	{
		UILabel label = Obj(path, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static UISprite Sprite(GameObject parent, string path)
	{
		return Obj(path, parent).AddComponent<UISprite>();
	}

	static UITexture Tex(GameObject parent, string path)
	{
		return Obj(path, parent).AddComponent<UITexture>();
	}

	// an NGUI button firing a CControlEvents event; one with an AP cost shows its pips and hit chance
	static GameObject Button(GameObject parent, string path, string click, int idx = -1, int ap = 0, EAbilities ability = EAbilities.NONE)
	{
		GameObject go = Obj(path, parent);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UISprite>();
		go.AddComponent<UIButtonKeys>();
		CGUIButton b = go.AddComponent<CGUIButton>();
		b.m_ClickEvent = click;
		b.m_EventIdx = idx;
		b.m_APCost = ap;
		b.m_InitAbility = ability;
		Label(go, "Label");
		if (ap > 0)
		{
			Sprite(go, "APCost1");
			Sprite(go, "APCost2");
			Label(go, "InfoText");
		}
		return go;
	}

	// a button whose click NGUI sends as a message to a script (UIButtonMessage); none without a function
	static GameObject MsgButton(GameObject parent, string path, GameObject target = null, string function = null)
	{
		GameObject go = Obj(path, parent);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UISprite>();
		go.AddComponent<UIButtonKeys>();
		Label(go, "Label");
		if (function != null)
		{
			UIButtonMessage msg = go.AddComponent<UIButtonMessage>();
			msg.target = target;
			msg.functionName = function;
		}
		return go;
	}

	static Camera Cam(GameObject go, bool gui)
	{
		Camera cam = go.AddComponent<Camera>();
		cam.orthographic = gui;
		if (gui)
			go.AddComponent<UICamera>();
		return cam;
	}

	static AudioClip Clip(string name)
	{
		return AudioClip.Create(name, 4410, 1, 44100, false, false);
	}

	static ParticleSystem Particles(GameObject parent, string path)
	{
		return Obj(path, parent).AddComponent<ParticleSystem>();
	}

	// the general manager with the level script and the controls
	static CLevelInit General(bool playable)
	{
		GameObject gm = new GameObject("_GeneralManager");
		CLevelInit init = gm.AddComponent<CLevelInit>();
		gm.AddComponent<CControls>();
		gm.AddComponent<CInput>();
		gm.AddComponent<CDebugKeyboard>();
		if (playable)
			gm.AddComponent<CCharDestGhost>();
		return init;
	}

	// walkable ground: taps, the ghost and grenades land on it
	static void Ground()
	{
		GameObject g = new GameObject("Ground");
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = new Vector3(400f, 1f, 400f);
		box.center = new Vector3(0f, -0.5f, 0f);
		g.AddComponent<MeshRenderer>();
	}

	static void StrategyCamera(float x, float z)
	{
		GameObject pivot = At(new GameObject("_StrategyCamera"), x, z);
		pivot.AddComponent<CCameraStrategy>();
		GameObject cam = Obj("Camera", pivot);
		Cam(cam, false);
		cam.AddComponent<AudioListener>();
		// the colour ramp of enhanced graphics: the strategy camera switches it with the option
		cam.AddComponent<PostColorsExt>().enabled = false;
		Obj("GhostCam", cam).AddComponent<Camera>().enabled = false;
	}

	// ---- scenes ----

	public static void BuildDownloader()
	{
		new GameObject("_ObbDownloader").AddComponent<CObbDownloader>();
	}

	public static void BuildStarter()
	{
		General(false);
		GameObject cam = new GameObject("_MenuCamera");
		Cam(cam, false);
		cam.AddComponent<AudioListener>();
		GameObject root = Obj("UI Root (2D)/Camera");
		Cam(root, true);
		GameObject main = Obj("Anchor/PanelMain", root);
		CGUIMainMenu menu = main.AddComponent<CGUIMainMenu>();
		menu.m_MenuMusic = Obj("Music", main).AddComponent<AudioSource>();
		menu.m_MenuSFX = Obj("SFX", main).AddComponent<AudioSource>();
		Button(main, "ButtonCampaign", "StartCampaign");
		Button(main, "ButtonTraining", "StartTraining");
		Button(main, "ButtonExpZones", "StartExpZones");
		Button(main, "ButtonGeneratedMission", "StartGeneratedMission");
		menu.m_ContinueButton = Button(main, "ButtonContinue", "ContinueSavedGame");
		Button(main, "ButtonOptions", "OpenOptions");
		Options(Obj("Anchor/PanelOptions", root));
	}

	// the options panel: its content comes from a prefab in Awake
	static void Options(GameObject panel)
	{
		CGUIOptions options = panel.AddComponent<CGUIOptions>();
		options.ContPanel = panel;
		options.m_OptionsBackButton = Button(panel, "ButtonBack", "CloseOptions");
		options.m_OptionsCreditsButton = MsgButton(panel, "ButtonCredits");
	}

	public static void BuildLoader()
	{
		GameObject root = new GameObject("GUILoader");
		CLoaderScene loader = root.AddComponent<CLoaderScene>();
		GameObject cam = Obj("Camera", root);
		Cam(cam, true);
		loader.m_Camera = cam;
		loader.m_Panel = Obj("Panel", cam);
		loader.m_LoadingScr = loader.m_Panel.AddComponent<CGUILoadingScreen>();
		loader.m_LoadingText = Label(loader.m_Panel, "LoadingText").gameObject;
		loader.m_TriviaText = Label(loader.m_Panel, "TriviaText").gameObject;
		loader.m_BcgTexture = Tex(loader.m_Panel, "Background");
		loader.m_ProgressBar = Obj("ProgressBar", loader.m_Panel);
		loader.m_ProgressBarForeground = Sprite(loader.m_ProgressBar, "Foreground");
		loader.m_LoadingHints = new string[] { "LOADING_HINT_1", "LOADING_HINT_2", "LOADING_HINT_3", "LOADING_HINT_4" };
	}

	// intro and mini cutscenes: a timed camera shot, then the next level (none when -1)
	public static void BuildCutscene(int nextCamp, int nextLvl)
	{
		General(false);
		GameObject cam = new GameObject("_CutsceneCamera");
		Cam(cam, false);
		cam.AddComponent<AudioListener>();
		CCutscenesManager cut = new GameObject("_Cutscene").AddComponent<CCutscenesManager>();
		cut.m_NextCampIdx = nextCamp;
		cut.m_NextLvlIdx = nextLvl;
	}
}
