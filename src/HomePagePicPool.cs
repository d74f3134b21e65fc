using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Photo-wall pictures already downloaded, keyed by uid with the version they were loaded at, so
/// a newer version is downloaded again. Holds at most maxCount pictures.
/// </summary>
public class HomePagePicPool
{
	private class PicAndVersion
	{
		public Texture2D texture;
		public int version;

		public PicAndVersion(Texture2D texture, int version)
		{
			this.texture = texture;
			this.version = version;
		}
	}

	private const int maxCount = 100;

	private static Dictionary<string, PicAndVersion> pool = new Dictionary<string, PicAndVersion>();

	public static void AddHeadImage(string uid, Texture2D image, int version = 0)
	{
		if (uid == null || image == null)
		{
			return;
		}

		PicAndVersion old;
		if (pool.TryGetValue(uid, out old))
		{
			// An older copy never replaces a newer one.
			if (old.version <= version)
			{
				old.texture = image;
				old.version = version;
			}
			return;
		}
		if (pool.Count >= maxCount)
		{
			// Full: one entry makes room, the first the dictionary gives.
			foreach (string key in pool.Keys)
			{
				pool.Remove(key);
				break;
			}
		}
		pool.Add(uid, new PicAndVersion(image, version));
	}

	/// <summary>
	/// Null when nothing is kept for the uid or the kept copy is older than version; an older copy
	/// is dropped.
	/// </summary>
	public static Texture2D GetHeadImage(string uid, int version = 0)
	{
		PicAndVersion pic;
		if (uid == null || !pool.TryGetValue(uid, out pic))
		{
			return null;
		}
		if (version > pic.version)
		{
			pool.Remove(uid);
			return null;
		}
		return pic.texture;
	}
}
