using UnityEngine;

/// <summary>
/// Base of the panels that find their children by path under the panel root. A show passes its
/// argument in m_data (unwrapped from a ViewParamVo, which stays in viewVo) and runs OnShow; a
/// close runs OnHide, and with showMode destroy also OnDispose, after which the next show builds
/// the panel again and runs Init again.
/// </summary>
public class Mediator : UIBase
{
	public UIShowMode showMode = UIShowMode.active;
	public object m_data;
	public ViewParamVo viewVo;

	private bool isShown;
	private bool isInShow;

	public Mediator()
	{
	}

	public GameObject gameObject
	{
		get { return m_gameobj; }
	}

	public override void Init()
	{
	}

	protected virtual void OnShow()
	{
	}

	protected virtual void OnHide()
	{
	}

	protected virtual void OnDispose()
	{
	}

	/// <summary>
	/// A panel that is already shown gets OnHide before the new OnShow, so listeners that OnShow
	/// adds are never added twice.
	/// </summary>
	public override void ShowUI(string uiName, object arg = null)
	{
		viewVo = arg as ViewParamVo;
		m_data = viewVo != null ? viewVo.data : arg;
		if (isShown)
		{
			isShown = false;
			OnHide();
		}
		base.ShowUI(uiName, arg);
		isShown = true;
		isInShow = true;
		try
		{
			OnShow();
		}
		finally
		{
			isInShow = false;
		}
	}

	/// <summary>
	/// Does nothing for a panel that is not shown. A panel that closes itself from its own OnShow
	/// gets no OnHide, since its OnShow did not finish.
	/// </summary>
	public override void CloseUI()
	{
		if (!isShown)
		{
			return;
		}
		isShown = false;
		if (!isInShow)
		{
			OnHide();
		}
		base.CloseUI();
		if (showMode == UIShowMode.destroy && m_gameobj != null)
		{
			OnDispose();
			Object.Destroy(m_gameobj);
			m_gameobj = null;
		}
	}

	/// <summary>
	/// The object at the path under the panel root (Transform.Find rules), or null.
	/// </summary>
	public GameObject GetChild(string path)
	{
		return UIBaseItem.FindChild(m_gameobj, path);
	}

	public GameObject GetChild(GameObject parent, string path)
	{
		return UIBaseItem.FindChild(parent, path);
	}
}
