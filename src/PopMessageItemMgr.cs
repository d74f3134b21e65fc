/*
 * Queues on-screen pop messages and kill notices and shows them one at a time, reusing their UI
 * objects through a pool kept per type. The ShowMsg overloads only build data models and append
 * them to a queue, skipping any key that is already waiting. Update must be called regularly: once
 * enough time has passed it takes the head of the queue, gets a pooled or new item for its
 * PopType, fills it through InitData and shows it. Each item animates in and then calls ShowEnd,
 * which passes it to ReturnPopObject; that removes it from the UI and puts it back in its type's
 * pool.
 */
using System;
using System.Collections.Generic;

using DG.Tweening;
using UnityEngine;

/// <summary>
/// Pop类型名称
/// </summary>
public class GamePopItemResName
{
    /// <summary>
    /// 警告类
    /// </summary>
    public static readonly string WARNING = "WarningPopPanel";

    /// <summary>
    /// 公共类
    /// </summary>
    public static readonly string COMMON = "PopPanel";

    /// <summary>
    /// 杀死击杀类
    /// </summary>
    public static readonly string KILLTIPS = "KillTipsPanel";

    /// <summary>
    /// 带杀人类
    /// </summary>
    public static readonly string KILL = "KillPanel";
}


/// <summary>
/// 提示数据模型
/// </summary>
public class PopDataModel
{

    /// <summary>
    /// Key is what the queue compares to drop duplicates, and the type decides which item class
    /// CreatePopItemByType builds.
    /// </summary>
    public PopDataModel(string key, PopType type)
    {
        Key = key;
        PopType = type;
    }

    /// <summary>
    /// 唯一键值
    /// </summary>
    public string Key { get; private set; }

    /// <summary>
    /// Pop类型
    /// </summary>
    public PopType PopType { get; private set; }
}


/// <summary>
/// 击杀数据模型
/// </summary>

public class PopKillDataModel:PopDataModel
{
    /// <summary>
    /// Always tagged PopType.Kill, so kill models are shown by UIKillExPopItem.
    /// </summary>
    public PopKillDataModel(string key, string killerName, string deadname,string res,string sound):base(key, PopType.Kill)
    {
        KillerName = killerName;
        Deadname = deadname;
        Res = res;
        Sound = sound;
    }

    /// <summary>
    /// 杀手名称
    /// </summary>
    public string KillerName { get; private set; }

    /// <summary>
    /// 死者名称
    /// </summary>
    public string Deadname { get; private set; }

    /// <summary>
    /// 击杀图片资源
    /// </summary>
    public string Res { get; private set; }

    /// <summary>
    /// 击杀音效资源
    /// </summary>
    public string Sound { get; private set; }
}

/// <summary>
/// pop提示类
/// </summary>
public class PopMessageDataModel:PopDataModel
{
    /// <summary>
    /// The message overload of ShowMsg passes the same text as both key and content.
    /// </summary>
    public PopMessageDataModel(string key,string content,PopType type):base(key,type)
    {
        Content = content;
    }

    /// <summary>
    /// 内容
    /// </summary>
    public string Content { get; private set; }
}


/// <summary>
/// Pop消息管理，处理信息提示类(通过对象池优化)
/// </summary>
public class PopMessageItemMgr : Singleton<PopMessageItemMgr>
{
    /// <summary>
    /// Finished items waiting for reuse, keyed by the PopType each item reports through
    /// ItemPopType.
    /// </summary>
    private Dictionary<PopType, List<UIPopItemBase>> _uiPopItemDict;

    /// <summary>
    /// First-in, first-out queue of models waiting to be shown; index 0 is shown next.
    /// </summary>
    private List<PopDataModel> _dataModels;
    /// <summary>
    /// Time.time of the last successful show; starting at 0 lets the first item appear once
    /// Time.time reaches the pop interval.
    /// </summary>
    private float _lastShowTime= 0f;
    /// <summary>
    /// Model most recently taken from the queue, used to space out consecutive kill notices.
    /// </summary>
    private PopDataModel _lastPopDataModel = null;


