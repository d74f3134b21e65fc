/*
 * Shows rewards one at a time, each with an icon, a name-and-count label, a description, a light
 * effect and a reward sound. OnShow accepts three payloads: a SinginAwardBaseVo whose awardList is
 * stepped through, a single SinginAwardVo, or a List<ActivityAwardVO> that is shown once
 * ItemDesConfig has loaded. A click on the block, close or award button advances index and either
 * shows the next reward or closes when none remain. On hide the effect is switched off, and if
 * ActivityCtrl reports first time, a CLIENT_IS_READY message is sent.
 */
using UnityEngine;

using System.Collections.Generic;
public class SignGotAwardPopPanel : Mediator
{
    GameObject blockBtn;
    GameObject closeBtn;
    GameObject awardBtn;
    UILabel titleLb;
    UILabel contentLb;
    UISprite icon;
    UILabel rewardLb;
    GameObject effect;
    SinginAwardBaseVo vo;
    List<ActivityAwardVO> award;

    UILabel useTime;

    /// <summary>
    /// Position of the reward now shown. OnShow resets it to 0 and OnClick advances it.
    /// </summary>
    int index;

    public SignGotAwardPopPanel()
    {

    }

    public override void Init()
    {
        showMode = UIShowMode.destroy;

        blockBtn = GetChild("Block");
        closeBtn = GetChild("frame/closeBtn");
        awardBtn = GetChild("frame/awardBtn");
        titleLb = GetChild("frame/titleLb").GetComponent<UILabel>();
        contentLb = GetChild("frame/contentLb").GetComponent<UILabel>();

        icon = GetChild("frame/rewardBox/icon").GetComponent<UISprite>();
        rewardLb = GetChild("frame/rewardBox/textBg/Label").GetComponent<UILabel>();

        effect = GetChild("frame/rewardBox/fx_RewardLight");
        useTime = GetChild("frame/useTime").GetComponent<UILabel>();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        blockBtn = null;
        closeBtn = null;
        awardBtn = null;
        titleLb = null;
        contentLb = null;
        icon = null;
        rewardLb = null;
    }

    protected override void OnShow()
    {
        base.OnShow();

        UIEventListener.Get(blockBtn, true).onClick = OnClick;
        UIEventListener.Get(closeBtn, true).onClick = OnClick;
        UIEventListener.Get(awardBtn, true).onClick = OnClick;

        // Index, title, vo and award are reset on every show so that values from an earlier
        // payload cannot carry into this one.
        index = 0;
        titleLb.text = "恭喜你获得了";
        vo = null;
        award = null;

        if (m_data is SinginAwardBaseVo)
        {
            vo = m_data as SinginAwardBaseVo;
            // The first entry of awardList is shown at once, so the list is expected to hold at
            // least one reward.
            SetAward(vo.awardList[index]);
        }
        else if (m_data is SinginAwardVo)
        {
            SetAward(m_data as SinginAwardVo);
        }
        else if (m_data is List<ActivityAwardVO>)
        {
            award = m_data as List<ActivityAwardVO>;
            // The first activity award is shown only in the load callback, because the
            // ActivityAwardVO overload of SetAward looks entries up in ItemDesConfig.
            ItemDesConfig.LoadXml(delegate
            {
                SetAward(award[0]);
            });
        }
    }

    protected override void OnHide()
    {
        base.OnHide();

        UIEventListener.Get(blockBtn, true).onClick = null;
        UIEventListener.Get(closeBtn, true).onClick = null;
        UIEventListener.Get(awardBtn, true).onClick = null;

        effect.SetActive(false);

        // The CLIENT_IS_READY message is sent through a new GameCtrlBase only while
        // ActivityCtrl.GetIsFirst returns true.
        if (ActivityCtrl.Instance.GetIsFirst())
        {
            GameCtrlBase _gameCtrlBase = new GameCtrlBase();
            _gameCtrlBase.SendMessage(GameEvent.CLIENT_IS_READY);
        }
    }

    protected void OnClick(GameObject go)
    {
        Debug.Log("SignGotAwardPopPanel.OnClick()");
        // Index is advanced before the check. With three awards, the first click shows index 1,
        // the second shows index 2, and the third closes the panel.
        index++;

        if (m_data is SinginAwardBaseVo)
        {
            if (index >= vo.awardList.Count)
            {
                OnCloseBtnClick(go);
            }
            else
            {
                SetAward(vo.awardList[index]);
            }

        }
        else if (m_data is SinginAwardVo)
        {
            // A single SinginAwardVo has nothing more to show, so any click closes the panel.
            OnCloseBtnClick(go);
        }
        else if (m_data is List<ActivityAwardVO>)
        {
            if (index < award.Count)
            {
                SetAward(award[index]);
            }
            else
            {
                OnCloseBtnClick(go);
            }
        }


    }



