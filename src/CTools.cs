using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Settings, platform and device questions, and small scene helpers shared by the whole game.
/// </summary>
public class CTools
{
    public enum EScreenAspect
    {
        ASPECT_4_3,
        ASPECT_3_2,
        ASPECT_16_10,
        ASPECT_16_9,
    }

    const string SCREEN_ASPECT_KEY = "AT_ScreenAspect";

    // Graphics chips too weak to run the game at all.
    static readonly string[] s_UnsupportedGPUs = { "Adreno (TM) 200", "Adreno (TM) 203", "Adreno (TM) 205", "PowerVR SGX 530", "PowerVR SGX 535", "Mali-200", "Mali-300" };
    // Graphics chips fast enough for the enhanced graphics by default.
    static readonly string[] s_EnhGFXGPUs = { "Tegra 4", "Tegra K1", "Adreno (TM) 330", "Adreno (TM) 420", "Mali-T6", "PowerVR SGX 554", "PowerVR G6430", "Apple A7" };

    // ---------------------------------------------------------------------------------------------
    // SETTINGS: the key is the name followed by the player name, so each player keeps his own.

    public static void StoreBool(bool val, string name, string playerSuffix = "")
    {
        PlayerPrefs.SetInt(name + playerSuffix, val ? 1 : 0);
    }

    public static bool RestoreBool(string name, bool defaultVal, string playerSuffix = "")
    {
        // Checkboxes without a registry name ask with an empty name and get their default.
        if (string.IsNullOrEmpty(name))
            return defaultVal;

        return PlayerPrefs.GetInt(name + playerSuffix, defaultVal ? 1 : 0) != 0;
    }

    public static void StoreFloat(float val, string name, string playerSuffix = "")
    {
        PlayerPrefs.SetFloat(name + playerSuffix, val);
    }

    public static float RestoreFloat(string name, float defaultVal, string playerSuffix = "")
    {
        return PlayerPrefs.GetFloat(name + playerSuffix, defaultVal);
    }

    public static void StoreString(string val, string name, string playerSuffix = "")
    {
        PlayerPrefs.SetString(name + playerSuffix, val);
    }

    public static string RestoreString(string name, string defaultVal, string playerSuffix = "")
    {
        return PlayerPrefs.GetString(name + playerSuffix, defaultVal);
    }

    // ---------------------------------------------------------------------------------------------
    // PLATFORM AND DEVICE

