/*
 * Shows a short message over a dark backdrop. ShowInappText activates the object, stores the text
 * and restarts the fade coroutine, which fades in, holds five seconds, fades out and then disables
 * both widgets.
 */
using UnityEngine;
using System.Collections;

public class CGUIInAppText : MonoBehaviour
{
    static CGUIInAppText s_Instance;

    UILabel m_Label;
    UISprite m_Bcg;
    string m_Text;

    // --------------------------------

    public static void ResetStaticVars()
    {
        s_Instance = null;
    }

    // --------------------------------

    void Awake()
    {
        s_Instance = this;

        // Get widgets
        m_Bcg = transform.Find("Background").GetComponent<UISprite>();
        // Both widgets are found by child name and start disabled, so nothing shows until the
        // first message.
        m_Label = transform.Find("InappText").GetComponent<UILabel>();

        m_Bcg.enabled = false;
        m_Label.enabled = false;
    }

    // --------------------------------

    public static void ShowInappText(string text)
    {
        s_Instance.gameObject.SetActive(true);

        // Store text to display
        s_Instance.m_Text = text;

        // Show text
        s_Instance.StopAllCoroutines();
        // Stopping all coroutines first means a new message cuts off the previous one and restarts
        // the timing.
        s_Instance.StartCoroutine(s_Instance.ShowInappTextCor());
    }

    // --------------------------------

    IEnumerator ShowInappTextCor()
    {
        // Show label
        m_Bcg.enabled = true;
        m_Label.enabled = true;

        // Set the text
        m_Label.text = m_Text;

        // Initial transparency
        m_Bcg.color = new Color(0, 0, 0, 0);
        m_Label.color = Color.clear;

        // Fade in
        TweenColor.Begin(m_Bcg.gameObject, 0.25f, new Color(0, 0, 0, 0.85f));
        // The backdrop reaches 85% black in 0.25 s while the text takes 1 s. On the way out the
        // text fades in 0.5 s and the backdrop in 1 s, so the 2 s wait lets both finish before the
        // widgets are disabled.
        TweenColor.Begin(m_Label.gameObject, 1.0f, Color.white);

        // Wait
        yield return new WaitForSeconds(5.0f);

        // Fade out
        TweenColor.Begin(m_Bcg.gameObject, 1.0f, new Color(0, 0, 0, 0));
        TweenColor.Begin(m_Label.gameObject, 0.5f, Color.clear);

        yield return new WaitForSeconds(2.0f);

        // Hide label
        m_Bcg.enabled = false;
        m_Label.enabled = false;
    }
}
