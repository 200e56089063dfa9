// Stand-in for the Unity engine's Material and Shader: named shader and property values, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		internal static Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		// every shader name exists; the same name gives the same shader
		public static Shader Find(string name)
		{
			Shader s;
			if (!s_Shaders.TryGetValue(name, out s))
			{
				s = new Shader();
				s.name = name;
				s_Shaders[name] = s;
			}
			return s;
		}
	}

	public class Material : Object
	{
		Dictionary<string, object> m_Properties = new Dictionary<string, object>();

		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetColor(string propertyName, Color color) { m_Properties[propertyName] = color; }
		// an unset colour is white, as the engine's shaders start
		public Color GetColor(string propertyName) { object v; return m_Properties.TryGetValue(propertyName, out v) ? (Color)v : Color.white; }
		public void SetTexture(string propertyName, Texture texture) { m_Properties[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { object v; return m_Properties.TryGetValue(propertyName, out v) ? (Texture)v : null; }
	}
}
