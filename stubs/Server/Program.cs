// Stand-in (replacement) for the nursing-service backend and its payment server, not the real ones: every call the app makes, served from memory.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http.Features;
using NursingServer;
using static NursingServer.Api;

const int PageSize = 5;                     // rows per page; the app's `limit` is the offset
const int LoginSms = 9714489, ResetSms = 9714490;
const string SignKey = "stand-in-signing-key", AliAppId = "2021000000000000", WxAppId = "wx0000000000000000", WxPartnerId = "1900000000";
var inv = CultureInfo.InvariantCulture;
var json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };   // keep Chinese readable: the app looks for 成功/失败
object[] none = [];

var builder = WebApplication.CreateBuilder(args);
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
builder.Services.Configure<FormOptions>(o => o.ValueLengthLimit = 64 << 20);   // avatars and feedback pictures come as base64 text
var app = builder.Build();

var seedPath = Environment.GetEnvironmentVariable("SEED_FILE") is { Length: > 0 } sf ? sf : Path.Combine(AppContext.BaseDirectory, "seed.json");
var store = Store.Load(seedPath);

app.MapGet("/health", () => "ok");
app.MapGet("/img/{name}", (string name) =>
{
    lock (store)
    {
        if (store.Uploads.TryGetValue(name, out var up)) return Results.Bytes(up.Bytes, up.Type);
        return store.Placeholders.Contains(name) ? Results.Bytes(Png.Blank, "image/png") : Results.NotFound();
    }
});

// Every call is a form POST under /xh/p/api/ and is answered 200: {status, msg, data}, or a bare body where the app wants one.
void Post(string path, Func<Ctx, object> handler) => app.MapPost("/xh/p/api/" + path, async (HttpContext http) =>
{
    var form = http.Request.HasFormContentType ? await http.Request.ReadFormAsync() : new FormCollection(null);
    var c = new Ctx(http, form, store);
    string body, type = "application/json; charset=utf-8";
    lock (store)
    {
        object reply;
        try { reply = handler(c); }
        catch (Exception e) { app.Logger.LogError(e, "{Path}", path); reply = Err("服务器内部错误"); }
        if (reply is Raw raw) (body, type) = (raw.Body, raw.Type);
        else body = JsonSerializer.Serialize(reply, json);
    }
    return Results.Text(body, type);
});

// ---------- account ----------
Post("user/user_sendSmsCode", c =>
{
    var phone = c["uphone"];
    if (!Regex.IsMatch(phone, @"^1\d{10}$")) return Err("手机号格式不正确");
    var template = c.Int("templateid");
    if (template is not (LoginSms or ResetSms)) return Err("未知的短信模板");
    var user = store.UserByPhone(phone);
    if (template == ResetSms && user is null) return Err("该手机号尚未注册");
    var code = RandomNumberGenerator.GetInt32(10000).ToString("D4", inv);
    store.SmsCodes[phone] = (code, template, DateTime.Now);
    // A known phone also gets a session: the reset-password screen sends typeid before anyone logs in.
    return Ok(user is null ? new { obj = code } : (object)new { obj = code, typeid = store.NewSession(user) }, "验证码已发送");
});

Post("user/user_login", c =>
{
    if (store.UserByPhone(c["uphone"]) is not { } u) return Err("该手机号尚未注册");
    if (c.Has("upwd") && c["upwd"] != u.Upwd) return Err("账号或密码错误");
    return Ok(new { typeid = store.NewSession(u), uid = u.Uid }, "登录成功");
});

Post("user/user_find", c =>
{
    if (c.Auth() is not { } u) return c.Denied();
    if (c["uphone"] != u.Uphone) return Err("手机号与登录信息不符");
    return Ok(new
    {
        uid = u.Uid, uname = u.Uname, uphone = u.Uphone, reality_uname = u.RealityUname, address = u.Address,
        accid = u.Accid, token = u.Token, head_portrait = Avatar(u, c, false),
    });
});

