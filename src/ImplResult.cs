using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Receives result messages by GameObject name and dispatches them to callbacks registered per
/// name.
/// </summary>
public class ImplResult : MonoBehaviour
{
	private static ImplResult instance;

	private Dictionary<string, List<OnCodeResult>> callMap = new Dictionary<string, List<OnCodeResult>>();
	private static List<ImplResult> instanceList;

	public bool isUsing;

	/// <summary>
	/// Creates the receiver on first use and reactivates it if disabled so messages keep arriving.
	/// </summary>
	public static ImplResult GetInstance()
	{
		if(instance == null)
		{
			GameObject go = new GameObject("Impl->ResultEccepter");
			instance = go.AddComponent<ImplResult>();
		}
		if(instance.gameObject.activeSelf == false)
		{
			instance.gameObject.SetActive(true);
		}
		return instance;
	}

	/// <summary>
	/// 增加按键回调
	/// </summary>
	/// <param name='name'>
	/// Name.
	/// </param>
	/// <param name='onResult'>
	/// On result.
	/// </param>
	public void AddCall(string name, OnCodeResult onResult)
	{
		if (!callMap.ContainsKey(name))
		{
			callMap.Add(name, new List<OnCodeResult>());
		}
		// The same callback can be added more than once and will then run once per registration.
		callMap[name].Add(onResult);
	}
	
	/// <summary>
	/// 移除按键回调
	/// </summary>
	/// <param name='name'>
	/// Name.
	/// </param>
	/// <param name='onResult'>
	/// On result.
	/// </param>
	public void RemoveCall(string name, OnCodeResult onResult)
	{
		if (callMap.ContainsKey(name))
		{
			callMap[name].Remove(onResult);
		}
	}
	/// <summary>
	/// 执行按键回调
	/// </summary>
	/// <param name='message'>
	/// json = code:payInfo
	/// </param>
	public void OnImplResult(string message)
	{
		if (string.IsNullOrEmpty(message)) {
			return;
		}
		// Only the first two parts are used; "pay:1" calls the "pay" callbacks with code 1. A
		// non-numeric code makes int.Parse throw.
		string[] strings = message.Split(':');
		if (strings.Length > 1)
		{
			//code: is an int,if code must switch, use int,but string.
			int code = int.Parse(strings[1]);
			if(callMap.ContainsKey(strings[0]))
			{
				List<OnCodeResult> list = callMap[strings[0]];
				for(int i = 0; i < list.Count; i++)
				{
					list[i](code);
				}
			}
		}
		else
		{
			Debug.Log(string.Format("OnImplResult()>>返回码错误！message = \"{0}\"", message));
		}
	}
}
