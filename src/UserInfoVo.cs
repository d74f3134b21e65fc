/*
 * A per-user profile cache keyed by uid: GetData returns the single UserInfoVo for an id and
 * creates it on first use, and the reply to LoadData is parsed into the cached entry. Counters and
 * remark fire INFO_CHANGED when they change, while ParseJson and UpdateRelation turn eventable off
 * during their bulk writes and fire one event at the end. Remarks and follow counts come from
 * server lists in a keys/values layout and are requested at most once, until ResetData clears the
 * flags. An entry goes stale timeout seconds after its last parse.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class UserInfoVo : DataModelBase
{
    public float timeout = 300f;
    public static string INFO_CHANGED = "info_changed";

    /// <summary>
    /// Shared by all callers; entries are never removed, only reset.
    /// </summary>
    private static Dictionary<string, UserInfoVo> map = new Dictionary<string, UserInfoVo>();
    private static bool remarkIsLoaded = false;
    private static bool statusIsLoaded = false;

    public string uid;
    public string real_uid;
    public string userName;
    public string nickName;
    public int sex;
    public int age;

    public int headIcon;
    public int headImage;
    public int headImageVersion;
    public int star;
    public int headVer { get { return headImageVersion; } }

    private int _likeNum;

    public int likeNum
    {
        get
        {
            return _likeNum;
        }
        set
        {
            // Unchanged or negative values are ignored and fire no event, e.g. 5 set to -1 stays
            // 5.
            if (_likeNum != value && value >= 0)
            {
                _likeNum = value;
                this.FireEvent(INFO_CHANGED);
            }
        }
    }

    public bool IsRobot()
    {
        // An entry counts as a robot whenever real_uid differs from uid, including when real_uid
        // was never set.
        if (real_uid != uid)
        {
            return true;
        }
        return false;
    }

    private int _followNum;

    public int followNum
    {
        get
        {
            return _followNum;
        }
        set
        {
            if (_followNum != value && value >= 0)
            {
                _followNum = value;
                this.FireEvent(INFO_CHANGED);
            }
        }
    }

    private int _fansNum;

    public int fansNum
    {
        get
        {
            return _fansNum;
        }
        set
        {
            if (_fansNum != value && value >= 0)
            {
                _fansNum = value;
                this.FireEvent(INFO_CHANGED);
            }
        }
    }

    public int ppid;
    public string intro;
    public int voiceTime;
    public int voicePlayTimes;
    public int voiceVer;
    private string _remark;

    public string remark
    {
        get
        {
            return _remark;
        }
        set
        {
            if (_remark != value)
            {
                _remark = value;
                this.FireEvent(INFO_CHANGED);
            }
        }
    }

    private int _relation;

    private int _subscribeStatus;

    public int subscribeStatus
    {
        get
        {
            return _subscribeStatus;
        }
        set
        {
            if (_subscribeStatus != value)
            {
                _subscribeStatus = value;
                this.FireEvent(INFO_CHANGED);
            }
        }
    }

    public int relation;

    public void ParseJson(JsonData json)
    {
        var id = json["fid"].ToString();
        // A reply for another id is ignored, so this object only takes its own data.
        if (id == uid)
        {
            this.eventable = false;
            // real_uid is optional in the reply and keeps its old value when it is absent.
            if (json.Keys.Contains("real_uid"))
            {
                real_uid = json["real_uid"].ToString();
            }

            this.lastTime = Time.realtimeSinceStartup;
            this.userName = json["username"].ToString();
            this.headIcon = int.Parse(json["head"].ToString());
            this.headImage = int.Parse(json["head_image"].ToString());
            this.headImageVersion = int.Parse(json["head_image_version"].ToString());
            this.ppid = int.Parse(json["ppid"].ToString());
            this.sex = int.Parse(json["sex"].ToString());
            this.age = int.Parse(json["age"].ToString());
            this.star = int.Parse(json["star"].ToString());
            this.intro = json["intro"].ToString();
            this.voiceTime = int.Parse(json["intro_voice"].ToString());
            this.voiceVer = int.Parse(json["intro_voice_version"].ToString());
            this.voicePlayTimes = int.Parse(json["intro_voice_play_num"].ToString());
            this.followNum = int.Parse(json["follow_num"].ToString());
            this.fansNum = int.Parse(json["fans_num"].ToString());
            this.likeNum = int.Parse(json["like_num"].ToString());
            this.relation = int.Parse(json["relation"].ToString());

            this.eventable = true;
            this.FireEvent(INFO_CHANGED);
        }
    }

    public bool hasReportHead = false;
    public bool hasReportVoice = false;
    public bool isReportVoice = false;
    /// <summary>
    /// Starts 360 seconds in the past, and 360 is more than the 300-second timeout, so a new entry
    /// is invalid until its first parse.
    /// </summary>
    private float lastTime = -360f;

    public bool IsValid()
    {
        // E.g. an entry parsed at 100 s is still valid at 399 s and stale from 400 s.
        return Time.realtimeSinceStartup - lastTime < timeout;
    }

    private bool CanRequest = true;

    /// <summary>
    /// ResetData calls this on every cached entry: it clears remark and subscription status
    /// directly, without events, and allows requests again.
    /// </summary>
    protected void Reset()
    {
        _relation = 0;
        _subscribeStatus = 0;
        _remark = null;

        CanRequest = true;
    }

    public bool IsCanRequest()
    {
        return CanRequest;
    }

    /** 加载用户信息 */
    public void LoadData(Action onLoaded = null)
    {
        // Requests stay blocked after a 20001 reply until Reset runs; a callback added here stays
        // registered until some INFO_CHANGED fires.
        if (!CanRequest)
        {
            return;
        }
        // The callback runs on the next INFO_CHANGED only, and then takes itself off.
        if (onLoaded != null)
        {
            Action once = null;
            once = () => { this.RemoveEvent(INFO_CHANGED, once); onLoaded(); };
            this.AddEvent(INFO_CHANGED, once);
        }
        // The reply goes to OnHttpResult, which parses it into the cache entry for the returned
        // fid.
        NetworkUpdater.Instance.HttpReqUserInfoByUID(OnHttpResult, uid);
    }

    private void OnHttpResult(JsonData json)
    {
        var result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            UserInfoVo vo = GetData(json["fid"].ToString());
            vo.ParseJson(json);
        }

        // Code 20001 stops further LoadData calls on this instance.
        if (result == 20001)
        {
            CanRequest = false;
        }
    }

    public string GetUrl()
    {
        return String.Format("{0}/{1}_{2}.jpg?v={3}", CommonValue.ResWebUrl, this.uid, this.headImage, this.headVer);
    }

    public string GetSmallUrl()
    {
        return String.Format("{0}/{1}_{2}.jpg?v={3}", CommonValue.ResWebUrl, this.uid, this.headImage, this.headVer);
    }

    public string GetFormatLike()
    {
        // Two decimals, truncated: 12,345,678 gives floor(1234.5678) = 1234, then 12.34 and
        // "12.34M"; 12,345 likewise gives "12.34k". All values from 10,000 to 9,999,999 use k.
        if (likeNum >= 10000000)
        {
            double count = this.likeNum;
            count = Math.Floor(count / 10000);
            count = count / 100;
            return count.ToString() + "M";
        }
        else if (likeNum >= 10000)
        {
            double count = this.likeNum;
            count = Math.Floor(count / 10);
            count = count / 100;
            return count.ToString() + "k";
        }
        else
        {
            return likeNum.ToString();
        }
    }

    public static void UpdateRelation(UserInfoVo vo)
    {
        var meVo = GetData(LocalDataMgr.UID);
        vo.eventable = false;
        meVo.eventable = false;
        // A relation of 2 or more counts as a new follow, so my followNum and their fansNum go up
        // by one; otherwise both drop by one, and the setters keep them from going below 0.
        if (vo.relation >= 2)
        {
            meVo.followNum = meVo.followNum + 1;
            vo.fansNum = vo.fansNum + 1;
        }
        else
        {
            meVo.followNum = meVo.followNum - 1;
            vo.fansNum = vo.fansNum - 1;
        }
        vo.eventable = true;
        meVo.eventable = true;
        // Events are turned back on before the single explicit fire on each object.
        vo.FireEvent(INFO_CHANGED);
        meVo.FireEvent(INFO_CHANGED);
    }

    public static void ResetData()
    {
        remarkIsLoaded = false;
        statusIsLoaded = false;
        UserInfoVo vo;
        // Entries are reset in place, so listeners already attached to them stay attached.
        foreach (var value in map.Values)
        {
            vo = value;
            vo.Reset();
        }
    }

    public static UserInfoVo GetData(string uid)
    {
        if (map.ContainsKey(uid))
        {
            return map[uid];
        }
        // A first lookup also triggers the one-time load of the remark list.
        UserInfoVo vo = new UserInfoVo();
        vo.uid = uid;
        map.Add(uid, vo);
        LoadRemark();
        return vo;
    }

    public static void UpdateMe()
    {
        var my = GetData(LocalDataMgr.UID);
        my.userName = LocalDataMgr.UserName;
        my.sex = LocalDataMgr.Sex;
        my.age = LocalDataMgr.Age;
        my.star = LocalDataMgr.Star;
        my.ppid = LocalDataMgr.PPID;
        my.headIcon = LocalDataMgr.Touxiang;
        my.headImage = LocalDataMgr.HeadImage;
        my.headImageVersion = LocalDataMgr.HeadImageVersion;
        // After copying the local player's fields into its entry, every entry is reset and
        // "ResetUserInfo" announces it.
        UserInfoVo.ResetData();
        Singleton<EventManager>.Instance.FireEvent("ResetUserInfo", null, null);
    }

    /** 加载备注 */
    private static void LoadRemark()
    {
        if (!remarkIsLoaded)
        {
            remarkIsLoaded = true;
            NetworkUpdater.Instance.HttpReqGetRemarkList(OnRemarkResult);
        }
    }

    private static void OnRemarkResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            JsonData keys = json["keys"];
            JsonData values = json["values"];
            // The reply is columnar: keys names the columns and each row in values holds its cells
            // in that order; idxs maps uid and remark to their columns, e.g. keys ["remark","uid"]
            // gives idxs {1, 0}. A missing key leaves index 0.
            int[] idxs = new int[2];
            for (int i = 0; i < keys.Count; i++)
            {
                if (keys[i].ToString() == "uid") idxs[0] = i;
                else if (keys[i].ToString() == "remark") idxs[1] = i;
            }
            for (int i = 0; i < values.Count; i++)
            {
                JsonData row = values[i];
                string uid = row[idxs[0]].ToString();
                // Rows for unseen ids create new cache entries.
                UserInfoVo vo = GetData(uid);
                vo.remark = row[idxs[1]].ToString();
            }
        }
    }

    /** 加载关系状态 */
    private static void LoadAllStatus()
    {
        // The same once-only guard as LoadRemark, cleared by ResetData.
        if (!statusIsLoaded)
        {
            statusIsLoaded = true;
            NetworkUpdater.Instance.HttpReqGetFollowIdList(OnStatusResult);
        }
    }

    private static void OnStatusResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            JsonData keys = json["keys"];
            JsonData values = json["values"];
            int[] idxs = new int[2];
            for (int i = 0; i < keys.Count; i++)
            {
                // The same column lookup as for remarks, with follow_num as the second column.
                if (keys[i].ToString() == "uid") idxs[0] = i;
                else if (keys[i].ToString() == "follow_num") idxs[1] = i;
            }
            for (int i = 0; i < values.Count; i++)
            {
                JsonData row = values[i];
                string uid = row[idxs[0]].ToString();
                UserInfoVo vo = GetData(uid);
                vo.followNum = int.Parse(row[idxs[1]].ToString());
            }
        }
        // Runs whatever the result, and sends a request only if the remarks have not been
        // requested yet.
        LoadRemark();
    }
}