Post("user/user_pwdupdate", c =>
{
    if (c.Auth() is not { } u) return c.Denied();
    if (c["uphone"] != u.Uphone) return Err("手机号与登录信息不符");
    if (!store.SmsCodes.TryGetValue(u.Uphone, out var sms) || sms.Template != ResetSms || DateTime.Now - sms.At > TimeSpan.FromMinutes(30))
        return Err("请先获取验证码");
    if (c["unewpwd"].Length == 0) return Err("新密码不能为空");
    u.Upwd = c["unewpwd"];
    store.SmsCodes.Remove(u.Uphone);
    foreach (var id in store.Sessions.Where(s => s.Value == u.Uid).Select(s => s.Key).ToList()) store.Sessions.Remove(id);
    return Ok(null, "密码修改成功");
});

// ---------- home ----------
Post("user/shufflingimg", c => c.Auth() is null ? c.Denied(none) : Ok(store.D.Banners.Select(b => new { img = c.Img(b) })));
// The home screen has three fixed slots for recommended stations; more would overflow them.
Post("user/recommend", c => c.Auth() is null ? c.Denied(none) : Ok(store.D.Stations.Where(s => s.Recommend).Take(3).Select(s => StationJson(s, c))));
Post("user/choice", c => c.Auth() is null ? c.Denied(none) : Ok(store.D.Stations.Where(s => s.Choice).Select(s => StationJson(s, c))));
// "More" is shown with package rows, so it pages through the packages of all stations.
Post("user/nursing_sel", c => c.Auth() is null ? c.Denied(none) : Ok(Page(store.D.Goods, c).Select(g => GoodsJson(g, c))));
Post("user/nursing_likesel", c => c.Auth() is null ? c.Denied(none) : Ok(Page(store.D.Stations.Where(s =>
    s.Nname.Contains(c["like"]) || s.NursingAddress.Contains(c["like"])), c).Select(s => StationJson(s, c))));
Post("user/goods_typeall", c => c.Auth() is null ? c.Denied(none) : Ok(Page(store.D.Goods.Where(g => g.Tname.Contains(c["tname"])), c).Select(g => GoodsJson(g, c))));

// ---------- station and package detail ----------
Post("user/nursing_detail", c =>
{
    var empty = new { carousel = none, introduceimg = none };
    if (c.Auth() is null) return c.Denied(empty);
    if (store.StationById(c.Int("nid")) is not { } s) return Err("护理站不存在", empty);
    return Ok(new { nid = s.Nid, carousel = s.Carousel.Select(i => new { img = c.Img(i) }), introduceimg = s.Introduceimg.Select(i => new { img = c.Img(i) }) });
});

Post("user/goods_typesel", c =>
{
    if (c.Auth() is null) return c.Denied(none);
    if (store.StationById(c.Int("nid")) is not { } s) return Err("护理站不存在", none);
    if (!store.D.GoodsTypes.Any(t => t.Gtid == c.Int("gtid"))) return Err("未知的服务类型", none);
    return Ok(store.D.Goods.Where(g => g.Nid == s.Nid && g.Gtid == c.Int("gtid")).Select(g => GoodsJson(g, c)));
});

Post("user/goods_cover", c =>
{
    if (c.Auth() is null) return c.Denied(none);
    return store.GoodsById(c.Int("gid")) is { } g ? Ok(new[] { new { img = c.Img(g.Cover) } }) : Err("套餐不存在", none);
});

Post("user/goods_carousel", c =>
{
    if (c.Auth() is null) return c.Denied(none);
    return store.GoodsById(c.Int("gid")) is { } g ? Ok(g.Carousel.Select(i => new { img = c.Img(i) })) : Err("套餐不存在", none);
});

Post("user/nursing_phone", c =>
{
    if (c.Auth() is null) return c.Denied();
    return store.StationById(c.Int("nid")) is { } s ? Ok(s.Phone) : Err("护理站不存在");
});

// Reviews of a station, newest first. An empty page is an error: the app's preview reads data[0] on success.
Post("user/order_evaluationsel", c =>
{
    if (c.Auth() is null) return c.Denied(none);
    if (store.StationById(c.Int("nid")) is not { } s) return Err("护理站不存在", none);
    var page = Page(store.D.Reviews.Where(r => r.Nid == s.Nid).OrderByDescending(r => r.EvaluationTime), c).ToList();
    if (page.Count == 0) return Err(c.Int("limit") > 0 ? "没有更多评价了" : "暂无评价", none);
    return Ok(page.Select(r => new
    {
        oid = r.Oid, evaluation = r.Evaluation, evaluation_type = r.EvaluationType, score = r.Score, evaluation_time = r.EvaluationTime,
        pname = r.Pname, aname = r.Aname, head_portrait = store.UserById(r.Uid) is { } u ? Avatar(u, c, true) : c.Img("avatar.png"),
    }));
});

