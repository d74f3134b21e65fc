/*
 * One row of a match log: SetData reads a JsonData record into the avatar, the nickname, a
 * formatted time and six stat labels, and highlights the row when its fid is the local player's.
 * The stat labels are the children "Label (2)" to "Label (7)", stored in that order, so index 0 is
 * the mode and indices 1 to 5 are rank, score, kills, deaths and beans.
 */
using System;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

public class PcGameLogListItem : UIBaseItem
{
    private String uid;
    private HeadIconBox headIconBox;
    private UISprite frameBg;
    private UILabel nameLb;
    private UILabel timeLb;
    private List<UILabel> labelList;

    public PcGameLogListItem() : base()
    {
    }

    public PcGameLogListItem(GameObject obj) : base(obj)
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        frameBg = gameObject.GetComponent<UISprite>();
        UISprite headIcon = GetChild("headIconBox/headIcon").GetComponent<UISprite>();
        UITexture headImage = GetChild("headIconBox/headImage").GetComponent<UITexture>();
        headIconBox = new HeadIconBox(headIcon, headImage);
        nameLb = GetChild("nameLb").GetComponent<UILabel>();
        timeLb = GetChild("timeLb").GetComponent<UILabel>();
        labelList = new List<UILabel>();
        // i runs from 2 to 7, which gives six labels at list indices 0 to 5.
        for (int i = 2; i <= 7; i++)
        {
            labelList.Add(GetChild(String.Format("Label ({0})", i)).GetComponent<UILabel>());
        }
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        headIconBox.Dispose();
        labelList.Clear();
        headIconBox = null;
        nameLb = null;
        timeLb = null;
        labelList = null;
    }

    public string FormatTime(int time)
    {
        // Formatting is delegated to PcMessageOneItem, so both lists show times the same way.
        return PcMessageOneItem.FormatTime(time);
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        if (data is JsonData)
        {
            JsonData obj = data as JsonData;
            uid = obj["fid"].ToString();
            int headIconVal = int.Parse(obj["head"].ToString());
            int headImageVal = int.Parse(obj["head_image"].ToString());
            int headImageVersion = int.Parse(obj["head_image_version"].ToString());
            headIconBox.SetHeadId(uid, headIconVal, headImageVal, headImageVersion);
            // The nickname arrives URL-escaped and is decoded before display.
            nameLb.text = WWW.UnEscapeURL(obj["nickname"].ToString());
            timeLb.text = FormatTime(int.Parse(obj["time"].ToString()));
            int type = int.Parse(obj["type"].ToString());
            // Mode codes 1, 3 and 5 get their own names; any other code shows the same text as 1.
            switch (type)
            {
                case 1:
                    labelList[0].text = "普通";
                    break;
                case 3:
                    labelList[0].text = "进阶";
                    break;
                case 5:
                    labelList[0].text = "团战";
                    break;
                default:
                    labelList[0].text = "普通";
                    break;
            }
            labelList[1].text = obj["rank"].ToString();
            labelList[2].text = obj["score"].ToString();
            labelList[3].text = obj["kill_num"].ToString();
            labelList[4].text = obj["die_num"].ToString();
            labelList[5].text = obj["bean"].ToString();

            // The else branch sets the frame on every call, so a row that was highlighted loses
            // the highlight when it is given another player's data.
            if (uid == LocalDataMgr.UID)
            {
                frameBg.spriteName = "g-bjkuang";
            }
            else
            {
                frameBg.spriteName = "g-weizhiwenzibj";
            }
        }
    }
}