    public PopMessageItemMgr()
    {
        _uiPopItemDict = new Dictionary<PopType, List<UIPopItemBase>>();
        _dataModels = new List<PopDataModel>();
    }

    /// <summary>
    ///显示提示信息(排除同样的文本信息)
    /// </summary>
    /// <param name="content"></param>
    /// <param name="popType"></param>
    public void ShowMsg(string content, PopType popType = PopType.Common)
    {
        // Empty text and None are ignored so the queue never holds an item with no panel to show
        // it.
        if (string.IsNullOrEmpty(content) || popType == PopType.None)
            return;

        // The duplicate check covers only models still queued, so text that has already been shown
        // can be queued again.
        for (int i = 0; i < _dataModels.Count; i++)
        {
            if (_dataModels[i].Key == content)
            {
                return;
            }
        }

        // Content doubles as the key, so two requests with the same text collapse into one queued
        // entry.
        PopDataModel dataModel = new PopMessageDataModel(content,content, popType);
        _dataModels.Add(dataModel);
    }

    /// <summary>
    /// 显示提示信息(排除相同的文本信息)
    /// </summary>
    /// <param name="key"></param>
    /// <param name="killerName"></param>
    /// <param name="deadName"></param>
    /// <param name="res"></param>
    /// <param name="sound"></param>
    public void ShowMsg(string key, string killerName, string deadName,string res,string sound)
    {
        // Only an empty key is rejected; names, image and sound are stored as given.
        if (string.IsNullOrEmpty(key))
        {
            return;
        }

        for (int i = 0; i < _dataModels.Count; i++)
        {
            if (_dataModels[i].Key == key)
            {
                return;
            }
        }

        PopDataModel dataModel = new PopKillDataModel(key, killerName, deadName, res, sound);
        _dataModels.Add(dataModel);
    }


    /// <summary>
    /// Shows at most one item per call. Example with a pop interval of 1 s: a kill shown at
    /// Time.time 10 blocks another kill until 13, while a common message could show at 11.
    /// </summary>
    public void Update()
    {
        if (_dataModels.Count == 0)
            return;

        float frameTime = Time.time - _lastShowTime;
        if (frameTime < GameConfig.PopInterval)
        {
            return;
        }

        // Back-to-back kill notices need at least 3 seconds since the last show; this adds delay
        // only when the pop interval is below 3 seconds.
        if (_lastPopDataModel != null && _lastPopDataModel.PopType == PopType.Kill && _dataModels[0].PopType == PopType.Kill && frameTime < 3.0f)
            return;

        // The model leaves the queue before its item is built, so a type with no item class is
        // logged and dropped rather than retried.
        _lastPopDataModel = _dataModels[0];
        _dataModels.RemoveAt(0);

        UIPopItemBase uiPopItem = CreatePopItemByType(_lastPopDataModel);

        if(uiPopItem == null)
        {
            //相关根据PopType新增的类型，未定义处理方法
            Debug.LogWarning("[PopMessageItemMgr.ShowMsg() => 未找类型为" + _lastPopDataModel.PopType + "对应的提示界面逻辑!!!]");
            return;
        }
        uiPopItem.Show();
        // The timer restarts only after a successful show, so a dropped model does not delay the
        // next one.
        _lastShowTime = Time.time;
    }


    /// <summary>
    /// 归还提示类（对象池优化）
    /// </summary>
    /// <param name="item"></param>
    public void ReturnPopObject(UIPopItemBase item)
    {
        List<UIPopItemBase> objects;
        // A type's list is created on the first return for that type, so the pool starts empty and
        // fills as items finish.
        if(!_uiPopItemDict.TryGetValue(item.ItemPopType,out objects))
        {
            objects = new List<UIPopItemBase>();
            _uiPopItemDict.Add(item.ItemPopType, objects);
        }
        objects.Add(item);

        // Removed from the UI here; Show adds the same DisplayObject back when the item is reused.
        UIManager.Instance.RemoveChild(item.DisplayObject);
    }


