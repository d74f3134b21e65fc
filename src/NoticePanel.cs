/*
 * Shows the announcements that are switched on and not filtered out for the current channel, one
 * tab each, and claims the login award on close. OnShow builds the list, wires the tabs, loads the
 * shared body text into contentLb and shows the first notice; a tab click swaps title, button
 * caption and picture. A picture load runs through loader, which is cancelled whenever another
 * notice is shown or the panel hides, so a late reply cannot reach a newer notice. The close
 * button, the action button and an empty list all leave through Close.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 公告：第一次进入大厅时显示。NoticeConfig 里要显示（isShow）且本渠道没有被筛掉的公告每条一个页签，
/// 显示标题、图片（url，大小和位置按配置）和按钮；正文是网上的 Notice.txt（MainEntry.GetNotice）。
/// 关闭时领取登录奖励：GetLoginAward(true) 之后客户端才就绪（CLIENT_IS_READY），才连接主服务器。
/// </summary>
public class NoticePanel : Mediator
{
	GameObject closeBtn;
	GameObject btn;
	UILabel btnLb;
	UILabel titleLb;
	UILabel contentLb;
	UITexture texture;
	UIGridItemList<NoticeTabItem> tabList;

	List<NoticeConfig> notices = new List<NoticeConfig>();
	NoticeConfig current;
	HttpLoader loader;

	public override void Init()
	{
		closeBtn = GetChild("frame/closeBtn");
		btn = GetChild("frame/btn");
		btnLb = GetChild("frame/btn/Label").GetComponent<UILabel>();
		titleLb = GetChild("frame/titleLb").GetComponent<UILabel>();
		contentLb = GetChild("frame/contentLb").GetComponent<UILabel>();
		texture = GetChild("frame/Texture").GetComponent<UITexture>();
		tabList = new UIGridItemList<NoticeTabItem>(GetChild("frame/tabGrid"));
	}

	protected override void OnShow()
	{
		base.OnShow();
		// Cleared first, since the list is rebuilt on every showing.
		notices.Clear();
		List<NoticeConfig> all = NoticeConfig.Get();
		if (all != null)
		{
			foreach (NoticeConfig config in all)
			{
				if (config.isShow && !config.IsFilter(CommonValue.ChannelName))
				{
					notices.Add(config);
				}
			}
		}
		// 没有要显示的公告：直接关闭，照样领取登录奖励
		if (notices.Count == 0)
		{
			Close();
			return;
		}

		UIEventListener.Get(closeBtn).onClick = OnCloseClick;
		UIEventListener.Get(btn).onClick = OnBtnClick;
		tabList.SetDataList(notices);
		for (int i = 0; i < notices.Count; i++)
		{
			UIEventListener.Get(tabList.GetItemAt(i).gameObject).onClick = OnTabClick;
		}
		contentLb.text = string.Empty;
		MainEntry.Instance.GetNotice(contentLb);
		ShowNotice(notices[0]);
	}

	protected override void OnHide()
	{
		base.OnHide();
		UIEventListener.Get(closeBtn).onClick = null;
		UIEventListener.Get(btn).onClick = null;
		for (int i = 0; i < tabList.Count; i++)
		{
			UIEventListener.Get(tabList.GetItemAt(i).gameObject).onClick = null;
		}
		CancelImage();
	}

	void ShowNotice(NoticeConfig config)
	{
		current = config;
		titleLb.text = config.title;
		btnLb.text = config.btnLabel;
		// Reset before the url check, so a notice without a picture hides the texture and keeps
		// nothing from the previous tab.
		CancelImage();
		texture.mainTexture = null;
		texture.gameObject.SetActive(!string.IsNullOrEmpty(config.url));
		if (string.IsNullOrEmpty(config.url))
		{
			return;
		}
		texture.width = config.width;
		texture.height = config.height;
		texture.transform.localPosition = new Vector3(config.offsetX, config.offsetY, 0);
		loader = HttpLoader.GetInstance(config.url, true);
		loader.Request(OnImageLoaded, 0);
	}

	void OnImageLoaded(WWW www)
	{
		// Cleared on arrival, so a later CancelImage does not cancel a finished request; a failed
		// load leaves the texture empty.
		loader = null;
		if (string.IsNullOrEmpty(www.error))
		{
			texture.mainTexture = www.texture;
		}
	}

	void CancelImage()
	{
		if (loader != null)
		{
			loader.Cancel(OnImageLoaded);
			loader = null;
		}
	}

	void OnTabClick(GameObject go)
	{
		for (int i = 0; i < notices.Count; i++)
		{
			// Finds the clicked tab by position, which follows the order of notices given to
			// SetDataList.
			if (tabList.GetItemAt(i).gameObject == go)
			{
				ShowNotice(notices[i]);
			}
		}
	}

	void OnCloseClick(GameObject go)
	{
		Close();
	}

	/// <summary>
	/// 按钮：关闭公告，配置了 onClick 时打开那个界面
	/// </summary>
	void OnBtnClick(GameObject go)
	{
		// Read before Close, since the target panel is opened only after this one is closed.
		string panel = current.onClick;
		Close();
		if (!string.IsNullOrEmpty(panel))
		{
			Singleton<UIManager>.Instance.ShowUI(panel);
		}
	}

	void Close()
	{
		OnCloseBtnClick();
		ActivityCtrl.Instance.GetLoginAward(true);
	}

	/// <summary>
	/// 页签：公告标题
	/// </summary>
	class NoticeTabItem : UIBaseItem
	{
		UILabel label;

		protected override void OnConfig()
		{
			label = GetChild("Label").GetComponent<UILabel>();
		}

		public override void SetData(object data)
		{
			base.SetData(data);
			label.text = (data as NoticeConfig).title;
		}
	}
}
