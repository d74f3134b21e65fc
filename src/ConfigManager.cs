/*
 * Registers a fixed set of config classes, each keyed by its static urlKey string, and Parse loads
 * the XML resource for every key and calls that class's static Parse with the "Config" node
 * through reflection. Map configs are initialised first. A config that throws is logged and
 * skipped, so the others still load. Protocol XML files named in the comma-separated
 * ProtocolConfig.urlKey are then parsed in list order, and ON_CONFIG_LOADED is sent last.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

//配置读取统一管理
public class ConfigManager : Singleton<ConfigManager>
{
	//使用到的全局配置的类型列表
	Dictionary<string, Type> _cfgTypes;

	public ConfigManager()
	{
		_cfgTypes = new Dictionary<string, Type>();

		//对这些配置表中用的设置类进行加入操作
		RegType<PropConfig> ();
		RegType<BuffConfig> ();
		RegType<SkillConfig> ();
		RegType<RoleConfig> ();
		RegType<KillTipsConfig> ();
		RegType<KillTipsConfigOL> ();
		RegType<LevelConfig> ();

		RegType<UnsafeConfig> ();
		RegType<NameConfig> ();
		RegType<LanguageConfig> ();
		RegType<GameConfig> ();
		RegType<GameClientConfig>();
		RegType<ServerConfig>();
		RegType<TextContentConfig> ();

		RegType<GoodsConfig> ();
		RegType<SignConfig> ();
		RegType<SignAccumulativeAwardCofing> ();
		RegType<NoticeConfig> ();

		RegType<BombConfig> ();
		RegType<RoleFxConfig> ();
		RegType<BombFxConfig> ();
		RegType<RandomItemConfig> ();
		RegType<BoxItemConfig> ();
		RegType<RoomMapNameConfig> ();

		RegType<RoomTipDesConfig> ();

		RegType<AIConfig>();
		RegType<AIItemConfig>();
		RegType<TeamNameConfig>();
		RegType<TeamLevelConfig>();
		RegType<MailContentConfig>();
	}
	
	/// <summary>
	/// 解析所有使用到的全局配置
	/// </summary>
	public void Parse()
	{
        Singleton<MapConfigMgr>.Instance.Init(); 
		foreach (var item in _cfgTypes) 
		{
            try
            {
                XmlDocument xml = Singleton<GameResMgr>.Instance.GetXmlByName(item.Key.ToString());
                if (xml != null)
                {
                    XmlNode xmlNode = xml.SelectSingleNode("Config");
                    // Invoking with a null target needs a public static Parse on the type taking
                    // one XmlNode argument; xmlNode is null when the document has no "Config"
                    // root.
                    item.Value.GetMethod("Parse").Invoke(null, new object[] { xmlNode });
                }
            }
            catch (Exception ec) {
                Debug.LogError("cnfig exception key:" + item.Key + ",value:" + item.Value + "," + ec);
                Debug.LogWarning(ec);
            }
		}
	
		List<string> listUrl = StrUtil.ParseTextToList<string> (ProtocolConfig.urlKey, ',');
		for(int i = 0; i < listUrl.Count; ++i)
		{
			XmlDocument xml = Singleton<GameResMgr>.Instance.GetXmlByName(listUrl [i]);
			// The list index i is passed so ProtocolConfig can tell the files apart, e.g. "a,b"
			// gives a=0, b=1.
			ProtocolConfig.Parse (xml.SelectSingleNode("MsgListes"), i);
		}
		
		GameCtrlBase ctrl = new GameCtrlBase();
		ctrl.SendMessage(GameEvent.ON_CONFIG_LOADED);
	}

	private void RegType<T>() {
		Type type = typeof(T);
		// A type lacking a public static urlKey field throws here, and two types sharing a urlKey
		// make Add throw, aborting the constructor.
		_cfgTypes.Add(type.GetField ("urlKey").GetValue (null) as string, type);
	}
}
