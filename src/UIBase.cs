/// <summary>
/// Base for every registered panel. The first ShowUI loads the prefab through OPLogicBase or
/// GameResMgr, parents it via UIManager.AddChild and calls Init; later calls only reactivate, and
/// CloseUI only deactivates.
/// </summary>
public class UIBase
{
	public string m_strUIName{ get; protected set;}
					
	public UnityEngine.GameObject m_gameobj;

	protected OPLogicBase _OPLogicBase;
	
	public UIBase ()
	{
	}

	public virtual void Init()
	{
	}

	public virtual void ShowUI( string uiName ,  object arg = null )
	{
		m_strUIName = uiName;
		if( m_gameobj != null)
		{
			m_gameobj.SetActive(true);
		}
		else
		{	
			_OPLogicBase = new OPLogicBase(uiName);
			if(_OPLogicBase.m_gameObj== null)
			{
				UnityEngine.GameObject go = Singleton<GameResMgr>.Instance.GetUIPrefabByName(uiName);
				_OPLogicBase.m_gameObj = go;
				Singleton<UIManager>.Instance.AddChild(go);
			}

			if(m_gameobj == null)
			{
				m_gameobj = _OPLogicBase.m_gameObj;
			}
			
			Init();
			m_gameobj.SetActive(true);
		}
	}
	
	/// <summary>
	/// Goes through UIManager so the shown flag is cleared and OnPanelHide fires, which calling
	/// CloseUI directly would skip.
	/// </summary>
	protected virtual void OnCloseBtnClick(UnityEngine.GameObject go = null )
	{
		Singleton<UIManager>.Instance.CloseUI(m_strUIName);
	}
	
	public virtual void CloseUI()
	{
		if(m_gameobj != null)
		{
			m_gameobj.SetActive(false);
		}
	}
				
}