    public static bool PlayedOnComputer()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.LinuxPlayer:
                return true;
        }
        return false;
    }

    /// <summary>
    /// This build is the full game. The demo limits stay in the code but never apply.
    /// </summary>
    public static bool IsDemo()
    {
        return false;
    }

    /// <summary>
    /// Computer builds carry their own variants of the scenes, e.g. "Scene_1_1_PC".
    /// </summary>
    public static string DefaultSceneSuffix()
    {
        return PlayedOnComputer() ? "_PC" : string.Empty;
    }

    public static bool IsDeviceAllowed()
    {
        if (PlayedOnComputer())
            return true;

        return !NameContainsAny(SystemInfo.graphicsDeviceName, s_UnsupportedGPUs);
    }

    public static bool IsDeviceGoodForEnhGFX()
    {
        if (PlayedOnComputer())
            return true;

        return IsDeviceShield() || NameContainsAny(SystemInfo.graphicsDeviceName, s_EnhGFXGPUs);
    }

    public static bool IsDeviceShield()
    {
        return SystemInfo.deviceModel != null && SystemInfo.deviceModel.ToUpperInvariant().Contains("SHIELD");
    }

    static bool NameContainsAny(string name, string[] parts)
    {
        if (string.IsNullOrEmpty(name))
            return false;

        foreach (string part in parts)
        {
            if (name.Contains(part))
                return true;
        }
        return false;
    }

    public static void SetInitValues()
    {
        Time.timeScale = 1f;
        Application.targetFrameRate = PlayedOnComputer() ? 60 : 30;
    }

    /// <summary>
    /// Handhelds are held either way round; the option turns the landscape picture over.
    /// </summary>
    public static void SetInvertScreenFlag()
    {
        if (PlayedOnComputer())
            return;

        Screen.orientation = RestoreBool("Prefs_InvertScreen", false) ? ScreenOrientation.LandscapeRight : ScreenOrientation.LandscapeLeft;
    }

    public static string GetVersionNumFromFile()
    {
        return ReadBuildInfo("VERSION", CLevelInit.GetBuildVersion());
    }

    public static string GetStoredBundleId()
    {
        return ReadBuildInfo("BUNDLE_ID", string.Empty);
    }

    // Resources/BuildInfo.txt holds KEY=value lines written with the build.
    static string ReadBuildInfo(string key, string defaultVal)
    {
        Dictionary<string, string> info = ReadKeyValueFile(AppContext.BaseDirectory + "Resources/BuildInfo.txt");
        string val;
        return (info != null && info.TryGetValue(key, out val)) ? val.Trim() : defaultVal;
    }

    /// <summary>
    /// The "KEY=value" lines of a text file ("\n" in a value is a line break); null when the file is missing.
    /// </summary>
    public static Dictionary<string, string> ReadKeyValueFile(string path)
    {
        if (!File.Exists(path))
            return null;

        Dictionary<string, string> table = new Dictionary<string, string>();
        foreach (string line in File.ReadAllLines(path))
        {
            int sep = line.IndexOf('=');
            if (sep > 0)
                table[line.Substring(0, sep).Trim()] = line.Substring(sep + 1).Replace("\\n", "\n");
        }
        return table;
    }

    // ---------------------------------------------------------------------------------------------
    // SCREEN

    public static void StoreScreenAspect()
    {
        PlayerPrefs.SetString(SCREEN_ASPECT_KEY, ComputeScreenAspect().ToString());
    }

    public static EScreenAspect GetScreenAspect()
    {
        string stored = PlayerPrefs.GetString(SCREEN_ASPECT_KEY, string.Empty);
        foreach (EScreenAspect aspect in Enum.GetValues(typeof(EScreenAspect)))
        {
            if (aspect.ToString() == stored)
                return aspect;
        }
        return ComputeScreenAspect();
    }

    static EScreenAspect ComputeScreenAspect()
    {
        // Nearest of the four layouts; 5:4 screens take the 4:3 one.
        float ratio = (float)Screen.width / (float)Screen.height;

        if (ratio < 1.416f)
            return EScreenAspect.ASPECT_4_3;
        if (ratio < 1.55f)
            return EScreenAspect.ASPECT_3_2;
        if (ratio < 1.69f)
            return EScreenAspect.ASPECT_16_10;
        return EScreenAspect.ASPECT_16_9;
    }

    static float GetAspectRatio(EScreenAspect aspect)
    {
        switch (aspect)
        {
            case EScreenAspect.ASPECT_4_3: return 4f / 3f;
            case EScreenAspect.ASPECT_3_2: return 3f / 2f;
            case EScreenAspect.ASPECT_16_10: return 16f / 10f;
        }
        return 16f / 9f;
    }

    /// <summary>
    /// The GUI is laid out for 16:9 at size 1; narrower screens widen the view so nothing is cut
    /// off, and consoles on a TV keep it inside the title-safe frame.
    /// </summary>
    public static float GetGUIOrtographicsSizeByPlatformAndAspect()
    {
        float size = (16f / 9f) / GetAspectRatio(GetScreenAspect());

        if (Application.platform == RuntimePlatform.PS3)
            size *= 1.1f;

        return size;
    }

    /// <summary>
    /// Pop-up buttons and labels keep their authored size on a 1366 pixel wide screen and grow with
    /// the width; small dense touch screens get them half as big again, to stay finger-sized.
    /// </summary>
    public static float GetPopButtonSizeFactor()
    {
        float factor = Screen.width / CLevelInit.GetBaseDeviceWidth();

        if (!PlayedOnComputer() && CGUIHUD.LargeGUINeeded())
            factor *= 1.5f;

        return factor;
    }

    public static void SetPopScale(Transform t, float initScale, float scale)
    {
        scale *= initScale * GetPopButtonSizeFactor();
        t.localScale = new Vector3(scale, scale, scale);
    }

    /// <summary>
    /// Screen position of a world point under a GUI anchor at the screen's top-left corner.
    /// </summary>
    public static Vector3 WorldToAnchorPos(Camera cam, Vector3 world)
    {
        Vector3 screenPos = cam.WorldToScreenPoint(world);
        return new Vector3(screenPos.x, screenPos.y - Screen.height, 0f);
    }

    /// <summary>
    /// The active objects of type T with that name.
    /// </summary>
    public static T[] FindObjectsNamed<T>(string name) where T : Component
    {
        return Array.FindAll(UnityEngine.Object.FindObjectsOfType(typeof(T)) as T[], obj => obj.name == name);
    }

    // ---------------------------------------------------------------------------------------------
    // OBJECTS

    public static GameObject CreateGOFromRes(string resPath, string name, string parentName)
    {
        UnityEngine.Object prefab = Resources.Load(resPath);
        if (prefab == null)
        {
            Debug.LogError("CreateGOFromRes: missing resource " + resPath);
            return null;
        }

        GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
        go.name = name;

        if (!string.IsNullOrEmpty(parentName))
        {
            GameObject parent = GameObject.Find(parentName);
            if (parent)
                go.transform.parent = parent.transform;
        }
        return go;
    }

    /// <summary>
    /// A sprite shows the named sprite; a texture widget loads the named texture resource.
    /// </summary>
    public static void ChangeSpriteTexture(GameObject go, string resourceName)
    {
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite)
        {
            sprite.spriteName = resourceName;
            return;
        }

        UITexture tex = go.GetComponent<UITexture>();
        if (tex)
            tex.mainTexture = Resources.Load(resourceName, typeof(Texture2D)) as Texture2D;
    }

    public static void SetLayerRecursively(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform)
            SetLayerRecursively(child.gameObject, layer);
    }

    public static bool ActiveListenerExists()
    {
        AudioListener[] listeners = UnityEngine.Object.FindObjectsOfType(typeof(AudioListener)) as AudioListener[];
        foreach (AudioListener listener in listeners)
        {
            if (listener.enabled)
                return true;
        }
        return false;
    }

    // ---------------------------------------------------------------------------------------------
    // PHYSICS AND NAVIGATION

    /// <summary>
    /// Nearest hit whose object carries one of the game's physical layers in physLayerMask
    /// (CPhysicalLayers); objects without physical layers are passed through.
    /// </summary>
    public static bool Raycast(Vector3 origin, Vector3 dir, out RaycastHit hit, float distance, uint physLayerMask)
    {
        hit = new RaycastHit();
        bool found = false;

        foreach (RaycastHit h in Physics.RaycastAll(origin, dir, distance))
        {
            CPhysicalLayers layers = h.collider.GetComponent<CPhysicalLayers>();
            if (layers == null || !layers.TestLayers(physLayerMask))
                continue;

            if (!found || h.distance < hit.distance)
            {
                hit = h;
                found = true;
            }
        }
        return found;
    }

    /// <summary>
    /// Chest-high line between the two characters crossing a smoke cloud.
    /// </summary>
    public static bool IsSmokeBetweenChars(CCharacter attacker, CCharacter target)
    {
        Vector3 from = attacker.transform.position + Vector3.up * 1.2f;
        Vector3 to = target.transform.position + Vector3.up * 1.2f;

        foreach (RaycastHit h in Physics.RaycastAll(from, to - from, Vector3.Distance(from, to)))
        {
            if (h.collider.name.Contains("Smoke") || h.collider.transform.root.name.Contains("Smoke"))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Vector3.zero when no navigation point lies within maxDist.
    /// </summary>
    public static Vector3 GetClosestNavMeshPoint(Vector3 pos, float maxDist)
    {
        NavMeshHit navHit;
        if (NavMesh.SamplePosition(pos, out navHit, maxDist, -1))
            return navHit.position;

        return Vector3.zero;
    }

    public static bool CanGetToPos(NavMeshAgent agent, Vector3 pos)
    {
        NavMeshPath path = new NavMeshPath();
        return agent.CalculatePath(pos, path) && path.status == NavMeshPathStatus.PathComplete;
    }
}
