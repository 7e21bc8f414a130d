// Stand-in for the Unity engine's Random: Range (int max exclusive, float max inclusive) and value.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random source = new System.Random(1);

		public static int seed { set { source = new System.Random(value); } }
		public static float value { get { return (float)source.NextDouble(); } }
		public static int Range(int min, int max) { return max <= min ? min : source.Next(min, max); }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
				return v;
			}
		}
	}
}
