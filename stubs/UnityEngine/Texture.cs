// Stand-in for the Unity engine's Texture, Texture2D and RenderTexture: blank images that keep only their size.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		static Texture2D s_White;

		public static Texture2D whiteTexture { get { return s_White ?? (s_White = new Texture2D(4, 4)); } }

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class RenderTexture : Texture
	{
	}
}
