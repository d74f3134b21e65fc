/*
 * Report popup for a photo, a message board entry, or a user's head image or voice, chosen by the
 * runtime type of the panel data. Init fills the popup list with five fixed reasons; OnShow shows
 * the target's user name, and the send button posts the selected reason text with the matching id.
 * A result of 1 marks the target as reported, shows a success message, fires ReportSuccMessage and
 * closes the panel; any other result leaves it open.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// class   MessageReportPopPanel
/// brief	敲门留言举报
/// </summary>
public class MessageReportPopPanel : Mediator
{
	private GameObject	closeBtn;			//关闭按钮
	private GameObject  blockBtn;
	private GameObject	sendBtn;			//发送按钮
	private UIPopupList popList;
	private UILabel			nameLb;
	public MessageReportPopPanel() { }
	//--------------------override--------------------
	public override void Init()
	{
		showMode  = UIShowMode.destroy;
		blockBtn  = GetChild("Block");
		closeBtn  = GetChild("frame/closeBtn");
		sendBtn	  = GetChild("frame/sendBtn");
		nameLb = GetChild("frame/nameLb").GetComponent<UILabel>();
		popList = GetChild("frame/Popup List").GetComponent<UIPopupList>();
		// The chosen entry's text itself, read through popList.value, is what the report requests
		// send.
		popList.AddItem("涉嫌色情");
		popList.AddItem("广告欺诈");
		popList.AddItem("反动言论");
		popList.AddItem("恶意骚扰");
		popList.AddItem("就是不爽");
	}

	protected override void OnShow()
	{
		base.OnShow();
		if(m_data is PhotoInfoVo)
		{
			nameLb.text = ((PhotoInfoVo)m_data).userName;
		}
		else if(m_data is MessageBoardVo)
		{
			nameLb.text = ((MessageBoardVo)m_data).userName;
		}
		else if(m_data is UserInfoVo)
		{
			nameLb.text = ((UserInfoVo)m_data).userName;
		}
		UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
		UIEventListener.Get(blockBtn, true).onClick = OnCloseBtnClick;
		UIEventListener.Get(sendBtn, true).onClick = OnSendBtnClick;
	}

	protected override void OnHide()
	{
		base.OnHide();
		UIEventListener.Get(closeBtn, true).onClick = null;
		UIEventListener.Get(blockBtn, true).onClick = null;
		UIEventListener.Get(sendBtn, true).onClick = null;
		// Clearing the voice flag on hide means each user report made without setting it again
		// goes to the head image.
		if(m_data is UserInfoVo)
		{
			UserInfoVo userInfoVo = m_data as UserInfoVo;
			userInfoVo.isReportVoice = false;
		}
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		closeBtn  = null;
		blockBtn = null;
		sendBtn   = null;
		nameLb    = null;
	}

	//--------------------Handler--------------------
	private void OnSendBtnClick(GameObject go)
	{
		// Data of any other type sends nothing.
		if(m_data is PhotoInfoVo)
		{
			NetworkUpdater.Instance.HttpReqPictureReport(new HttpCallBack(OnReportResult), 
				((PhotoInfoVo)m_data).pictureId, popList.value);
		}
		else if(m_data is MessageBoardVo)
		{
			NetworkUpdater.Instance.HttpReqMessageReport(new HttpCallBack(OnReportResult), 
				((MessageBoardVo)m_data).msgId, popList.value);
		}
		else if(m_data is UserInfoVo)
		{
			UserInfoVo userInfoVo = m_data as UserInfoVo;
			// isReportVoice picks between reporting the voice and the head image of the same user.
			if(userInfoVo.isReportVoice)
			{
				NetworkUpdater.Instance.HttpReqReportVoice(new HttpCallBack(OnReportResult), 
					userInfoVo.uid, popList.value);
			}
			else
			{
				NetworkUpdater.Instance.HttpReqReportHeadImage(new HttpCallBack(OnReportResult), 
					userInfoVo.uid, popList.value);
			}
		}
	}
		
	private void OnReportResult(JsonData json)
	{
		// int.Parse throws if the result field is not numeric.
		int result = int.Parse(json["result"].ToString());
		if(result == 1)
		{
			if(m_data is PhotoInfoVo)
			{
				((PhotoInfoVo)m_data).reportStatus = 1;
			}
			else if(m_data is MessageBoardVo)
			{
				((MessageBoardVo)m_data).reportStatus = 1;
			}
			else if(m_data is UserInfoVo)
			{
				UserInfoVo userInfoVo = m_data as UserInfoVo;
				if(userInfoVo.isReportVoice)
				{
					// The voice flag is reset here as well; hasReportVoice and hasReportHead
					// record which kind of report succeeded.
					userInfoVo.isReportVoice = false;
					userInfoVo.hasReportVoice = true;
				}
				else
				{
					userInfoVo.hasReportHead = true;
				}
			}
			Singleton<PopMessageItemMgr>.Instance.ShowMsg ("举报成功！", PopType.Common);
			Singleton<EventManager>.Instance.FireEvent("ReportSuccMessage", this, null);
			// Passing null is enough, since the close handler is called here without a clicked
			// object.
			OnCloseBtnClick(null);
		}
	}
}
