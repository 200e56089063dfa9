/*
 * Start-up screen that makes sure the Android main expansion (OBB) file is present before the
 * starter scene loads. On any other platform it loads that scene at once. On Android it shows
 * status text, offers a download button while the file is missing, and runs a coroutine. The
 * coroutine polls every half second until the path exists, reads the file through WWW and then
 * switches scenes. Flags guard the actions that must happen only once, because OnGUI runs many
 * times per frame.
 */
using System.Collections;
using UnityEngine;

public class CObbDownloader : MonoBehaviour
{
    string expPath = null;
    string logtxt = "";
    /// <summary>
    /// Marks the first Android GUI pass, which logs the paths and starts loading if the file is
    /// already there.
    /// </summary>
    bool alreadyLogged = false;
    /// <summary>
    /// Several loadLevel coroutines can be running, one per button click and possibly one from the
    /// first pass. This flag lets only the first one to finish polling load the scene.
    /// </summary>
    bool downloadStarted = false;
    bool loadingStartSceneStarted = false;

    public Texture2D fetchingObbbackground;
    public Texture2D loadingMMbackground;

    public GUISkin mySkin;

    private string nextScene = "Scene_Starter";

    /// <summary>
    /// Appends to an in-memory log and also prints with a prefix that is easy to search for.
    /// </summary>
    void log(string t)
    {
        logtxt += t + "\n";
        print("MYLOG " + t);
    }

    void OnGUI()
    {
        GUI.skin = mySkin;

        // Without this flag, LoadLevel would be requested again on every GUI event until the scene
        // changed.
        if (Application.platform != RuntimePlatform.Android) // leave others platforms alone, for now at least
        {
            if (!loadingStartSceneStarted)
            {
                loadingStartSceneStarted = true;
                Application.LoadLevel(nextScene);
            }
            return;
        }

        GUI.skin = mySkin;
        if (!GooglePlayDownloader.RunningOnAndroid())
        {
            GUI.Label(new Rect(10, 10, Screen.width-10, 20), "Use GooglePlayDownloader only on Android device!");
            return;
        }

        expPath = GooglePlayDownloader.GetExpansionFilePath();
        if (expPath == null)
        {
            GUI.Label(new Rect(10, 10, Screen.width-10, 20), "External storage is not available!");
            return;
        }

        // A null path means the main OBB file is not on the device yet.
        string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);

        if (!alreadyLogged)
        {
            alreadyLogged = true;
            log("expPath = " + expPath);
            log("Main = " + mainPath);

            if (mainPath != null)
            {
                StartCoroutine(loadLevel());
            }
        }

        if (mainPath == null)
        {
            if (fetchingObbbackground != null)
                GUI.DrawTexture(new Rect(Screen.width*0.5f-fetchingObbbackground.width*0.5f,Screen.height * 0.4f -fetchingObbbackground.height*0.5f, fetchingObbbackground.width,fetchingObbbackground.height), fetchingObbbackground);
            GUI.Label(new Rect(Screen.width*0.5f - 300, Screen.height * 0.7f, 600, 60 ), "The game needs to download 200MB of game content.\nIt's recommended to use WIFI connection.");
            if (!CTools.IsDeviceAllowed())
            {
                GUI.color = Color.red;
                GUI.Label(new Rect(Screen.width * 0.5f - 300, Screen.height * 0.2f, 800, 300 ), "WARNING: Arma Tactics DOES NOT SUPPORT this device ("+SystemInfo.graphicsDeviceName+"/"+SystemInfo.deviceModel+") at this time.\n\nIf you've bought it at Google Play Store uninstall it to get a full refund.");
                GUI.color = Color.white;
            }

            // GUI.Button is true only on the frame of the click. Every click requests the fetch
            // and starts another polling coroutine.
            if (GUI.Button(new Rect(Screen.width*0.5f - 125, Screen.height*0.85f - 30, 250, 60), "Start Download"))
            {
                GooglePlayDownloader.FetchOBB();
                StartCoroutine(loadLevel());
            }
        }
        else
        {
            if (loadingMMbackground != null)
            {
                // Scales the image to the full screen width while keeping its aspect ratio, and
                // centres it vertically. A 1024×512 texture on a 1280×720 screen is drawn 640 high
                // with its top at 40.
                float tex_ratio = (float)loadingMMbackground.height / (float)loadingMMbackground.width;
                float dim_y = Screen.width * tex_ratio;
                GUI.DrawTexture(new Rect(0, Screen.height * 0.5f - dim_y * 0.5f, Screen.width, dim_y), loadingMMbackground);
            }

            GUI.Label(new Rect(Screen.width*0.5f - 150, Screen.height * 0.9f, 300, 60 ), "LOADING. PLEASE WAIT.");
        }
    }

    protected IEnumerator loadLevel()
    {
        string mainPath;

        // The do-while waits at least 0.5 s before the first check and keeps polling for as long
        // as the path is null.
        do
        {
            yield return new WaitForSeconds(0.5f);
            mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);

            log("waiting mainPath " + mainPath);
        }
        while (mainPath == null);

        if (!downloadStarted)
        {
            downloadStarted = true;

            string uri = "file://" + mainPath;
            log("downloading " + uri);

            // Loads the local file through the cached-download API with version 0, and yields
            // until it finishes.
            WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
            yield return www;

            if (www.error != null)
            {
                log("wwww error " + www.error);
                // On error the scene is not changed, so the loading screen stays up.
                yield break;
            }

            Application.LoadLevel(nextScene);
        }
    }

}
