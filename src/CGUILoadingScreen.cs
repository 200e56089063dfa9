using UnityEngine;

/// <summary>
/// Marks the loading screen's GUI object; CLoaderScene holds it in m_LoadingScr and drives the screen
/// itself.
/// </summary>
public class CGUILoadingScreen : MonoBehaviour
{
}
