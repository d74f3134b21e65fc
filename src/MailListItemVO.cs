/*
 * Holds one mail parsed from the server's JSON. Change fills every field except mailtype, which
 * the caller sets according to the list the mail belongs to.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

public class MailListItemVO
{
	public int mail_id;
	public int type;
	public int create_time;
	public DateTime create_dt;
	public int end_time;
	public DateTime end_dt;
	public int template_id;
	public List<ActivityAwardVO> awardList = new List<ActivityAwardVO> ();
	public int status;
	public int mailtype; //0平台邮件，1个人邮件
	
	public MailListItemVO ()
	{
	}
	
	/// <summary>
	/// Comparison for List.Sort, ascending by create_time: a at 300 and b at 100 give 200, so a
	/// sorts after b.
	/// </summary>
	public static int SortByTime (MailListItemVO a, MailListItemVO b)
	{
		return a.create_time - b.create_time;
	}
	
	public void Change (JsonData json)
	{
		mail_id = int.Parse (json ["mail_id"].ToString ());
		type = int.Parse (json ["type"].ToString ());
		template_id = int.Parse (json ["template_id"].ToString ());
		// Cleared first, so calling Change again replaces the awards instead of appending to them.
		awardList.Clear ();
		JsonData award = json ["award"];
		for (int i = 0; i < award.Count; i++) {
			ActivityAwardVO avo = new ActivityAwardVO ();
			avo.Change (award [i]);
			awardList.Add (avo);
		}
		
		status = int.Parse (json ["status"].ToString ());
		create_time = int.Parse (json ["create_time"].ToString ());
		create_dt = MathUtil.GetDateTime (create_time);
		end_time = int.Parse (json ["end_time"].ToString ());
		end_dt = MathUtil.GetDateTime (end_time); 
	}
}
