// Stand-in for the Unity engine's Resources: the prefabs and blank textures the host registered, loaded once per path.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// the asset registered for the path, or null as for a missing asset
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Engine.LoadResource(path);
			if (asset is GameObject && typeof(Component).IsAssignableFrom(systemTypeInstance))
				return ((GameObject)asset).GetComponent(systemTypeInstance);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
	}
}
