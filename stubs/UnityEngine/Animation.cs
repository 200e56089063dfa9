// Stand-in for the Unity engine's legacy Animation: clips play for their length in game time and send their AnimationEvents; no pose is computed.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unity's WrapMode also has ClampForever (8), which holds the last frame and keeps the state
	/// playing; it is not defined here, so Advance handles only these four modes.
	/// </summary>
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4
	}

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName = string.Empty;
		public int intParameter;

		internal AnimationEvent Copy() { return (AnimationEvent)MemberwiseClone(); }
	}

	public sealed class AnimationClip : Object
	{
		List<AnimationEvent> m_Events = new List<AnimationEvent>();

		// the engine reads the length from the clip's curves; here the host sets it
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }

		// the clip keeps a copy, in time order
		public void AddEvent(AnimationEvent evt)
		{
			int i = 0;
			while (i < m_Events.Count && m_Events[i].time <= evt.time)
				i++;
			m_Events.Insert(i, evt.Copy());
		}

		internal List<AnimationEvent> EventList { get { return m_Events; } }
	}

	public sealed class AnimationState
	{
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip.length; } }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();

		public AnimationClip clip { get; set; }

		public AnimationState this[string name]
		{
			get { return m_States.Find(s => s.name == name); }
		}

		public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState state = this[newName];
			if (state == null)
			{
				state = new AnimationState();
				state.name = newName;
				state.speed = 1f;
				m_States.Add(state);
			}
			state.clip = clip;
			state.wrapMode = clip.wrapMode;
			if (this.clip == null)
				this.clip = clip;
		}

		// stops the others; a state already playing goes on without rewinding
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in m_States)
				if (s != state)
				{
					s.enabled = false;
					s.time = 0f;
				}
			if (!state.enabled)
			{
				state.enabled = true;
				state.time = 0f;
			}
			return true;
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}

		public bool isPlaying { get { return m_States.Exists(s => s.enabled); } }

		// moves the playing states on by the frame's game time and sends the events passed
		internal void Advance(float deltaTime)
		{
			foreach (AnimationState s in m_States.ToArray())
			{
				if (!s.enabled || !this)
					continue;
				float from = s.time;
				float to = from + deltaTime * s.speed;
				float length = s.length;
				bool loop = (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong) && length > 0f;
				while (loop && to >= length)
				{
					SendEvents(s, from, length);
					from = 0f;
					to -= length;
				}
				SendEvents(s, from, to);
				s.time = to;
				if (to >= length && (s.wrapMode == WrapMode.Default || s.wrapMode == WrapMode.Once))
				{
					s.enabled = false;
					s.time = 0f;
				}
			}
		}

		void SendEvents(AnimationState state, float from, float to)
		{
			foreach (AnimationEvent e in state.clip.EventList.ToArray())
			{
				if ((from == 0f ? e.time < 0f : e.time <= from) || e.time > to || e.time > state.length)
					continue;
				if (!SendEvent(e))
					Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
			}
		}

		// the receiver's one parameter picks the event's value: AnimationEvent or int
		bool SendEvent(AnimationEvent e)
		{
			bool received = false;
			foreach (Component c in gameObject.GetComponents<MonoBehaviour>())
			{
				for (System.Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				{
					MethodInfo m = null;
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == e.functionName && mi.GetParameters().Length <= 1)
							m = mi;
					if (m == null)
						continue;
					ParameterInfo[] ps = m.GetParameters();
					// Only an int parameter gets intParameter, and a receiver with any other
					// parameter type is handed the AnimationEvent itself; Unity's events also
					// carry float, string and object values, which it passes to receivers taking
					// those types.
					Engine.Invoke((MonoBehaviour)c, m, ps.Length == 1 ? new object[] { ps[0].ParameterType == typeof(int) ? e.intParameter : e } : null);
					received = true;
					break;
				}
			}
			return received;
		}
	}
}
