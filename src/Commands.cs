/*
 * Fills a map on the first Instance access: each ScBase subclass in its assembly whose name is S2C
 * followed by digits maps its protocol number to its full type name.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 旧协议的协议号表：协议号 → 解析它的类名（ScBase 的子类 S2C&lt;协议号&gt;...）。ClientControl 按它把收到的数据建成消息类。
/// </summary>
public class Commands
{
	private static Commands instance;

	public static Commands Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new Commands();
			}
			return instance;
		}
	}

	public Dictionary<int, string> commandMap = new Dictionary<int, string>();

	public Commands()
	{
		foreach (Type type in typeof(ScBase).Assembly.GetTypes())
		{
			if (!type.IsSubclassOf(typeof(ScBase)) || !type.Name.StartsWith("S2C"))
			{
				continue;
			}
			// For S2C1001Login the digits give 1001. A name with no digits after S2C, or with too
			// many digits for an int, fails TryParse and is skipped. When two types share a
			// number, the first one found wins.
			int end = 3;
			while (end < type.Name.Length && char.IsDigit(type.Name[end]))
			{
				end++;
			}
			int protocol;
			if (int.TryParse(type.Name.Substring(3, end - 3), out protocol) && !commandMap.ContainsKey(protocol))
			{
				commandMap.Add(protocol, type.FullName);
			}
		}
	}
}
