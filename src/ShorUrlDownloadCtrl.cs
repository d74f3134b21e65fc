/*
 * A lazily created single instance that caches the share link in LocalDataMgr.MyURL. GetShortUrl
 * answers from the cache when it can, and otherwise asks the short-link service once.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 分享用的短链接，结果存在 LocalDataMgr.MyURL。平台给了短链接（platform_url）时直接保存，
/// 退出登录清空 MyURL 后下次请求仍交回它；
/// 否则用 host（服务器配置的 website）加上玩家 uid 和渠道拼成长链接，经短链接服务
/// （NetworkUpdater.HttpReqShortUrl）缩短。
/// </summary>
public class ShorUrlDownloadCtrl
{
	public static string host;

	private string platformUrl;

	private static ShorUrlDownloadCtrl instance;

	public static ShorUrlDownloadCtrl Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ShorUrlDownloadCtrl();
			}
			return instance;
		}
	}

	/// <summary>
	/// 已有链接时直接回调；否则请求短链接，成功后回调。服务没有回应时不回调（HttpReqShortUrl 只记录错误）。
	/// 服务返回空列表时用长链接。
	/// </summary>
	public void GetShortUrl(Action<string> callBack = null)
	{
		// Puts the saved platform link back after MyURL has been cleared.
		if (string.IsNullOrEmpty(LocalDataMgr.MyURL) && !string.IsNullOrEmpty(platformUrl))
		{
			LocalDataMgr.MyURL = platformUrl;
		}
		if (!string.IsNullOrEmpty(LocalDataMgr.MyURL))
		{
			if (callBack != null)
			{
				callBack(LocalDataMgr.MyURL);
			}
			return;
		}
		// Without a host, nothing is requested and the callback is never called.
		if (string.IsNullOrEmpty(host))
		{
			Debug.LogWarning("ShorUrlDownloadCtrl: no website host yet");
			return;
		}

		// For example, a host "site/page?a=1" becomes
		// "site/page?a=1&uid=<UID>&platform=<channel>"; a host with no "?" gets "?" instead.
		string longUrl = host + (host.Contains("?") ? "&" : "?") + "uid=" + LocalDataMgr.UID + "&platform=" + CommonValue.ChannelName;
		NetworkUpdater.Instance.HttpReqShortUrl(delegate(string text)
		{
			List<ShortUrlDataVO> list = null;
			// A reply that isn't a JSON array is logged and dropped, with no callback and no
			// cache, so the next call asks again.
			try
			{
				list = JsonConvert.DeserializeObject<List<ShortUrlDataVO>>(text);
			}
			catch (Exception e)
			{
				Debug.LogError("ShorUrlDownloadCtrl: bad reply " + text + " " + e.Message);
				return;
			}
			// The first entry's url_short wins. An empty list or empty link falls back to the long
			// link, which is then cached.
			LocalDataMgr.MyURL = list != null && list.Count > 0 && !string.IsNullOrEmpty(list[0].url_short) ? list[0].url_short : longUrl;
			if (callBack != null)
			{
				callBack(LocalDataMgr.MyURL);
			}
		}, longUrl);
	}

	public void SavePlatformShortUrl(string url)
	{
		// platformUrl is kept apart from MyURL so it survives MyURL being cleared.
		platformUrl = url;
		LocalDataMgr.MyURL = url;
	}
}