    /// <summary>
    /// 创建提示类
    /// </summary>
    /// <param name="popDataModel"></param>
    /// <returns></returns>
    private UIPopItemBase CreatePopItemByType(PopDataModel popDataModel)
    {
        UIPopItemBase item = null;
        List<UIPopItemBase> objects = null;

        // A pooled item of the matching type is reused first; only when none is waiting is a new
        // one built, which loads its prefab in the base constructor.
        if (_uiPopItemDict.TryGetValue(popDataModel.PopType, out objects) && objects!= null && objects.Count > 0)
        {
            item = objects[0];
            objects.RemoveAt(0);
        }
        else if (popDataModel.PopType == PopType.Common)
        {
            item = new UICommonPopItem(popDataModel);
        }
        else if (popDataModel.PopType == PopType.Warning)
        {
            item = new UIWarningPopItem(popDataModel);
        }
        else if (popDataModel.PopType == PopType.KillTips)
        {
            item = new UIKillPopItem(popDataModel);
        }
        else if (popDataModel.PopType == PopType.Kill)
        {
            item = new UIKillExPopItem(popDataModel);
        }

        // Both reused and new items are filled here, since the item constructors ignore their
        // model argument.
        if (item != null)
            item.InitData(popDataModel);


        return item;
    }
    /// <summary>
    /// 清楚数据信息
    /// </summary>
    public void Clear()
    {
        // Only the waiting queue is emptied; pooled items, the last model and the show timer are
        // kept.
        _dataModels.Clear();
    }
}



/// <summary>
/// 消息公共提示类
/// </summary>
public class UICommonPopItem : UIPopItemBase
{
    protected UILabel _uiLabel;


    public UICommonPopItem(PopDataModel popDataModel):base()
    {
    }

    protected PopMessageDataModel popMessageDataModel
    {
        get { return popDataModel as PopMessageDataModel; }
    }

    /// <summary>
    /// Runs from the UIPopItemBase constructor, so the resource name and type are set before the
    /// base loads the prefab.
    /// </summary>
    protected override void OnInitDisplayObject()
    {
        _resName = GamePopItemResName.COMMON;
        _popType = PopType.Common;
        base.OnInitDisplayObject();

        if (_transform == null)
            return;

        _uiLabel = _transform.Find("BG/Content").GetComponent<UILabel>();
    }

    public override void Show()
    {
        // Without a label, nothing is added to the UI and no animation starts.
        if (_uiLabel == null)
            return;

        // Slides up 85 units, from y 160 to y 245, over GameConfig.CommonPopAnimationTime seconds.
        _startPosition = new Vector3(0, 160, 0);
        _targetPosition = new Vector3(0, 245, 0);
        _animationTime = GameConfig.CommonPopAnimationTime;
        base.Show();
    }

    public override void InitData(PopDataModel popDataModel)
    {
        base.InitData(popDataModel);
        if(popMessageDataModel != null)
        {
            // Only a PopMessageDataModel carries text; any other model leaves whatever text the
            // label already had.
            _uiLabel.text = popMessageDataModel.Content;
        }
    }
}



/// <summary>
/// 击杀提示类(带击杀图片与相关相关音效的)
/// </summary>
public class UIKillExPopItem : UIPopItemBase
{

    /// <summary>
    /// 击杀玩家昵称
    /// </summary>
    private UILabel killerNameLbl;

    /// <summary>
    /// 击杀目标玩家昵称
    /// </summary>
    private UILabel deadNameLbl;

    /// <summary>
    /// 击杀目标图片（非连坐）
    /// </summary>
    private UISprite tipsSp;

    /// <summary>
    /// All four tweeners play together on Show; the first one, on Bg, decides when the item ends.
    /// </summary>
    List<UITweener> uiTweeners;

    public UIKillExPopItem(PopDataModel popDataModel) : base()
    {

    }

    protected PopKillDataModel popKillDataModel
    {
        get { return popDataModel as PopKillDataModel; }
    }


