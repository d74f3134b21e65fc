/*
 * A scoreboard row built on RankItem. SetData fills it from a local Player with an explicit score
 * and gold bean count. SetDataOL fills it from an online PlayerOL and stores the uid used by the
 * follow button. Ranks 1 to 3 replace the number with a medal sprite, rank 1 also shows the MVP
 * sprite, and a max streak above 10 shows godSp. Head icons come from LocalDataMgr for the local
 * hero, or from the UserInfoVo cache in SetDataOL. Textures come from HeadImagePool, or are
 * downloaded with LoadHeadFinish as the callback.
 */
using System;
using UnityEngine;

public class PlayerRankItem:RankItem
{
    /// <summary>
    /// Set only by SetDataOL. OnDoFollow and the follow callback both read it.
    /// </summary>
    private string uid;

    public PlayerRankItem()
    {
    }

    public override void SetObj(GameObject obj)
    {
        base.SetObj(obj);
        // friend is bound in RankItem.Bind, which base.SetObj runs, so this line must follow the
        // base call.
        UIEventListener.Get(friend, true).onClick = OnDoFollow;
    }

    private void OnDoFollow(GameObject go)
    {
        UserInfoVo vo = UserInfoVo.GetData(uid);
        // A relation below 2 means not yet followed; only then is a follow request sent.
        if (vo.relation < 2)
        {//不是好友,发送加好友消息
            NetworkUpdater.Instance.HttpReqGetFollowAdd(new HttpCallBack(this.OnHttpFollowStateChanged), uid);
        }
        else
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("已关注!", PopType.Common);
        } 
    }


    /// <summary>
    /// Stores the relation returned by the server in the cached UserInfoVo and marks it not
    /// eventable. It then pushes the change through UpdateRelation. int.Parse throws if "relation"
    /// is not an integer.
    /// </summary>
    private void OnHttpFollowStateChanged(LitJson.JsonData json)
    {
        UserInfoVo vo = UserInfoVo.GetData(uid);
        vo.eventable = false;
        vo.relation = int.Parse(json["relation"].ToString());
        UserInfoVo.UpdateRelation(vo);
        Singleton<PopMessageItemMgr>.Instance.ShowMsg("关注成功!", PopType.Common);
    }

    /// <summary>
    /// Used for local players. The friend button is always hidden on this path.
    /// </summary>
    public void SetData(int rank, int score, int goldBean, Player player)
    {
        this.rankLbl.text = rank.ToString();
        this.nameLbl.text = player.PlayerName;
        this.pointLbl.text = player.DataModel.BattlePoint.ToString();
        this.killcountLbl.text = player.DataModel.KillCount.ToString();
        this.deadcountLbl.text = player.DataModel.BeKillCount.ToString();
        this.continuousLbl.text = player.DataModel.MaxContinuousKillCount.ToString();
        this.goldBeanLbl.text = goldBean.ToString();
        this.scoreLbl.text = score.ToString();
        bool isHero = (player.Type == UnitType.Hero);
        this.heroBG.enabled = isHero;
        this.otherBG.enabled = !isHero;
        // Ranks up to 3 hide the number and enable exactly one medal; for example, rank 2 enables
        // only twosp. A rank of 0 or below also takes this branch and shows neither a medal nor a
        // number.
        if (rank <= 3)
        {
            onesp.enabled = rank == 1;
            twosp.enabled = rank == 2;
            threesp.enabled = rank == 3;
            this.rankLbl.enabled = false;
        }
        else
        {
            onesp.enabled = false;
            twosp.enabled = false;
            threesp.enabled = false;
            this.rankLbl.enabled = true;
        }
        // The local hero gets the icon from LocalDataMgr; other unit types get a random icon.
        RefreshUserIcon(player.Type);
        mvpSp.enabled = rank == 1 ? true : false;
        // The threshold is strict: a streak of 11 shows godSp, but 10 does not.
        godSp.enabled = player.DataModel.MaxContinuousKillCount > 10;
        this.friend.SetActive(false);
    }

    public void SetDataOL(int rank, PlayerOL player, string uid)
    {
        this.uid = uid;
        this.rankLbl.text = rank.ToString();
        this.nameLbl.text = player.DataModel.PlayerName;
        this.pointLbl.text = player.DataModel.BattlePoint.ToString();
        this.killcountLbl.text = player.DataModel.KillCount.ToString();
        this.deadcountLbl.text = player.DataModel.BeKillCount.ToString();
        this.continuousLbl.text = player.DataModel.MaxContinuousKillCount.ToString();
        // Online rows leave gold bean and score blank.
        this.goldBeanLbl.text = string.Empty;
        this.scoreLbl.text = string.Empty;
        bool isHero = (player.Type == UnitType.Hero);
        this.heroBG.enabled = isHero;
        this.otherBG.enabled = !isHero;
        // The follow button appears only on non-hero rows.
        this.friend.SetActive(!isHero);
        if (rank <= 3)
        {
            onesp.enabled = rank == 1;
            twosp.enabled = rank == 2;
            threesp.enabled = rank == 3;
            this.rankLbl.enabled = false;
        }
        else
        {
            onesp.enabled = false;
            twosp.enabled = false;
            threesp.enabled = false;
            this.rankLbl.enabled = true;
        }
        mvpSp.enabled = rank == 1 ? true : false;
        godSp.enabled = player.DataModel.MaxContinuousKillCount > 10;

        UpdateHead(uid);
    }

    void RefreshUserIcon(UnitType unitType)
    {
        if (unitType == UnitType.Hero)
        {
            #region 英雄头像
            // Values 1 to 6 each pick a sprite. Any other value leaves userIcon's previous
            // spriteName in place.
            switch (LocalDataMgr.Touxiang)//自定义头像
            {
                case 1: userIcon.spriteName = "y-touxiang1"; break;
                case 2: userIcon.spriteName = "y-touxiang2"; break; 
                case 3: userIcon.spriteName = "y-touxiang3"; break; 
                case 4: userIcon.spriteName = "y-touxiang4"; break; 
                case 5: userIcon.spriteName = "y-touxiang5"; break; 
                case 6: userIcon.spriteName = "y-touxiang6"; break; 
            }

            // A HeadImage of 0 hides the texture. Otherwise a pooled texture is used at once, or a
            // download is started that fills it later through LoadHeadFinish.
            if (LocalDataMgr.HeadImage == 0)
            {
                headImage.gameObject.SetActive(false);
            }
            else
            {
                headImage.gameObject.SetActive(true);
                Texture2D tex2d = HeadImagePool.GetHeadImage(LocalDataMgr.UID, LocalDataMgr.HeadImageVersion);
                if (tex2d != null)
                {
                    headImage.mainTexture = tex2d;
                }
                else
                {
                    DownloadHeadImage.Instance.LoadHeadImage(LocalDataMgr.UID, LoadHeadFinish, LocalDataMgr.HeadImageVersion);
                }
            }
            #endregion
        }
        else
        {
            // Random.Range with int arguments excludes the maximum, so this picks index 0 to 4.
            userIcon.spriteName = CommonValue.randomIconNames[UnityEngine.Random.Range(0, 5)];
        }
    }

    void LoadHeadFinish(Texture2D text)
    {
        headImage.mainTexture = text;
    }

    void UpdateHead( string uid )
    {
        UserInfoVo vo = UserInfoVo.GetData( uid );
        // Same sprite mapping as RefreshUserIcon, but read from the cached user info for uid.
        switch ( vo.headIcon )//自定义头像
        {
            case 1: userIcon.spriteName = "y-touxiang1"; break;
            case 2: userIcon.spriteName = "y-touxiang2"; break; 
            case 3: userIcon.spriteName = "y-touxiang3"; break; 
            case 4: userIcon.spriteName = "y-touxiang4"; break; 
            case 5: userIcon.spriteName = "y-touxiang5"; break; 
            case 6: userIcon.spriteName = "y-touxiang6"; break; 
        }

        if ( vo.headImage == 0 )
        {
            headImage.gameObject.SetActive( false );
        }
        else
        {
            headImage.gameObject.SetActive( true );
            Texture2D tex2d = HeadImagePool.GetHeadImage( vo.uid, vo.headImageVersion );
            if ( tex2d != null )
            {
                headImage.mainTexture = tex2d;
            }
            else
            {
                DownloadHeadImage.Instance.LoadHeadImage( vo.uid, LoadHeadFinish,vo.headImageVersion );
            }
        }
    }

    /// <summary>
    /// Unparents and immediately destroys the object held in opLogicBase.m_gameObj, then clears the
    /// reference. A second call therefore skips the block.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();

        if (opLogicBase.m_gameObj != null)
        {
            opLogicBase.m_gameObj.transform.parent = null;

            UnityEngine.Object.DestroyImmediate(opLogicBase.m_gameObj);

            opLogicBase.m_gameObj = null;
        }
    }
}
