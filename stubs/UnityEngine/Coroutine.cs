// Stand-in for the Unity engine's coroutine types: Coroutine, YieldInstruction, WaitForSeconds, WaitForFixedUpdate.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	// a running IEnumerator of a behaviour, stepped by the frame loop
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		internal object m_Wait;
		internal double m_ResumeTime;
		internal int m_StepFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_Owner = owner;
			m_Routine = routine;
			m_MethodName = methodName;
		}

		internal bool IsReady(bool fixedPhase)
		{
			if (m_Done || m_StepFrame == Time.frameCount)
				return false;
			if (m_Wait is WaitForFixedUpdate)
				return fixedPhase;
			if (fixedPhase)
				return false;
			if (m_Wait is WaitForSeconds)
				return Time.s_Time + 1e-6 >= m_ResumeTime;
			if (m_Wait is Coroutine)
				return ((Coroutine)m_Wait).m_Done;
			return true;
		}

		internal void Step()
		{
			m_StepFrame = Time.frameCount;
			m_Wait = null;
			bool more;
			try
			{
				more = m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (m_Done)
				return;
			if (!more)
			{
				Stop();
				// a coroutine waiting for this one goes on at once, as in the engine
				foreach (Coroutine c in Engine.s_Coroutines.ToArray())
					if (c.m_Wait == this && !c.m_Done)
						c.Step();
				return;
			}
			object wait = m_Routine.Current;
			if (wait is WaitForSeconds)
				m_ResumeTime = Time.s_Time + ((WaitForSeconds)wait).m_Seconds;
			else if (wait is IEnumerator)
				wait = Engine.StartCoroutine(m_Owner, (IEnumerator)wait, null);
			m_Wait = wait;
		}

		internal void Stop()
		{
			m_Done = true;
			Engine.s_Coroutines.Remove(this);
		}
	}
}
