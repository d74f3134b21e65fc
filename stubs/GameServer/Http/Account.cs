// Stand-in for the game's account server: age and sex, register a phone with a password, log in by
// user name or phone, forgot password, rebind the phone, change user name and password. Passwords
// are kept as the client sends them (SecretInfo.ToMd5 of what was typed). There is no SMS here: an
// auth code is kept in memory and written to the server's trace ("auth code <kind> <phone>: <code>").
// Like the client, these requests carry a uid but no session.
using System.Text.Json.Nodes;

namespace GameServer.Http;

public sealed class AccountApi
{
	/// <summary>Phone already bound to an account (该账号已被注册).</summary>
	const int PhoneTaken = 20003;
	/// <summary>User name used by another account (昵称已被使用).</summary>
	const int NameTaken = 20004;
	/// <summary>Wrong, used or expired auth code, or a change asked without a checked code.</summary>
	const int WrongCode = 20005;

	readonly Server server;
	/// <summary>Auth codes by "kind:phone" (kind reg, bind, forget, modify).</summary>
	readonly Dictionary<string, (string Code, DateTime Until)> codes = new Dictionary<string, (string, DateTime)>();
	/// <summary>Users whose modify code was checked, until when they may change name or password (once).</summary>
	readonly Dictionary<long, DateTime> mayModify = new Dictionary<long, DateTime>();

	public AccountApi(Server server)
	{
		this.server = server;
		var http = server.Http;
		http.On("update/age", ChangeAge);
		http.On("update/sex", ChangeSex);
		http.On("reg_auth_code", RegCode);
		http.On("update/phone_password", Register);
		http.On("login/username", UsernameLogin);
		http.On("login/phone", PhoneLogin);
		http.On("find_password_auth_code", ForgetCode);
		http.On("update/find_password", SetForgetPassword);
		http.On("change_phone_auth_code", BindCode);
		http.On("update/change_phone", ChangePhone);
		http.On("modify_info_auth_code", ModifyCode);
		http.On("verify_modify_info_auth_code", VerifyModifyCode);
		http.On("update/username", ChangeUsername);
		http.On("update/password", ChangePassword);
	}

	static JsonObject ChangeAge(ApiRequest req)
	{
		var user = req.State.Get(req["uid"]);
		if (user == null)
			return ApiRequest.Error(Result.NoUser);
		if (!req.TryInt("age", out int age) || age < 0 || age > 150)
			return ApiRequest.Error(Result.BadRequest);
		user.Age = age;
		return ApiRequest.Ok();
	}

	/// <summary>1 male, 2 female (UserPanel's toggles).</summary>
	static JsonObject ChangeSex(ApiRequest req)
	{
		var user = req.State.Get(req["uid"]);
		if (user == null)
			return ApiRequest.Error(Result.NoUser);
		if (!req.TryInt("sex", out int sex) || sex < 1 || sex > 2)
			return ApiRequest.Error(Result.BadRequest);
		user.Sex = sex;
		return ApiRequest.Ok();
	}

	JsonObject RegCode(ApiRequest req)
	{
		string phone = req["phone"];
		if (!IsPhone(phone))
			return ApiRequest.Error(Result.BadRequest);
		if (ByPhone(req.State, phone) != null)
			return ApiRequest.Error(PhoneTaken);
		return SendCode("reg", phone);
	}

	/// <summary>Binds the phone and password to the (guest) user: it becomes registered; its device id is freed, so
	/// the device's next quick login makes a new guest. The reply names the register award, which is credited.</summary>
	JsonObject Register(ApiRequest req)
	{
		var user = req.State.Get(req["uid"]);
		string phone = req["phone"], password = req["password"];
		if (user == null)
			return ApiRequest.Error(Result.NoUser);
		if (!IsPhone(phone) || password.Length == 0)
			return ApiRequest.Error(Result.BadRequest);
		if (user.IsReg || ByPhone(req.State, phone) != null)
			return ApiRequest.Error(PhoneTaken);
		if (!TakeCode("reg", phone, req["auth_code"]))
			return ApiRequest.Error(WrongCode);
		user.Phone = phone;
		user.Password = password;
		user.Imei = "";
		var award = req.State.Data.RegisterAward;
		Tables.Give(user, new[] { award });
		return ApiRequest.Ok(new JsonObject { ["const_type"] = award.Type, ["const_value"] = award.Value });
	}

	static JsonObject UsernameLogin(ApiRequest req)
	{
		string name = req["username"];
		return PasswordLogin(req, req.State.Users.Values.FirstOrDefault(u => u.Username == name));
	}

	static JsonObject PhoneLogin(ApiRequest req)
	{
		return PasswordLogin(req, ByPhone(req.State, req["phone"]));
	}

	/// <summary>An unknown account and a wrong password get the same answer (账号或密码错误).</summary>
	static JsonObject PasswordLogin(ApiRequest req, User user)
	{
		if (user == null || user.Password.Length == 0 || user.Password != req["password"])
			return ApiRequest.Error(Result.WrongPassword);
		return LoginApi.LoggedIn(req, user);
	}