    protected override void OnInitDisplayObject()
    {
        _resName = GamePopItemResName.KILL;
        _popType = PopType.Kill;
        base.OnInitDisplayObject();

        // Paths are looked up without null checks, so the kill prefab must contain Bg, Bg/blue,
        // Bg/yellow, Bg/red and Bg/Tips.
        killerNameLbl = _transform.Find("Bg/blue/killerName").GetComponent<UILabel>();
        deadNameLbl = _transform.Find("Bg/yellow/deadName").GetComponent<UILabel>();
        tipsSp = _transform.Find("Bg/Tips").GetComponent<UISprite>();

        uiTweeners = new List<UITweener>();
        uiTweeners.Add(_transform.Find("Bg").GetComponent<UITweener>());
        uiTweeners.Add(_transform.Find("Bg/blue").GetComponent<UITweener>());
        uiTweeners.Add(_transform.Find("Bg/yellow").GetComponent<UITweener>());
        uiTweeners.Add(_transform.Find("Bg/red").GetComponent<UITweener>());
    }


    public override void InitData(PopDataModel popDataModel)
    {
        base.InitData(popDataModel);
        if (popKillDataModel != null)
        {
            tipsSp.spriteName = popKillDataModel.Res;
            killerNameLbl.text = popKillDataModel.KillerName;
            deadNameLbl.text = popKillDataModel.Deadname;
            // The sound plays when CreatePopItemByType fills the item, just before Update calls
            // Show.
            SoundManager.instance.PlayKillEffectSound(popKillDataModel.Sound);
        }
    }

    public override void Show()
    {
        UIManager.Instance.AddChild(DisplayObject);
        //开始使用Tweener动画 
        for(int i=0;i< uiTweeners.Count; i++)
        {
            // ResetToBeginning lets a pooled item replay from its starting state rather than from
            // where it stopped.
            uiTweeners[i].ResetToBeginning();
            uiTweeners[i].PlayForward();
        }

        // Only the Bg tweener's finish sends the item back to the pool; SetOnFinished replaces
        // earlier callbacks, so repeated shows do not stack returns.
        uiTweeners[0].SetOnFinished(OnFinishedCallBack);

    }

    void OnFinishedCallBack()
    {
        ShowEnd();
    }
}


/// <summary>
/// 消息击杀提示类(仅带中间文本)
/// </summary>
public class UIKillPopItem : UIPopItemBase
{
    protected UILabel _uiLabel;


    public UIKillPopItem(PopDataModel popDataModel) : base()
    {
    }

    /// <summary>
    /// Kill-tip text comes from the message overload of ShowMsg with PopType.KillTips, so the model
    /// is a PopMessageDataModel.
    /// </summary>
    protected PopMessageDataModel popMessageDataModel
    {
        get { return popDataModel as PopMessageDataModel; }
    }

    /// <summary>
    /// Same set-up order as the common item: name and type first, because the base loads the prefab
    /// from them.
    /// </summary>
    protected override void OnInitDisplayObject()
    {
        _resName = GamePopItemResName.KILLTIPS;
        _popType = PopType.KillTips;
        base.OnInitDisplayObject();

        if (_transform == null)
            return;

        _uiLabel = _transform.Find("BG/Content").GetComponent<UILabel>();
    }

    public override void Show()
    {
        if (_uiLabel == null)
            return;

        // Same path as the common item, timed by GameConfig.KillPopAnimationTime.
        _startPosition = new Vector3(0, 160, 0);
        _targetPosition = new Vector3(0, 245, 0);
        _animationTime = GameConfig.KillPopAnimationTime;
        base.Show();
    }

    public override void InitData(PopDataModel popDataModel)
    {
        base.InitData(popDataModel);
        if (popMessageDataModel != null)
        {
            _uiLabel.text = popMessageDataModel.Content;
        }
    }
}


/// <summary>
/// Pop信息opup基类
/// </summary>
public class UIPopItemBase : IDisplayOjbect
{
    /// <summary>
    /// 显示对象
    /// </summary>
    protected GameObject _displayObject;

    /// <summary>
    /// Pop类型
    /// </summary>
    protected PopType _popType;

    /// <summary>
    /// 资源名称
    /// </summary>
    protected string _resName;

    /// <summary>
    /// 显示对象的Transform
    /// </summary>
    protected Transform _transform;