// ---------- addresses (contact + patient) ----------
Post("user/userinfo_sel", c => c.Auth("uid") is not { } u ? c.Denied(none)
    : Ok(store.D.Addresses.Where(a => a.Uid == u.Uid).OrderBy(a => a.Uiid).Select(ContactJson)));

Post("user/userinfo_add", c =>
{
    if (c.Auth("uid") is not { } u) return c.Denied();
    var a = new Contact { Uid = u.Uid, Uiid = store.D.Addresses.Select(x => x.Uiid).DefaultIfEmpty().Max() + 1 };
    if (FillContact(a, c) is { } error) return Err(error);
    store.D.Addresses.Add(a);
    return Ok(a.Uiid, "添加成功");
});

Post("user/userinfo_update", c =>
{
    if (c.Auth("uid") is not { } u) return c.Denied();
    if (store.D.Addresses.FirstOrDefault(x => x.Uiid == c.Int("uiid") && x.Uid == u.Uid) is not { } a) return Err("地址不存在");
    var edited = new Contact { Uid = u.Uid, Uiid = a.Uiid };
    if (FillContact(edited, c) is { } error) return Err(error);
    store.D.Addresses[store.D.Addresses.IndexOf(a)] = edited;
    return Ok(a.Uiid, "修改成功");
});

Post("user/userinfo_delete", c =>
{
    if (c.Auth("uid") is not { } u) return c.Denied();
    return store.D.Addresses.RemoveAll(x => x.Uiid == c.Int("uiid") && x.Uid == u.Uid) > 0 ? Ok(null, "删除成功") : Err("地址不存在");
});

// ---------- orders ----------
Post("order/order_add", c =>
{
    if (c.Auth("order_uid") is not { } u) return c.Denied();
    if (store.GoodsById(c.Int("gid")) is not { } g) return Err("套餐不存在");
    if (c["order_nid"] != g.Nid.ToString(inv)) return Err("套餐不属于该护理站");
    if (new[] { "uname", "address", "phone", "pname", "age", "service_time" }.Any(k => c[k].Trim().Length == 0)) return Err("请完善订单信息");
    var o = store.NewOrder(u, g);
    (o.Uname, o.Address, o.Phone, o.Describe, o.Pname, o.Age, o.Illness, o.ServiceTime) =
        (c["uname"], c["address"], c["phone"], c["describe"], c["pname"], c["age"], c["illness"], c["service_time"]);
    o.Sex = c["sex"] is "1" or "2" ? c["sex"] : "0";
    o.Residuedegree = c.Has("residuedegree") ? c["residuedegree"] : "1";
    o.ServiceStoptime = Store.StopTime(o.ServiceTime, DateTime.Now);
    return Ok(o.Oid, "订单创建成功");
});

Post("order/order_find", c =>
{
    if (c.Auth() is not { } u) return c.Denied();
    return UserOrder(u, c) is { } o ? Ok(OrderJson(o)) : Err("订单不存在");
});

Post("order/order_cancel", c =>
{
    if (c.Auth() is not { } u) return c.Denied();
    if (UserOrder(u, c) is not { } o) return Err("订单不存在");
    if (o.IsCancel == 1) return Ok(null, "订单已取消");
    if (o.IsPay == 1 && !o.Refunded) return Err("订单已支付，请先申请退款");
    o.IsCancel = 1;
    return Ok(null, "订单已取消");
});

Post("user/user_order", c =>
{
    if (c.Auth("order_uid") is not { } u) return c.Denied(none);
    Func<Order, bool>? tab = c["orderquery"] switch
    {
        "allorder" => o => o.IsPay == 1 && o.IsCancel == 0,                          // paid, uncancelled: what a row can show
        "nursingorder" => o => o.IsPay == 1 && o.IsOver == 0 && o.IsCancel == 0,     // 待护理 and 护理中
        "confirmorder" => o => o.IsOver == 1 && o.IsConfirm == 0 && o.IsCancel == 0,  // carer finished, user has not confirmed
        "evaluationorder" => o => o.IsOver == 1 && o.IsEvaluation == 0 && o.IsCancel == 0,
        "overorder" => o => o.IsOver == 1 && o.IsConfirm == 1 && o.IsCancel == 0,     // 已完成
        _ => null,
    };
    if (tab is null) return Err("未知的订单类型", none);
    return Ok(Page(store.D.Orders.Where(o => o.Uid == u.Uid && tab(o)).OrderByDescending(o => o.Oid), c).Select(OrderJson));
});

