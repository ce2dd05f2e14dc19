// Stand-in for the Unity engine's Time: scaled and unscaled frame time, driven by Engine.Step.
namespace UnityEngine
{
	public static class Time
	{
		internal static double timeValue;
		internal static double unscaledTimeValue;
		static float timeScaleValue = 1f;

		public static float time { get { return (float)timeValue; } }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get { return (float)unscaledTimeValue; } }
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float timeScale
		{
			get { return timeScaleValue; }
			set { timeScaleValue = value < 0f ? 0f : value; }
		}

		internal static void Reset()
		{
			timeValue = 0;
			unscaledTimeValue = 0;
			timeScaleValue = 1f;
			deltaTime = 0f;
			frameCount = 0;
			fixedDeltaTime = 0.02f;
		}
	}
}
