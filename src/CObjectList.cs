/*
 * Caches every ParticleSystem in the scene on first request. ResetStaticVars must be called before
 * another scene loads, so that the next request scans again instead of returning stale references.
 */
using UnityEngine;

public class CObjectList : MonoBehaviour
{
    static bool s_ObjectStored = false;
    static ParticleSystem[] s_ParticleSystems;
    
    // reset the static variables BEFORE a new scene is loaded
    public static void ResetStaticVars()
    {
        ClearObjectLists();
        s_ObjectStored = false;
    }

    static void ClearObjectLists()
    {
        // Before the first store the array was never filled, so there is nothing to clear.
        if (!s_ObjectStored) return;
        // Sets every entry to null, so old-scene objects are no longer referenced through this
        // array.
        System.Array.Clear(s_ParticleSystems, 0, s_ParticleSystems.Length);
    }

    public static void StoreObjects()
    {
        ClearObjectLists();

        s_ParticleSystems = FindObjectsOfType(typeof(ParticleSystem)) as ParticleSystem[];

        s_ObjectStored = true;
    }

    public static ParticleSystem[] GetParticleSystems()
    {
        if (!s_ObjectStored) StoreObjects();
        return s_ParticleSystems;
    }

}
