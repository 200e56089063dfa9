/*
 * Debug tool that groups every scene object's renderer by shader and logs how many objects use
 * each shader. With full set it also logs each object's name and position. In fps mode it hides
 * the objects of each shader in turn and logs frame rate and frame time, read after a 3 s wait,
 * before and after hiding them. CheckPerformance rebuilds the shared static lists and then runs
 * the coroutine on the registered instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CPerfInspector : MonoBehaviour
{
    static List<Material> s_UsedMaterials = new List<Material>();
    static List<Shader> s_UsedShaders = new List<Shader>();
    static Dictionary<GameObject,Material> s_GOsMaterials = new Dictionary<GameObject, Material>();
    static Dictionary<GameObject,Shader> s_GOsShaders = new Dictionary<GameObject, Shader>();
    static GameObject[] s_AllGOs;
    /// <summary>
    /// Set in Start and cleared in OnDestroy. CheckPerformance dereferences it, so an inspector
    /// component must exist and must already have run Start.
    /// </summary>
    static CPerfInspector s_Instance;

    void Start()
    {
        s_Instance = this;
    }
    
    void OnDestroy()
    {
        s_Instance = null;
    }

    public static void CheckPerformance(bool full, bool fps_check = false)
    {
        Debug.Log("[PERF INSPECTOR] ************* INIT ***************** ");
        // Every collection is emptied first, so each run reports only the current scene state.
        s_UsedMaterials.Clear();
        s_UsedShaders.Clear();
        s_GOsMaterials.Clear();
        s_GOsShaders.Clear();
        s_AllGOs = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        Debug.Log("[PERF INSPECTOR] ** EXISTING OBJECTS: "+s_AllGOs.Length);

        s_Instance.CheckShaders(full,fps_check);
    }

    /// <summary>
    /// Counts objects per material by scanning the whole object map once for each distinct
    /// material.
    /// </summary>
    static void CheckMaterials()
    {
        for (int i = 0; i < s_AllGOs.Length; i++)
        {
            if (!s_AllGOs[i].renderer || !s_AllGOs[i].renderer.material)
                continue;
            
            s_GOsMaterials.Add(s_AllGOs[i], s_AllGOs[i].renderer.material);

            if (!s_UsedMaterials.Contains(s_AllGOs[i].renderer.material))
                s_UsedMaterials.Add(s_AllGOs[i].renderer.material);
        }

        Debug.Log("\n[PERF INSPECTOR] ** USED MATERIALS:\n ");
        foreach (Material mat in s_UsedMaterials)
        {
            int matCount = 0;
            foreach (KeyValuePair<GameObject, Material> obj in s_GOsMaterials)
            {
                if (obj.Value == mat)
                    matCount++;
            }
            
            Debug.Log("     [PERF INSPECTOR] " + mat + " ( "+matCount+" )");
        }
    }

    void CheckShaders(bool full, bool fps_check)
    {

        StartCoroutine(CheckShadersCor(full, fps_check));
    }

    IEnumerator CheckShadersCor(bool full, bool fps_check)
    {
        int fps = 0;
        int ms = 0;

        for (int i = 0; i < s_AllGOs.Length; i++)
        {
            // Objects without a renderer, material or shader are skipped, so they are not counted.
            if (!s_AllGOs[i].renderer || !s_AllGOs[i].renderer.material || !s_AllGOs[i].renderer.material.shader)
                continue;

            s_GOsShaders.Add(s_AllGOs[i], s_AllGOs[i].renderer.material.shader);

            if (!s_UsedShaders.Contains(s_AllGOs[i].renderer.material.shader))
                s_UsedShaders.Add(s_AllGOs[i].renderer.material.shader);
        }

        Debug.Log("\n[PERF INSPECTOR] ** USED SHADERS ( " + s_UsedShaders.Count + " types ) :");
        foreach (Shader sha in s_UsedShaders)
        {
            int shadCount = 0;
            if (full || fps_check)
                Debug.Log("     [PERF INSPECTOR] SHADER: " + sha);

            // Waits 3 s so the frame-rate readout can settle, then logs the baseline while this
            // shader's objects are still visible.
            if (fps_check)
            {
                //wait for fps and ms stabilization
                yield return new WaitForSeconds(3f);

                ms = CGUIFPSLabel.GetCurrMs();
                fps = CGUIFPSLabel.GetCurrFPS();

                Debug.Log("     [PERF INSPECTOR] fps/ms:  "+fps+"/"+ms);
            }

            foreach (KeyValuePair<GameObject, Shader> obj in s_GOsShaders)
            {
                if (obj.Value == sha)
                {
                    if (full)
                        Debug.Log("               [PERF INSPECTOR] object: " + obj.Key.name + " pos: " + obj.Key.transform.position);
                    // Renderers switched off here are never re-enabled. Each later measurement
                    // therefore also excludes the shaders handled before it.
                    if (fps_check && obj.Key != null)
                        obj.Key.renderer.enabled = false;

                    shadCount++;
                }
            }

            if (fps_check)
            {
                //wait for fps and ms stabilization
                yield return new WaitForSeconds(3f);

                ms = CGUIFPSLabel.GetCurrMs();
                fps = CGUIFPSLabel.GetCurrFPS();

                Debug.Log("     [PERF INSPECTOR] after - fps/ms:  " + fps + "/" + ms);
            }
            else
                Debug.Log("     [PERF INSPECTOR] SHADER: " + sha + " TOTAL: " + shadCount + " )");
        }        
    }
}
