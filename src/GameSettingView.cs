/*
 * Binds seven toggles on the settings page to LocalDataMgr flags stored as 1 or 0. InitView looks
 * the toggles up by name. Show copies the stored flags onto them before the base Show runs.
 * AddEvent and RemoveEvent attach and clear one click handler per toggle. Each handler reads its
 * toggle's current value and writes it back as 1 or 0; only the background music handler also
 * fires BgSoundChange.
 */
using UnityEngine;

/// <summary>
/// 设置界面的“游戏设置”页：背景音乐、游戏音效、语音自动播放和各项提醒开关，点击即存入 LocalDataMgr
/// </summary>
public class GameSettingView : UIBaseView
{
    UIToggle bgSoundTg;
    UIToggle gameSoundTg;
    UIToggle voiceAutoTg;
    UIToggle liuyanTipTg;
    UIToggle likeTipTg;
    UIToggle fansTipTg;
    UIToggle tangTipTg;

    protected override void InitView()
    {
        bgSoundTg = _opLogicBase.GetComponent<UIToggle>("bgSoundTg");
        gameSoundTg = _opLogicBase.GetComponent<UIToggle>("gameSoundTg");
        voiceAutoTg = _opLogicBase.GetComponent<UIToggle>("voiceAutoTg");
        liuyanTipTg = _opLogicBase.GetComponent<UIToggle>("liuyanTipTg");
        likeTipTg = _opLogicBase.GetComponent<UIToggle>("likeTipTg");
        fansTipTg = _opLogicBase.GetComponent<UIToggle>("fansTipTg");
        tangTipTg = _opLogicBase.GetComponent<UIToggle>("tangTipTg");
    }

    /// <summary>
    /// 开关按当前设置显示(切换账号后设置会变)
    /// </summary>
    public override void Show(object arg = null)
    {
        // Only a stored value of exactly 1 counts as on; any other value shows the toggle off.
        bgSoundTg.value = LocalDataMgr.BgSoundOn == 1;
        gameSoundTg.value = LocalDataMgr.GameSoundOn == 1;
        voiceAutoTg.value = LocalDataMgr.VoiceAutoOn == 1;
        liuyanTipTg.value = LocalDataMgr.LiuYanTipOn == 1;
        likeTipTg.value = LocalDataMgr.LikeTipOn == 1;
        fansTipTg.value = LocalDataMgr.FansTipOn == 1;
        tangTipTg.value = LocalDataMgr.TangTipOn == 1;
        // The base Show runs only after every toggle holds the stored value.
        base.Show(arg);
    }

    protected override void AddEvent()
    {
        // onClick is assigned rather than added, so it replaces any other onClick handler on that
        // listener; RemoveEvent sets it to null, which clears it.
        UIEventListener.Get(bgSoundTg.gameObject).onClick = OnBgSoundClick;
        UIEventListener.Get(gameSoundTg.gameObject).onClick = OnGameSoundClick;
        UIEventListener.Get(voiceAutoTg.gameObject).onClick = OnVoiceAutoClick;
        UIEventListener.Get(liuyanTipTg.gameObject).onClick = OnLiuyanTipClick;
        UIEventListener.Get(likeTipTg.gameObject).onClick = OnLikeTipClick;
        UIEventListener.Get(fansTipTg.gameObject).onClick = OnFansTipClick;
        UIEventListener.Get(tangTipTg.gameObject).onClick = OnTangTipClick;
    }

    protected override void RemoveEvent()
    {
        UIEventListener.Get(bgSoundTg.gameObject).onClick = null;
        UIEventListener.Get(gameSoundTg.gameObject).onClick = null;
        UIEventListener.Get(voiceAutoTg.gameObject).onClick = null;
        UIEventListener.Get(liuyanTipTg.gameObject).onClick = null;
        UIEventListener.Get(likeTipTg.gameObject).onClick = null;
        UIEventListener.Get(fansTipTg.gameObject).onClick = null;
        UIEventListener.Get(tangTipTg.gameObject).onClick = null;
    }

    void OnBgSoundClick(GameObject go)
    {
        // Stores the toggle's value as it stands when the click handler runs: 1 for on, 0 for off.
        LocalDataMgr.BgSoundOn = bgSoundTg.value ? 1 : 0;
        // This is the only handler that fires an event, with null arguments, after storing its
        // flag.
        Singleton<EventManager>.Instance.FireEvent("BgSoundChange", this, null);
    }

    void OnGameSoundClick(GameObject go)
    {
        LocalDataMgr.GameSoundOn = gameSoundTg.value ? 1 : 0;
    }

    void OnVoiceAutoClick(GameObject go)
    {
        LocalDataMgr.VoiceAutoOn = voiceAutoTg.value ? 1 : 0;
    }

    void OnLiuyanTipClick(GameObject go)
    {
        LocalDataMgr.LiuYanTipOn = liuyanTipTg.value ? 1 : 0;
    }

    void OnLikeTipClick(GameObject go)
    {
        LocalDataMgr.LikeTipOn = likeTipTg.value ? 1 : 0;
    }

    void OnFansTipClick(GameObject go)
    {
        LocalDataMgr.FansTipOn = fansTipTg.value ? 1 : 0;
    }

    void OnTangTipClick(GameObject go)
    {
        LocalDataMgr.TangTipOn = tangTipTg.value ? 1 : 0;
    }
}