Post("user/order_likesel", c =>
{
    if (c.Auth("order_uid") is not { } u) return c.Denied(none);
    var like = c["like"];
    return Ok(Page(store.D.Orders.Where(o => o.Uid == u.Uid && o.IsPay == 1 && o.IsCancel == 0 && (o.Onumber.Contains(like) || o.Gname.Contains(like)))
        .OrderByDescending(o => o.Oid), c).Select(OrderJson));
});

// Refunds: the app looks for 成功 / 失败 anywhere in the body. Only a paid order no carer has accepted yet can be refunded.
Post("wxpay/refund", c => Refund(c, "1"));
Post("alipay/refund", c => Refund(c, "2"));

// ---------- payment server (billing stand-in: it makes the order string / prepay data, never takes or records a payment) ----------
Post("alipay/alipay", c =>
{
    if (PayOrder(c, out var error) is not { } o) return Err(error);
    var biz = JsonSerializer.Serialize(new
    {
        out_trade_no = o.Onumber, total_amount = decimal.Parse(o.OrderMoney, NumberStyles.Float, inv).ToString("0.00", inv),
        subject = o.Gname, product_code = "QUICK_MSECURITY_PAY", timeout_express = "15m",
    }, json);
    var fields = new SortedDictionary<string, string>(StringComparer.Ordinal)
    {
        ["app_id"] = AliAppId, ["biz_content"] = biz, ["charset"] = "utf-8", ["format"] = "json", ["method"] = "alipay.trade.app.pay",
        ["sign_type"] = "RSA2", ["timestamp"] = DateTime.Now.ToString(Store.Time, inv), ["version"] = "1.0",
    };
    var content = string.Join("&", fields.Select(f => $"{f.Key}={f.Value}"));
    // The sign here is an HMAC-SHA256 under a fixed key, in base64. With sign_type RSA2, Alipay
    // expects an RSA signature over SHA-256, made with the merchant's private key and checked
    // against the merchant's registered public key.
    fields["sign"] = Convert.ToBase64String(HMACSHA256.HashData(Encoding.UTF8.GetBytes(SignKey), Encoding.UTF8.GetBytes(content)));
    return new Raw(string.Join("&", fields.Select(f => $"{f.Key}={Uri.EscapeDataString(f.Value)}")), "text/plain; charset=utf-8");
});

Post("wxpay/wxpay", c =>
{
    if (PayOrder(c, out var error) is not { } o) return Err(error);
    var p = new SortedDictionary<string, string>(StringComparer.Ordinal)
    {
        ["appid"] = WxAppId, ["noncestr"] = Store.NewId(), ["package"] = "Sign=WXPay", ["partnerid"] = WxPartnerId,
        ["prepayid"] = "wx" + o.Onumber + Store.NewId(4), ["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(inv),
    };
    var content = string.Join("&", p.Select(f => $"{f.Key}={f.Value}")) + "&key=" + SignKey;
    p["sign"] = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(content)));
    return p;   // bare object, no envelope
});

// ---------- carer and time ----------
Post("user/order_attendinfo", c =>
{
    if (c.Auth() is not { } u) return c.Denied();
    if (UserOrder(u, c) is not { } o) return Err("订单不存在");
    if (store.CarerById(o.OrderAid) is not { } a) return Err("暂未分配护理员");
    return Ok(new { aid = a.Aid, aname = a.Aname, accid = a.Accid, jwd = a.Jwd });
});

Post("user/jwd_sel", c =>
{
    var nobody = new { aid = 0, jwd = (string?)null };
    if (c.Auth() is not { } u) return c.Denied(nobody);
    var aid = c.Int("aid");
    if (store.CarerById(aid) is not { } a || !store.D.Orders.Any(o => o.Uid == u.Uid && o.OrderAid == aid && o.IsCancel == 0))
        return Err("没有该护理员的订单", nobody);
    return Ok(new { aid = a.Aid, jwd = a.Jwd });
});

