// Stand-in for UnityEngine.Texture, Texture2D and RenderTexture: blank images that know their size.
// Texture2D.LoadImage reads the size from PNG or JPEG bytes (the pixels are not decoded).
namespace UnityEngine
{
	public class Texture : Object
	{
		internal Texture() { }

		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// Takes the size from a PNG or JPEG; false (size unchanged) when the bytes are neither.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!ReadPngSize(data, out w, out h) && !ReadJpegSize(data, out w, out h))
				return false;
			width = w;
			height = h;
			return true;
		}

		static bool ReadPngSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null || d.Length < 24 || d[0] != 0x89 || d[1] != 'P' || d[2] != 'N' || d[3] != 'G')
				return false;
			w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
			h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
			return true;
		}

		static bool ReadJpegSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null || d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
				return false;
			int i = 2;
			while (i + 9 < d.Length)
			{
				if (d[i] != 0xFF) return false;
				byte marker = d[i + 1];
				if (marker == 0xFF) { i++; continue; }
				int len = (d[i + 2] << 8) | d[i + 3];
				// SOF0..SOF15 except DHT (C4), JPG (C8) and DAC (CC) carry the frame size
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					h = (d[i + 5] << 8) | d[i + 6];
					w = (d[i + 7] << 8) | d[i + 8];
					return true;
				}
				i += 2 + len;
			}
			return false;
		}
	}

	public class RenderTexture : Texture
	{
		internal RenderTexture() { }
	}
}
