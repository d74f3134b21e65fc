// Stand-in for the game server's shop ("magic room") and top-up: the goods of GoodsConfig, buy with
// beans / sweets / magic stones (refused without enough), use and unuse, the money, and the vivo
// top-up orders of RechargeConfig / PlatformRechargeConfig. The payment SDK is not here: an order is
// created but stays unpaid, and no request marks one paid (pay sums and the first top-up gift only
// follow what the seed says was paid).
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer.Http;

public sealed class ShopApi
{
	const int NotEnoughBean = 20010;
	const int NotEnoughSweet = 20011;
	const int NotEnoughGold = 20012;
	/// <summary>The goods is owned already (已经拥有该物品).</summary>
	const int Owned = 20013;
	/// <summary>The first top-up gift was taken already.</summary>
	const int TakenAlready = 20021;
	/// <summary>A limited goods outside its sale time (活动已结束).</summary>
	const int Ended = 20070;
	/// <summary>The order (or the top-up the first gift needs) is not paid.</summary>
	const int Unpaid = 20030;

	sealed record Goods(int Id, int Type, int ExpireDays, int Start, int End, bool ForSale, int CostType, int CostNum, int NeedStar);

	readonly Dictionary<int, Goods> goods = new Dictionary<int, Goods>();
	/// <summary>RechargeConfig id → price (yuan, as the table writes it).</summary>
	readonly Dictionary<int, string> recharge = new Dictionary<int, string>();
	/// <summary>The pay ids the vivo top-up offers (PlatformRechargeConfig "vivo", the row MagicRoomPanel shows).</summary>
	readonly List<int> vivoPayIds = new List<int>();
	int orderSeq;

	public ShopApi(Server server)
	{
		foreach (var r in Tables.Rows(server, "GoodsConfig"))
		{
			// condition "{1,30}": at least 30 stars (GoodsConditionVo.Star); only that key is known.
			var star = System.Text.RegularExpressions.Regex.Match(r["condition"], @"\{1,(\d+)\}");
			goods[r.Int("goods_id")] = new Goods(r.Int("goods_id"), r.Int("type"), r.Int("expire_time"), r.Int("start_time"), r.Int("end_time"),
				r.Int("get_type") == 1, r.Int("cost_type"), r.Int("cost_num"), star.Success ? int.Parse(star.Groups[1].Value) : 0);
			if (r.Int("type") == 4)
				server.BombFxOfGoods[r.Int("goods_id")] = r.Int("value");
		}
		foreach (var r in Tables.Rows(server, "online_config/RechargeConfig"))
			recharge[r.Int("id")] = r["money"];
		foreach (var r in Tables.Rows(server, "online_config/PlatformRechargeConfig"))
			if (r["platform"] == "vivo")
				vivoPayIds.AddRange(r.List("pay_id_list").Select(int.Parse));

		var http = server.Http;
		http.On("social/get_money", GetMoney);
		http.On("social/get_goods_list_by_type", GetGoodsList);
		http.On("social/get_activity_goods_time", GetActivityGoods);
		http.On("social/buy_goods", Buy);
		http.On("social/use_goods", Use);
		http.On("social/unuse_goods", Unuse);
		http.On("pay/apply_vivo_order", ApplyVivoOrder);
		http.On("pay/query_vivo_order", QueryVivoOrder);
		http.On("pay/get_pay_sum_list", GetPaySumList);
		http.On("pay/pay_first_status", FirstPayStatus);
		http.On("pay/pay_first_award", FirstPayAward);
	}

	static JsonObject GetMoney(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		return ApiRequest.Ok(new JsonObject { ["bean"] = user.Bean, ["sweet"] = user.Sweet, ["gold"] = user.Gold, ["bgold"] = user.BGold });
	}

	/// <summary>The owned goods of a type (0 = all) known to GoodsConfig: status 1 = in use, end_time 0 = for ever.</summary>
	JsonObject GetGoodsList(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		if (!req.TryInt("type", out int type))
			return ApiRequest.Error(Result.BadRequest);
		var list = new JsonArray();
		foreach (int id in user.Goods)
			if (goods.TryGetValue(id, out var g) && (type == 0 || g.Type == type))
				list.Add(new JsonObject
				{
					["goods_id"] = id,
					["status"] = user.GoodsInUse.GetValueOrDefault(g.Type) == id ? 1 : 0,
					["end_time"] = user.GoodsEnd.GetValueOrDefault(id),
				});
		return ApiRequest.Ok(new JsonObject { ["list"] = list });
	}

	/// <summary>Goods that running activities give away (award type 3), with the activity's time.</summary>
	static JsonObject GetActivityGoods(ApiRequest req)
	{
		if (req.User == null)
			return ApiRequest.Error(Result.BadSession);
		var list = new JsonArray();
		var now = DateTime.Now;
		foreach (var a in req.State.Data.Activities)
			if (a.End > now && (a.Platforms.Count == 0 || a.Platforms.Contains(req["platform"])))
				foreach (var award in a.Award.Where(w => w.Type == 3))
					list.Add(new JsonObject { ["goods_id"] = award.Value, ["start_time"] = Tables.Unix(a.Start), ["end_time"] = Tables.Unix(a.End) });
		return ApiRequest.Ok(new JsonObject { ["list"] = list });
	}

