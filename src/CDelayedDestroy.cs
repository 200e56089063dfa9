/*
 * Destroys its GameObject after a delay, taken either from a positive m_Time set on the component
 * or from an explicit Init call.
 */
using System.Collections;
using UnityEngine;

public class CDelayedDestroy : MonoBehaviour
{
    public float m_Time;

    void Start()
    {
        // A zero or negative m_Time starts no timer here, and destruction then waits for Init.
        if (m_Time > 0f)
        {
            Init(m_Time);
        }
    }

    public void Init(float destruct_time)
    {
        StartCoroutine(DelayedDestroy(destruct_time));
    }

    IEnumerator DelayedDestroy(float time)
    {
        yield return new WaitForSeconds(time);

        Destroy(gameObject);
    }
}
