// Stand-in for the Unity engine's Resources and TextAsset: assets the host registered, text files under the
// output's Resources folder, a blank texture for missing art, else null.
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text ?? "")) { }

		internal TextAsset(byte[] data)
		{
			this.data = data;
		}

		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
	}

	public static class Resources
	{
		static readonly string[] extensions = { ".txt", ".csv", ".json", ".bytes" };

		public static Object Load(string path)
		{
			return Load<Object>(path);
		}

		public static T Load<T>(string path) where T : Object
		{
			Object asset;
			if (Engine.resources.TryGetValue(path, out asset) && asset != null)
			{
				if (asset is T)
					return (T)asset;
				if (asset is GameObject && typeof(Component).IsAssignableFrom(typeof(T)))
					return ((GameObject)asset).GetComponent<T>();
				return null;
			}
			if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
			{
				foreach (string ext in extensions)
				{
					string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ext);
					if (File.Exists(file))
					{
						TextAsset text = new TextAsset(File.ReadAllBytes(file));
						text.name = Path.GetFileName(path);
						Engine.resources[path] = text;
						return text as T;
					}
				}
			}
			// Unity gives null for a missing texture; this stub makes a blank 2×2 Texture2D and
			// keeps it under that path.
			if (typeof(T) == typeof(Texture) || typeof(T) == typeof(Texture2D))
			{
				Texture2D blank = new Texture2D(2, 2);
				blank.name = Path.GetFileName(path);
				Engine.resources[path] = blank;
				return blank as T;
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}
}