    /// <summary>
    /// Type 1 shows as 金豆 and every other type shows as 泡泡糖, each with a fixed sprite and fixed
    /// description text. If tipText is set, it is put in front of the title; otherwise the title
    /// set in OnShow stays.
    /// </summary>
    void SetAward(SinginAwardVo vo)
    {
        useTime.gameObject.SetActive(false);

        if (!string.IsNullOrEmpty(vo.tipText))
        {
            titleLb.text = vo.tipText + "，恭喜你获得了";
        }

        if (vo.type == 1)
        {
            icon.spriteName = "q-douzi";
            rewardLb.text = string.Format("金豆x{0}", vo.number);
            contentLb.text = "刻在魔法之书上蕴含能量的秘果，隐藏在炽热的撒哈拉沙漠里。\n在点赞、补签里要用到它。";
        }
        else
        {
            icon.spriteName = "q-ppt";
            rewardLb.text = string.Format("泡泡糖x{0}", vo.number);
            contentLb.text = "天然浇灌的杰作，媲比绚丽彩虹的糖果，是幸运的象征。\n在魔法屋里兑换部分角色、泡泡和特效等都需要它。";
        }

        icon.MakePixelPerfect();

        // The effect is switched off and then on, so that it is activated again for each reward.
        effect.SetActive(false);
        effect.SetActive(true);

        SoundManager.instance.PlayEffectSound(SoundType.Reward);
    }

    void SetAward(ActivityAwardVO awardVO)
    {
        SoundManager.instance.PlayEffectSound(SoundType.Reward);

        titleLb.text = "恭喜你获得了";
        useTime.gameObject.SetActive(false);

        // Types 1, 2, 4 and 5 look up ItemDesConfig by the type number and use value as the count.
        // Type 3 treats value as an item id, checks ItemDesConfig and then GoodsConfig, and always
        // shows a count of 1. When no entry is found, types 1, 2, 4 and 5 leave the icon and
        // labels as they were, and type 3 falls back to an unknown-item label. Any other type sets
        // nothing here.
        switch (awardVO.type)
        {
            case 1: // 金豆
                if (ItemDesConfig.Get().ContainsKey(1))
                {
                    ItemDesConfig curConf = ItemDesConfig.Get()[1];
                    icon.spriteName = curConf.spriteName;
                    rewardLb.text = string.Format(curConf.name + "x{0}", awardVO.value);
                    // Descriptions hold a backslash followed by n as two characters, and these are
                    // turned into real line breaks here.
                    contentLb.text = curConf.des.Replace("\\n", "\n");
                }
                break;
            case 2:  // 泡泡糖
                if (ItemDesConfig.Get().ContainsKey(2))
                {
                    ItemDesConfig curConf = ItemDesConfig.Get()[2];
                    icon.spriteName = curConf.spriteName;
                    rewardLb.text = string.Format(curConf.name + "x{0}", awardVO.value);
                    contentLb.text = curConf.des.Replace("\\n", "\n");
                }
                break;
            case 3: // 商品
                if (ItemDesConfig.Get().ContainsKey(awardVO.value))
                {
                    ItemDesConfig curConf = ItemDesConfig.Get()[awardVO.value];
                    icon.spriteName = curConf.spriteName;
                    rewardLb.text = string.Format(curConf.name + "x{0}", 1);
                    contentLb.text = curConf.des.Replace("\\n", "\n");
                }
                else if (GoodsConfig.Get().ContainsKey(awardVO.value))
                {
                    GoodsConfig goodsConf = GoodsConfig.Get(awardVO.value);
                    icon.spriteName = goodsConf.Icon;
                    rewardLb.text = string.Format(goodsConf.Name + "x{0}", 1);
                    contentLb.text = string.Empty;
                }
                else
                {
                    icon.spriteName = string.Empty;
                    rewardLb.text = string.Format("未知物品x{0}", 1);
                    contentLb.text = string.Empty;
                }
                break;
            case 4:
                if (ItemDesConfig.Get().ContainsKey(4))
                {
                    ItemDesConfig curConf = ItemDesConfig.Get()[4];
                    icon.spriteName = curConf.spriteName;
                    rewardLb.text = string.Format(curConf.name + "x{0}", awardVO.value);
                    contentLb.text = curConf.des.Replace("\\n", "\n");
                }
                break;

            case 5:
                if (ItemDesConfig.Get().ContainsKey(5))
                {
                    ItemDesConfig curConf = ItemDesConfig.Get()[5];
                    icon.spriteName = curConf.spriteName;
                    rewardLb.text = string.Format(curConf.name + "x{0}", awardVO.value);
                    contentLb.text = curConf.des.Replace("\\n", "\n");
                }
                break;

        }


        // An end_time of 0 keeps the useTime label hidden. Any other value goes through
        // MathUtil.GetDateTime and is shown as month and day, so 5 March reads 3月5日 followed by 前.
        var cur_date = awardVO.end_time;

        if (cur_date == 0)
        {
        }
        else
        {
            var t_date = MathUtil.GetDateTime(cur_date);

            useTime.gameObject.SetActive(true);
            useTime.text = "使用时间：" + t_date.ToString("M月d日") + "前";
        }

        icon.MakePixelPerfect();
        effect.SetActive(false);
        effect.SetActive(true);
    }

}
