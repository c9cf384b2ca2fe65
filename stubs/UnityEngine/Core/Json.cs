// Part of the stand-in for the Unity engine: JsonUtility (public and [SerializeField] fields, arrays, List<T>, nested [Serializable] classes).
using System;
using System.Collections;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Only reading is offered here, whereas Unity's JsonUtility also has ToJson and
	/// FromJsonOverwrite.
	/// </summary>
	public static class JsonUtility
	{
		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			JsonDocument doc;
			try { doc = JsonDocument.Parse(json); }
			catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
			using (doc)
			{
				if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
				var o = Ser.New(type);
				Fill(o, doc.RootElement);
				return o;
			}
		}

		static void Fill(object o, JsonElement e)
		{
			foreach (var f in Ser.Fields(o.GetType()))
				if (e.TryGetProperty(f.Name, out var v) && Read(v, f.FieldType, out var r)) f.SetValue(o, r);
		}

		static bool Read(JsonElement v, Type t, out object r)
		{
			r = null;
			var k = v.ValueKind;
			if (t == typeof(string)) { r = k == JsonValueKind.String ? v.GetString() : null; return k == JsonValueKind.String || k == JsonValueKind.Null; }
			if (t == typeof(bool)) { r = k == JsonValueKind.True; return k == JsonValueKind.True || k == JsonValueKind.False; }
			if (t.IsEnum || t.IsPrimitive)
			{
				if (k != JsonValueKind.Number) return false;
				if (t.IsEnum) r = Enum.ToObject(t, v.GetInt64());
				else if (t == typeof(float) || t == typeof(double)) r = Convert.ChangeType(v.GetDouble(), t);
				else r = Convert.ChangeType(v.TryGetInt64(out var l) ? l : (object)v.GetDouble(), t);
				return true;
			}
			if (t.IsArray || Ser.IsList(t))
			{
				if (k != JsonValueKind.Array) return false;
				var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				var items = v.EnumerateArray().Select(x => Read(x, et, out var y) ? y : et.IsValueType ? Activator.CreateInstance(et) : null).ToArray();
				if (t.IsArray) { var a = Array.CreateInstance(et, items.Length); for (int i = 0; i < items.Length; i++) a.SetValue(items[i], i); r = a; }
				else { var l = (IList)Activator.CreateInstance(t); foreach (var x in items) l.Add(x); r = l; }
				return true;
			}
			if (k == JsonValueKind.Object && (Ser.IsUserClass(t) || t.IsValueType && Ser.IsEngine(t)))
			{
				r = Ser.New(t);
				Fill(r, v);
				return true;
			}
			return false;
		}
	}
}
