/*
 * Guide panel with animated opening and closing. Init attaches three opening tweens and three
 * closing tweens to the panel object. ShowUI replays the opening set. CloseUI plays the closing
 * set and defers the real base close until the last fade finishes. The close button and the
 * background both close the panel through UIManager.
 */
using UnityEngine;
using System.Collections.Generic;


using LitJson;
using System.Security.Cryptography;

public class GuidePanel : UIBase 
{
	private GameObject closeBtn;                     //关闭按钮
    private GameObject BG;

    /// <summary>
    /// Each list holds one position tween, one scale tween and one alpha tween, all added to the
    /// same object.
    /// </summary>
    List<UITweener> openUITweener;
    List<UITweener> closeUITweener;
	public GuidePanel()
	{

	}

	public override void Init()
	{
		base.Init();

		closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
        BG = _OPLogicBase.GetGameObject("BG");

        openUITweener = new List<UITweener>();
        // Opening moves from the offset point to the local origin, scales from 0.1 to 1 and fades
        // from 0.5 to 1, all over 0.4 s. The tweens stay disabled until they are played.
        TweenPosition openTP = this.m_gameobj.AddComponent<TweenPosition>();
        openTP.worldSpace = false;
        openTP.from = new Vector3(428.5f, 345, 0);
        openTP.to =Vector3.zero;
        openTP.duration = 0.4f;
        openTP.method = UITweener.Method.Linear;
        openTP.style = UITweener.Style.Once;
        openTP.enabled = false;
        openUITweener.Add(openTP);

        TweenScale openTS=this.m_gameobj.AddComponent<TweenScale>();
        openTS.from = new Vector3(0.1f, 0.1f, 0.1f);
        openTS.to = Vector3.one;
        openTS.duration = 0.4f;
        openTS.method = UITweener.Method.Linear;
        openTS.style = UITweener.Style.Once;
        openTS.enabled = false;
        openUITweener.Add(openTS);

        TweenAlpha openTA=this.m_gameobj.AddComponent<TweenAlpha>();
        openTA.from = 0.5f;
        openTA.to = 1;
        openTA.duration = 0.4f;
        openTA.method = UITweener.Method.Linear;
        openTA.style = UITweener.Style.Once;
        openTA.enabled = false;
        openUITweener.Add(openTA);

        closeUITweener = new List<UITweener>();
        // Closing reverses the move and the scale over 0.4 s.
        TweenPosition closeTP = this.m_gameobj.AddComponent<TweenPosition>();
        closeTP.worldSpace = false;
        closeTP.from = Vector3.zero;
        closeTP.to = new Vector3(428.5f, 345, 0);
        closeTP.duration = 0.4f;
        closeTP.method = UITweener.Method.Linear;
        closeTP.style = UITweener.Style.Once;
        closeTP.enabled = false;
        closeUITweener.Add(closeTP);

        TweenScale closeTS = this.m_gameobj.AddComponent<TweenScale>();
        closeTS.from = Vector3.one ;
        closeTS.to =new Vector3(0.1f,0.1f,0.1f);
        closeTS.duration = 0.4f;
        closeTS.method = UITweener.Method.Linear;
        closeTS.style = UITweener.Style.Once;
        closeTS.enabled = false;
        closeUITweener.Add(closeTS);

        // The fade starts after a 0.4 s delay and lasts 0.2 s, so a close takes about 0.6 s. Its
        // finish handler runs AfterCloseEffect.
        TweenAlpha closeTA = this.m_gameobj.AddComponent<TweenAlpha>();
        closeTA.from = 1f;
        closeTA.to = 0f;
        closeTA.duration = 0.2f;
        closeTA.delay = 0.4f;
        closeTA.method = UITweener.Method.Linear;
        closeTA.style = UITweener.Style.Once;
        closeTA.onFinished = new List<EventDelegate>() { new EventDelegate(AfterCloseEffect) };
        closeTA.enabled = false;
        closeUITweener.Add(closeTA);

        
    }
    private void AfterCloseEffect()
    {
        // The actual base close happens here, after the animation, and not in CloseUI.
        base.CloseUI();
        
    }

    private void AddEvent()
	{
		UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(BG).onClick = OnBGClick;
	}

	private void RemoveEvent()
	{
		UIEventListener.Get(closeBtn).onClick = null;
        UIEventListener.Get(BG).onClick = null;
	}

    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName);
        for (int i = 0; i < openUITweener.Count; i++)
        {
            // Resetting first makes every showing start from the tweens' from values.
            openUITweener[i].ResetToBeginning();
            openUITweener[i].PlayForward();
        }
        AddEvent();
    }

    public override void CloseUI()
    {
        // Handlers are removed before the animation, so clicks during the 0.6 s close have no
        // handler. base.CloseUI is not called here.
        RemoveEvent();
        for (int i = 0; i < closeUITweener.Count; i++)
        {
            closeUITweener[i].ResetToBeginning();
            closeUITweener[i].PlayForward();
        }
        
    }

    private void OnCloseBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.GuidePanel);
    }

    private void OnBGClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.GuidePanel);
    }
  
}
