using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Time, rank, colour and direction helpers. Timestamps are Unix seconds; dates are local time.
/// </summary>
public static class MathUtil
{
    /// <summary>
    /// 1970-01-01 00:00 UTC in local time; adding a Unix timestamp in seconds gives its local date.
    /// </summary>
    public static DateTime date1970
    {
        get { return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime(); }
    }

    /// <summary>
    /// The device clock in Unix seconds.
    /// </summary>
    public static int GetTimestamp()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// The server clock in Unix seconds: the device clock plus the offset measured at login.
    /// </summary>
    public static int GetServerTimestamp()
    {
        return GetTimestamp() + CommonValue.TimestampOffset;
    }

    public static DateTime GetDateTime(int timestamp)
    {
        return DateTimeOffset.FromUnixTimeSeconds(timestamp).LocalDateTime;
    }

    /// <summary>
    /// Whole seconds from a to b; negative when b is earlier.
    /// </summary>
    public static int GetDateTimeDiff(DateTime a, DateTime b)
    {
        return (int)(b - a).TotalSeconds;
    }

    /// <summary>
    /// Splits a star total into the rank it falls in: level is the rank's Id, starInLevel the
    /// stars gained since the rank's first star (0 on entering it), and config the rank's row. A
    /// total outside every rank gives null with 0 and 0.
    /// </summary>
    public static void GetLevel(uint totalStar, out uint level, out uint starInLevel, out LevelConfig config)
    {
        int star = (int)totalStar;
        config = LevelConfig.GetDataByStar(star);
        level = 0;
        starInLevel = 0;
        if (config == null)
        {
            return;
        }
        // A rank covers one unbroken range of stars, so its first star is the lowest total that
        // still maps to the same row.
        int low = 0, high = star;
        while (low < high)
        {
            int mid = low + (high - low) / 2;
            if (LevelConfig.GetDataByStar(mid) == config)
                high = mid;
            else
                low = mid + 1;
        }
        level = (uint)config.Id;
        starInLevel = (uint)(star - low);
    }

    /// <summary>
    /// 0xRRGGBB and an alpha of 0-255.
    /// </summary>
    public static Color ToColor(int rgb, int alpha)
    {
        return new Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f, alpha / 255f);
    }

    /// <summary>
    /// A shuffled copy holding count elements of the list (all of them when count is 0 or more
    /// than the list has). The list itself is left as it is.
    /// </summary>
    public static List<T> GetRandomList<T>(List<T> list, int count)
    {
        List<T> result = new List<T>(list);
        for (int i = result.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = result[i];
            result[i] = result[j];
            result[j] = temp;
        }
        if (count > 0 && count < result.Count)
        {
            result.RemoveRange(count, result.Count - count);
        }
        return result;
    }

    /// <summary>
    /// The grid axis nearest to the facing on the ground plane: +x, -x, +z or -z.
    /// </summary>
    public static Vector3 CheckSkillDir(Vector3 forward)
    {
        if (Mathf.Abs(forward.x) >= Mathf.Abs(forward.z))
            return new Vector3(forward.x >= 0 ? 1f : -1f, 0, 0);
        return new Vector3(0, 0, forward.z >= 0 ? 1f : -1f);
    }

    /// <summary>
    /// Straightens a stick direction on the ground plane: within 22.5 degrees of a grid axis it
    /// becomes that axis, otherwise it keeps its heading. The result has length 1 (or is zero).
    /// </summary>
    public static Vector3 MakeStraight(Vector3 dir)
    {
        dir.y = 0;
        if (IsZero(dir))
            return Vector3.zero;
        float ax = Mathf.Abs(dir.x), az = Mathf.Abs(dir.z);
        if (az <= ax * StraightTan)
            dir.z = 0;
        else if (ax <= az * StraightTan)
            dir.x = 0;
        return dir.normalized;
    }

    // tan(22.5°)
    const float StraightTan = 0.41421356f;

    /// <summary>
    /// The sidestep taken when the way ahead is blocked: a slanted heading slides along its
    /// smaller axis (pushing mostly right and a little up against a box slides up past it); a
    /// heading straight along an axis has nothing to slide along and is kept.
    /// </summary>
    public static Vector3 CheckMoveDir(Vector3 dir)
    {
        dir.y = 0;
        float ax = Mathf.Abs(dir.x), az = Mathf.Abs(dir.z);
        if (ax < 1e-4f || az < 1e-4f)
            return dir;
        if (ax >= az)
            return new Vector3(0, 0, dir.z > 0 ? 1f : -1f);
        return new Vector3(dir.x > 0 ? 1f : -1f, 0, 0);
    }

    public static bool IsZero(Vector3 v)
    {
        return v.sqrMagnitude < 1e-8f;
    }

    public static bool Equal(Vector3 a, Vector3 b)
    {
        return (a - b).sqrMagnitude < 1e-8f;
    }

    /// <summary>
    /// "x,y,z", optionally in brackets; an empty text or a missing or bad part gives 0 for it.
    /// </summary>
    public static Vector3 PaseVector3(string text)
    {
        Vector3 v = Vector3.zero;
        if (string.IsNullOrEmpty(text))
            return v;
        string[] parts = text.Trim().Trim('(', ')').Split(',');
        v.x = ParseFloat(parts, 0);
        v.y = ParseFloat(parts, 1);
        v.z = ParseFloat(parts, 2);
        return v;
    }

    static float ParseFloat(string[] parts, int index)
    {
        float f;
        if (index < parts.Length && float.TryParse(parts[index].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out f))
            return f;
        return 0;
    }

    /// <summary>
    /// True for a non-empty text of decimal digits only.
    /// </summary>
    public static bool IsNumber(string text)
    {
        if (string.IsNullOrEmpty(text))
            return false;
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] < '0' || text[i] > '9')
                return false;
        }
        return true;
    }

    /// <summary>
    /// The folder name of the platform's files on the resource host; the game ships as an Android
    /// build, so every platform but iOS uses "Android".
    /// </summary>
    public static string GetPlatformDir(RuntimePlatform platform)
    {
        return platform == RuntimePlatform.IPhonePlayer ? "iOS" : "Android";
    }
}
