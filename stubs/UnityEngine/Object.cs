// Stand-in for the Unity engine's Object: name, null once destroyed, Destroy at frame end, Instantiate of prefabs, FindObjectsOfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = string.Empty;
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public static implicit operator bool(Object exists) { return !ReferenceEquals(exists, null) && !exists.m_Destroyed; }

		// as in the engine, a destroyed object compares equal to null
		public static bool operator ==(Object x, Object y)
		{
			if (ReferenceEquals(x, null))
				return ReferenceEquals(y, null) || y.m_Destroyed;
			if (ReferenceEquals(y, null))
				return x.m_Destroyed;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		/// <summary>
		/// Equals is plain reference equality in this stub, so a destroyed object does not Equal
		/// null, unlike Unity, whose Equals agrees with the == operator.
		/// </summary>
		public override bool Equals(object o) { return base.Equals(o); }

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (obj)
				Engine.s_PendingDestroys.Add(new KeyValuePair<Object, double>(obj, t > 0f ? Time.s_Time + t : double.MinValue));
		}

		public static Object Instantiate(Object original)
		{
			return Instantiate(original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiate(original, (GameObject go) => { go.transform.position = position; go.transform.rotation = rotation; });
		}

		// the code instantiates prefabs (or their components) only: the prefab's builder runs again
		static Object Instantiate(Object original, Action<GameObject> place)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
			// An object without a prefab builder throws here, unlike Unity, which can copy any
			// object, including one in the scene.
			if (source == null || source.m_PrefabBuilder == null)
				throw new NotSupportedException("Instantiate: '" + original + "' is not a registered prefab");
			Func<GameObject> builder = source.m_PrefabBuilder;
			GameObject clone = Engine.Build(() =>
			{
				GameObject go = builder();
				go.m_PrefabBuilder = builder;
				go.name = source.name + "(Clone)";
				if (place != null)
					place(go);
				return go;
			});
			if (original is GameObject)
				return clone;
			Component[] same = source.GetComponents(original.GetType());
			return clone.GetComponents(original.GetType())[Array.IndexOf(same, original)];
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		// the active objects of the scene, in an array of exactly that element type
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			if (typeof(GameObject).IsAssignableFrom(type))
			{
				foreach (GameObject go in Engine.s_Objects)
					if (go.activeInHierarchy)
						found.Add(go);
			}
			else
			{
				foreach (Component c in Engine.ActiveComponents())
					if (type.IsInstanceOfType(c))
						found.Add(c);
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (target is Component)
				go = ((Component)target).gameObject;
			if (go != null)
				go.transform.root.gameObject.m_DontDestroyOnLoad = true;
		}
	}
}
