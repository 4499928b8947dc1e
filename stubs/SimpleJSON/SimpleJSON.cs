// Stand-in for the SimpleJSON plug-in: JSON.Parse and the JSONNode members the scripts call,
// with the parsing handed to System.Text.Json.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			using (JsonDocument _Doc = JsonDocument.Parse(aJSON))
			{
				return new JSONNode(_Doc.RootElement.Clone());
			}
		}
	}

	/// <summary>
	/// One value of a parsed document. A missing key or an index out of range gives a "lazy" node:
	/// not a C# null, but equal to null, with a null Value and 0 for Count, AsInt and AsDouble.
	/// </summary>
	public class JSONNode
	{
		private readonly JsonElement _Element;
		private readonly bool _Lazy;

		internal JSONNode(JsonElement _Element)
		{
			this._Element = _Element;
		}

		private JSONNode()
		{
			_Lazy = true;
		}

		public int Count
		{
			get
			{
				if (_Lazy)
					return 0;
				if (_Element.ValueKind == JsonValueKind.Array)
					return _Element.GetArrayLength();
				if (_Element.ValueKind != JsonValueKind.Object)
					return 0;
				int _Count = 0;
				foreach (JsonProperty _Property in _Element.EnumerateObject())
					++_Count;
				return _Count;
			}
		}

		/// <summary>
		/// A string unquoted, a number, true, false or null as its JSON text, an object or array as "",
		/// a missing node as null.
		/// </summary>
		public string Value
		{
			get
			{
				if (_Lazy)
					return null;
				switch (_Element.ValueKind)
				{
				case JsonValueKind.String:
					return _Element.GetString();
				case JsonValueKind.Object:
				case JsonValueKind.Array:
					return "";
				default:
					return _Element.GetRawText();
				}
			}
		}

		public double AsDouble
		{
			get
			{
				double _Result;
				if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out _Result))
					return _Result;
				return 0;
			}
		}

		public int AsInt
		{
			get
			{
				int _Result;
				if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _Result))
					return _Result;
				return (int)AsDouble;
			}
		}

		public virtual JSONNode this[string aKey]
		{
			get
			{
				if (_Lazy)
					return new JSONNode();
				if (_Element.ValueKind != JsonValueKind.Object)
					return null;
				JsonElement _Child;
				if (aKey != null && _Element.TryGetProperty(aKey, out _Child))
					return new JSONNode(_Child);
				return new JSONNode();
			}
		}

		/// <summary>
		/// The element of an array, or the value of an object's member in document order.
		/// </summary>
		public virtual JSONNode this[int aIndex]
		{
			get
			{
				if (_Lazy)
					return new JSONNode();
				if (_Element.ValueKind == JsonValueKind.Array)
				{
					if (aIndex >= 0 && aIndex < _Element.GetArrayLength())
						return new JSONNode(_Element[aIndex]);
					return new JSONNode();
				}
				if (_Element.ValueKind != JsonValueKind.Object)
					return null;
				int _Num = 0;
				foreach (JsonProperty _Property in _Element.EnumerateObject())
				{
					if (_Num++ == aIndex)
						return new JSONNode(_Property.Value);
				}
				return new JSONNode();
			}
		}

		public static implicit operator string(JSONNode d)
		{
			return ReferenceEquals(d, null) ? null : d.Value;
		}

		/// <summary>
		/// The JSON text of the node (a string comes out quoted); "" for a missing node.
		/// </summary>
		public override string ToString()
		{
			return _Lazy ? "" : _Element.GetRawText();
		}

		/// <summary>
		/// A C# null, a missing node and a JSON null are all equal to null; other nodes are equal only to themselves.
		/// </summary>
		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(a, b))
				return true;
			return IsNull(a) && IsNull(b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		private static bool IsNull(object _Node)
		{
			JSONNode _JSONNode = _Node as JSONNode;
			if (!ReferenceEquals(_JSONNode, null))
				return _JSONNode._Lazy || _JSONNode._Element.ValueKind == JsonValueKind.Null;
			return _Node == null;
		}
	}
}
