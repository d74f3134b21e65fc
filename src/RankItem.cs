/*
 * Base scoreboard row that holds references to NGUI widgets. SetObj stores the GameObject through
 * ItemBase, then Bind creates an OPLogicBase rooted at it and looks up named children. The widget
 * fields are therefore usable only after SetObj. Most children are looked up unconditionally.
 * "Texture", "gender" and "ppid" are optional and leave their fields null when absent.
 */
using UnityEngine;

public class RankItem:ItemBase
{
    #region 属性

    public UILabel rankLbl;
    public UILabel nameLbl;
    public UILabel regionLbl;
    public UILabel killcountLbl;
    public UILabel deadcountLbl;
    public UILabel goldcountLbl;
    public UILabel pointLbl;
    public GameObject friend;
    public UILabel goldBeanLbl;
    public UILabel scoreLbl;
    public UISprite heroBG;
    public UISprite otherBG;
    public UISprite onesp;
    public UISprite twosp;
    public UISprite threesp;
    public UISprite userIcon;
    public UILabel continuousLbl;
    public UISprite mvpSp;//MVP奖杯
    public UISprite godSp; //神之手
    public UITexture headImage;//头像图片
    public UISprite gender;
    public UILabel ppid;

    #endregion

    #region 构造函数

    public RankItem()
    {
    }

    #endregion

    #region 方法

    public override void SetObj(GameObject obj)
    {
        base.SetObj(obj);
        Bind();    
    }

    /// <summary>
    /// Each call creates a fresh OPLogicBase and rebinds every field from itemObj, replacing
    /// earlier references.
    /// </summary>
    public void Bind()
    {
        // itemObj must already be set, so Bind depends on SetObj having run ItemBase.SetObj first.
        opLogicBase = new OPLogicBase();
        opLogicBase.SetPanelRoot(this.itemObj);
        // GetComponent is chained straight onto each lookup, so every child named here must exist.
        // If GetGameObject returns null for one of them, the call throws.
        rankLbl = opLogicBase.GetGameObject("rank").GetComponent<UILabel>();
        nameLbl = opLogicBase.GetGameObject("name").GetComponent<UILabel>();
        regionLbl = opLogicBase.GetGameObject("region").GetComponent<UILabel>();
        killcountLbl = opLogicBase.GetGameObject("killcount").GetComponent<UILabel>();
        deadcountLbl = opLogicBase.GetGameObject("deadcount").GetComponent<UILabel>();
        goldcountLbl = opLogicBase.GetGameObject("goldcount").GetComponent<UILabel>();
        pointLbl = opLogicBase.GetGameObject("point").GetComponent<UILabel>();
        friend = opLogicBase.GetGameObject("friend");
        this.heroBG = opLogicBase.GetGameObject("heroBG").GetComponent<UISprite>();
        this.otherBG = opLogicBase.GetGameObject("otherBG").GetComponent<UISprite>();
        this.onesp = opLogicBase.GetGameObject("onesp").GetComponent<UISprite>();
        this.twosp = opLogicBase.GetGameObject("twosp").GetComponent<UISprite>();
        this.threesp = opLogicBase.GetGameObject("threesp").GetComponent<UISprite>();
        this.userIcon = opLogicBase.GetGameObject("userIcon").GetComponent<UISprite>();
        continuousLbl = opLogicBase.GetGameObject("continuouscount").GetComponent<UILabel>();
        mvpSp = opLogicBase.GetGameObject("mvpSp").GetComponent<UISprite>();
        godSp = opLogicBase.GetGameObject("godSp").GetComponent<UISprite>();
        goldBeanLbl = opLogicBase.GetGameObject("goldBeans").GetComponent<UILabel>();
        scoreLbl = opLogicBase.GetGameObject("score").GetComponent<UILabel>();

        // The optional children are checked for null. When a child is absent, headImage, gender or
        // ppid keeps its previous value, which is null on a fresh item.
        GameObject headImageObj = opLogicBase.GetGameObject("Texture");
        if (headImageObj != null)
        {
            headImage = headImageObj.GetComponent<UITexture>();
        }

        GameObject genderObj = opLogicBase.GetGameObject("gender");
        if (genderObj != null)
        {
            gender = genderObj.GetComponent<UISprite>();
        }

        GameObject ppidObj = opLogicBase.GetGameObject("ppid");
        if (ppidObj != null)
        {
            ppid = ppidObj.GetComponent<UILabel>();
        }
    }

    #endregion
}
