// Stand-in for the Unity engine's Application, Screen and Debug: data folder, level loading, reachability,
// screen size/orientation and console logging.
using System;

namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		Landscape = 3,
		LandscapeRight = 4,
		AutoRotation = 5
	}

	public static class Application
	{
		static string dataPath;

		/// <summary>
		/// Unlike Unity's fixed per-app folder, this comes from Engine.SetDataPath: the host's
		/// path, GAME_DATA_PATH or a temp folder.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null)
					Engine.SetDataPath(null);
				return dataPath;
			}
			internal set { dataPath = value; }
		}

		public static int loadedLevel { get; internal set; }

		/// <summary>
		/// Never reports carrier data: only LAN while Engine.InternetReachable is set, otherwise
		/// not reachable.
		/// </summary>
		public static NetworkReachability internetReachability
		{
			get { return Engine.InternetReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		public static void LoadLevel(int index)
		{
			Engine.requestedLevel = index;
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;

		public static ScreenOrientation orientation
		{
			get { return width >= height ? ScreenOrientation.Landscape : ScreenOrientation.Portrait; }
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Out.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}
	}
}
