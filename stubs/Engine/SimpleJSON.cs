// Stand-in for SimpleJSON: JSON.Parse and the node members that the scripts read, the parsing handed
// on to System.Text.Json. A missing key gives a node that compares equal to null.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON) => new JSONNode(JsonDocument.Parse(aJSON).RootElement);
    }

    public class JSONNode
    {
        readonly JsonElement? element;

        internal JSONNode(JsonElement? element)
        {
            this.element = element?.ValueKind == JsonValueKind.Null ? null : element;
        }

        public JSONNode this[string aKey] =>
            new JSONNode(element?.ValueKind == JsonValueKind.Object && element.Value.TryGetProperty(aKey, out var value) ? value : (JsonElement?)null);

        public string Value => element == null ? "" : element.Value.ValueKind == JsonValueKind.String ? element.Value.GetString() : element.Value.GetRawText();

        public bool AsBool => bool.TryParse(Value, out var b) ? b : !string.IsNullOrEmpty(Value);

        public int AsInt => double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? (int)d : 0;

        public static bool operator ==(JSONNode a, object b) => b is null ? a is null || a.element == null : ReferenceEquals(a, b);

        public static bool operator !=(JSONNode a, object b) => !(a == b);

        public override bool Equals(object obj) => this == obj;

        public override int GetHashCode() => element?.GetRawText().GetHashCode() ?? 0;
    }
}