// The carer app's side: a carer (aid and IM token) reports where they are, as "lat,lon".
Post("attendant/jwd_update", c =>
{
    if (store.CarerById(c.Int("aid")) is not { } a || c["token"] != a.Token) return Err("护理员身份无效");
    if (!Regex.IsMatch(c["jwd"], @"^-?\d+(\.\d+)?,-?\d+(\.\d+)?$")) return Err("位置格式应为 纬度,经度");
    a.Jwd = c["jwd"];
    return Ok(new { aid = a.Aid, jwd = a.Jwd });
});

Post("user/date", c => c.Auth() is null ? c.Denied() : (object)new Raw(DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(inv), "text/plain; charset=utf-8"));

// The review confirms the service is over; the text arrives misspelt as `evaluatopn`.
Post("user/order_evaluation", c =>
{
    if (c.Auth() is not { } u) return c.Denied();
    if (UserOrder(u, c) is not { } o) return Err("订单不存在");
    if (o.IsPay == 0 || o.IsCancel == 1) return Err("订单未支付或已取消");
    if (store.CarerById(o.OrderAid) is not { } carer) return Err("订单尚未接单");
    if (o.IsEvaluation == 1) return Err("订单已评价");
    if (c["evaluatopn"].Trim().Length == 0) return Err("请填写评价内容");
    store.D.Reviews.Add(new Review
    {
        Oid = o.Oid, Nid = o.Nid, Uid = u.Uid, Evaluation = c["evaluatopn"], EvaluationType = c["evaluation_type"], Score = c["score"],
        EvaluationTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm", inv), Pname = o.Pname, Aname = carer.Aname,
    });
    o.IsOver = o.IsConfirm = o.IsEvaluation = 1;
    if (store.StationById(o.Nid) is { } s) { s.Commentnum++; s.OrderEvaluationnum++; }
    return Ok(null, "评价成功");
});

// ---------- profile ----------
Post("user/userdata_find", c =>
{
    if (c.Auth("uid") is not { } u) return c.Denied();
    // reality_uname null means the profile was never filled in.
    return Ok(new { uid = u.Uid, uname = u.Uname, uphone = u.Uphone, reality_uname = u.RealityUname,
        address = u.RealityUname is null ? u.Address : u.Address ?? "", head_portrait = Avatar(u, c, false) });
});

Post("user/userdata_update", c =>
{
    if (c.Auth("uid") is not { } u) return c.Denied();
    if (c["reality_uname"].Trim().Length == 0 || c["address"].Trim().Length == 0) return Err("请完善个人信息");
    if (c["head_portrait"].Length > 0)
    {
        if (store.SaveUpload(c["head_portrait"], $"avatar{u.Uid}") is not { } name) return Err("头像格式不正确");
        if (u.HeadPortrait is { } old) store.Uploads.Remove(old);
        u.HeadPortrait = name;
    }
    (u.RealityUname, u.Address) = (c["reality_uname"], c["address"]);
    return Ok(new { head_portrait = Avatar(u, c, false) }, "保存成功");
});

// Feedback: the app treats any non-null msg as a failure, so success carries msg null.
Post("user/appsuggest_add", c =>
{
    if (c.Auth("uid") is not { } u) return c.Denied();
    if (c["suggest"].Trim().Length == 0) return Err("请填写反馈内容");
    var fb = new Feedback { Uid = u.Uid, Suggest = c["suggest"], Astype = c.Int("astype"), Phone = c["phone"] };
    foreach (var key in new[] { "pic1", "pic2", "pic3", "pic4" }.Where(c.Has))
    {
        if (store.SaveUpload(c[key], $"feedback{store.Feedbacks.Count + 1}") is not { } name) return Err("图片格式不正确");
        fb.Pics.Add(name);
    }
    store.Feedbacks.Add(fb);
    return Ok(new { id = store.Feedbacks.Count, pics = fb.Pics.Select(c.Img) }, null);
});

Post("user/urgency_find", c => c.Auth("uid") is not { } u ? c.Denied() : Ok(new { urgency_name = u.UrgencyName, urgency_phone = u.UrgencyPhone }));

