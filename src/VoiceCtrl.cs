// Stand-in for a device part: the voice recorder and player of the phone (microphone, speaker and the voice file
// store). There is no microphone here, so nothing is ever recorded and a stopped recording answers with no voice
// URL (null); a playback has no sound device and ends as soon as it starts.
using System;
using UnityEngine;

/// <summary>
/// 语音：录音、上传得到地址、播放。
/// </summary>
public class VoiceCtrl
{
	private static VoiceCtrl instance;

	public static VoiceCtrl Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new VoiceCtrl();
			}
			return instance;
		}
	}

	private bool inited;

	public void Init()
	{
		if (inited)
		{
			return;
		}
		inited = true;
		Debug.Log("VoiceCtrl.Init(): no microphone, voice recording is not available");
	}

	/// <summary>
	/// 开始录音。没有麦克风：不录音
	/// </summary>
	public void BeginRecord(string name)
	{
		Debug.LogWarning("VoiceCtrl.BeginRecord(" + name + "): no microphone");
	}

	/// <summary>
	/// 结束录音并上传，得到地址后回调 onUrl。没有麦克风就没有录音：不上传，回调 null（没有地址）
	/// </summary>
	public void StopRecordUrl(Action<string> onUrl = null)
	{
		if (onUrl != null)
		{
			onUrl(null);
		}
	}

	/// <summary>
	/// 停止播放。播放一开始就结束，所以没有要停的播放
	/// </summary>
	public void StopPlay()
	{
	}

	/// <summary>
	/// 播放网上的语音；没有声音设备，立即结束
	/// </summary>
	public void PlayUrlRecord(string url, Action onEnd = null)
	{
		PlayRecord(url, onEnd);
	}

	/// <summary>
	/// 播放本地语音文件；没有声音设备，立即结束
	/// </summary>
	public void PlayRecord(string path, Action onEnd)
	{
		Debug.Log("VoiceCtrl.PlayRecord(" + path + "): no sound device");
		if (onEnd != null)
		{
			onEnd();
		}
	}
}
