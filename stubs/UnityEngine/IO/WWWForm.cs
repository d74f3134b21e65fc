// Stand-in for UnityEngine.WWWForm (url-encoded forms only) and the URL escaping of Unity 5 (its WWWTranscoder),
// which WWW.EscapeURL / UnEscapeURL and the form use. The escaping works on UTF-8 bytes: a space becomes '+';
// bytes below 32 or above 126 and the characters @&;:<>=?"'/\!#%+$,{}|^[]` become '%' and two lowercase hex
// digits; everything else (letters, digits, -_.*()~) is kept.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }

		// application/x-www-form-urlencoded: name=value pairs in the order added, joined by '&'.
		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in m_Fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(UrlEscaping.Escape(f.Key)).Append('=').Append(UrlEscaping.Escape(f.Value));
				}
				return Encoding.ASCII.GetBytes(sb.ToString());
			}
		}
	}

	internal static class UrlEscaping
	{
		const string Reserved = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";

		public static string Escape(string s)
		{
			if (s == null) return null;
			StringBuilder sb = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(s))
			{
				if (b == ' ') sb.Append('+');
				else if (b < 32 || b > 126 || Reserved.IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("x2"));
				else sb.Append((char)b);
			}
			return sb.ToString();
		}

		public static string Unescape(string s)
		{
			if (s == null) return null;
			List<byte> bytes = new List<byte>();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				int hex;
				if (c == '+') bytes.Add((byte)' ');
				else if (c == '%' && i + 2 < s.Length
					&& int.TryParse(s.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out hex))
				{
					bytes.Add((byte)hex);
					i += 2;
				}
				else if (char.IsHighSurrogate(c) && i + 1 < s.Length)
				{
					bytes.AddRange(Encoding.UTF8.GetBytes(s.Substring(i, 2)));
					i++;
				}
				else bytes.AddRange(Encoding.UTF8.GetBytes(c.ToString()));
			}
			return Encoding.UTF8.GetString(bytes.ToArray());
		}
	}
}
