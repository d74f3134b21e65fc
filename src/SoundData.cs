/*
 * Maps each SoundType to a list of audio asset names and turns those names into AudioClip objects
 * on demand, caching each clip after its first load. A single lazily created instance builds the
 * name table once, in its constructor. Callers pass a sound type, with an index or a random pick,
 * to GetClip(SoundType, int), which looks up the name and hands it to GetClip(string). That method
 * checks the clip cache before asking GameResMgr. Both dictionaries are public and shared by every
 * caller of Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundData
{
    /// <summary>
    /// Holds the one object handed out by Instance; it stays null until the getter is first read.
    /// </summary>
    private static SoundData _instance;

    /// <summary>
    /// 资源字典，一种音效类型对应一串音效名
    /// </summary>
    public Dictionary<SoundType, List<string>> resDic;

    /// <summary>
    /// 音乐资源字典
    /// </summary>
    public Dictionary<string, AudioClip> audioClipDic;

    /// <summary>
    /// Private, so objects come only from Instance; both dictionaries must exist before Init runs,
    /// because Init adds to resDic.
    /// </summary>
    private SoundData()
    {
        resDic = new Dictionary<SoundType, List<string>>();
        audioClipDic = new Dictionary<string, AudioClip>();
        Init();
    }

    public static SoundData Instance
    {
        get
        {
            // The first read builds the instance and its whole name table; every later read
            // returns that same object.
            if (_instance == null)
            {
                _instance = new SoundData();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 对该数据进行初始化
    /// </summary>
    public void Init()
    {

        // Each entry gets a newly created list, so later changes to one type's list do not show up
        // under any other type.
        List<string> path = new List<string>();

        path.Add("BG");
        // Dictionary.Add throws on a duplicate key, so each SoundType may appear only once in this
        // method, and Init may run only once per instance; a second call throws at this first Add.
        resDic.Add(SoundType.BattleBG, path);

        path = new List<string>();
        path.Add("deadhongse");
        resDic.Add(SoundType.RedDeath, path);

        path = new List<string>();
        path.Add("deadlanse");
        resDic.Add(SoundType.BlueDeath, path);

        path = new List<string>();
        path.Add("deadfense");
        resDic.Add(SoundType.PinkDeath, path);

        path = new List<string>();
        path.Add("deadhuangse");
        resDic.Add(SoundType.YellowDeath, path);

        path = new List<string>();
        path.Add("deadlvse");
        resDic.Add(SoundType.GreenDeath, path);

        path = new List<string>();
        path.Add("deadzise");
        resDic.Add(SoundType.VioletDeath, path);

        path = new List<string>();
        path.Add("death");
        resDic.Add(SoundType.DefaultDeath, path);

        path = new List<string>();
        path.Add("zhadanbaozha");
        resDic.Add(SoundType.Explode, path);

        path = new List<string>();
        path.Add("fangzhadan");
        resDic.Add(SoundType.Put, path);

        path = new List<string>();
        path.Add("shiqudaoju");
        resDic.Add(SoundType.PickProp, path);

        path = new List<string>();
        path.Add("shiyongdaoju");
        resDic.Add(SoundType.UseProp, path);

        path = new List<string>();
        path.Add("zhongxianjin");
        resDic.Add(SoundType.EatGhostTrap, path);

        path = new List<string>();
        path.Add("beijiansu");
        resDic.Add(SoundType.EatJiaoShui, path);

        path = new List<string>();
        path.Add("feibiao");
        resDic.Add(SoundType.FeiBiao, path);

        path = new List<string>();
        path.Add("diuzhadan");
        resDic.Add(SoundType.ThrowBall, path);

        path = new List<string>();
        path.Add("chuanzhadan");
        resDic.Add(SoundType.Stealth, path);

        path = new List<string>();
        path.Add("yinxingzhadan");
        resDic.Add(SoundType.StealthBall, path);

        path = new List<string>();
        path.Add("tiaoyue");
        resDic.Add(SoundType.Jump, path);

        path = new List<string>();
        path.Add("zhendi");
        resDic.Add(SoundType.Shake, path);

        path = new List<string>();
        path.Add("ui_bg");
        resDic.Add(SoundType.UIBG, path);

        path = new List<string>();
        path.Add("button_click");
        resDic.Add(SoundType.ButtonClick, path);

        path = new List<string>();
        path.Add("jiangji");
        resDic.Add(SoundType.LevelDown, path);

        path = new List<string>();
        path.Add("shengji");
        resDic.Add(SoundType.LevelUp, path);

        path = new List<string>();
        path.Add("duanweibubian");
        resDic.Add(SoundType.LevelKeep, path);

        path = new List<string>();
        path.Add("2Kill");
        resDic.Add(SoundType.Kill2, path);

        path = new List<string>();
        path.Add("3Kill");
        resDic.Add(SoundType.Kill3, path);

        path = new List<string>();
        path.Add("4Kill");
        resDic.Add(SoundType.Kill4, path);

        path = new List<string>();
        path.Add("5Kill");
        resDic.Add(SoundType.Kill5, path);

        path = new List<string>();
        path.Add("6Kill");
        resDic.Add(SoundType.Kill6, path);

        path = new List<string>();
        path.Add("7Kill");
        resDic.Add(SoundType.Kill7, path);

        path = new List<string>();
        path.Add("8Kill");
        resDic.Add(SoundType.Kill8, path);

        path = new List<string>();
        path.Add("9Kill");
        resDic.Add(SoundType.Kill9, path);

        path = new List<string>();
        path.Add("10Kill");
        resDic.Add(SoundType.Kill10, path);

        path = new List<string>();
        path.Add("FB");
        resDic.Add(SoundType.FirstBlood, path);

        path = new List<string>();
        path.Add("ShutDown");
        resDic.Add(SoundType.ShutDown, path);

        path = new List<string>();
        path.Add("daojishi");
        resDic.Add(SoundType.CountDown, path);

        path = new List<string>();
        path.Add("daojishijieshu");
        resDic.Add(SoundType.CountDownFinish, path);

        path = new List<string>();
        path.Add("jifenxiaoshi");
        resDic.Add(SoundType.GoldCollect, path);

        path = new List<string>();
        path.Add("chengjiu");
        resDic.Add(SoundType.Achievement, path);

        path = new List<string>();
        path.Add("jifen");
        resDic.Add(SoundType.PickupGold, path);

        path = new List<string>();
        path.Add("chuopaopao");
        resDic.Add(SoundType.Poke, path);

        path = new List<string>();
        path.Add("xinxitishi");
        resDic.Add(SoundType.MessageTip, path);

        path = new List<string>();
        path.Add("ready");
        resDic.Add(SoundType.Ready, path);

        path = new List<string>();
        path.Add("ppt_reward");
        resDic.Add(SoundType.Reward, path);

        path = new List<string>();
        path.Add("welcome");
        resDic.Add(SoundType.Welcome, path);

        path = new List<string>();
        path.Add("preready");
        resDic.Add(SoundType.PreReday, path);

        // These scene types reuse the asset name "BG", as BattleBG does; because audioClipDic is
        // keyed by name, they all resolve to one shared cached clip.
        path = new List<string>();
        path.Add("BG");
        resDic.Add(SoundType.Scene_Battle1, path);

        path = new List<string>();
        path.Add("BG");
        resDic.Add(SoundType.Scene_FireBattle1, path);

        path = new List<string>();
        path.Add("BG");
        resDic.Add(SoundType.Scene_IceBattle2, path);

        path = new List<string>();
        path.Add("BG");
        resDic.Add(SoundType.Scene_DesertBattle1, path);

        path = new List<string>();
        path.Add("BG");
        resDic.Add(SoundType.Scene_FactoryBattle1, path);
    }

    /// <summary>
    /// 获取音频资源
    /// </summary>
    /// <param name="soundName">对应资源文件名（不包含路径）</param>
    public AudioClip GetClip(string soundName)
    {
        // On a cache hit the stored clip is returned; on a miss the value from GameResMgr replaces
        // this one, so a name that GameResMgr cannot find yields whatever it returned (null) after
        // a log line.
        AudioClip result = new AudioClip();
        if (audioClipDic.ContainsKey(soundName))
        {
            result = audioClipDic[soundName];
        }
        else
        {
            result = Singleton<GameResMgr>.Instance.GetAudioClipByName(soundName);
            if (result != null)
            {
                // Only found clips are cached, so an unknown name is looked up again, and logged
                // again, on every call.
                audioClipDic.Add(soundName, result);
            }
            else
            {
                Debug.Log("找不到音频：" + soundName);
            }
        }
        return result;
    }

    /// <summary>
    /// 获取音频资源
    /// </summary>
    /// <param name="type">音效类型</param>
    /// <param name="resID">资源ID(某一类型的第几个)</param>
    public AudioClip GetClip(SoundType type, int resID)
    {
        // resID indexes the type's name list; every list built in Init holds one name, so only 0
        // passes this check. For example, GetClip(SoundType.Kill3, 0) reads "3Kill" and calls
        // GetClip("3Kill").
        if (resDic.ContainsKey(type) && resID < resDic[type].Count)
        {
            return GetClip(resDic[type][resID]);
        }
        // An unknown type or an index at or past the list's end gives a newly created AudioClip
        // here, not null.
        return new AudioClip();
    }

    /// <summary>
    /// 获取随机音频资源
    /// </summary>
    /// <param name="type">音效类型</param>
    public AudioClip GetRandom(SoundType type)
    {
        if (resDic.ContainsKey(type) && resDic.ContainsKey(type))
        {
            // With int arguments Random.Range excludes the upper bound, so the index runs from 0
            // to Count - 1. With the one-name lists from Init it is always 0, and the pick then
            // goes through the same range check and cache as a direct GetClip call.
            return GetClip(type, Random.Range(0, resDic[type].Count));
        }
        // An unknown type yields null here, unlike GetClip(SoundType, int), so callers of each
        // overload must handle a different empty result.
        return null;
    }

}
