// Stand-in for the SimpleJSON library: only JSON.Parse and the JSONNode members the game reads
// (a string indexer, AsInt and Value), built on System.Text.Json.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		// Returns null for null, empty or broken text, else the root node.
		public static JSONNode Parse(string text)
		{
			if (string.IsNullOrEmpty(text))
				return null;
			try {
				using (JsonDocument doc = JsonDocument.Parse(text))
					return new JSONNode(doc.RootElement.Clone());
			}
			catch (JsonException) {
				return null;
			}
		}
	}

	// One node of a parsed tree. A missing key gives an empty node (AsInt 0, Value ""), never null.
	public class JSONNode
	{
		readonly JsonElement element;
		readonly bool empty;

		JSONNode()
		{
			empty = true;
		}

		internal JSONNode(JsonElement element)
		{
			this.element = element;
		}

		public JSONNode this[string key]
		{
			get {
				JsonElement child;
				if (!empty && key != null && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out child))
					return new JSONNode(child);
				return new JSONNode();
			}
		}

		// A number, or a string holding a whole number; 0 otherwise.
		public int AsInt
		{
			get {
				int i;
				return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : 0;
			}
		}

		// A string's text, a number's text as written, "" otherwise.
		public string Value
		{
			get {
				if (empty)
					return "";
				if (element.ValueKind == JsonValueKind.String)
					return element.GetString();
				if (element.ValueKind == JsonValueKind.Number)
					return element.GetRawText();
				return "";
			}
		}
	}
}