	JsonObject ForgetCode(ApiRequest req)
	{
		string phone = req["phone"];
		if (!IsPhone(phone))
			return ApiRequest.Error(Result.BadRequest);
		if (ByPhone(req.State, phone) == null)
			return ApiRequest.Error(Result.NoUser);
		return SendCode("forget", phone);
	}

	JsonObject SetForgetPassword(ApiRequest req)
	{
		string phone = req["phone"], password = req["password"];
		var user = ByPhone(req.State, phone);
		if (user == null)
			return ApiRequest.Error(Result.NoUser);
		if (password.Length == 0)
			return ApiRequest.Error(Result.BadRequest);
		if (!TakeCode("forget", phone, req["auth_code"]))
			return ApiRequest.Error(WrongCode);
		user.Password = password;
		return ApiRequest.Ok();
	}

	JsonObject BindCode(ApiRequest req)
	{
		string phone = req["phone"];
		if (!IsPhone(phone))
			return ApiRequest.Error(Result.BadRequest);
		if (ByPhone(req.State, phone) != null)
			return ApiRequest.Error(PhoneTaken);
		return SendCode("bind", phone);
	}

	/// <summary>A registered user moves the account to a new phone (its code went to the new phone).</summary>
	JsonObject ChangePhone(ApiRequest req)
	{
		var user = req.State.Get(req["uid"]);
		string phone = req["phone"];
		if (user == null)
			return ApiRequest.Error(Result.NoUser);
		if (!user.IsReg || !IsPhone(phone))
			return ApiRequest.Error(Result.BadRequest);
		if (ByPhone(req.State, phone) != null)
			return ApiRequest.Error(PhoneTaken);
		if (!TakeCode("bind", phone, req["auth_code"]))
			return ApiRequest.Error(WrongCode);
		user.Phone = phone;
		return ApiRequest.Ok();
	}

	/// <summary>The code goes to the user's bound phone.</summary>
	JsonObject ModifyCode(ApiRequest req)
	{
		var user = req.State.Get(req["uid"]);
		if (user == null)
			return ApiRequest.Error(Result.NoUser);
		if (!user.IsReg)
			return ApiRequest.Error(Result.BadRequest);
		return SendCode("modify", user.Phone);
	}

	JsonObject VerifyModifyCode(ApiRequest req)
	{
		var user = req.State.Get(req["uid"]);
		if (user == null)
			return ApiRequest.Error(Result.NoUser);
		if (!user.IsReg || !TakeCode("modify", user.Phone, req["auth_code"]))
			return ApiRequest.Error(WrongCode);
		mayModify[user.Uid] = DateTime.Now.AddMinutes(req.State.Data.AuthCodeMinutes);
		return ApiRequest.Ok();
	}

	/// <summary>User names are unique (they log in with them).</summary>
	JsonObject ChangeUsername(ApiRequest req)
	{
		var user = req.State.Get(req["uid"]);
		string name = req["username"];
		if (user == null)
			return ApiRequest.Error(Result.NoUser);
		if (name.Trim().Length == 0)
			return ApiRequest.Error(Result.BadRequest);
		if (req.State.Users.Values.Any(u => u != user && u.Username == name))
			return ApiRequest.Error(NameTaken);
		if (!TakeModify(user))
			return ApiRequest.Error(WrongCode);
		user.Username = name;
		return ApiRequest.Ok();
	}

	JsonObject ChangePassword(ApiRequest req)
	{
		var user = req.State.Get(req["uid"]);
		string password = req["password1"];
		if (user == null)
			return ApiRequest.Error(Result.NoUser);
		if (password.Length == 0 || password != req["password2"])
			return ApiRequest.Error(Result.BadRequest);
		if (user.Password != req["oldpassword"])
			return ApiRequest.Error(Result.WrongPassword);
		if (!TakeModify(user))
			return ApiRequest.Error(WrongCode);
		user.Password = password;
		return ApiRequest.Ok();
	}

	/// <summary>A new code replaces the one sent before for the same kind and phone.</summary>
	JsonObject SendCode(string kind, string phone)
	{
		string code = Random.Shared.Next(1000000).ToString("D6");
		codes[kind + ":" + phone] = (code, DateTime.Now.AddMinutes(server.State.Data.AuthCodeMinutes));
		server.Trace("auth code " + kind + " " + phone + ": " + code);
		return ApiRequest.Ok();
	}

	/// <summary>True once for the right code within its time; a wrong code leaves it valid.</summary>
	bool TakeCode(string kind, string phone, string code)
	{
		string key = kind + ":" + phone;
		if (!codes.TryGetValue(key, out var c) || c.Until < DateTime.Now || c.Code != code)
			return false;
		codes.Remove(key);
		return true;
	}

	bool TakeModify(User user)
	{
		bool ok = mayModify.TryGetValue(user.Uid, out var until) && until >= DateTime.Now;
		mayModify.Remove(user.Uid);
		return ok;
	}

	static bool IsPhone(string phone) => phone.Length == 11 && phone.All(char.IsAsciiDigit);

	static User ByPhone(State state, string phone) =>
		phone.Length == 0 ? null : state.Users.Values.FirstOrDefault(u => u.Phone == phone);
}
