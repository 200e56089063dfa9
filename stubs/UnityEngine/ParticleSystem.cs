// Stand-in for the Unity engine's ParticleSystem: no particles; playing, emission and duration are kept in game time.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		bool m_Playing;
		double m_StartTime;

		public bool enableEmission { get; set; }
		public bool loop { get; set; }
		public float duration { get; set; }

		public ParticleSystem()
		{
			enableEmission = true;
			loop = true;
			duration = 5f;
		}

		// a system that does not loop stops after its duration
		public bool isPlaying { get { return m_Playing && (loop || Time.s_Time - m_StartTime < duration); } }

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				if (!ps.isPlaying)
				{
					ps.m_Playing = true;
					ps.m_StartTime = Time.s_Time;
				}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				ps.m_Playing = false;
		}

		ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
		}
	}
}
