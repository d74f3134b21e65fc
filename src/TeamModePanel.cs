/*
 * Server picker for team mode. Each show fills the popup list with ServerConfig names, and
 * choosing one downloads that server's protocol XML through HttpLoader. The start button connects
 * only when a click and a finished download coincide; it then sets normal play mode and sends
 * CONNECT_SOCKET with the server config. The close and block buttons dismiss the panel.
 */
using System.IO;
using System.Xml;
using UnityEngine;

public class TeamModePanel : Mediator
{
	private GameObject closeBtn;
    private GameObject blockBtn;
    private GameObject starBtn;
    private UILabel serverlb;
    private UIPopupList popupList;
    private ServerConfig currentInfo;
    private HttpLoader loader;
    /// <summary>
    /// isLoaded turns true once the XML for currentInfo has arrived; isClick records a start press
    /// until a connection is sent.
    /// </summary>
    private bool isLoaded;
    private bool isClick;

    private GameCtrlBase mvc = new GameCtrlBase();

	public TeamModePanel()
	{
	}

	public override void Init()
	{
        showMode = UIShowMode.destroy;

		this.closeBtn = this.GetChild("frame/closeBtn");
        this.blockBtn = this.GetChild("Block");
		this.starBtn = this.GetChild("frame/starBtn");
        this.serverlb = this.GetChild("frame/PopupListBox/Region").GetComponent<UILabel>();
        this.popupList = this.GetChild("frame/PopupListBox/serverPopupList").GetComponent<UIPopupList>();
	}

	protected override void OnDispose()
	{
		base.OnDispose ();

        this.closeBtn = null;
        this.blockBtn = null;
        this.starBtn = null;
        this.serverlb = null;
        this.popupList = null;
	}

	protected override void OnShow()
	{
		base.OnShow();

        ShowPopupList();

        UIEventListener.Get(this.closeBtn, true).onClick = OnCloseBtnClick;
        UIEventListener.Get(this.blockBtn, true).onClick = OnCloseBtnClick;
        UIEventListener.Get(this.starBtn, true).onClick = OnStartBtnClick;
        EventDelegate.Add(this.popupList.onChange, OnPopupChanged);
	}

	protected override void OnHide()
	{
		base.OnHide ();

		UIEventListener.Get(this.closeBtn, true).onClick = null;
        UIEventListener.Get(this.blockBtn, true).onClick = null;
		UIEventListener.Get(this.starBtn, true).onClick = null;
        EventDelegate.Remove(this.popupList.onChange, OnPopupChanged);
	}

    void OnStartBtnClick(GameObject go)
    {
        isClick = true;
        ConnectServer(currentInfo);
    }

    void ShowPopupList()
    {
        var dict = ServerConfig.Get();
        // Adds one popup entry per configured server name.
        foreach (var info in dict.Values)
        {
            popupList.AddItem(info.Name);
        }
    }

    void OnPopupChanged()
    {
        serverlb.text = popupList.value;
        var dict = ServerConfig.Get();
        // The first server whose Name equals the selected text is used; if none matches, nothing
        // is loaded.
        foreach (var info in dict.Values)
        {
            if (info.Name == popupList.value)
            {
                //加载对应的协议
                LoadProtocal(info);
                break;
            }
        }
    }

    void LoadProtocal(ServerConfig info)
    {
        if (loader != null)
        {
            loader.Cancel(OnLoadedConfig);
        }
        // Reloads when no server was chosen yet, the key changed or connection 0 is down; choosing
        // the connected server again keeps the current isLoaded state.
        if (currentInfo == null || currentInfo.Key != info.Key || !NetworkMgr.Instance.IsConnectedAt(0))
        {
            currentInfo = info;
            isLoaded = false;
            loader = HttpLoader.GetInstance(info.ProtocolUrl);
            loader.Request(OnLoadedConfig);
        }
        
    }
	void OnLoadedConfig(WWW www)
	{
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
		//相同
        if (currentInfo != null && loader.urlRequest == this.currentInfo.ProtocolUrl)
        {
            // Reached only when the loader's URL equals the current server's, so a reply for an
            // earlier choice is not parsed.
            this.isLoaded = true;
            var s = new StringReader(www.text);
            var xml = new XmlDocument();
            xml.LoadXml(s.ReadToEnd());
            this.OnParseConfig(xml);
        }
        this.loader = null;
	}

	void OnParseConfig(XmlDocument xml)
	{
	}
    void ConnectServer(ServerConfig info)
    {
        // If the XML has not loaded yet, nothing is sent and isClick stays true.
        if (isClick && isLoaded)
        {
            isClick = false;
            LocalDataMgr.isOnlineMode = PlayMode.NORMAL;
            mvc.SendMessage(GameEvent.CONNECT_SOCKET, info);
        }
    }
}
