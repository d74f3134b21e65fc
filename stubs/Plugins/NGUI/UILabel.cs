// Stand-in for NGUI's UILabel: the text (kept as given, NGUI colour tags such as [ff0000]..[-] included), font size,
// overflow method and size. No font is loaded, so text is measured with a fixed metric: a line is fontSize high,
// a wide (CJK / full-width) character is fontSize wide and any other one half of that; tags take no room.
// ResizeFreely makes the label take the size of its text whenever text or font size changes, ResizeHeight its
// height at the current width. Wrap fits a text into the label's width and a given height.
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight
	}

	static readonly Regex mTag = new Regex(@"^\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bius]|/?sub|/?sup|/?c|url=[^\]]*|/url)\]");

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			mChanged = true;
			FitSize();
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set
		{
			mFontSize = value;
			mChanged = true;
			FitSize();
		}
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set
		{
			mOverflow = value;
			FitSize();
		}
	}

	public override void MakePixelPerfect()
	{
		FitSize();
	}

	// Sizes the label to its text on one line per line break.
	public void AssumeNaturalSize()
	{
		float w = 0f;
		int lines = 1;
		Measure(mText, float.MaxValue, int.MaxValue, null, ref w, ref lines);
		mWidth = Mathf.Max(2, Mathf.CeilToInt(w));
		mHeight = Mathf.Max(2, lines * mFontSize);
		mChanged = true;
	}

	// Fits text into the label's width and the given height: final is the part that fits (with line breaks where
	// it wraps); true if all of it fits.
	public bool Wrap(string text, out string final, int height)
	{
		int maxLines = mFontSize > 0 ? height / mFontSize : 0;
		StringBuilder sb = new StringBuilder();
		float w = 0f;
		int lines = 1;
		bool all = maxLines > 0 && Measure(text ?? "", mWidth, maxLines, sb, ref w, ref lines);
		final = sb.ToString();
		return all;
	}

	void FitSize()
	{
		if (mOverflow == Overflow.ResizeFreely) AssumeNaturalSize();
		else if (mOverflow == Overflow.ResizeHeight)
		{
			float w = 0f;
			int lines = 1;
			Measure(mText, mWidth, int.MaxValue, null, ref w, ref lines);
			mHeight = Mathf.Max(2, lines * mFontSize);
		}
	}

	float CharWidth(char c)
	{
		return c >= 0x2E80 ? mFontSize : mFontSize * 0.5f;
	}

	// Lays text out in lines no wider than maxWidth, up to maxLines lines; copies what fits into sb (if given),
	// the widest line into width and the number of lines into lines. True if all of the text fits.
	bool Measure(string text, float maxWidth, int maxLines, StringBuilder sb, ref float width, ref int lines)
	{
		float line = 0f;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (c == '[')
			{
				Match m = mTag.Match(text.Substring(i));
				if (m.Success)
				{
					if (sb != null) sb.Append(m.Value);
					i += m.Length - 1;
					continue;
				}
			}
			if (c == '\n')
			{
				if (lines + 1 > maxLines) return false;
				lines++;
				line = 0f;
				if (sb != null) sb.Append(c);
				continue;
			}
			float cw = CharWidth(c);
			if (line > 0f && line + cw > maxWidth)
			{
				if (lines + 1 > maxLines) return false;
				lines++;
				line = 0f;
				if (sb != null) sb.Append('\n');
			}
			line += cw;
			if (line > width) width = line;
			if (sb != null) sb.Append(c);
		}
		return true;
	}
}
