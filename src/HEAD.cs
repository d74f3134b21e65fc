/// <summary>
/// 头像类型（LocalDataMgr.HeadImage）：自己上传的头像、微信头像；其他值为默认头像
/// </summary>
public enum HEAD
{
	HEAD_REGISTED = 1,
	HEAD_WX = 2,
}