Post("user/urgency_add", c =>
{
    if (c.Auth("uid") is not { } u) return c.Denied();
    if (c["urgency_name"].Trim().Length == 0 || c["urgency_phone"].Trim().Length == 0) return Err("请填写紧急联系人姓名和电话");
    (u.UrgencyName, u.UrgencyPhone) = (c["urgency_name"], c["urgency_phone"]);
    return Ok(new { urgency_name = u.UrgencyName, urgency_phone = u.UrgencyPhone }, "保存成功");
});

// service_log goes out as a JSON-encoded string of {npid: "remaining"}: the app parses it a second time.
Post("user/service_logsel", c => c.Auth("uid") is not { } u ? c.Denied(none)
    : Ok(store.D.ServiceLogs.Where(l => l.Uid == u.Uid && l.Date == c["date"])
        .Select(l => new { uid = l.Uid, date = l.Date, service_log = JsonSerializer.Serialize(l.ServiceLog, json) })));

Post("nursingplan/plan_sel", c => c.Auth() is null ? c.Denied(none) : Ok(store.D.Plans.Select(p => new { npid = p.Npid, nplan = p.Nplan })));

// Notices newer than lastmuid, highest first. None newer is an error: the app reads data[0] of any success.
Post("user/user_message", c =>
{
    if (c.Auth("uid") is not { } u) return c.Denied(none);
    var fresh = store.D.Notices.Where(n => (n.Uid is null || n.Uid == u.Uid) && n.Muid > c.Int("lastmuid")).OrderByDescending(n => n.Muid).ToList();
    return fresh.Count == 0 ? Err("没有新的消息", none) : Ok(fresh.Select(n => new { muid = n.Muid, content = n.Content, creattime = n.Creattime }));
});

// The back office posts a notice, to one user (uid) or to all; the app's poll picks it up. The app never calls this.
Post("admin/notice_add", c =>
{
    var n = new Notice { Muid = store.D.Notices.Select(x => x.Muid).DefaultIfEmpty().Max() + 1, Uid = c.Has("uid") ? c.Int("uid") : null, Content = c["content"], Creattime = DateTime.Now.ToString("yyyy-MM-dd HH:mm", inv) };
    store.D.Notices.Add(n);
    return Ok(new { muid = n.Muid });
});

app.Run();

// ---------- helpers ----------
IEnumerable<T> Page<T>(IEnumerable<T> rows, Ctx c) => rows.Skip(Math.Max(0, c.Int("limit"))).Take(PageSize);

string? Avatar(User u, Ctx c, bool orDefault) => u.HeadPortrait is { } name ? c.Img(name) : orDefault ? c.Img("avatar.png") : null;

Order? UserOrder(User u, Ctx c) => store.D.Orders.FirstOrDefault(o => o.Oid == c.Int("oid") && o.Uid == u.Uid);

object StationJson(Station s, Ctx c) => new
{
    nid = s.Nid, nname = s.Nname, nursing_address = s.NursingAddress, score = s.Score, order_evaluationnum = s.OrderEvaluationnum,
    commentnum = s.Commentnum, introduce = s.Introduce, re_ordernum = s.ReOrdernum, cover = c.Img(s.Cover),
};

object GoodsJson(Goods g, Ctx c)
{
    var s = store.StationById(g.Nid);
    return new
    {
        gid = g.Gid, nid = g.Nid, gtid = g.Gtid, tname = g.Tname, gname = g.Gname, money = g.Money, discount = g.Discount,
        people = g.People, rule = g.Rule, nname = s?.Nname ?? "", score = s?.Score ?? 0, nursing_address = s?.NursingAddress ?? "",
    };
}

object ContactJson(Contact a) => new { uiid = a.Uiid, uid = a.Uid, name = a.Name, phone = a.Phone, address = a.Address, pname = a.Pname, page = a.Page, psex = a.Psex };

object OrderJson(Order o) => new
{
    oid = o.Oid, onumber = o.Onumber, order_uid = o.Uid, order_nid = o.Nid, gid = o.Gid, gname = o.Gname, people = o.People,
    uname = o.Uname, address = o.Address, phone = o.Phone, describe = o.Describe, pname = o.Pname, age = o.Age, sex = o.Sex,
    illness = o.Illness, residuedegree = o.Residuedegree, service_time = o.ServiceTime, service_stoptime = o.ServiceStoptime,
    creattime = o.Creattime, validtime = o.Validtime, order_money = o.OrderMoney, pay_type = o.PayType, order_aid = o.OrderAid,
    is_pay = o.IsPay, is_cancel = o.IsCancel, is_over = o.IsOver, is_receipt = o.IsReceipt, is_dispatch = o.IsDispatch,
    is_confirm = o.IsConfirm, is_evaluation = o.IsEvaluation, is_nursingplan = o.IsNursingplan,
};

