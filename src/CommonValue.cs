/*
 * Gathers game-wide constants and a few mutable static flags. These cover layout offsets, build
 * and update switches, sprite name tables, bomb id lists, and platform answers fixed in code.
 */
using UnityEngine;

public class CommonValue
{
	public static int sh = 0;
	public static bool UseCollider = true;
	public static readonly float PlayerOffset = 0.08f;
    public static readonly float WarningBoxHeight = 0.08f;
    public static readonly float LinkBomb = 0.1f;
    public static readonly float FixedNpcOffset = 0.5f;
    public static readonly float StandBoxHeight = 0.03f;
	public static readonly int Female = 2;
	public static readonly string GameName = "BomberMan";
	public static readonly string ResWebUrl = "https://cdn.example/bombman/";
	public static readonly string ABListFileName = "bbfiles.txt";
	public static readonly bool OnLineMode = false;
    public static readonly bool PublishWithoutAssetBundle = true;
	public static readonly bool ForceUpdate = false;
	public static readonly bool UseAssetBundle = false;
	public static readonly int nameYOffset = 100;
	public static readonly int crownYOffset = 136;
	public static readonly int pickUpYOffset = 80;
	public static readonly int goldCircle = 100;
	/// <summary>
	/// These flags are plain statics, so other code can change them at runtime.
	/// </summary>
	public static bool IsShowLog = false;
	public static bool IsReceiveLog = false;
	public static bool HasShowNotice = false;
	public static readonly float SamplePositionDistance = 0.5f;


	/// <summary>
	/// Both kill-count thresholds are writable ints, not readonly.
	/// </summary>
	public static int ShowContinuousKillCount = 4;

	public static int ShowMaxKilllCount = 9;
	public static int TimestampOffset = 0;
	public static readonly string SecretKey = "YOUR_SECRET_KEY";
	public static readonly string ReportKey = "YOUR_REPORT_KEY";
	public static readonly string SaveOnlineGameEndTimeName = "SaveOnlineGameEndTimeName";

	public static string ChannelName
	{
		get
		{
            // This always returns the same constant channel name.
            return "pop360";
        }
	}
	public static string ClientVersion
	{
		get
		{
			// Forwards to GameConfig, so the value matches whatever GameConfig reports at call
			// time.
			return GameConfig.ClientVersion;
		}
	}
	public static readonly string[] randomIconNames = { "y-touxiang1", "y-touxiang2", "y-touxiang3", "y-touxiang4", "y-touxiang5", "y-touxiang6" };
	/// <summary>
	/// Index i of each digit table holds the sprite name ending in i, so a digit indexes it
	/// directly, as numSpName[7] does for 7.
	/// </summary>
	public static string[] numSpName = { "x-0", "x-1", "x-2", "x-3", "x-4", "x-5", "x-6", "x-7", "x-8", "x-9" };
	public static string[] numSpNameF = { "f-0", "f-1", "f-2", "f-3", "f-4", "f-5", "f-6", "f-7", "f-8", "f-9" };
	public static string[] numSpNameAchievement = { "j-0", "j-1", "j-2", "j-3", "j-4", "j-5", "j-6", "j-7", "j-8", "j-9" };

	/// <summary>
	/// Both id arrays have five entries and differ only in their first one.
	/// </summary>
	public static int[] bombConfigIDs = {701,102,103,104,105};
	public static int[] bombFxConfigIDs = { 101, 102, 103, 104, 105 };

	public static bool IsMobile
	{
		get
		{
            // IsMobile is always true and IsIOS is always false, whatever the device.
            return true;
		}
	}
	public static bool IsIOS
	{
		get
		{
            return false;
		}
	}
}
