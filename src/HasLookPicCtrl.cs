using UnityEngine;

/// <summary>
/// Remembers, per local player, which photos of a photo wall were already viewed, so a view is
/// counted once. Kept in PlayerPrefs.
/// </summary>
public class HasLookPicCtrl
{
	static string Key(string uid, int pictureId)
	{
		return "HasLookPic_" + LocalDataMgr.UID + "_" + uid + "_" + pictureId;
	}

	public static bool HasLookPic(string uid, int pictureId)
	{
		return PlayerPrefs.GetInt(Key(uid, pictureId), 0) == 1;
	}

	public static void SaveLookPic(string uid, int pictureId)
	{
		PlayerPrefs.SetInt(Key(uid, pictureId), 1);
		PlayerPrefs.Save();
	}
}
