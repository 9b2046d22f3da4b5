// Stand-in for MiniJSON: Json.Deserialize hands on to System.Text.Json and gives plain collections back.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON {
	public static class Json {
		/// <summary>
		/// Parses a JSON text. Objects come back as Dictionary&lt;string, object&gt;, arrays as
		/// List&lt;object&gt;, whole numbers as long, other numbers as double, then string, bool
		/// and null.
		/// </summary>
		public static object Deserialize(string json) {
			using (JsonDocument document = JsonDocument.Parse(json)) {
				return ToObject(document.RootElement);
			}
		}

		static object ToObject(JsonElement element) {
			switch (element.ValueKind) {
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JsonProperty property in element.EnumerateObject()) {
					dict[property.Name] = ToObject(property.Value);
				}
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in element.EnumerateArray()) {
					list.Add(ToObject(item));
				}
				return list;
			case JsonValueKind.Number:
				long whole;
				if (element.TryGetInt64(out whole)) {
					return whole;
				}
				return element.GetDouble();
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}
	}
}