    /// <summary>
    /// 动画开始位置
    /// </summary>
    protected Vector3 _startPosition;

    /// <summary>
    /// 动画目标位置
    /// </summary>
    protected Vector3 _targetPosition;

    /// <summary>
    /// 动画时间(单位:秒)
    /// </summary>
    protected float _animationTime;

    /// <summary>
    /// 数据
    /// </summary>
    protected PopDataModel popDataModel;


    /// <summary>
    /// Calls the virtual OnInitDisplayObject, so a subclass override runs before the subclass
    /// constructor body; subclasses therefore set _resName and _popType inside that override.
    /// </summary>
    public UIPopItemBase()
    {
        OnInitDisplayObject();
    }

    public GameObject DisplayObject
    {
        get { return _displayObject; }
        set { _displayObject = value; }
    }

    /// <summary>
    /// 返回Pop类型判断相关信息
    /// </summary>
    public PopType ItemPopType
    {
        get { return _popType; }
    }

    public virtual void InitData(PopDataModel popDataModel)
    {
        this.popDataModel = popDataModel;
    }


    /// <summary>
    /// 配置相关资源当配置当前类型名称找不到相关资源或者逻辑抛出异常
    /// </summary>
    protected virtual void OnInitDisplayObject()
    {
        // The base class sets no name itself, so a plain UIPopItemBase only logs and keeps a null
        // display object.
        if(String.IsNullOrEmpty(_resName))
        {
            Debug.LogWarning("[UIPopItemBase.OnInitDisplayObject() => Pop资源名为空!!!]");
            return;
        }
        _displayObject = GameResMgr.Instance.GetUIPrefabByName(_resName);


        // When the prefab is missing, _transform stays null.
        if (_displayObject == null)
            return;

        _transform = _displayObject.transform;
    }

    public virtual void Show()
    {
        UIManager.Instance.AddChild(DisplayObject);
        StartAnimation();
    }

    /// <summary>
    /// 开始动画(动画不支持回退)
    /// </summary>
    protected virtual void StartAnimation()
    {
        // The position is reset each time, so a reused item starts from the start point instead of
        // the target where it last stopped.
        _transform.localPosition = _startPosition;
        
        TweenPosition tp = TweenPosition.Begin(DisplayObject, _animationTime, _targetPosition);
        tp.method = UITweener.Method.EaseOut;
        // Finishing the move is what returns the item to the pool, through ShowEnd.
        tp.SetOnFinished(ShowEnd);

    }

    /// <summary>
    /// 动画表演结束,相关信息返回对象池
    /// </summary>
    protected virtual void ShowEnd()
    {
        // Every item returns to the one shared manager instance.
        PopMessageItemMgr.Instance.ReturnPopObject(this);
    }

}


/// <summary>
/// 警告提示类
/// </summary>
public class UIWarningPopItem : UIPopItemBase
{
    protected UILabel _uiLabel;


    public UIWarningPopItem(PopDataModel popDataModel) : base()
    {
    }

    protected PopMessageDataModel popMessageDataModel
    {
        get { return popDataModel as PopMessageDataModel; }
    }

    protected override void OnInitDisplayObject()
    {
        // Set before the base call, which loads the warning prefab by this name.
        _resName = GamePopItemResName.WARNING;
        _popType = PopType.Warning;
        base.OnInitDisplayObject();
        _uiLabel = _transform.Find("BG/Content").GetComponent<UILabel>();
    }

    public override void Show()
    {
        // Moves from (-30, 190) to (-30, 250), a 60-unit rise placed to the left of the other
        // pops.
        _startPosition = new Vector3(-30, 190, 0);
        _targetPosition = new Vector3(-30, 250, 0);
        _animationTime = GameConfig.WarningPopAnimationTime;
        base.Show();
    }

    public override void InitData(PopDataModel popDataModel)
    {
        base.InitData(popDataModel);
        if (popMessageDataModel != null)
        {
            // Only PopMessageDataModel content is copied; other models leave the previous text in
            // place.
            _uiLabel.text = popMessageDataModel.Content;
        }
    }
}
