// Stand-in for the Unity engine's rendering types: Camera, Renderer/MeshRenderer, Material, Texture, Texture2D
// (with a real PNG encoder), RenderTexture and ParticleSystem. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public class Camera : Behaviour
	{
		[SerializeField] float fieldOfViewValue = 60f;
		[SerializeField] Color backgroundColorValue = new Color(0.19f, 0.3f, 0.47f, 0f);
		[SerializeField] RenderTexture targetTextureValue;

		public float fieldOfView { get { return fieldOfViewValue; } set { fieldOfViewValue = value; } }
		public Color backgroundColor { get { return backgroundColorValue; } set { backgroundColorValue = value; } }
		public RenderTexture targetTexture { get { return targetTextureValue; } set { targetTextureValue = value; } }

		public static Camera main
		{
			get
			{
				foreach (Object o in Engine.FindSceneObjects(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.CompareTag("MainCamera"))
						return c;
				}
				return null;
			}
		}

		/// <summary>
		/// Unity renders the camera's view when this is called; this stub's Render does nothing.
		/// </summary>
		public void Render()
		{
		}

		/// <summary>
		/// Unity projects through the camera's rotation and field of view and gives depth along the
		/// view as z; this stub maps each world unit to ten pixels from the screen centre and gives
		/// the straight-line distance as z.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			Vector3 d = position - cam;
			return new Vector3(d.x * 10f + Screen.width / 2f, d.y * 10f + Screen.height / 2f, d.magnitude);
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material() { }

		public Material(Material source)
		{
			CopyFrom(source);
			name = source.name;
		}

		internal void CopyFrom(Material source)
		{
			foreach (KeyValuePair<string, Texture> p in source.textures)
				textures[p.Key] = p.Value;
			foreach (KeyValuePair<string, Color> p in source.colors)
				colors[p.Key] = p.Value;
			foreach (KeyValuePair<string, float> p in source.floats)
				floats[p.Key] = p.Value;
		}

		public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
		}
	}

	public class Renderer : Component
	{
		[SerializeField] Material sharedMaterial;
		bool ownsMaterial;

		public Material material
		{
			get
			{
				if (!ownsMaterial && sharedMaterial != null)
				{
					sharedMaterial = new Material(sharedMaterial);
					sharedMaterial.name += " (Instance)";
				}
				if (sharedMaterial == null)
					sharedMaterial = new Material();
				ownsMaterial = true;
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				ownsMaterial = true;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class ParticleSystem : Component
	{
	}

	public class Texture : Object
	{
		internal int widthValue;
		internal int heightValue;

		public int width { get { return widthValue; } }
		public int height { get { return heightValue; } }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth)
		{
			widthValue = width;
			heightValue = height;
		}
	}

	public class Texture2D : Texture
	{
		readonly Color[] pixels;
		readonly TextureFormat format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			widthValue = width;
			heightValue = height;
			this.format = format;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < widthValue && y < heightValue)
				pixels[y * widthValue + x] = color;
		}

		/// <summary>
		/// Unity copies pixels from the active render target; this stub only paints the destination
		/// area black and ignores source.x and source.y.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, Color.black);
		}

		/// <summary>
		/// Unity uploads the pixels to the GPU here; this stub keeps them only in the array that
		/// EncodeToPNG reads, so Apply changes nothing.
		/// </summary>
		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			bool alpha = format != TextureFormat.RGB24;
			int channels = alpha ? 4 : 3;
			MemoryStream raw = new MemoryStream();
			for (int y = heightValue - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < widthValue; x++)
				{
					Color c = pixels[y * widthValue + x];
					raw.WriteByte(ToByte(c.r));
					raw.WriteByte(ToByte(c.g));
					raw.WriteByte(ToByte(c.b));
					if (alpha)
						raw.WriteByte(ToByte(c.a));
				}
			}
			MemoryStream compressed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(compressed, CompressionLevel.Optimal, true))
				raw.WriteTo(z);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteInt(header, 0, widthValue);
			WriteInt(header, 4, heightValue);
			header[8] = 8;
			header[9] = (byte)(alpha ? 6 : 2);
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", compressed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte ToByte(float f)
		{
			return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f);
		}

		static void WriteInt(byte[] b, int offset, int value)
		{
			b[offset] = (byte)(value >> 24);
			b[offset + 1] = (byte)(value >> 16);
			b[offset + 2] = (byte)(value >> 8);
			b[offset + 3] = (byte)value;
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] chunk = new byte[data.Length + 12];
			WriteInt(chunk, 0, data.Length);
			for (int i = 0; i < 4; i++)
				chunk[4 + i] = (byte)type[i];
			Array.Copy(data, 0, chunk, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < data.Length + 8; i++)
			{
				crc ^= chunk[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			WriteInt(chunk, data.Length + 8, (int)~crc);
			s.Write(chunk, 0, chunk.Length);
		}
	}
}
