// Stand-in for the Unity asset-store "JSON Object" (JSONObject): parsing handed to System.Text.Json.
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

public class JSONObject
{
	static readonly JsonSerializerOptions Raw = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	readonly JsonNode node;

	JSONObject(JsonNode node) { this.node = node; }

	public static JSONObject Create(string json) { return new JSONObject(JsonNode.Parse(json)); }

	// Items of an array or object; -1 for a scalar.
	public int Count { get { return node is JsonArray a ? a.Count : node is JsonObject o ? o.Count : -1; } }

	// null past the end, as the asset's list lookup gives.
	public JSONObject this[int index]
	{
		get { return node is JsonArray a ? (index < a.Count ? new JSONObject(a[index]) : null) : node is JsonObject o ? new JSONObject(o.GetAt(index).Value) : null; }
	}

	// null when the field is missing.
	public JSONObject GetField(string name)
	{
		return node is JsonObject o && o.TryGetPropertyValue(name, out JsonNode v) ? new JSONObject(v) : null;
	}

	// JSON text: strings quoted, non-ASCII kept as raw characters.
	public override string ToString() { return node == null ? "null" : node.ToJsonString(Raw); }
}
