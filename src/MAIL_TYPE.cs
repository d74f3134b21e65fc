/// <summary>
/// 邮件类型，与服务端邮件的 type 字段一致
/// </summary>
public enum MAIL_TYPE
{
	NOTICE = 1,		//公告
	ACTIVITY = 2,	//活动
	SYSTEM = 3,		//系统
}

/// <summary>
/// 邮件阅读状态，与服务端邮件的 status 字段一致
/// </summary>
public enum MAIL_READ_TYPE
{
	NOT_READ = 0,	//未读
	READ = 1,		//已读
}
