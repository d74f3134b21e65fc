/*
 * Holds the signed-in player's profile, cosmetic choices, settings and records in static fields,
 * and mirrors most of them into PlayerPrefs. Init loads the stored values at startup. ParseJson
 * then overwrites the account fields from a login reply, and ReLoadSetting rereads the switches
 * whose keys carry the PPID suffix. Most setters write the field, persist it and call
 * PlayerPrefs.Save, and some also fire an EventManager event so listeners can refresh. Clear and
 * UserLoginOut reset the state, and HasRegRemind decides from star data whether an unregistered
 * player should be prompted to register.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using LitJson;

public class LocalDataMgr
{
	public static string ProjectName = "BomberMan";
    public static string PlayKey = string.Empty;

    public static int LeftTime;
    public static int isOnlineMode;
    public static int PlayTimestamp;
    public static int remindStatus = -1; // 0 控制 1 显示服
	
    //角色ID
	private static int roleID;
    //炸弹ID
	private static int bombID;

    // 角色特效ID
    private static int roleFxID;
    // 炸弹特效ID
    private static int bombFxID;
	
	//技能ID
	private static int skillID;
	
	//玩家名称
	private static string playerName;
	
	//游戏服务器ip
	private static string gameServerIP;
	
	//游戏服务器端口
	private static int gameServerPort;
	
	//星级
	private static int star;
    private static int oldStar;
	
	//UID
	private static string uid;
    public static bool IsRegUser = false;
	
	private static long _playerId;
	
	//PPID
	private static int ppid;
	
	//用户名
	private static string username;
	
	//性别
	private static int sex;
	
	//年龄
	private static int age;
	
	//密码
	private static string password;
	
	//手机
	private static string phone;
	
	//头像
	private static int touxiang;
	private static int headImage;
	private static int headImageVersion;
	
	//背景音乐开关 0 关闭 1 打开
	private static int bgSoundOn;
	
	//游戏音效开关 0 关闭 1 打开
	private static int gameSoundOn;
	
	//平移
	private static float alpha;
	
	//是否不使用方向键 0 不使用 1 使用
	private static int isLeft;
    private static int _userVer; //0 未知1老用户2新用户
    /// <summary>
    /// Setting 1 opens the big dialog with the toUser text, a YES button only and no click handler;
    /// any other value is just stored. ParseJson sets this from is_old_user on each login.
    /// </summary>
    public static int userVer
    {
        get { return _userVer; }
        set
        {
            _userVer = value;
            if (value == 1)
            {
                DialogViewData viewData = new DialogViewData();
                viewData.text = TextContentConfig.GetText("toUser");
                viewData.onDialogClick = null;
                viewData.flags = DialogViewData.YES;
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.BigDialogPopPanel, viewData);
            }
        }
    }
    /// <summary>
    /// Fixed id, compared only by the int overload of IsHero.
    /// </summary>
    public static int HeroID
    {
        get { return 10000; }
    }

    public static bool IsHero(int ID)
    {
        return ID == HeroID;
    }

    /// <summary>
    /// Compares against the id parsed from UID. An int argument binds to the overload above
    /// instead, so the value must be typed as long to test the player id.
    /// </summary>
    public static bool IsHero(long playerId)
    {
        return playerId == PlayerId;
    }
	
	public static int RoleID
	{
		get
		{
			return roleID;
		}
		
		// The field always takes the new value. The skill id and the stored carrerId change only
		// when RoleConfig has an entry for the id with a nonzero Skill; otherwise both keep their
		// previous values.
		set
		{
			roleID = value;
			RoleConfig data = RoleConfig.Get(roleID);
			if (data == null || data.Skill == 0)
			{
				return;
			}
			
			skillID = data.Skill;
			PlayerPrefs.SetInt("carrerId", roleID);
			PlayerPrefs.Save();
		}
	}

    //玩家炸弹ID
    public static int BombID
    {
        get
        {
            return bombID;
        }

        // Persisted under BombID and read back by Init. It is distinct from the memory-only BombId
        // that UseGoods sets.
        set
        {
            bombID = value;
            PlayerPrefs.SetInt("BombID", bombID);
            PlayerPrefs.Save();
        }
    }

    // 角色特效ID
    public static int RoleFxID
    {
        get
        {
            return roleFxID;
        }
        // Persisted under RoleFxID. UseGoods writes the memory-only RoleEffectId instead.
        set
        {
            roleFxID = value;
            PlayerPrefs.SetInt("RoleFxID", roleFxID);
            PlayerPrefs.Save();
        }
    }

    // 炸弹特效ID
    public static int BombFxID
    {
        get
        {
            return bombFxID;
        }
        set
        {
            bombFxID = value;
            PlayerPrefs.SetInt("BombFxID", bombFxID);
            PlayerPrefs.Save();
        }
    }

	//技能ID
	public static int SkillID
	{
		get
		{
			return skillID;
		}
	}
	
	//玩家名称
	public static string PlayerName
	{
		get
		{
			return playerName;
		}
		
		// Null or empty values are ignored, so this setter can only replace the stored name and
		// never blanks it.
		set
		{
			if(string.IsNullOrEmpty(value) == false)
			{
				playerName = value;
				PlayerPrefs.SetString("PlayerName", playerName);
				PlayerPrefs.Save();
			}
		}
	}
	
	//游戏服务器ip
	public static string GameServerIP
	{
		get
		{
			return gameServerIP;
		}
		
		set
		{
			gameServerIP = value;
			PlayerPrefs.SetString("GameServerIP", gameServerIP);
			PlayerPrefs.Save();
		}
	}
	
	//游戏服务器端口
	public static int GameServerPort
	{
		get
		{
			return gameServerPort;
		}
		
		set
		{
			gameServerPort = value;
			PlayerPrefs.SetInt("GameServerPort", gameServerPort);
			PlayerPrefs.Save();
		}
	}
	
	//星级
	public static int Star
	{
		get
		{
			return star;
		}
		
		// oldStar keeps the previous star for HasRegRemind. When the previous value is below 1, as
		// when star is 0 before Init, oldStar takes the new value so no rise is seen. For example,
		// setting 5 over 3 gives oldStar 3, and setting 4 over 0 gives oldStar 4. StarNumChange
		// fires before the value is saved.
		set
		{
			oldStar = star;
			if (oldStar<1)
			{
				oldStar = value;
			}
			star = value;
            Singleton<EventManager>.Instance.FireEvent("StarNumChange", null, null);
            
			PlayerPrefs.SetInt("Star", star);
			PlayerPrefs.Save();
		}
	}
		
	public static long PlayerId
	{
		get
		{
			return _playerId;
		}
	}
	
	//UID
	public static string UID
	{
		get
		{
			return uid;
		}
		
		// Empty values are ignored. A non-empty value must parse as a long because it also becomes
		// PlayerId; if long.Parse throws, neither field changes.
		set
		{
			if(string.IsNullOrEmpty(value) == false)
			{
				_playerId = long.Parse(value);
				uid = value;
				PlayerPrefs.SetString("UID", uid);
				PlayerPrefs.Save();
			}
		}
	}
	
    public static string deviceUniqueIdentifier
    {
        // The first value read from SystemInfo is cached in PlayerPrefs and returned on every
        // later call, so the id stays fixed for this install.
        get
        {
            string aDeviceUniqueIdentifier = PlayerPrefs.GetString("deviceUniqueIdentifier", string.Empty);
            if (aDeviceUniqueIdentifier.Equals(string.Empty))
            {
                aDeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
                PlayerPrefs.SetString("deviceUniqueIdentifier", aDeviceUniqueIdentifier);
                PlayerPrefs.Save();
            }
            return aDeviceUniqueIdentifier;
        }
    }
	//PPID
	public static int PPID
	{
		get
		{
			return ppid;
		}
		
		set
		{
			ppid = value;
			PlayerPrefs.SetInt("PPID", ppid);
			PlayerPrefs.Save();
		}
	}
	
	//用户名
	public static string UserName
	{
		get
		{
			return username;
		}
		
		// Null or empty values are ignored. UserNameChange fires before the name is persisted.
		set
		{
			if(string.IsNullOrEmpty(value) == false)
			{
				username = value;
				Singleton<EventManager>.Instance.FireEvent("UserNameChange", null, null);
				PlayerPrefs.SetString("UserName", username);
				PlayerPrefs.Save();
			}
		}
	}
	
	//密码
	public static string Password
	{
		get
		{
			return password;
		}
		
		set
		{
			password = value;
			PlayerPrefs.SetString("Password", password);
			PlayerPrefs.Save();
		}
	}
	
	//性别
	public static int Sex
	{
		get
		{
			return sex;
		}
		
		set
		{
			sex = value;
			PlayerPrefs.SetInt("Sex", sex);
			PlayerPrefs.Save();
		}
	}
	
	//年龄
	public static int Age
	{
		get
		{
			return age;
		}
		
		set
		{
			age = value;
			PlayerPrefs.SetInt("Age", age);
			PlayerPrefs.Save();
		}
	}
	
	//账号列表
	// id,账号,密码:id,账号,密码:id,账号,密码
	public static string[] GetAccountList()
	{
		// The list is stored URI-escaped as entries of id,account,password joined by colons. An
		// empty store yields an empty array; otherwise each element is one entry, still
		// comma-separated.
		string ret = Uri.UnescapeDataString(PlayerPrefs.GetString("PlayerAccountList", string.Empty));
		if (ret.Length == 0)
		{
			return new string[0];
		}
		
		return ret.Split(new char[] { ':' });
	}
	
	//增加账号
	public static void AddAccount(string id, string account, string pass)
	{
		// Entries are matched by the id text followed by a comma. A new id is appended after a
		// colon, or stored alone when the list is empty. A known id has the first entry containing
		// it replaced: with 7,a,p:8,b,q stored, AddAccount(8, b, r) gives 7,a,p:8,b,r.
		if(string.IsNullOrEmpty(account) == false)
		{
			string accountStr = GetAccountStr(id, account, pass);
			string idStr = id + ',';
			string old = Uri.UnescapeDataString(PlayerPrefs.GetString("PlayerAccountList", string.Empty));
			if(old.Contains(idStr) == false)
			{//没找到
				if(old.Length > 0)
				{
					PlayerPrefs.SetString("PlayerAccountList", Uri.EscapeDataString(old + ':' + accountStr));
				}
				else
				{
					PlayerPrefs.SetString("PlayerAccountList", Uri.EscapeDataString(accountStr));
				}
			}
			else
			{
				string[] accontList = old.Split(new char[] { ':' });
				foreach(string v in accontList)
				{
					if(v.Contains(idStr))
					{//更新
						old = old.Replace(v, accountStr);
						PlayerPrefs.SetString("PlayerAccountList", Uri.EscapeDataString(old));
						break;
					}
				}
				
			}
		}
	}
	
	private static string GetAccountStr(string id, string account, string pass)
	{
		return id + ',' + account + ',' + pass;
	}
	
	//删除账号
	public static void DeletAccouont(string id, string account, string pass)
	{
		// All three parts are needed because the entry is removed by its exact text. The entry of
		// the current UID is never removed.
		if(string.IsNullOrEmpty(id) || string.IsNullOrEmpty(account) || string.IsNullOrEmpty(pass))
		{
			return;
		}
		
		if(id == UID)
		{//当前账号不可以删除
			return;
		}
		
		string accountStr = GetAccountStr(id, account, pass);
		string idStr = id + ',';
		string old = Uri.UnescapeDataString(PlayerPrefs.GetString("PlayerAccountList", string.Empty));
		if(old.Contains(idStr))
		{
			// Removing the entry together with its leading colon keeps the separators even:
			// deleting 8,b,q from 7,a,p:8,b,q leaves 7,a,p. The plain replace handles an entry
			// with no colon before it.
			if(old.Contains(":" + accountStr))
			{
				old = old.Replace(":" + accountStr, string.Empty);
			}
			else
			{
				old = old.Replace(accountStr, string.Empty);
			}
			
			PlayerPrefs.SetString("PlayerAccountList", Uri.EscapeDataString(old));
		}
	}
	
	//手机
	public static string Phone
	{
		get
		{
			return phone;
		}
		
		set
		{
			phone = value;
			PlayerPrefs.SetString("Phone", phone);
			PlayerPrefs.Save();
		}
	}
	
	//头像
	public static int Touxiang
	{
		get
		{
			return touxiang;
		}
		
		set
		{
			touxiang = value;
			Singleton<EventManager>.Instance.FireEvent("TouXiangChange", null, null);
			PlayerPrefs.SetInt("Touxiang", touxiang);
			PlayerPrefs.Save();
		}
	}
	/// <summary>
	/// Unlike Touxiang, HeadImage and HeadImageVersion are kept only in memory. All three fire
	/// TouXiangChange so head views can redraw.
	/// </summary>
	public static int HeadImage
	{
		get
		{
			return headImage;
		}
		set
		{
			headImage = value;
			Singleton<EventManager>.Instance.FireEvent("TouXiangChange", null, null);
		}
	}
	public static int HeadImageVersion
	{
		get
		{
			return headImageVersion;
		}
		set
		{
			headImageVersion=value;
			Singleton<EventManager>.Instance.FireEvent("TouXiangChange", null, null);
		}
	}

	//背景音乐开关 0 关闭 1 打开
	public static int BgSoundOn
	{
		get
		{
			return bgSoundOn;
		}
		
		// The key carries the current PPID, so each account id keeps its own switch. The same
		// holds for the other sound, tip and voice switches below, which ReLoadSetting rereads
		// after PPID changes.
		set
		{
			bgSoundOn = value;
			PlayerPrefs.SetInt("BgSoundOn" + PPID, bgSoundOn);
			PlayerPrefs.Save();
		}
	}
	
	//游戏音效开关 0 关闭 1 打开
	public static int GameSoundOn
	{
		get
		{
			return gameSoundOn;
		}
		
		set
		{
			gameSoundOn = value;
			PlayerPrefs.SetInt("GameSoundOn" + PPID, gameSoundOn);
			PlayerPrefs.Save();
		}
	}

    //留言提醒开关 0 关闭 1 打开
    private static int liuyanTipOn;
    public static int LiuYanTipOn
    {
        get
        {
            return liuyanTipOn;
        }

        set
        {
            liuyanTipOn = value;
            PlayerPrefs.SetInt("LiuYanTipOn" + PPID, liuyanTipOn);
            PlayerPrefs.Save();
        }
    }

    //被赞提醒开关 0 关闭 1 打开
    private static int likeTipOn;
    public static int LikeTipOn
    {
        get
        {
            return likeTipOn;
        }

        set
        {
            likeTipOn = value;
            PlayerPrefs.SetInt("LikeTipOn" + PPID, likeTipOn);
            PlayerPrefs.Save();
        }
    }

    //粉丝提醒开关 0 关闭 1 打开
    private static int fansTipOn;
    public static int FansTipOn
    {
        get
        {
            return fansTipOn;
        }

        set
        {
            fansTipOn = value;
            PlayerPrefs.SetInt("FansTipOn" + PPID, fansTipOn);
            PlayerPrefs.Save();
        }
    }

    //被唐状态提醒开关 0 关闭 1 打开
    private static int tangTipOn;
    public static int TangTipOn
    {
        get
        {
            return tangTipOn;
        }

        set
        {
            tangTipOn = value;
            PlayerPrefs.SetInt("TangTipOn" + PPID, tangTipOn);
            PlayerPrefs.Save();
        }
    }
	
	//语音自动播放开关 0 关闭 1 打开
    private static int voiceAutoOn;
    public static int VoiceAutoOn
    {
        get
        {
            return voiceAutoOn;
        }

        set
        {
            voiceAutoOn = value;
            PlayerPrefs.SetInt("VoiceAutoOn" + PPID, voiceAutoOn);
            PlayerPrefs.Save();
        }
    }
	
	//平移
	public static float Alpha
	{
		get
		{
			return alpha;
		}
		
		set
		{
			alpha = value;
			PlayerPrefs.SetFloat("Alpha", alpha);
			PlayerPrefs.Save();
		}
	}
	
	//是否不使用方向键 0 不使用 1 使用
	public static int IsLeft
	{
		get
		{
			return isLeft;
		}
		
		set
		{
			isLeft = value;
			PlayerPrefs.SetInt("IsLeft", isLeft);
			PlayerPrefs.Save();
		}
	}
	
	//单场击杀次数
	private static int historyMaxKill;
	public static int HistoryMaxKill
	{
		get
		{
			return historyMaxKill;
		}
		
		set
		{
			historyMaxKill = value;
			PlayerPrefs.SetInt("HistoryMaxKill", historyMaxKill);
			PlayerPrefs.Save();
		}
	}

	//连续g杀
	private static int historyContinuousKill;
	public static int HistoryContinuousKill
	{
		get
		{
			return historyContinuousKill;
		}
		
		set
		{
			historyContinuousKill = value;
			PlayerPrefs.SetInt("HistoryContinuousKill", historyContinuousKill);
			PlayerPrefs.Save();
		}
	}

	//最高积分
	private static int historyMaxPoint;
	public static int HistoryMaxPoint
	{
		get
		{
			return historyMaxPoint;
		}
		
		set
		{
			historyMaxPoint = value;
			PlayerPrefs.SetInt("HistoryMaxPoint", historyMaxPoint);
			PlayerPrefs.Save();
		}
	}
	
	//选中的区服
	private static string selectedServerName;
	public static string SelectedServerName
	{
		get
		{
			return selectedServerName;
		}
		
		set
		{
			if(string.IsNullOrEmpty(value) == false)
			{
				selectedServerName = value;
				PlayerPrefs.SetString("SelectedServerName", selectedServerName);
				PlayerPrefs.Save();
			}
		}
	}
	
	private static int guidePanelCount;
	public static int GuidePanelCount
	{
		get
		{
			return guidePanelCount;
		}
		
		set
		{
			guidePanelCount = value;
			PlayerPrefs.SetInt("GuidePanelCount", guidePanelCount);
			PlayerPrefs.Save();
		}
	}

    /// <summary>
    /// Null or empty values are ignored, and the value is not persisted.
    /// </summary>
    private static string qrcode;
    public static string QRCode
    {
        get
        {
            return qrcode;
        }

        set
        {

            if (string.IsNullOrEmpty(value) == false) 
            {
                qrcode = value;
            }
        }
    }
    /// <summary>
    /// Sweet, Bean, Gold and BGold live only in memory. ParseJson fills Sweet and Bean when the
    /// reply contains them.
    /// </summary>
    private static int sweet;
    public static int Sweet
    {
        get
        {
            return sweet;
        }

        set
        {
            sweet = value;
        }
    }
    private static int bean;
    public static int Bean
    {
        get
        {
            return bean;
        }

        set
        {
            bean = value;
        }
    }
    private static int gold;
    public static int Gold
    {
        get
        {
            return gold;
        }

        set
        {
            gold = value;
        }
    }
    private static int bgold;
    public static int BGold
    {
        get
        {
            return bgold;
        }

        set
        {
            bgold = value;
        }
    }

    /// <summary>
    /// BombId, RoleEffectId and BombEffectId are memory-only selections written by UseGoods. They
    /// are separate from the persisted BombID, RoleFxID and BombFxID.
    /// </summary>
    private static int bombId;
    public static int BombId
    {
        get
        {
            return bombId;
        }

        set
        {
            bombId = value;
        }
    }
    private static int roleEffectId;
    public static int RoleEffectId
    {
        get
        {
            return roleEffectId;
        }

        set
        {
            roleEffectId = value;
        }
    }
    private static int bombEffectId;
    public static int BombEffectId
    {
        get
        {
            return bombEffectId;
        }

        set
        {
            bombEffectId = value;
        }
    }
    private static string myurl;
    public static string MyURL
    {
        get
        {
            return myurl;
        }

        set
        {
            myurl = value;
        }
    }
	
	//读取本地数据
	public static void Init()
	{
		// Loads every persisted value with its default: role 301, star 1, head 1, alpha 1 and the
		// switches on. PPID must be read before the switch keys because those keys end with it.
		playerName = PlayerPrefs.GetString("PlayerName", string.Empty);
		roleID = PlayerPrefs.GetInt("carrerId", 301);
        bombID = PlayerPrefs.GetInt("BombID", 0);
        roleFxID = PlayerPrefs.GetInt("RoleFxID", 0);
        bombFxID = PlayerPrefs.GetInt("BombFxID", 0);
		star = PlayerPrefs.GetInt("Star", 1);
		gameServerIP = PlayerPrefs.GetString("GameServerIP", string.Empty);
		gameServerPort = PlayerPrefs.GetInt("GameServerPort", 0);
		uid = PlayerPrefs.GetString("UID", string.Empty);
		username = PlayerPrefs.GetString("UserName", string.Empty);
		ppid = PlayerPrefs.GetInt("PPID", 0);
		sex = PlayerPrefs.GetInt("Sex", 0);
		age = PlayerPrefs.GetInt("Age", 0);
		password = PlayerPrefs.GetString("Password", string.Empty);
		phone = PlayerPrefs.GetString("Phone", string.Empty);
		touxiang = PlayerPrefs.GetInt("Touxiang", 1);
		bgSoundOn = PlayerPrefs.GetInt("BgSoundOn" + PPID, 1);
		gameSoundOn = PlayerPrefs.GetInt("GameSoundOn" + PPID, 1);
        liuyanTipOn = PlayerPrefs.GetInt("LiuYanTipOn" + PPID, 1);
        likeTipOn = PlayerPrefs.GetInt("LikeTipOn" + PPID, 1);
        fansTipOn = PlayerPrefs.GetInt("FansTipOn" + PPID, 1);
        tangTipOn = PlayerPrefs.GetInt("TangTipOn" + PPID, 1);
		voiceAutoOn = PlayerPrefs.GetInt("VoiceAutoOn" + PPID, 1);
        alpha = PlayerPrefs.GetFloat("Alpha", 1.0f);
		isLeft = PlayerPrefs.GetInt("IsLeft", 1);
		selectedServerName = PlayerPrefs.GetString("SelectedServerName", string.Empty);
        guidePanelCount = PlayerPrefs.GetInt("GuidePanelCount", 0);
		// On a first launch with no stored name, a generated name is saved through the PlayerName
		// setter.
		if(string.IsNullOrEmpty(playerName))
		{
			PlayerName = StrUtil.GetName();
		}
	}
	
    /// <summary>
    /// Goods type 2 sets the bomb, 3 the role effect, 4 the bomb effect, and any other type goes
    /// through the RoleID setter. When isUse is false, 0 is written instead of the id. Listeners
    /// then get UseGoodsChanged with the goods and a BoolResultEventArgs holding isUse.
    /// </summary>
    public static void UseGoods(GoodsConfig vo, bool isUse = true)
    {
        if (vo.type == 2)
        {
            LocalDataMgr.BombId = isUse ? vo.Id : 0;
        }
        else if (vo.type == 3)
        {
            LocalDataMgr.RoleEffectId = isUse ? vo.Id : 0;
        }
        else if (vo.type == 4)
        {
            LocalDataMgr.BombEffectId = isUse ? vo.Id : 0;
        }
        else
        {
            LocalDataMgr.RoleID = isUse ? vo.Id : 0;
        }
        Singleton<EventManager>.Instance.FireEvent("UseGoodsChanged", vo, new BoolResultEventArgs { Result = isUse });
    }

    //清除本地数据
	public static void Clear()
	{
		// The stored keys are reset first, without Save, while PPID still holds the current
		// account, so the suffixed switch keys of that account are the ones reset. The setters
		// below then reset the fields, and Star, PPID and RoleID save through their own setters.
		PlayerPrefs.SetInt("carrerId", 0);
        PlayerPrefs.SetInt("BombID", 0);
        PlayerPrefs.SetInt("RoleFxID", 0);
        PlayerPrefs.SetInt("BombFxID", 0);
		PlayerPrefs.SetString("PlayerName", string.Empty);
		PlayerPrefs.SetString("GameServerIP", string.Empty);
		PlayerPrefs.SetInt("GameServerPort", 0);
		PlayerPrefs.SetInt("Star", 1);
		PlayerPrefs.SetString("UID", string.Empty);
		PlayerPrefs.SetInt("PPID", 0);
		PlayerPrefs.SetString("UserName", string.Empty);
		PlayerPrefs.SetInt("Sex", 0);
		PlayerPrefs.SetInt("Age", 0);
		PlayerPrefs.SetString("Password", string.Empty);
		PlayerPrefs.SetString("Phone", string.Empty);
		PlayerPrefs.SetInt("Touxiang", 1);
		PlayerPrefs.SetInt("BgSoundOn" + PPID, 1);
		PlayerPrefs.SetInt("GameSoundOn" + PPID, 1);
        PlayerPrefs.SetInt("LiuYanTipOn" + PPID, 1);
        PlayerPrefs.SetInt("LikeTipOn" + PPID, 1);
        PlayerPrefs.SetInt("FansTipOn" + PPID, 1);
        PlayerPrefs.SetInt("TangTipOn" + PPID, 1);
        
		PlayerPrefs.SetFloat("Alpha", 1.0f);
		PlayerPrefs.SetInt("IsLeft", 1);
		PlayerPrefs.SetInt("HistoryMaxKill", 0);
		PlayerPrefs.SetInt("HistoryContinuousKill", 0);
		PlayerPrefs.SetInt("HistoryMaxPoint", 0);
		PlayerPrefs.SetString("SelectedServerName", string.Empty);
		PlayerPrefs.SetInt("GuidePanelCount", 0);
		
		Star = 1;
		PPID = 0;
        Sweet = 0;
        Bean = 0;
        RoleID = 0;
        BombId = 0;
        BombEffectId = 0;
        RoleEffectId = 0;
        MyURL = string.Empty;
	}

    //清除登陆数据
    public static void UserLoginOut()
    {
        // Resets through the setters, so each value is persisted and the Star, UserName and
        // Touxiang events fire.
        RoleID = 0;
        BombID = 0;
        RoleFxID = 0;
        BombFxID = 0;
        PlayerName = string.Empty;
        GameServerIP = string.Empty;
        GameServerPort = 0;
        Star = 1;
        UID = string.Empty;
        PPID = 0;
        UserName = string.Empty;
        Sex = 0;
        Age = 0;
        Password = string.Empty;
        Phone = string.Empty;
        Touxiang = 1;
        Alpha = 1.0f;
        IsLeft = 1;
        HistoryMaxKill = 0;
        HistoryContinuousKill = 0;
        HistoryMaxPoint = 0;
        SelectedServerName = string.Empty;
        GuidePanelCount = 0;
        Sweet = 0;
        Bean = 0;
        BombId = 0;
        BombEffectId = 0;
        RoleEffectId = 0;
        MyURL = string.Empty;
    }

	//解析json
	public static void ParseJson(JsonData data)
	{
		// Each value is read with ToString and, for numbers, int.Parse, so the required keys must
		// be present and numeric. UID comes first so PlayerId is set early. bean and sweet are
		// optional and keep their previous values when absent. The per-PPID switches are not
		// reloaded here; ReLoadSetting does that.
		UID = data["uid"].ToString();
		UserName = data["username"].ToString();
		Sex = int.Parse(data["sex"].ToString());
		Age = int.Parse(data["age"].ToString());
		Star = int.Parse(data["star"].ToString());
		PPID = int.Parse(data["ppid"].ToString());
		Touxiang = int.Parse(data["head"].ToString());
		HeadImage = int.Parse(data["head_image"].ToString());
		HeadImageVersion = int.Parse(data["head_image_version"].ToString());
		
		userVer = int.Parse(data["is_old_user"].ToString());
        IsRegUser = int.Parse(data["is_reg"].ToString()) == 1;
        if(data.Keys.Contains("bean"))
		    Bean = int.Parse(data["bean"].ToString());
        if (data.Keys.Contains("sweet"))
		    Sweet = int.Parse(data["sweet"].ToString());
        // Hands the session string to NetworkUpdater.
        NetworkUpdater.Instance.Session = data["session"].ToString();
	}
    /// <summary>
    /// Rereads the switches for the current PPID, with each defaulting to 1 (on). Call this after
    /// PPID changes, for example after ParseJson.
    /// </summary>
    public static void ReLoadSetting()
    {
        bgSoundOn = PlayerPrefs.GetInt("BgSoundOn" + PPID, 1);
        gameSoundOn = PlayerPrefs.GetInt("GameSoundOn" + PPID, 1);
        liuyanTipOn = PlayerPrefs.GetInt("LiuYanTipOn" + PPID, 1);
        likeTipOn = PlayerPrefs.GetInt("LikeTipOn" + PPID, 1);
        fansTipOn = PlayerPrefs.GetInt("FansTipOn" + PPID, 1);
        tangTipOn = PlayerPrefs.GetInt("TangTipOn" + PPID, 1);
        voiceAutoOn = PlayerPrefs.GetInt("VoiceAutoOn" + PPID, 1);

    }
	
	//ToString
	public static string ToStringS()
	{
		// Builds a newline-separated name:value dump through the public getters.
		return "\nRoleID:" + RoleID + "\nBombID:" + BombID + "\nRoleFxID:" + RoleFxID + "\nBombFxID:" + BombFxID + "\nPlayerName:" + PlayerName + "\nGameServerIP:" + GameServerIP + "\nGameServerPort:" + GameServerPort + "\nStar:" + Star + "\nUID:" + UID  + "\nPPID:" + PPID + "\nUserName:" + UserName + "\nSex:" + Sex + "\nAge:" + Age 
		+ "\nPassword:" + Password + "\nPhone:" + Phone + "\nTouxiang:" + Touxiang + "\nBgSoundOn:" + BgSoundOn + "\nGameSoundOn:" + GameSoundOn + "\nAlpha:" + Alpha + "\nIsLeft:" + IsLeft + "\nQRCode:" + QRCode 
		+ "\nHistoryMaxKill:" + HistoryMaxKill + "\nHistoryContinuousKill:" + HistoryContinuousKill + "\nHistoryMaxPoint:" + HistoryMaxPoint + "\nSelectedServerName:" + SelectedServerName + "\nGuidePanelCount:" + GuidePanelCount+"\n";
	}
    /// <summary>
    /// Prefixes the key with the UID so stored values are per account: UID 123 and key remindTimes
    /// give 123_remindTimes. With no UID, the prefix is just the underscore.
    /// </summary>
    private static string GetUserKey(string key)
    {
        return (UID +"_"+ key);
    }
    /// <summary>
    /// Every value is stored as a string so ReadUserData can convert it back to the requested type.
    /// </summary>
    public static void SaveUserData(string key, int value)
    {
        SaveUserData(key, value.ToString());
    }
    public static void SaveUserData(string key, float value)
    {
        SaveUserData(key, value.ToString());
    }
    public static void SaveUserData(string key, string value)
    {
        PlayerPrefs.SetString(GetUserKey(key), value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A missing key reads as 0 for int and float and as an empty string otherwise.
    /// Convert.ChangeType then turns the string into T, and a stored value that does not parse as T
    /// throws.
    /// </summary>
    public static T ReadUserData<T>(string key)
    {
        string _default = string.Empty;
        Type t = typeof(T);
        if (t == typeof(int) || t == typeof(float))
            _default = "0";

        string str = PlayerPrefs.GetString(GetUserKey(key), _default);
        return (T)Convert.ChangeType(str, t);
    }
    static bool mIsUpgrade = false;
    public static bool IsUpgrade
    {
        get { return mIsUpgrade; }
        // Works as a latch: only true is accepted, and only HasRegRemind clears it.
        set
        {
            if(value)
                mIsUpgrade = true;
        }
    }
    public static bool HasRegRemind()
    {
        // Answers at most once per latched upgrade, because the latch is cleared before any other
        // check. An unregistered player is reminded only when remindStatus is 1 and
        // remindDailyCount is positive. In addition, today's date must differ from the last
        // reminder date, or fewer than remindDailyCount reminders must be recorded.
        if (!IsUpgrade)
            return false;

        mIsUpgrade = false;

        if (IsRegUser)
            return false;

        if(remindStatus == 1 && remindDailyCount >0)
        {
            string t = System.DateTime.Now.ToShortDateString();
            int remindedTimes = ReadUserData<int>("remindTimes");
            string remindedDate = ReadUserData<string>("remindedDate");
            if(t != remindedDate || remindedTimes < remindDailyCount)
            {
                var result = false;

                // The reminder fires if the star before the upgrade had already reached
                // remindStar. Otherwise it fires only if the new star maps to a higher LevelConfig
                // level than the old one; with remindStar 10, a rise from 4 to 5 fires only when
                // those stars fall in different levels.
                if (oldStar >= remindStar)
                {
                    result = true;
                }
                else
                {
                    var oldLevel = LevelConfig.GetDataByStar(oldStar);
                    var newLevel = LevelConfig.GetDataByStar(LocalDataMgr.Star);
                    if (newLevel.Id > oldLevel.Id)
                    {
                        result = true;
                    }
                }

                if (result)
                {
                    // Only a reminder that is shown gets counted, together with the date it
                    // happened on.
                    remindedTimes++;
                    SaveUserData("remindTimes", remindedTimes);
                    SaveUserData("remindedDate", t);
                }
                return result;
            }
        }

        return false;
    }

	//花费代币信息
	public static int crossNum = 0;

    //强制注册提示规则
    public static int remindStar;
    public static int remindDailyCount = 0;
    public static int remindStarDaily = 0;
}
