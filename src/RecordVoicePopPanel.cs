/*
 * A popup that records a voice introduction. Pressing the record button starts the recorder and a
 * one-second tick. Releasing the button, or reaching maxSeconds, stops the recorder. The
 * recorder's callback then supplies the address that turns on preview and send. Sending posts that
 * address with the counted seconds. OnShow resets the state and binds the handlers, and OnHide
 * stops any recording, timer and playback and unbinds them, so each showing starts from nothing.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// class   RecordVoicePopPanel
/// brief	录制语音介绍：按住录音，松开后上传得到地址，可试听，发送后更新主页
/// </summary>
public class RecordVoicePopPanel : Mediator
{
	/// <summary>
	/// OnRecordTimer compares the tick count with this, so the recording stops on the 60th
	/// one-second tick.
	/// </summary>
	private const int	maxSeconds = 60;	//最长录音秒数
	private GameObject	blockBtn;
	private GameObject	closeBtn;			//关闭按钮
	private GameObject	recordBtn;			//按住录音
	private UIButton	playBtn;			//试听
	private UIButton	sendBtn;			//发送
	private UILabel		timeLb;
	/// <summary>
	/// True from a press until StopRecord or OnHide, so the recorder is stopped only once.
	/// </summary>
	private bool		isRecording;
	/// <summary>
	/// Whole ticks counted by the timer. It is also the length sent with the upload.
	/// </summary>
	private int			seconds;
	/// <summary>
	/// 0 means no timer is running; StopTimer relies on this.
	/// </summary>
	private uint		timerId;
	/// <summary>
	/// Null until the recorder returns an address. Play and send both check it.
	/// </summary>
	private string		voiceUrl;
	public RecordVoicePopPanel() { }
	//--------------------override--------------------
	public override void Init()
	{
		showMode  = UIShowMode.destroy;
		blockBtn  = GetChild("Block");
		closeBtn  = GetChild("frame/closeBtn");
		recordBtn = GetChild("frame/recordBtn");
		playBtn   = GetChild("frame/playBtn").GetComponent<UIButton>();
		sendBtn   = GetChild("frame/sendBtn").GetComponent<UIButton>();
		timeLb    = GetChild("frame/timeLb").GetComponent<UILabel>();
	}

	protected override void OnShow()
	{
		base.OnShow();
		// The previous take is cleared, so preview and send stay off until a new upload answers.
		voiceUrl = null;
		seconds = 0;
		timeLb.text = "按住录音";
		playBtn.isEnabled = false;
		sendBtn.isEnabled = false;
		UIEventListener.Get(blockBtn, true).onClick = OnCloseBtnClick;
		UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
		// onPress is called on both press (true) and release (false).
		UIEventListener.Get(recordBtn, true).onPress = OnRecordPress;
		UIEventListener.Get(playBtn.gameObject, true).onClick = OnPlayBtnClick;
		UIEventListener.Get(sendBtn.gameObject, true).onClick = OnSendBtnClick;
	}

	protected override void OnHide()
	{
		base.OnHide();
		// A recording still running when the panel closes is stopped and dropped.
		if (isRecording)
		{
			isRecording = false;
			VoiceCtrl.Instance.StopRecordUrl();
		}
		// Stops the tick even if the recording had already ended, so no tick reaches a closed
		// panel.
		StopTimer();
		VoiceCtrl.Instance.StopPlay();
		UIEventListener.Get(blockBtn, true).onClick = null;
		UIEventListener.Get(closeBtn, true).onClick = null;
		UIEventListener.Get(recordBtn, true).onPress = null;
		UIEventListener.Get(playBtn.gameObject, true).onClick = null;
		UIEventListener.Get(sendBtn.gameObject, true).onClick = null;
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		blockBtn  = null;
		closeBtn  = null;
		recordBtn = null;
		playBtn   = null;
		sendBtn   = null;
		timeLb    = null;
	}
	//--------------------private--------------------
	private void StopTimer()
	{
		// Guards against deleting twice after a timer has already been stopped.
		if (timerId > 0)
		{
			TimerHeap.DelTimer(timerId);
			timerId = 0;
		}
	}

	private void OnRecordTimer()
	{
		// The first tick comes 1000 ms after the press; for example, after three ticks the label
		// reads 3".
		seconds++;
		timeLb.text = string.Format("{0}\"", seconds);
		// Recording ends by itself at the longest length.
		if (seconds >= maxSeconds)
		{
			StopRecord();
		}
	}

	/// <summary>
	/// A recording under one second is dropped; a longer one is uploaded by the recorder, which
	/// answers with the voice's address.
	/// </summary>
	private void StopRecord()
	{
		isRecording = false;
		StopTimer();
		// A release before the first tick leaves seconds at 0, so the take counts as too short.
		if (seconds < 1)
		{
			// Called without a callback, so no address comes back and the buttons stay off.
			VoiceCtrl.Instance.StopRecordUrl();
			timeLb.text = "按住录音";
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("录音时间太短!", PopType.Common);
			return;
		}
		timeLb.text = string.Format("{0}\" 上传中...", seconds);
		// OnRecordUrl receives the address and shows the length again without the uploading text.
		VoiceCtrl.Instance.StopRecordUrl(OnRecordUrl);
	}
	//--------------------Handler--------------------
	private void OnRecordPress(GameObject go, bool isPressed)
	{
		if (isPressed)
		{
			// Stops any preview so it doesn't play over the new take.
			VoiceCtrl.Instance.StopPlay();
			// An address from an earlier take must not be sent with the new take's seconds.
			voiceUrl = null;
			playBtn.isEnabled = false;
			sendBtn.isEnabled = false;
			seconds = 0;
			timeLb.text = "0\"";
			isRecording = true;
			VoiceCtrl.Instance.BeginRecord(LocalDataMgr.UID + "voice");
			// First tick after 1000 ms, then one every 1000 ms until StopTimer.
			timerId = TimerHeap.AddTimer(1000, 1000, OnRecordTimer);
		}
		else if (isRecording)
		{
			// After a 60-second auto stop, isRecording is already false, so the later release does
			// nothing.
			StopRecord();
		}
	}

	private void OnRecordUrl(string url)
	{
		// No address means nothing could be recorded on this device.
		if (string.IsNullOrEmpty(url))
		{
			timeLb.text = "按住录音";
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("功能未开放!", PopType.Common);
			return;
		}
		voiceUrl = url;
		// Restores the length label, replacing the uploading text.
		timeLb.text = string.Format("{0}\"", seconds);
		playBtn.isEnabled = true;
		sendBtn.isEnabled = true;
	}

	private void OnPlayBtnClick(GameObject go)
	{
		if (!string.IsNullOrEmpty(voiceUrl))
		{
			VoiceCtrl.Instance.PlayUrlRecord(voiceUrl);
		}
	}

	private void OnSendBtnClick(GameObject go)
	{
		if (string.IsNullOrEmpty(voiceUrl))
		{
			return;
		}
		// Turned off while the request is out, so a second click doesn't send it again.
		sendBtn.isEnabled = false;
		NetworkUpdater.Instance.HttpReqUploadVoice(new HttpCallBack(OnUploadResult), voiceUrl, seconds);
	}

	private void OnUploadResult(JsonData json)
	{
		int result = int.Parse(json["result"].ToString());
		// Any result other than 1 leaves the panel open.
		if (result == 1)
		{
			// The home page reloads the voice info when it hears this.
			Singleton<EventManager>.Instance.FireEvent(EventName.UploadVoiceSuccMessage, this, null);
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("语音介绍上传成功", PopType.Common);
			// Closes the panel the same way the close button does.
			OnCloseBtnClick(null);
		}
	}
}
