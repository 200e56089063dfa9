/*
 * Marks map zones with a pulsing green overlay that CGUIDatapad switches through ToggleZones. Each
 * zone starts hidden, and its Update runs only while it is enabled.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class CGUIDatapadBlinkingZone : MonoBehaviour
{
	private bool m_IsVisible;
	
	void Awake()
	{
		enabled = false;
		renderer.enabled = false;
	}
	
	void Update()
	{
		float alpha = 0;
			// Uses real time, so the pulse continues while Time.timeScale is 0. Alpha swings
			// between 0.2 and 0.35, one full cycle per second.
			alpha = 0.2f + Mathf.PingPong(Time.realtimeSinceStartup * 0.3f, 0.15f);

		gameObject.renderer.material.color = new Color(0.4f, 0.8f, 0.2f, alpha);
	}

	//----------------------------------------------------------------------------------------------

	public static void ToggleZones(bool enable)
	{
		CGUIDatapadBlinkingZone[] zones = FindObjectsOfType(typeof(CGUIDatapadBlinkingZone)) as CGUIDatapadBlinkingZone[];
		foreach(CGUIDatapadBlinkingZone zone in zones)
		{
			zone.enabled = enable;
			zone.renderer.enabled = enable;
		}
	}
}
