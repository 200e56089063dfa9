// Stand-in for the Unity engine's Random: a xorshift128 generator that Random.seed restarts.
namespace UnityEngine
{
	public static class Random
	{
		static int s_Seed;
		static uint s_X, s_Y, s_Z, s_W;

		static Random() { seed = 0; }

		public static int seed
		{
			get { return s_Seed; }
			set
			{
				s_Seed = value;
				s_X = (uint)value;
				s_Y = s_X * 1812433253u + 1u;
				s_Z = s_Y * 1812433253u + 1u;
				s_W = s_Z * 1812433253u + 1u;
			}
		}

		static uint NextUInt()
		{
			uint t = s_X ^ (s_X << 11);
			s_X = s_Y; s_Y = s_Z; s_Z = s_W;
			s_W = s_W ^ (s_W >> 19) ^ t ^ (t >> 8);
			return s_W;
		}

		/// A number in [0, 1], both ends included.
		public static float value { get { return (NextUInt() & 0x7FFFFFu) / 8388607f; } }

		/// A float in [min, max], both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		/// An int in [min, max): max is excluded; min when both are equal.
		public static int Range(int min, int max)
		{
			if (min < max)
				return (int)((long)min + NextUInt() % (uint)((long)max - min));
			if (min > max)
				return (int)((long)min - NextUInt() % (uint)((long)min - max));
			return min;
		}
	}
}
