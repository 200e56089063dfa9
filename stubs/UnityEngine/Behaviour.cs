// Stand-in for the Unity engine's Behaviour: a component that can be enabled and disabled (OnEnable/OnDisable for scripts).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (this is MonoBehaviour)
					Engine.RefreshState((MonoBehaviour)this);
			}
		}
	}
}
