/*
 * Drives one player slot on the team-matching screen. OnConfig looks up the child widgets.
 * SetDefault shows the waiting state. SetData switches the slot to its ready state and fills the
 * name and a team sprite chosen by GroupId. It then fills sex and head icon from cached user info,
 * or from an HTTP reply handled by OnHttpResult when that cache entry is not valid. IsReady
 * reports whether the ready object is active, which lets the owning panel count filled slots.
 */
using UnityEngine;
using LitJson;

public class TeamMachPlayerItem:UIBaseItem
{
    public GameObject ready;
    public GameObject wait;
    public HeadIconBox iconBox;
    public UISprite sex;
    public UILabel nameLabel;
    public UISprite teamSp;


    public TeamMachPlayerItem(GameObject go):base(go)
    {
        gameObject = go;
    }

    public override  void SetData(object data)
    {
        base.SetData(data);
        grouproom.PlayerSmallInfo vo = (grouproom.PlayerSmallInfo)data;
        ready.SetActive(true);
        wait.SetActive(false);
        nameLabel.text = vo.PlayerName;
        // GroupId 0 and 1 each get their own sprite; any other value, negatives included, gets the
        // third.
        if (vo.GroupId == 0)
        {
            teamSp.spriteName = "t_dw_hong";
        }
        else if (vo.GroupId == 1)
        {
            teamSp.spriteName = "t_dw_lan";
        }
        else
        {
            teamSp.spriteName = "t_dw_lv";
        }
      
       
        UserInfoVo userInfo;

        
        
        userInfo = UserInfoVo.GetData(vo.PlayerId.ToString());
        // The cached entry is used only when IsValid holds; otherwise sex and head icon keep their
        // previous look until the HTTP reply arrives.
        if (userInfo.IsValid())
        {
            UpdateVo(userInfo);
        }
        else
        {
            NetworkUpdater.Instance.HttpReqUserInfoByUID(OnHttpResult, vo.PlayerId.ToString());
        }
    }

    private void OnHttpResult(JsonData json)
    {
        // int.Parse throws if the result field is missing or not numeric; any result other than 1
        // leaves the slot unchanged, and the reply's fid picks which cache entry ParseJson fills.
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            UserInfoVo userInfo = UserInfoVo.GetData(json["fid"].ToString());
            userInfo.ParseJson(json);
            UpdateVo(userInfo);
        }
    }

    private void UpdateVo(UserInfoVo vo)
    {
        // Sex 1 picks one sprite; every other value, 0 included, picks the other.
        sex.spriteName = vo.sex == 1 ? "g-nan" : "g-nv"; 
        iconBox.SetHeadId(vo.uid, vo.headIcon, vo.headImage, vo.headImageVersion);
    }

    public void SetDefault()
    {
        ready.SetActive(false);
        wait.SetActive(true);
    }


    protected override void OnConfig()
    {
        base.OnConfig();
        ready = GetChild("ready");
        wait = GetChild("wait");
        iconBox = new HeadIconBox(GetChild("ready/headIconBox/headIcon").GetComponent<UISprite>(),GetChild("ready/headIconBox/headImage").GetComponent<UITexture>());
        teamSp = GetChild("ready/teamSp").GetComponent<UISprite>();
        sex = GetChild("ready/tableBox/sexIcon").GetComponent<UISprite>();
        nameLabel = GetChild("ready/tableBox/nameLb").GetComponent<UILabel>();
    }

    public bool IsReady()
    {
        if (ready.activeSelf)
        {
            return true;
        }
        return false;
    }


    public void OnDefault()
    {
    }

}
