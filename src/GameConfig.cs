/*
 * Holds game settings read from an XML node of Key/Value pairs and serves them as typed static
 * properties. Parse builds the shared dictionary, Get<T> looks a key up and converts its text, and
 * most properties call Get on first use and keep the result in a backing m_ field. Those
 * properties treat a zero, empty or null backing field as not yet read. Parse must run before the
 * first property read, because Get dereferences the dictionary and throws NullReferenceException
 * while it is null. Parse does not clear the backing fields, so values already read survive a
 * later Parse.
 */
using System.Collections.Generic;
using System.Xml;
using System;


public class GameConfig
{
    public static readonly string urlKey = "GameConfig";

    public string Key;
    public string Value;

    /// <summary>
    /// Filled only by Parse and null until then. Each entry is keyed by the Key attribute of one
    /// child element and keeps the raw Value text until Get converts it.
    /// </summary>
    static Dictionary<string, KeyValueVo> Dictionary;

    public static void Parse(XmlNode node)
    {
        // Each call replaces the dictionary, so a second Parse drops keys the new node lacks. A
        // null node leaves an empty dictionary rather than null.
        Dictionary = new Dictionary<string, KeyValueVo>();
        if (node != null)
        {
            XmlNodeList nodeList;
            nodeList = node.ChildNodes;
            // Each child is cast to XmlElement, so a comment or text node among the children
            // throws InvalidCastException.
            if (nodeList != null && nodeList.Count >0 )
            foreach (XmlElement ele in nodeList)
            {
                KeyValueVo keyValueVo = new KeyValueVo();
                // GetAttribute returns an empty string for a missing attribute, so a child without
                // Key is stored under "".
                keyValueVo.Key = ele.GetAttribute("Key");
                keyValueVo.Value = ele.GetAttribute("Value");
                // Add throws ArgumentException on a repeated Key, which ends the parse and keeps
                // only the entries added before it.
                Dictionary.Add(keyValueVo.Key, keyValueVo);
            }
        }
    }
    /// <summary>
    /// A missing key returns default(T), such as 0, false or null. A present value that cannot be
    /// converted makes ChangeType throw. Numbers are converted with the invariant culture, so "0.5"
    /// reads the same whatever the machine's decimal separator.
    /// </summary>
    public static T Get<T>(string Key)
    {
        System.Type type = typeof(T);
        if (Dictionary.ContainsKey(Key))
        {
            KeyValueVo keyValueVo = Dictionary[Key];


            // ChangeType only handles types that Convert supports, such as string, int, uint,
            // float and bool. For bool the text must be "true" or "false" in any letter case, so
            // "1" throws. For uint, negative text throws OverflowException.
            return (T)System.Convert.ChangeType(keyValueVo.Value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
        return default(T);
    }

    /// <summary>
    /// Not read from the dictionary. It stays 0.1 unless some code assigns it, and Parse never
    /// touches it.
    /// </summary>
    public static float StepSendMotion = 0.1f;

    static string m_NoConnection;
    public static string NoConnection
    {
        get
        {
            // An empty backing field counts as unread. A missing or empty NoConnection entry is
            // therefore looked up again on every read, and a missing key returns null.
            if (string.IsNullOrEmpty(m_NoConnection))
            {
                m_NoConnection = Get<string>("NoConnection");
            }
            return m_NoConnection;
        }
    }
    static string m_ClientVersion;
    public static string ClientVersion
    {
        get
        {
            if (string.IsNullOrEmpty(m_ClientVersion))
            {
                m_ClientVersion = Get<string>("ClientVersion");
            }
            return m_ClientVersion;
        }
    }
    static int m_BattleTime;
    public static int BattleTime
    {
        get
        {
            // Zero doubles as the not-yet-read mark. If BattleTime is configured as 0 or is
            // missing, each read calls Get again and still returns 0.
            if (m_BattleTime == 0)
            {
                m_BattleTime = Get<int>("BattleTime");
            }
            return m_BattleTime;
        }
    }
    static uint m_RelifeTime;
    public static uint RelifeTime
    {
        get 
        {
            // For a uint, <= 0 is the same test as == 0.
            if (m_RelifeTime <= 0)
            {
                m_RelifeTime = Get<uint>("RelifeTime");
            }
            return m_RelifeTime;
        }
    }

    static uint m_ShowDeadPanelTime;
    public static uint ShowDeadPanelTime
    {
        get
        {
            if (m_ShowDeadPanelTime == 0)
            {
                m_ShowDeadPanelTime = Get<uint>("ShowDeadPanelTime");
            }
            return m_ShowDeadPanelTime;
        }
    }

    static int m_DyingTime;
    public static int DyingTime
    {
        get
        {
            // For ints only 0 counts as unread. A configured -5 is read once and cached, whereas
            // the float properties would fetch a negative value again on every read.
            if (m_DyingTime == 0)
            {
                m_DyingTime = Get<int>("DyingTime");
            }
            return m_DyingTime;
        }
    }
    static int[] m_roleIDs;
    public static int[] roleIDs
    {
        get
        {
            if (m_roleIDs == null)
            {
                // A missing roleIDs key makes Get return null, and Trim then throws
                // NullReferenceException. Nothing is cached in that case, so the next read tries
                // again.
                List<int> list = StrUtil.ParseTextToList<int>(Get<string>("roleIDs").Trim(), ',');
                // The same array instance is returned on every later read, so a caller that writes
                // into it changes what every other caller sees.
                m_roleIDs = list.ToArray();
            }
            return m_roleIDs;
        }
    }

    static int[] m_skinRoleIDs;
    public static int[] skinRoleIDs
    {
        get { 
            if(m_skinRoleIDs == null)
            {
                // Same flow as roleIDs, under the skinRoleIDs key, with the same null and
                // shared-array behaviour.
                List<int> list = StrUtil.ParseTextToList<int>(Get<string>("skinRoleIDs").Trim(), ',');
                m_skinRoleIDs = list.ToArray();
            }
            return m_skinRoleIDs;
        }
    }

    static bool isReadShowErrorCode = false;
    /// <summary>
    /// Public field. An assignment made after the first ShowErrorCode read changes what the
    /// property returns, but an assignment made before that read is overwritten by the config
    /// value.
    /// </summary>
    public static bool m_ShowErrorCode;
    public static bool ShowErrorCode
    {
        get
        {
            // A separate flag marks the read, so a configured false is cached as well. It is not
            // looked up again the way the zero-marked properties are.
            if (!isReadShowErrorCode)
            {
                isReadShowErrorCode = true;
                m_ShowErrorCode = Get<bool>("ShowErrorCode");
            }
            return m_ShowErrorCode;
        }
    }

    public static bool m_ShowDebugBtn;
    public static bool ShowDebugBtn
    {
        get
        {
            // Not cached: every read does a dictionary lookup and overwrites m_ShowDebugBtn.
            // Assigning that public field therefore has no lasting effect on this property.
            m_ShowDebugBtn = Get<bool>("ShowDebugBtn");
            return m_ShowDebugBtn;
        }
    }
    
    static uint m_WarningStar;
    public static uint WarningStar
    {
        get
        {
            if (m_WarningStar == 0)
            {
                m_WarningStar = Get<uint>("WarningStar");
            }
            return m_WarningStar;
        }
    }

    static uint m_DestroyBoxPointMin;
    public static uint DestroyBoxPointMin
    {
        get
        {
            if (m_DestroyBoxPointMin == 0)
            {
                m_DestroyBoxPointMin = Get<uint>("DestroyBoxPointMin");
            }
            return m_DestroyBoxPointMin;
        }
    }
    static uint m_DestroyBoxPointMax;
    public static uint DestroyBoxPointMax
    {
        get
        {
            if (m_DestroyBoxPointMax == 0)
            {
                m_DestroyBoxPointMax = Get<uint>("DestroyBoxPointMax");
            }
            return m_DestroyBoxPointMax;
        }
    }
    static uint m_GetPropPointMin;
    public static uint GetPropPointMin
    {
        get
        {
            if (m_GetPropPointMin == 0)
            {
                m_GetPropPointMin = Get<uint>("GetPropPointMin");
            }
            return m_GetPropPointMin;
        }
    }
    static uint m_GetPropPointMax;
    public static uint GetPropPointMax
    {
        get
        {
            if (m_GetPropPointMax == 0)
            {
                m_GetPropPointMax = Get<uint>("GetPropPointMax");
            }
            return m_GetPropPointMax;
        }
    }
    static uint m_KillPlayerMinPoint;
    public static uint KillPlayerMinPoint
    {
        get
        {
            if (m_KillPlayerMinPoint == 0)
            {
                m_KillPlayerMinPoint = Get<uint>("KillPlayerMinPoint");
            }
            return m_KillPlayerMinPoint;
        }
    }

    static uint m_FirstBloodPoint;
    public static uint FirstBloodPoint
    {
        get
        {
            if (m_FirstBloodPoint == 0)
            {
                m_FirstBloodPoint = Get<uint>("FirstBloodPoint");
            }
            return m_FirstBloodPoint;
        }
    }

    static uint m_StopContinusKillPoint;
    public static uint StopContinusKillPoint
    {
        get
        {
            if (m_StopContinusKillPoint == 0)
            {
                m_StopContinusKillPoint = Get<uint>("StopContinusKillPoint");
            }
            return m_StopContinusKillPoint;
        }
    }
    
    static uint m_DropProbability;
    public static uint DropProbability
    {
        get
        {
            if (m_DropProbability == 0)
            {
                m_DropProbability = Get<uint>("DropProbability");
            }
            return m_DropProbability;
        }
    }
    
    static uint m_bluePointID;
    public static uint bluePointID
    {
        get
        {
            if (m_bluePointID == 0)
            {
                m_bluePointID = Get<uint>("bluePointID");
            }
            return m_bluePointID;
        }
    }
    static uint m_redPointID;
    public static uint redPointID
    {
        get
        {
            if (m_redPointID == 0)
            {
                m_redPointID = Get<uint>("redPointID");
            }
            return m_redPointID;
        }
    }
    static uint m_violetPointID;
    public static uint violetPointID
    {
        get
        {
            if (m_violetPointID == 0)
            {
                m_violetPointID = Get<uint>("violetPointID");
            }
            return m_violetPointID;
        }
    }

    static uint m_DeadDropPropRange;
    public static uint DeadDropPropRange
    {
        get
        {
            if (m_DeadDropPropRange == 0)
            {
                m_DeadDropPropRange = Get<uint>("DeadDropPropRange");
            }
            return m_DeadDropPropRange;
        }
    }
    static uint m_KillDropPropRange;
    public static uint KillDropPropRange
    {
        get
        {
            if (m_KillDropPropRange == 0)
            {
                m_KillDropPropRange = Get<uint>("KillDropPropRange");
            }
            return m_KillDropPropRange;
        }
    }

    static uint m_PlayerTopBallNum;
    public static uint PlayerTopBallNum
    {
        get
        {
            if (m_PlayerTopBallNum == 0)
            {
                m_PlayerTopBallNum = Get<uint>("PlayerTopBallNum");
            }
            return m_PlayerTopBallNum;
        }
    }
    static uint m_PlayerTopBallPower;
    public static uint PlayerTopBallPower
    {
        get
        {
            if (m_PlayerTopBallPower == 0)
            {
                m_PlayerTopBallPower = Get<uint>("PlayerTopBallPower");
            }
            return m_PlayerTopBallPower;
        }
    }
    static float m_PlayerStartSpeed;
    public static float PlayerStartSpeed
    {
        get 
        {
            // For floats the test is <= 0, so a negative configured speed also counts as unread
            // and is fetched on every read. A value such as 3.5 is fetched once and then kept.
            if (m_PlayerStartSpeed <= 0)
            {
                m_PlayerStartSpeed = Get<float>("PlayerStartSpeed");
            }
            return m_PlayerStartSpeed;
        }
    }
    static float m_PlayerTopSpeed;
    public static float PlayerTopSpeed
    {
        get
        {
            if (m_PlayerTopSpeed <= 0)
            {
                m_PlayerTopSpeed = Get<float>("PlayerTopSpeed");
            }
            return m_PlayerTopSpeed;
        }
    }

    static float m_ShoeAddSpeed;
    public static float ShoeAddSpeed
    {
        get
        {
            if (m_ShoeAddSpeed <= 0)
            {
                m_ShoeAddSpeed = Get<float>("ShoeAddSpeed");
            }
            return m_ShoeAddSpeed;
        }
    }
    static float m_FlyPropSpeed;
    public static float FlyPropSpeed
    {
        get
        {
            if (m_FlyPropSpeed <= 0)
            {
                m_FlyPropSpeed = Get<float>("FlyPropSpeed");
            }
            return m_FlyPropSpeed;
        }
    }
    
    static uint m_AIWalkRange;
    public static uint AIWalkRange
    {
        get
        {
            if (m_AIWalkRange == 0)
            {
                m_AIWalkRange = Get<uint>("AIWalkRange");
            }
            return m_AIWalkRange;
        }
    }
    static uint m_TryGetPropRange;
    public static uint TryGetPropRange
    {
        get
        {
            if (m_TryGetPropRange == 0)
            {
                m_TryGetPropRange = Get<uint>("TryGetPropRange");
            }
            return m_TryGetPropRange;
        }
    }

    static float m_TryAttackTime;
    public static float TryAttackTime
    {
        get
        {
            if (m_TryAttackTime <= 0)
            {
                m_TryAttackTime = Get<float>("TryAttackTime");
            }
            return m_TryAttackTime;
        }
    }
    static float m_WalkTime;
    public static float WalkTime
    {
        get
        {
            if (m_WalkTime <= 0)
            {
                m_WalkTime = Get<float>("WalkTime");
            }
            return m_WalkTime;
        }
    }
    static float m_AISpeedFactor;
    public static float AISpeedFactor
    {
        get
        {
            if (m_AISpeedFactor <= 0)
            {
                m_AISpeedFactor = Get<float>("AISpeedFactor");
            }
            return m_AISpeedFactor;
        }
    }

    static int m_GuidePanelCount;
    public static int GuidePanelCount
    {
        get
        {
            if (m_GuidePanelCount == 0)
            {
                m_GuidePanelCount = Get<int>("GuidePanelCount");
            }
            return m_GuidePanelCount;
        }
    }
    static int m_ShowTextLevel;
    public static int ShowTextLevel
    {
        get
        {
            if (m_ShowTextLevel == 0)
            {
                m_ShowTextLevel = Get<int>("ShowTextLevel");
            }
            return m_ShowTextLevel;
        }
    }

    static float m_WarningPopAnimationTime;
    public static float WarningPopAnimationTime
    {
        get
        {
            if (m_WarningPopAnimationTime <= 0)
            {
                m_WarningPopAnimationTime = Get<float>("WarningPopAnimationTime");
            }
            return m_WarningPopAnimationTime;
        }
    }
    static float m_CommonPopAnimationTime;
    public static float CommonPopAnimationTime
    {
        get
        {
            if (m_CommonPopAnimationTime <= 0)
            {
                m_CommonPopAnimationTime = Get<float>("CommonPopAnimationTime");
            }
            return m_CommonPopAnimationTime;
        }
    }
    static float m_KillPopAnimationTime;
    public static float KillPopAnimationTime
    {
        get
        {
            if (m_KillPopAnimationTime <= 0)
            {
                m_KillPopAnimationTime = Get<float>("KillPopAnimationTime");
            }
            return m_KillPopAnimationTime;
        }
    }

    static float m_PopInterval;
    public static float PopInterval
    {
        get
        {
            if (m_PopInterval <= 0)
            {
                // Example: with Value "0.25" the first read converts it to 0.25f and stores it.
                // Later reads return the field and do not touch the dictionary.
                m_PopInterval = Get<float>("PopInterval");
            }
            return m_PopInterval;
        }
    }
}
