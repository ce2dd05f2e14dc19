// Stand-in for the Unity engine's JsonUtility: public fields (lists, arrays, nested serializable classes) to and
// from JSON with System.Text.Json; properties and engine object references are left out, as Unity does.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = MakeOptions(false);
		static readonly JsonSerializerOptions pretty = MakeOptions(true);

		static JsonSerializerOptions MakeOptions(bool indented)
		{
			DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
			resolver.Modifiers.Add(info =>
			{
				if (info.Kind != JsonTypeInfoKind.Object)
					return;
				for (int i = info.Properties.Count - 1; i >= 0; i--)
				{
					JsonPropertyInfo p = info.Properties[i];
					FieldInfo f = p.AttributeProvider as FieldInfo;
					if (f == null || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Object).IsAssignableFrom(f.FieldType))
						info.Properties.RemoveAt(i);
				}
			});
			JsonSerializerOptions o = new JsonSerializerOptions();
			// System.Text.Json reads and writes only public fields here, so private fields marked
			// SerializeField are left out, though Unity would write and read them.
			o.IncludeFields = true;
			o.WriteIndented = indented;
			o.NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals;
			o.TypeInfoResolver = resolver;
			return o;
		}

		public static string ToJson(object obj)
		{
			return ToJson(obj, false);
		}

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
				return "";
			return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : options);
		}

		public static T FromJson<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, options);
		}
	}
}
