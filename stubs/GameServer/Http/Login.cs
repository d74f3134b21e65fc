// Stand-in for the game's account server: device quick login (imei_reg_login) and uid + password
// login (login/uid). Each login gives the user a new session, which the other requests and the main
// socket's LoginReq must bring.
using System.Text.Json.Nodes;

namespace GameServer.Http;

public sealed class LoginApi
{
	public LoginApi(Server server)
	{
		server.Http.On("imei_reg_login", ImeiLogin);
		server.Http.On("login/uid", UidLogin);
	}

	/// <summary>The same device id always gives the same user; a new device id creates one.</summary>
	static JsonObject ImeiLogin(ApiRequest req)
	{
		string imei = req["imei"];
		if (imei.Length == 0)
			return ApiRequest.Error(Result.BadRequest);
		var user = req.State.FindByImei(imei) ?? req.State.CreateDeviceUser(imei);
		return LoggedIn(req, user);
	}

	static JsonObject UidLogin(ApiRequest req)
	{
		var user = req.State.Get(req["uid"]);
		if (user == null)
			return ApiRequest.Error(Result.NoUser);
		if (user.Password.Length == 0 || user.Password != req["password"])
			return ApiRequest.Error(Result.WrongPassword);
		return LoggedIn(req, user);
	}

	/// <summary>The fields LocalDataMgr.ParseJson reads, and the phone (NewLoginPanel).</summary>
	internal static JsonObject LoggedIn(ApiRequest req, User u)
	{
		string session = req.State.NewSession(u);
		return ApiRequest.Ok(new JsonObject
		{
			["uid"] = u.Uid.ToString(),
			["username"] = u.Username,
			["sex"] = u.Sex,
			["age"] = u.Age,
			["star"] = u.Star,
			["ppid"] = u.Ppid,
			["head"] = u.Head,
			["head_image"] = u.HeadImage,
			["head_image_version"] = u.HeadImageVersion,
			["is_old_user"] = u.IsOldUser,
			["is_reg"] = u.IsReg ? 1 : 0,
			["bean"] = u.Bean,
			["sweet"] = u.Sweet,
			["phone"] = u.Phone,
			["session"] = session,
		});
	}
}