	/// <summary>Exchange a goods of the shop (get_type 1) for its price; it lasts expire_time days (0 = for ever).</summary>
	JsonObject Buy(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		if (!req.TryInt("goods_id", out int id) || !goods.TryGetValue(id, out var g) || !g.ForSale || user.Star < g.NeedStar)
			return ApiRequest.Error(Result.BadRequest);
		int now = ApiRequest.Now;
		if (user.Owns(id, now))
			return ApiRequest.Error(Owned);
		if (g.Start > 0 && g.End > 0 && (now < g.Start || now > g.End))
			return ApiRequest.Error(Ended);
		switch (g.CostType)
		{
			case 1:
				if (user.Bean < g.CostNum) return ApiRequest.Error(NotEnoughBean);
				user.Bean -= g.CostNum;
				break;
			case 2:
				if (user.Sweet < g.CostNum) return ApiRequest.Error(NotEnoughSweet);
				user.Sweet -= g.CostNum;
				break;
			case 4:
				if (user.Gold < g.CostNum) return ApiRequest.Error(NotEnoughGold);
				user.Gold -= g.CostNum;
				break;
			default:
				return ApiRequest.Error(Result.BadRequest);
		}
		user.AddGoods(id, g.ExpireDays > 0 ? now + g.ExpireDays * 86400 : 0);
		return ApiRequest.Ok(new JsonObject { ["goods_id"] = id });
	}

	/// <summary>Puts an owned, unexpired goods in use, in place of the one of its type used before.</summary>
	JsonObject Use(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		if (!FindGoods(req, out var g) || !user.Owns(g.Id, ApiRequest.Now))
			return ApiRequest.Error(Result.BadRequest);
		user.GoodsInUse[g.Type] = g.Id;
		return ApiRequest.Ok(new JsonObject { ["goods_id"] = g.Id });
	}

	JsonObject Unuse(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		if (!FindGoods(req, out var g) || user.GoodsInUse.GetValueOrDefault(g.Type) != g.Id)
			return ApiRequest.Error(Result.BadRequest);
		user.GoodsInUse.Remove(g.Type);
		return ApiRequest.Ok(new JsonObject { ["goods_id"] = g.Id });
	}

	/// <summary>goods_id of GoodsConfig, with the type the table gives it.</summary>
	bool FindGoods(ApiRequest req, out Goods g)
	{
		g = null;
		return req.TryInt("goods_id", out int id) && req.TryInt("type", out int type) && goods.TryGetValue(id, out g) && g.Type == type;
	}

	/// <summary>A new unpaid order for a top-up the vivo list offers: what the SDK would be given (MainEntry.GetVivoOrderCallBack).</summary>
	JsonObject ApplyVivoOrder(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		if (!req.TryInt("pay_id", out int payId) || !vivoPayIds.Contains(payId) || !recharge.TryGetValue(payId, out string money))
			return ApiRequest.Error(Result.BadRequest);
		int now = ApiRequest.Now;
		string seq = (++orderSeq).ToString("D4");
		var order = new User.PayOrder(user.Uid + "-" + now + "-" + seq, "vivo" + now + seq, payId, money, now);
		user.Orders.Add(order);
		string signature = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(order.StoreOrder + "&" + order.VivoOrder + "&" + money)));
		return ApiRequest.Ok(new JsonObject
		{
			["store_order"] = order.StoreOrder,
			["vivo_order"] = order.VivoOrder,
			["money"] = money,
			["pay_id"] = payId,
			["signature"] = signature,
		});
	}

	/// <summary>The client asks after the SDK reports a payment: the order is the user's, but never paid.</summary>
	static JsonObject QueryVivoOrder(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		if (!user.Orders.Any(o => o.StoreOrder == req["store_order"] && o.VivoOrder == req["vivo_order"]))
			return ApiRequest.Error(Result.BadRequest);
		return ApiRequest.Error(Unpaid);
	}

	static JsonObject GetPaySumList(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		var list = new JsonArray();
		foreach (var kv in user.PaySums)
			list.Add(new JsonObject { ["pay_id"] = kv.Key, ["pay_sum"] = kv.Value });
		return ApiRequest.Ok(new JsonObject { ["list"] = list });
	}

	/// <summary>0 no top-up paid, 1 gift to take, 2 gift taken (Activity3Panel / ActivityCtrl).</summary>
	static int FirstPayState(User user) => user.PaySums.Values.Sum() == 0 ? 0 : user.FirstPayAwardTaken ? 2 : 1;

	static JsonObject FirstPayStatus(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		return ApiRequest.Ok(new JsonObject { ["status"] = FirstPayState(user) });
	}

	static JsonObject FirstPayAward(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		switch (FirstPayState(user))
		{
			case 0: return ApiRequest.Error(Unpaid);
			case 2: return ApiRequest.Error(TakenAlready);
		}
		user.FirstPayAwardTaken = true;
		return ApiRequest.Ok(new JsonObject { ["award"] = Tables.Give(user, req.State.Data.FirstPayAward) });
	}
}
