// Stand-in for UnityEngine.Color and ColorUtility: RGBA floats in [0, 1], and the "#RRGGBB[AA]" parser.
using System.Globalization;

namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }

		/// <summary>
		/// Exact here; Unity's colour == is approximate, via Vector4.
		/// </summary>
		public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=(Color x, Color y) { return !(x == y); }

		public override bool Equals(object other) { return other is Color && this == (Color)other; }
		public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public static class ColorUtility
	{
		// "#RRGGBB" or "#RRGGBBAA" (hex); false and black-transparent when malformed.
		public static bool TryParseHtmlString(string htmlString, out Color color)
		{
			color = new Color(0f, 0f, 0f, 0f);
			if (string.IsNullOrEmpty(htmlString) || htmlString[0] != '#')
				return false;
			string hex = htmlString.Substring(1);
			// Unity also accepts #RGB, #RGBA and colour names such as red; this stub takes only
			// six or eight digits.
			if (hex.Length != 6 && hex.Length != 8)
				return false;
			uint v;
			if (!uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out v))
				return false;
			if (hex.Length == 6)
				v = (v << 8) | 0xFF;
			color = new Color(((v >> 24) & 0xFF) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
			return true;
		}
	}
}
