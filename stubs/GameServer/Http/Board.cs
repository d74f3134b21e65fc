// Stand-in for the game server's message board and photo wall: posts on a
// player's board, replies to a post, likes, delete (the board's owner or the author), reports and the list
// of replies to one's own posts; photos in the wall's slots (the picture storage is not here: an upload
// brings the address the photo was stored under), views, likes, delete and reports. Every request needs
// the user's session.
using System.Text.Json.Nodes;

namespace GameServer.Http;

/// <summary>A post on a message board (SocialData.Messages of the board's owner).</summary>
public sealed class BoardMessage
{
	public int Id { get; set; }
	public long From { get; set; }
	public string Content { get; set; } = "";
	public DateTime Time { get; set; }
	/// <summary>The post it answers (0: none), its author and its text as it was (kept if that post is deleted).</summary>
	public int ToId { get; set; }
	public long ToFrom { get; set; }
	public string ToContent { get; set; } = "";
	public HashSet<long> Likes { get; } = new HashSet<long>();
}

/// <summary>A photo in a wall slot (SocialData.Pictures of its owner).</summary>
public sealed class Picture
{
	public int Id { get; set; }
	/// <summary>The slot, 1..Data.PictureMax; it names the stored file (uid_slot.jpg).</summary>
	public int Index { get; set; }
	public string Url { get; set; } = "";
	/// <summary>Review state: 0 refused, 1 passed, 2 waiting.</summary>
	public int Status { get; set; }
	public DateTime Time { get; set; }
	public int Version { get; set; }
	public HashSet<long> Likes { get; } = new HashSet<long>();
	/// <summary>Players who looked at it (the owner's own looks do not count).</summary>
	public HashSet<long> Looks { get; } = new HashSet<long>();
}

public sealed class BoardApi
{
	/// <summary>Posts / replies per page of the board and of the replies list.</summary>
	const int PageSize = 10;

	int nextMessageId = 1;
	int nextPictureId = 1;

	public BoardApi(Server server)
	{
		var h = server.Http;
		h.On("social/get_message_list", MessageList);
		h.On("social/message_add", MessageAdd);
		h.On("social/message_del", MessageDel);
		h.On("social/message_like", req => MessageLike(req, true));
		h.On("social/message_unlike", req => MessageLike(req, false));
		h.On("social/message_report", MessageReport);
		h.On("social/message_report_status", MessageReportStatus);
		h.On("social/message_reply_list", ReplyList);
		h.On("social/get_picture_list_status", PictureList);
		h.On("social/picture_upload", PictureUpload);
		h.On("social/picture_del", PictureDel);
		h.On("social/picture_look", PictureLook);
		h.On("social/picture_like", req => PictureLike(req, true));
		h.On("social/picture_unlike", req => PictureLike(req, false));
		h.On("social/picture_report", PictureReport);
		h.On("social/picture_report_status", PictureReportStatus);
	}

	static JsonObject Person(User u, JsonObject o)
	{
		o["uid"] = u.Uid.ToString();
		o["username"] = u.Username;
		o["sex"] = u.Sex;
		return SocialRules.Head(u, o);
	}

	/// <summary>The post message_id and the owner of its board, or null.</summary>
	static (User owner, BoardMessage m) FindMessage(ApiRequest req)
	{
		if (req.TryInt("message_id", out int id))
			foreach (var u in req.State.Users.Values)
			{
				var m = u.Social.Messages.FirstOrDefault(x => x.Id == id);
				if (m != null)
					return (u, m);
			}
		return (null, null);
	}

	/// <summary>fid's board, newest first, a page of 10 (total: all posts); to_content is empty for a plain post.</summary>
	static JsonObject MessageList(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		var owner = req.State.Get(req["fid"]);
		if (owner == null)
			return ApiRequest.Error(Result.NoUser);
		int page = SocialRules.PageOf(req);
		var all = owner.Social.Messages;
		var list = new JsonArray();
		foreach (var m in SocialRules.Page(Enumerable.Reverse(all), page, PageSize))
		{
			var from = req.State.Get(m.From);
			if (from == null)
				continue;
			list.Add(Person(from, new JsonObject
			{
				["message_id"] = m.Id,
				["time"] = SocialRules.Unix(m.Time),
				["content"] = m.Content,
				["to_content"] = m.ToContent,
				["like_num"] = m.Likes.Count,
				["like_status"] = m.Likes.Contains(me.Uid) ? 1 : 0,
			}));
		}
		return ApiRequest.Ok(new JsonObject { ["page"] = page, ["total"] = all.Count, ["list"] = list });
	}

