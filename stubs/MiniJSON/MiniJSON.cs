// Stand-in for the MiniJSON plug-in: jsonEncode as the scripts call it, with the writing handed to
// System.Text.Json.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public static class MiniJSON
{
	/// <summary>
	/// Writes a Hashtable or other IDictionary, an IList or array, a string, a number, a bool or null as JSON.
	/// Numbers are written in the invariant culture, doubles without a needless fraction (12.0 gives 12).
	/// </summary>
	public static string jsonEncode(object json)
	{
		using (MemoryStream _Stream = new MemoryStream())
		{
			using (Utf8JsonWriter _Writer = new Utf8JsonWriter(_Stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			{
				Write(_Writer, json);
			}
			return Encoding.UTF8.GetString(_Stream.ToArray());
		}
	}

	static void Write(Utf8JsonWriter _Writer, object _Value)
	{
		if (_Value == null)
			_Writer.WriteNullValue();
		else if (_Value is string)
			_Writer.WriteStringValue((string)_Value);
		else if (_Value is bool)
			_Writer.WriteBooleanValue((bool)_Value);
		else if (_Value is int)
			_Writer.WriteNumberValue((int)_Value);
		else if (_Value is long)
			_Writer.WriteNumberValue((long)_Value);
		else if (_Value is float)
			_Writer.WriteNumberValue((float)_Value);
		else if (_Value is double)
			_Writer.WriteNumberValue((double)_Value);
		else if (_Value is IDictionary)
		{
			_Writer.WriteStartObject();
			foreach (DictionaryEntry _Entry in (IDictionary)_Value)
			{
				_Writer.WritePropertyName(Convert.ToString(_Entry.Key, CultureInfo.InvariantCulture));
				Write(_Writer, _Entry.Value);
			}
			_Writer.WriteEndObject();
		}
		else if (_Value is IList)
		{
			_Writer.WriteStartArray();
			foreach (object _Item in (IList)_Value)
				Write(_Writer, _Item);
			_Writer.WriteEndArray();
		}
		else
			_Writer.WriteStringValue(Convert.ToString(_Value, CultureInfo.InvariantCulture));
	}
}
