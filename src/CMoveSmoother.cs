/*
 * Detaches the object from its parent on enable. Each frame it then moves the object by a
 * time-weighted average of the former parent's recent movement, so the object trails that pivot
 * smoothly. Per-frame deltas and durations go into a ring buffer. Running sums of delta × time and
 * of time let the average be updated without rescanning the buffer, and the oldest entries are
 * dropped once the summed time reaches 0.15 s. Deinit reattaches the object to the pivot.
 */
using UnityEngine;

public class CMoveSmoother : MonoBehaviour
{
    Vector3 m_LastPos;

    const int POSITION_DELTA_BUFFER_MAXITEMS = 60;
    Vector3[] m_PositionBuffer = new Vector3[POSITION_DELTA_BUFFER_MAXITEMS];
    float[] m_TimeBuffer = new float[POSITION_DELTA_BUFFER_MAXITEMS];
    int m_BufferCounter;
    int m_BufferCounter_Last;
    Vector3 m_DeltaPosCtr;
    float m_TimeCtr;

    const float POSITION_DELTA_BUFFER_MAXTIME = 0.15f;
    const float MAX_DELTA_TIME = 0.05f;

    Transform m_Pivot;
    bool m_UpdateRotation;

    void Awake()
    {
        // Captured before OnEnable detaches the object, so the pivot is still known after
        // transform.parent has been set to null.
        m_Pivot = transform.parent;
    }

    void OnEnable()
    {
        transform.position = transform.parent.position;
        transform.rotation = transform.parent.rotation;

        m_LastPos = m_Pivot.position;

        m_BufferCounter_Last = 0;
        // Seeds the ring with zero-motion entries, so the first averages start near zero and do
        // not jump.
        m_BufferCounter = POSITION_DELTA_BUFFER_MAXITEMS / 12;
        m_TimeCtr = 0.1f; // already start in the middle to prevent weird position jumps /flames
        m_DeltaPosCtr.Set(0f, 0f, 0f);

        for (int i = 0; i <= m_BufferCounter; i++)
        {
            m_PositionBuffer[i].Set(0f, 0f, 0f);
            m_TimeBuffer[i] = m_TimeCtr / (float)m_BufferCounter;
        }

        transform.parent = null;
        m_UpdateRotation = true;
    }

    public void Deinit()
    {
        transform.parent = m_Pivot;
    }

    public void SetUpdateRotation(bool value)
    {
        m_UpdateRotation = value;
    }

    void LateUpdate()
    {
        float localtime = CRealtimeTiming.realTimeDelta;

        Vector3 newpos = m_Pivot.position;
        // Each recorded delta is damped to 85% of the pivot's real move.
        Vector3 deltapos = (newpos - m_LastPos) * 0.85f;

        // A long frame is scaled down to 0.05 s. A 0.1 s frame that moved 1 unit is recorded as
        // 0.425 units over 0.05 s.
        if (localtime > MAX_DELTA_TIME)
        {
            deltapos *= MAX_DELTA_TIME / localtime;
            localtime = MAX_DELTA_TIME;
        }

        m_PositionBuffer[m_BufferCounter] = deltapos;
        m_TimeBuffer[m_BufferCounter] = localtime;

        m_BufferCounter++;
        if (m_BufferCounter >= POSITION_DELTA_BUFFER_MAXITEMS)
            m_BufferCounter = 0;

        m_DeltaPosCtr += (deltapos * localtime);
        m_TimeCtr += localtime;
        // Drops the oldest entries until the window is under 0.15 s, and also when the write index
        // catches up with the read index, so that unread entries are never overwritten.
        while (m_TimeCtr >= POSITION_DELTA_BUFFER_MAXTIME || m_BufferCounter == m_BufferCounter_Last)
        {
            m_DeltaPosCtr -= (m_PositionBuffer[m_BufferCounter_Last] * m_TimeBuffer[m_BufferCounter_Last]);
            m_TimeCtr -= m_TimeBuffer[m_BufferCounter_Last];

            m_BufferCounter_Last++;
            if (m_BufferCounter_Last >= POSITION_DELTA_BUFFER_MAXITEMS)
                m_BufferCounter_Last = 0;
        }

        Vector3 averagedeltapos = m_DeltaPosCtr / m_TimeCtr;

        // With rotation updates off, the damped raw delta is applied without averaging, and the
        // rotation is left as it is.
        if (m_UpdateRotation)
        {
            transform.Translate(averagedeltapos, Space.World);
            transform.rotation = m_Pivot.rotation;
        }
        else
        {
            transform.Translate(deltapos, Space.World);
        }

        m_LastPos = newpos;
    }
}
