// Stand-in for the SimpleJSON library, reading over System.Text.Json: a missing key reads as an empty
// node.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		protected JsonElement m_element;

		internal JSONNode(JsonElement element)
		{
			m_element = element;
		}

		public static JSONNode Parse(string aJSON)
		{
			return Wrap(JsonDocument.Parse(aJSON).RootElement);
		}

		static JSONNode Wrap(JsonElement element)
		{
			return element.ValueKind == JsonValueKind.Array ? new JSONArray(element) : new JSONNode(element);
		}

		public JSONNode this[string aKey]
		{
			get { return Wrap(m_element.ValueKind == JsonValueKind.Object && m_element.TryGetProperty(aKey, out JsonElement value) ? value : default(JsonElement)); }
		}

		public JSONNode this[int aIndex]
		{
			// An index out of range, or an index into a node that is not an array, throws here,
			// unlike SimpleJSON, which gives a placeholder or null node.
			get { return Wrap(m_element[aIndex]); }
		}

		public string Value
		{
			get
			{
				switch (m_element.ValueKind)
				{
					case JsonValueKind.String: return m_element.GetString();
					case JsonValueKind.Undefined: return "";
					default: return m_element.GetRawText();
				}
			}
		}

		public float AsFloat
		{
			get { return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : 0f; }
		}
	}

	public class JSONArray : JSONNode
	{
		internal JSONArray(JsonElement element) : base(element)
		{
		}

		public int Count
		{
			get { return m_element.GetArrayLength(); }
		}
	}
}