	/// <summary>Posts content on fid's board, answering to_message_id (a post of that board) when not 0.</summary>
	JsonObject MessageAdd(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		var owner = req.State.Get(req["fid"]);
		if (owner == null)
			return ApiRequest.Error(Result.NoUser);
		string content = req["content"].Trim();
		int toId = 0;
		if (content.Length == 0 || req["to_message_id"] != "" && !req.TryInt("to_message_id", out toId))
			return ApiRequest.Error(Result.BadRequest);
		if (SocialRules.Blocks(owner, me))
			return ApiRequest.Error(SocialResult.Blocked);
		var m = new BoardMessage { Id = nextMessageId++, From = me.Uid, Content = content, Time = DateTime.Now };
		if (toId != 0)
		{
			var to = owner.Social.Messages.FirstOrDefault(x => x.Id == toId);
			if (to == null)
				return ApiRequest.Error(SocialResult.NotFound);
			m.ToId = to.Id;
			m.ToFrom = to.From;
			m.ToContent = to.Content;
		}
		owner.Social.Messages.Add(m);
		return ApiRequest.Ok(new JsonObject { ["message_id"] = m.Id });
	}

	/// <summary>The board's owner may delete any post on it, an author their own.</summary>
	static JsonObject MessageDel(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		var (owner, m) = FindMessage(req);
		if (m == null)
			return ApiRequest.Error(SocialResult.NotFound);
		if (owner != me && m.From != me.Uid)
			return ApiRequest.Error(SocialResult.NotAllowed);
		owner.Social.Messages.Remove(m);
		return ApiRequest.Ok();
	}

