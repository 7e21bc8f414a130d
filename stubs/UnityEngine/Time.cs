// Stand-in for the Unity engine's Time: a fixed frame step, scaled by timeScale, with fixed steps for physics.
namespace UnityEngine
{
	public static class Time
	{
		internal const float frameStep = 0.02f;
		static float scaledTime, fixedScaledTime, unscaled;
		static int frames;
		internal static bool inFixedStep;

		public static float timeScale { get; set; } = 1f;
		public static float time { get { return inFixedStep ? fixedScaledTime : scaledTime; } }
		public static float fixedTime { get { return fixedScaledTime; } }
		/// <summary>
		/// Outside fixed steps deltaTime is always 0.02 times timeScale rather than the measured
		/// frame time that Unity gives.
		/// </summary>
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameStep * timeScale; } }
		public static float unscaledDeltaTime { get { return frameStep; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float realtimeSinceStartup { get { return unscaled; } }
		public static float timeSinceLevelLoad { get { return scaledTime - Application.levelLoadTime; } }
		public static int frameCount { get { return frames; } }

		internal static void BeginFrame()
		{
			frames++;
			unscaled += frameStep;
			scaledTime += frameStep * timeScale;
		}
		internal static void BeginFixedStep()
		{
			inFixedStep = true;
			fixedScaledTime += fixedDeltaTime;
		}
		internal static void Reset()
		{
			scaledTime = fixedScaledTime = unscaled = 0f;
			frames = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			inFixedStep = false;
		}
	}
}
