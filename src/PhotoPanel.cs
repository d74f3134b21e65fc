/*
 * Avatar picker panel: when shown, it reads the local avatar number, checks the matching one of
 * six toggles and attaches click handlers, which CloseUI detaches again. Each toggle click stores
 * that toggle's number, from 1 to 6, rechecks it and then calls ChangeTouXiang. The new-photo
 * button only shows a common pop-up message.
 */
using UnityEngine;

public class PhotoPanel : UIBase
{	
	private GameObject closeBtn ;

	private UIToggle IconTg1;
	private UIToggle IconTg2;
	private UIToggle IconTg3;
	private UIToggle IconTg4;
	private UIToggle IconTg5;
	private UIToggle IconTg6;
	
	private GameObject NewPhotoBtn;

	/// <summary>
	/// Expected to be 1 to 6, one number per toggle. It starts from LocalDataMgr.Touxiang each time
	/// the panel opens.
	/// </summary>
	private int selectIconID;//选择的头像编号

	public PhotoPanel ()
	{

	}
	
	public override void Init ()
	{
		base.Init ();

		closeBtn = _OPLogicBase.GetGameObject("CloseBtn");

		IconTg1 = _OPLogicBase.GetGameObject("Icon1").GetComponent<UIToggle>();
		IconTg2 = _OPLogicBase.GetGameObject("Icon2").GetComponent<UIToggle>();
		IconTg3 = _OPLogicBase.GetGameObject("Icon3").GetComponent<UIToggle>();
		IconTg4 = _OPLogicBase.GetGameObject("Icon4").GetComponent<UIToggle>();
		IconTg5 = _OPLogicBase.GetGameObject("Icon5").GetComponent<UIToggle>();
		IconTg6 = _OPLogicBase.GetGameObject("Icon6").GetComponent<UIToggle>();

		NewPhotoBtn = _OPLogicBase.GetGameObject("NewPhotoBtn");

	}

	/// <summary>
	/// Handlers are assigned rather than added, so showing the panel again replaces them instead of
	/// stacking duplicates.
	/// </summary>
	private void AddEvent() 
	{	
		UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
		
		UIEventListener.Get(IconTg1.gameObject).onClick = OnIconTg1Click;
		UIEventListener.Get(IconTg2.gameObject).onClick = OnIconTg2Click;
		UIEventListener.Get(IconTg3.gameObject).onClick = OnIconTg3Click;
		UIEventListener.Get(IconTg4.gameObject).onClick = OnIconTg4Click;
		UIEventListener.Get(IconTg5.gameObject).onClick = OnIconTg5Click;
		UIEventListener.Get(IconTg6.gameObject).onClick = OnIconTg6Click;
		
		UIEventListener.Get(NewPhotoBtn).onClick = OnNewPhotoBtnClick;

	}

	private void RemoveEvent()
	{
		UIEventListener.Get(closeBtn).onClick = null;
		
		UIEventListener.Get(IconTg1.gameObject).onClick = null;
		UIEventListener.Get(IconTg2.gameObject).onClick = null;
		UIEventListener.Get(IconTg3.gameObject).onClick = null;
		UIEventListener.Get(IconTg4.gameObject).onClick = null;
		UIEventListener.Get(IconTg5.gameObject).onClick = null;
		UIEventListener.Get(IconTg6.gameObject).onClick = null;

		UIEventListener.Get(NewPhotoBtn).onClick = null;
	}

	/// <summary>
	/// The arg parameter isn't passed to the base call. The selection is set and drawn before the
	/// handlers are attached.
	/// </summary>
	public override void ShowUI(string uiName,object arg=null)
	{
		base.ShowUI (uiName);
		selectIconID = LocalDataMgr.Touxiang;
		RefreshUI();
		AddEvent();
	}

	/// <summary>
	/// Detaching here pairs with AddEvent in ShowUI.
	/// </summary>
	public override void CloseUI ()
	{
		base.CloseUI ();
		RemoveEvent();
	}
	
	private void OnCloseBtnClick(GameObject go)
	{
		Singleton<UIManager>.Instance.CloseUI(GamePanelResName.PhotoPanel);
	}
	
	private void OnIconTg1Click(GameObject go)
	{
		selectIconID = 1; 
		RefreshUI();
		ChangeTouXiang();
	}
	
	private void OnIconTg2Click(GameObject go)
	{
		selectIconID = 2; 
		RefreshUI();
		ChangeTouXiang();
	}
	
	private void OnIconTg3Click(GameObject go)
	{
		selectIconID = 3; 
		RefreshUI();
		ChangeTouXiang();
	}
	
	private void OnIconTg4Click(GameObject go)
	{
		selectIconID = 4; 
		RefreshUI();
		ChangeTouXiang();
	}
	
	private void OnIconTg5Click(GameObject go)
	{
		selectIconID = 5; 
		RefreshUI();
		ChangeTouXiang();
	}
	
	private void OnIconTg6Click(GameObject go)
	{
		selectIconID = 6; 
		RefreshUI();
		ChangeTouXiang();
	}
	
	private void ChangeTouXiang()
	{
	}
	
	private void ConnectSuccessCallBack()
	{
	}
	
	/// <summary>
	/// Only sets the chosen toggle to true and leaves the other toggles to their own state. An id
	/// outside 1 to 6 matches no case, so nothing changes.
	/// </summary>
	private void RefreshUI()
	{
		switch (selectIconID) {
			case 1:
				IconTg1.value = true;
				break;
			case 2:
				IconTg2.value = true;
				break;
			case 3:
				IconTg3.value = true;
				break;
			case 4:
				IconTg4.value = true;
				break;
			case 5:
				IconTg5.value = true;
				break;
			case 6:
				IconTg6.value = true;
				break;
		}
	}

	private void OnNewPhotoBtnClick(GameObject go){
		Singleton<PopMessageItemMgr>.Instance.ShowMsg("功能未开放!", PopType.Common);
	}

}
