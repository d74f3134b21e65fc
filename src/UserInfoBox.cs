using UnityEngine;

/// <summary>
/// A player's card: head, name, remark, sex, PPID, age, signature and rank. Each view holds only
/// the children it shows (see the prefab of its user); a part the view lacks is skipped.
/// </summary>
public class UserInfoBox : UIBaseItem
{
	public string uid;

	private HeadIconBox headIconBox;
	private UILabel nameLb;
	private UILabel remarkLb;
	private UISprite sexIcon;
	private UILabel ppidLb;
	private UILabel ageLb;
	private UILabel signLb;
	private LevelInfoBox levelInfo;
	private Vector3 namePos;

	public UserInfoBox(GameObject go) : base(go)
	{
	}

	protected override void OnConfig()
	{
		base.OnConfig();
		GameObject headIcon = GetChild("headIconBox/headIcon");
		GameObject headImage = GetChild("headIconBox/headImage");
		if (headIcon != null)
		{
			headIconBox = new HeadIconBox(headIcon.GetComponent<UISprite>(), headImage != null ? headImage.GetComponent<UITexture>() : null);
		}
		nameLb = Label("nameLb");
		remarkLb = Label("remarkLb");
		ppidLb = Label("ppidBg/ppidLb");
		ageLb = Label("ageLb");
		signLb = Label("signLb");
		GameObject sex = GetChild("sexIcon");
		sexIcon = sex != null ? sex.GetComponent<UISprite>() : null;
		GameObject level = GetChild("levelIcon");
		if (level != null)
		{
			levelInfo = new LevelInfoBox(level);
			levelInfo.levelLb = Label("levelIcon/tableBox/0Label");
		}
		if (nameLb != null)
		{
			namePos = nameLb.transform.localPosition;
		}
	}

	UILabel Label(string path)
	{
		GameObject go = GetChild(path);
		return go != null ? go.GetComponent<UILabel>() : null;
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		if (headIconBox != null)
		{
			headIconBox.Dispose();
		}
		if (levelInfo != null)
		{
			levelInfo.Dispose();
		}
		headIconBox = null;
		levelInfo = null;
		nameLb = null;
		remarkLb = null;
		sexIcon = null;
		ppidLb = null;
		ageLb = null;
		signLb = null;
	}

	/// <summary>
	/// Shows everything the card has from the player's cached info.
	/// </summary>
	public void SetData(UserInfoVo vo)
	{
		base.SetData(vo);
		uid = vo.uid;
		SetName(vo.userName);
		SetPPID(vo.ppid.ToString());
		SetSex(vo.sex);
		SetHeadIcon(vo.headIcon, vo.headImage, vo.headImageVersion);
		SetSignature(vo.intro);
		SetRemark(vo.remark, 5);
		if (levelInfo != null)
		{
			levelInfo.SetTotalStar(vo.star);
		}
	}

	public void SetName(string name)
	{
		if (nameLb != null)
		{
			nameLb.text = name;
		}
	}

	public void SetPPID(string ppid)
	{
		if (ppidLb != null)
		{
			ppidLb.text = ppid;
		}
	}

	public void SetSex(int sex)
	{
		if (sexIcon != null)
		{
			sexIcon.spriteName = sex == 1 ? "g-nan" : "g-nv";
		}
	}

	/// <summary>
	/// The head of the card's player (uid must be set first).
	/// </summary>
	public void SetHeadIcon(int head, int image, int version)
	{
		if (headIconBox != null)
		{
			headIconBox.SetHeadId(uid, head, image, version);
		}
	}

	public void SetSignature(string sign)
	{
		if (signLb != null)
		{
			signLb.text = sign;
		}
	}

	/// <summary>
	/// Shows "(remark)" below the name; with a remark the name moves up by nameOffset to make room,
	/// without one it goes back to its place.
	/// </summary>
	public void SetRemark(string remark, int nameOffset)
	{
		Vector3 offset = Vector3.zero;
		if (string.IsNullOrEmpty(remark))
		{
			if (remarkLb != null)
			{
				remarkLb.text = string.Empty;
			}
		}
		else if (remarkLb != null)
		{
			remarkLb.text = string.Format("({0})", remark);
			offset.y = nameOffset;
		}
		if (nameLb != null)
		{
			nameLb.transform.localPosition = namePos + offset;
		}
	}

	public void SetAgeText(string age)
	{
		if (ageLb != null)
		{
			ageLb.text = age;
		}
	}
}
