/*
 * Static cache, shared across the process, of head image textures keyed by uid, each stored with a
 * version and capped at 500 entries. Adding ignores null images and replaces a pooled entry only
 * with a strictly higher version. Lookups return the texture when the requested version is not
 * above the pooled one; asking for a newer version evicts the entry and returns null, which
 * callers treat as a signal to download.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 头像list
/// 0 - 500 id
/// </summary>
public class HeadImagePool
{
	private class HeadImageAndVersion
	{
		public Texture2D texture;
		public int version;

		public HeadImageAndVersion(Texture2D texture, int version)
		{
			this.texture = texture;
			this.version = version;
		}
	}

	private const int maxCount = 500;

	private static Dictionary<string, HeadImageAndVersion> pool = new Dictionary<string, HeadImageAndVersion>();
	private static int addCount = 0;
		
	public static void AddHeadImage(string uid, Texture2D image, int version = 0)
	{
		Debug.Log ("AddHeadImage()," + uid + "," + version);

		if(image == null)
		{
			return;
		}

		if(pool.ContainsKey(uid))
		{
			if(pool[uid].version < version)
			{
				pool[uid].texture = image;
				pool[uid].version = version;
			}
		}
		else if(pool.Count < maxCount)
		{
			pool.Add(uid, new HeadImageAndVersion(image, version));
		}
		else
		{
			// When full, the evicted entry is whichever key the dictionary enumeration yields
			// last; Dictionary does not guarantee that order.
			string removeKey = string.Empty;
			foreach(KeyValuePair<string, HeadImageAndVersion> pair in pool)
			{
				removeKey = pair.Key;
			}
			pool.Remove(removeKey);
			pool.Add(uid, new HeadImageAndVersion(image, version));
		}
	}

	public static Texture2D GetHeadImage(string uid, int version = 0)
	{
		Texture2D img = null;
			
		if(uid != null && pool.ContainsKey(uid))
		{
			if(version <= pool[uid].version)
			{
				img = pool[uid].texture;
			}
			else
			{
				RemoveHeadImage(uid);
			}
		}
		
		Debug.Log ("GetHeadImage()," + uid + "," + version + "," + img);
		return img;
	}

	public static void RemoveHeadImage(string uid)
	{
		if(uid != null && pool.ContainsKey(uid))
		{
			pool.Remove(uid);
		}
	}

	public static void ClearHeadImage()
	{
		pool.Clear();
	}
}