// Add sends psex 1/2, edit sends the text 男/女: both are stored as "1"/"2".
string? FillContact(Contact a, Ctx c)
{
    if (new[] { "name", "phone", "address", "pname", "page" }.Any(k => c[k].Trim().Length == 0)) return "请完善基本信息";
    var sex = c["psex"] switch { "1" or "男" => "1", "2" or "女" => "2", _ => null };
    if (sex is null) return "性别只能是男或女";
    (a.Name, a.Phone, a.Address, a.Pname, a.Page, a.Psex) = (c["name"], c["phone"], c["address"], c["pname"], c["page"], sex);
    return null;
}

object Refund(Ctx c, string payType)
{
    if (c.Auth() is not { } u) return Err("退款失败：" + c.AuthError);
    if (UserOrder(u, c) is not { } o) return Err("退款失败：订单不存在");
    if (o.IsPay == 0 || o.Refunded || o.IsCancel == 1) return Err("退款失败：订单未支付或已取消");
    if (o.IsReceipt == 1) return Err("退款失败：护理员已接单");
    if (o.PayType != payType) return Err("退款失败：支付方式不符");
    o.Refunded = true;
    return Ok(new { oid = o.Oid, refund_money = o.OrderMoney }, "退款成功");
}

// The payment calls carry one field `data` = {"info":"{\"remarks\":..,\"oid\":..}"} (info is JSON text inside JSON).
Order? PayOrder(Ctx c, out string error)
{
    JsonObject? info = null;
    try
    {
        var node = JsonNode.Parse(c["data"])?["info"];
        info = (node is JsonValue v && v.TryGetValue<string>(out var text) ? JsonNode.Parse(text) : node) as JsonObject;
    }
    catch (JsonException) { }
    var oid = info?["oid"] is { } id ? id.ToJsonString().Trim('"') : "";
    var o = store.D.Orders.FirstOrDefault(x => x.Oid.ToString(inv) == oid);
    error = o is null ? "订单不存在" : o.IsCancel == 1 ? "订单已取消" : o.IsPay == 1 ? "订单已支付"
        : DateTime.Parse(o.Validtime, inv) < DateTime.Now ? "订单已超时" : "";
    return error.Length == 0 ? o : null;
}

namespace NursingServer
{
    public sealed record Reply(string status, string? msg, object? data);
    public sealed record Raw(string Body, string Type);

    public static class Api
    {
        public static Reply Ok(object? data, string? msg = "成功") => new("success", msg, data);
        public static Reply Err(string msg, object? data = null) => new("error", msg, data);
    }

    /// <summary>One request: its form fields (first value of a repeated key), its session user, and image URLs on this server.</summary>
    public sealed class Ctx(HttpContext http, IFormCollection form, Store store)
    {
        public string this[string key] => form.TryGetValue(key, out var v) && v.Count > 0 ? v[0] ?? "" : "";
        public bool Has(string key) => form.ContainsKey(key);
        public int Int(string key) => int.TryParse(this[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out var n) ? n : 0;
        public string Img(string name) => $"{http.Request.Scheme}://{http.Request.Host}/img/{Uri.EscapeDataString(name)}";
        public string AuthError { get; private set; } = "";

        /// <summary>The user of the (type=user, typeid) session; with uidField, that form field must name the same user.</summary>
        public User? Auth(string? uidField = null)
        {
            if (this["type"] != "user") AuthError = "type 必须为 user";
            else if (!store.Sessions.TryGetValue(this["typeid"], out var uid) || store.UserById(uid) is not { } u) AuthError = "登录已失效，请重新登录";
            else if (uidField != null && this[uidField] != uid.ToString(CultureInfo.InvariantCulture)) AuthError = "用户与登录信息不符";
            else return u;
            return null;
        }

        public Reply Denied(object? data = null) => Api.Err(AuthError, data);
    }
}
