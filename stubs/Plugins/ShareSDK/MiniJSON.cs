// Stand-in for the MiniJSON class that comes with the ShareSDK plug-in: jsonEncode writes a value as JSON –
// dictionaries (Hashtable ...) as objects, other collections as arrays, strings escaped, numbers in invariant
// form, bool as true/false, null as null, anything else as its string.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace cn.sharesdk.unity3d
{
	/// <summary>
	/// Write checks the runtime type in a fixed order: a string is tested before IEnumerable so it
	/// is not written as an array of chars, and IDictionary is tested before IEnumerable so a
	/// Hashtable becomes an object whose keys are written through ToString.
	/// </summary>
	public class MiniJSON
	{
		public static string jsonEncode(object json)
		{
			StringBuilder sb = new StringBuilder();
			Write(json, sb);
			return sb.ToString();
		}

		static void Write(object value, StringBuilder sb)
		{
			if (value == null) sb.Append("null");
			else if (value is string) WriteString((string)value, sb);
			else if (value is bool) sb.Append((bool)value ? "true" : "false");
			else if (value is IDictionary)
			{
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry e in (IDictionary)value)
				{
					if (!first) sb.Append(',');
					first = false;
					WriteString(e.Key.ToString(), sb);
					sb.Append(':');
					Write(e.Value, sb);
				}
				sb.Append('}');
			}
			else if (value is IEnumerable)
			{
				sb.Append('[');
				bool first = true;
				foreach (object item in (IEnumerable)value)
				{
					if (!first) sb.Append(',');
					first = false;
					Write(item, sb);
				}
				sb.Append(']');
			}
			else if (value is char) WriteString(value.ToString(), sb);
			else if (IsNumber(value)) sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
			else WriteString(value.ToString(), sb);
		}

		static bool IsNumber(object value)
		{
			switch (Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
				case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
				case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
					return true;
			}
			return false;
		}

		static void WriteString(string s, StringBuilder sb)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
						else sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}
	}
}
