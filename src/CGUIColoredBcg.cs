/*
 * Repaints background sprites with the basic colour button texture of the active character.
 * Refresh finds each CGUIColoredBcg in the scene, and each one swaps its own sprite through
 * RefreshMe.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class CGUIColoredBcg : MonoBehaviour
{
    private void Start()
    {

    }

    private void RefreshMe()
    {
        string resourceName = CGUIGame.GetBasicColorButtonName(CCharacterManager.GetActiveCharIdx(), false, false);

        CTools.ChangeSpriteTexture(gameObject, resourceName);
    }
    
    //----------------------------------------------------------------------------------------------
    
    public static void Refresh()
    {
        // FindObjectsOfType skips inactive GameObjects, so a background that is hidden when
        // Refresh runs keeps its old texture until the next call.
        CGUIColoredBcg[] coloredBcgs = FindObjectsOfType(typeof(CGUIColoredBcg)) as CGUIColoredBcg[];
        foreach (CGUIColoredBcg script in coloredBcgs)
        {
            script.RefreshMe();
        }
    }
}
