// Stand-in for the SimpleJSON library: JSON.Parse gives a JSONNode read by key, parsed by System.Text.Json.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrEmpty(aJSON))
				return new JSONNode(null);
			using (JsonDocument doc = JsonDocument.Parse(aJSON))
				return new JSONNode(doc.RootElement.Clone());
		}
	}

	// A node of the parsed text; a key or index that is not there gives a node whose Value is null.
	public class JSONNode
	{
		readonly JsonElement? element;

		internal JSONNode(JsonElement? element) { this.element = element; }

		public JSONNode this[string aKey]
		{
			get
			{
				JsonElement child;
				if (element.HasValue && element.Value.ValueKind == JsonValueKind.Object && element.Value.TryGetProperty(aKey, out child))
					return new JSONNode(child);
				return new JSONNode(null);
			}
		}

		public string Value
		{
			get
			{
				if (!element.HasValue)
					return null;
				JsonElement e = element.Value;
				switch (e.ValueKind) {
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Null: return null;
				case JsonValueKind.Undefined: return null;
				default: return e.GetRawText();
				}
			}
		}

		public int AsInt
		{
			get
			{
				double d;
				string v = Value;
				if (v != null && double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
					return (int)d;
				return 0;
			}
		}

		public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

		public override string ToString() { return element.HasValue ? element.Value.GetRawText() : ""; }
	}
}