	static JsonObject MessageLike(ApiRequest req, bool like)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		var (_, m) = FindMessage(req);
		if (m == null)
			return ApiRequest.Error(SocialResult.NotFound);
		if (like)
			m.Likes.Add(me.Uid);
		else
			m.Likes.Remove(me.Uid);
		return ApiRequest.Ok(new JsonObject { ["like_status"] = m.Likes.Contains(me.Uid) ? 1 : 0, ["like_num"] = m.Likes.Count });
	}

	static JsonObject MessageReport(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		var (_, m) = FindMessage(req);
		if (m == null)
			return ApiRequest.Error(SocialResult.NotFound);
		if (m.From == me.Uid)
			return ApiRequest.Error(SocialResult.Self);
		return SocialRules.Report(me, "message:" + m.Id, req["content"]);
	}

	static JsonObject MessageReportStatus(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		var (_, m) = FindMessage(req);
		return m == null ? ApiRequest.Error(SocialResult.NotFound) : SocialRules.ReportStatus(me, "message:" + m.Id);
	}

	/// <summary>Replies others posted to the user's posts (on any board), newest first: content the reply, to_content the post.</summary>
	static JsonObject ReplyList(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		var replies = req.State.Users.Values.SelectMany(u => u.Social.Messages)
			.Where(m => m.ToId != 0 && m.ToFrom == me.Uid && m.From != me.Uid)
			.OrderByDescending(m => m.Time).ThenByDescending(m => m.Id).ToList();
		int page = SocialRules.PageOf(req);
		var list = new JsonArray();
		foreach (var m in SocialRules.Page(replies, page, PageSize))
		{
			var from = req.State.Get(m.From);
			if (from == null)
				continue;
			list.Add(Person(from, new JsonObject
			{
				["time"] = SocialRules.Unix(m.Time),
				["content"] = m.Content,
				["to_content"] = m.ToContent,
			}));
		}
		return ApiRequest.Ok(new JsonObject { ["page"] = page, ["total"] = replies.Count, ["list"] = list });
	}

	/// <summary>The photo picture_id and its owner, or null.</summary>
	static (User owner, Picture p) FindPicture(ApiRequest req)
	{
		if (req.TryInt("picture_id", out int id))
			foreach (var u in req.State.Users.Values)
			{
				var p = u.Social.Pictures.FirstOrDefault(x => x.Id == id);
				if (p != null)
					return (u, p);
			}
		return (null, null);
	}

	/// <summary>fid's photo wall in slot order: all photos to the owner, only passed ones (status 1) to others.</summary>
	static JsonObject PictureList(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		var owner = req.State.Get(req["fid"]);
		if (owner == null)
			return ApiRequest.Error(Result.NoUser);
		var list = new JsonArray();
		foreach (var p in owner.Social.Pictures.Where(p => owner == me || p.Status == 1).OrderBy(p => p.Index))
			list.Add(new JsonObject
			{
				["picture_id"] = p.Id,
				["index"] = p.Index,
				["status"] = p.Status,
				["like_num"] = p.Likes.Count,
				["like_status"] = p.Likes.Contains(me.Uid) ? 1 : 0,
				["look_num"] = p.Looks.Count,
				["upload_time"] = SocialRules.Unix(p.Time),
				["version"] = p.Version,
			});
		return ApiRequest.Ok(new JsonObject
		{
			["picture_max"] = req.State.Data.PictureMax,
			["username"] = owner.Username,
			["list"] = list,
		});
	}

	/// <summary>A photo stored under url into slot index (it must be free); its review state is Data.PictureStatus.</summary>
	JsonObject PictureUpload(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		string url = req["url"].Trim();
		if (!req.TryInt("index", out int index) || index < 1 || index > req.State.Data.PictureMax || url.Length == 0)
			return ApiRequest.Error(Result.BadRequest);
		var s = me.Social;
		if (s.Pictures.Any(p => p.Index == index))
			return ApiRequest.Error(SocialResult.NotAllowed);
		int version = s.PictureVersions.GetValueOrDefault(index) + 1;
		s.PictureVersions[index] = version;
		s.Pictures.Add(new Picture
		{
			Id = nextPictureId++, Index = index, Url = url, Status = req.State.Data.PictureStatus,
			Time = DateTime.Now, Version = version,
		});
		return ApiRequest.Ok();
	}

	static JsonObject PictureDel(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		var (owner, p) = FindPicture(req);
		if (p == null)
			return ApiRequest.Error(SocialResult.NotFound);
		if (owner != me)
			return ApiRequest.Error(SocialResult.NotAllowed);
		me.Social.Pictures.Remove(p);
		return ApiRequest.Ok(new JsonObject { ["picture_id"] = p.Id });
	}

	static JsonObject PictureLook(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		var (owner, p) = FindPicture(req);
		if (p == null)
			return ApiRequest.Error(SocialResult.NotFound);
		if (owner != me)
			p.Looks.Add(me.Uid);
		return ApiRequest.Ok();
	}

	static JsonObject PictureLike(ApiRequest req, bool like)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		var (_, p) = FindPicture(req);
		if (p == null)
			return ApiRequest.Error(SocialResult.NotFound);
		if (like)
			p.Likes.Add(me.Uid);
		else
			p.Likes.Remove(me.Uid);
		return ApiRequest.Ok(new JsonObject { ["like_status"] = p.Likes.Contains(me.Uid) ? 1 : 0 });
	}

	static JsonObject PictureReport(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		var (owner, p) = FindPicture(req);
		if (p == null)
			return ApiRequest.Error(SocialResult.NotFound);
		if (owner == me)
			return ApiRequest.Error(SocialResult.Self);
		return SocialRules.Report(me, "picture:" + p.Id, req["content"]);
	}

	static JsonObject PictureReportStatus(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		var (_, p) = FindPicture(req);
		return p == null ? ApiRequest.Error(SocialResult.NotFound) : SocialRules.ReportStatus(me, "picture:" + p.Id);
	}
}
