// Stand-in (replacement) for the nursing-service backend and payment server, not the real ones: the in-memory data store, seeded from seed.json.
using System.Globalization;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace NursingServer;

public sealed class User
{
    public int Uid;
    public string Uphone = "", Upwd = "", Uname = "", Accid = "", Token = "";
    public string? RealityUname, Address, HeadPortrait, UrgencyName, UrgencyPhone;
}

public sealed class Station
{
    public int Nid, OrderEvaluationnum, Commentnum, ReOrdernum;
    public double Score;
    public bool Recommend, Choice;
    public string Nname = "", NursingAddress = "", Introduce = "", Phone = "", Cover = "";
    public List<string> Carousel = [], Introduceimg = [];
}

public sealed class GoodsType { public int Gtid; public string Name = ""; }

public sealed class Goods
{
    public int Gid, Nid, Gtid;
    public string Tname = "", Gname = "", Money = "", Discount = "", People = "", Rule = "", Cover = "";
    public List<string> Carousel = [];
}

public sealed class Carer { public int Aid, Nid; public string Aname = "", Accid = "", Token = "", Jwd = ""; }
public sealed class Plan { public int Npid; public string Nplan = ""; }
public sealed class Notice { public int Muid; public int? Uid; public string Content = "", Creattime = ""; }
public sealed class DayLog { public int Uid; public string Date = ""; public Dictionary<string, string> ServiceLog = []; }
public sealed class Contact { public int Uiid, Uid; public string Name = "", Phone = "", Address = "", Pname = "", Page = "", Psex = ""; }

public sealed class Order
{
    public int Oid, Uid, Nid, Gid, OrderAid;
    public int IsPay, IsCancel, IsOver, IsReceipt, IsDispatch, IsConfirm, IsEvaluation, IsNursingplan;
    public bool Refunded;
    public string Onumber = "", Gname = "", People = "", Uname = "", Address = "", Phone = "", Describe = "",
        Pname = "", Age = "", Sex = "0", Illness = "", Residuedegree = "1", ServiceTime = "", ServiceStoptime = "",
        Creattime = "", Validtime = "", OrderMoney = "", PayType = "0";
}

public sealed class Review
{
    public int Oid, Nid, Uid;
    public string Evaluation = "", EvaluationType = "", Score = "", EvaluationTime = "", Pname = "", Aname = "";
}

public sealed class Feedback { public int Uid, Astype; public string Suggest = "", Phone = ""; public List<string> Pics = []; }

public sealed class Seed
{
    public List<User> Users = [];
    public List<Station> Stations = [];
    public List<GoodsType> GoodsTypes = [];
    public List<Goods> Goods = [];
    public List<string> Banners = [];
    public List<Carer> Carers = [];
    public List<Plan> Plans = [];
    public List<Notice> Notices = [];
    public List<DayLog> ServiceLogs = [];
    public List<Contact> Addresses = [];
    public List<Order> Orders = [];
    public List<Review> Reviews = [];
}

public sealed class Store
{
    public const string Time = "yyyy-MM-dd HH:mm:ss";
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public readonly Seed D;
    public readonly Dictionary<string, int> Sessions = [];                          // typeid -> uid
    public readonly Dictionary<string, (string Code, int Template, DateTime At)> SmsCodes = [];
    public readonly Dictionary<string, (string Type, byte[] Bytes)> Uploads = [];   // image name -> bytes
    public readonly HashSet<string> Placeholders = [];                                // seeded image names
    public readonly List<Feedback> Feedbacks = [];
    int uploadCount;

    Store(Seed seed)
    {
        D = seed;
        foreach (var s in D.Stations) { Placeholders.Add(s.Cover); Placeholders.UnionWith(s.Carousel); Placeholders.UnionWith(s.Introduceimg); }
        foreach (var g in D.Goods) { Placeholders.Add(g.Cover); Placeholders.UnionWith(g.Carousel); }
        Placeholders.UnionWith(D.Banners);
        Placeholders.Add("avatar.png");
        // Seed dates may be written relative to the start day ("today-1 12:00:00").
        foreach (var n in D.Notices) n.Creattime = Rel(n.Creattime);
        foreach (var l in D.ServiceLogs) l.Date = Rel(l.Date);
        foreach (var r in D.Reviews) r.EvaluationTime = Rel(r.EvaluationTime);
        foreach (var o in D.Orders)
        {
            var g = D.Goods.First(x => x.Gid == o.Gid);
            (o.Nid, o.Gname, o.People, o.OrderMoney) = (g.Nid, g.Gname, g.People, Price(g));
            o.Creattime = Rel(o.Creattime);
            o.ServiceStoptime = Rel(o.ServiceStoptime);
            var created = DateTime.Parse(o.Creattime, Inv);
            o.Validtime = created.AddMinutes(15).ToString(Time, Inv);
            if (o.Onumber.Length == 0) o.Onumber = Onumber(created, o.Oid);
        }
    }

    public static Store Load(string path)
    {
        var opts = new JsonSerializerOptions { IncludeFields = true, PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower, ReadCommentHandling = JsonCommentHandling.Skip };
        return new Store(JsonSerializer.Deserialize<Seed>(File.ReadAllText(path), opts) ?? new Seed());
    }

    static string Rel(string s)
    {
        var m = Regex.Match(s, @"^today([+-]\d+)?");
        if (!m.Success) return s;
        var day = DateTime.Today.AddDays(m.Groups[1].Success ? int.Parse(m.Groups[1].Value, Inv) : 0);
        return day.ToString("yyyy-MM-dd", Inv) + s[m.Length..];
    }

    /// <summary>The price the app shows and the order costs: money × discount, computed in float like PayPanel does.</summary>
    public static string Price(Goods g) =>
        (float.Parse(g.Money, Inv) * float.Parse(g.Discount, Inv)).ToString(Inv);

    public static string NewId(int bytes = 16) => Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();

    public string NewSession(User u)
    {
        var id = NewId();
        Sessions[id] = u.Uid;
        return id;
    }

    public User? UserById(int uid) => D.Users.FirstOrDefault(u => u.Uid == uid);
    public User? UserByPhone(string phone) => D.Users.FirstOrDefault(u => u.Uphone == phone);
    public Station? StationById(int nid) => D.Stations.FirstOrDefault(s => s.Nid == nid);
    public Goods? GoodsById(int gid) => D.Goods.FirstOrDefault(g => g.Gid == gid);
    public Carer? CarerById(int aid) => D.Carers.FirstOrDefault(c => c.Aid == aid);

    public Order NewOrder(User u, Goods g)
    {
        var now = DateTime.Now;
        var oid = D.Orders.Count == 0 ? 1 : D.Orders.Max(o => o.Oid) + 1;
        var o = new Order
        {
            Oid = oid, Uid = u.Uid, Nid = g.Nid, Gid = g.Gid, Gname = g.Gname, People = g.People, OrderMoney = Price(g),
            Onumber = Onumber(now, oid),
            Creattime = now.ToString(Time, Inv), Validtime = now.AddMinutes(15).ToString(Time, Inv),
        };
        D.Orders.Add(o);
        return o;
    }

    static string Onumber(DateTime created, int oid) => created.ToString("yyyyMMddHHmmss", Inv) + oid.ToString("D4", Inv);

    /// <summary>The end of the service: the picked day and hour ("5月12日  10:00") plus two hours, else a day after ordering.</summary>
    public static string StopTime(string serviceTime, DateTime created)
    {
        var m = Regex.Match(serviceTime, @"(\d{1,2})月(\d{1,2})日\D*(\d{1,2})(?:[:：点](\d{1,2}))?");
        if (m.Success)
        {
            int mon = int.Parse(m.Groups[1].Value), day = int.Parse(m.Groups[2].Value), hour = int.Parse(m.Groups[3].Value);
            int min = m.Groups[4].Success ? int.Parse(m.Groups[4].Value) : 0;
            if (mon is >= 1 and <= 12 && day >= 1 && day <= DateTime.DaysInMonth(created.Year, mon) && hour < 24 && min < 60)
            {
                var start = new DateTime(created.Year, mon, day, hour, min, 0);
                if (start < created.Date.AddMonths(-1)) start = start.AddYears(1);   // a date picked over new year
                return start.AddHours(2).ToString(Time, Inv);
            }
        }
        return created.AddDays(1).ToString(Time, Inv);
    }

    /// <summary>Stores an uploaded "data:image/...;base64," picture and returns its image name, or null if it is not one.</summary>
    public string? SaveUpload(string dataUri, string prefix)
    {
        var m = Regex.Match(dataUri, @"^data:(image/[\w.+-]+);base64,(.*)$", RegexOptions.Singleline);
        if (!m.Success) return null;
        byte[] bytes;
        try { bytes = Convert.FromBase64String(m.Groups[2].Value.Trim()); } catch (FormatException) { return null; }
        if (bytes.Length == 0) return null;
        var type = bytes.Length > 3 && bytes[0] == 0x89 && bytes[1] == (byte)'P' ? "image/png" : m.Groups[1].Value;
        var name = $"{prefix}-{++uploadCount}.{(type == "image/png" ? "png" : "jpg")}";
        Uploads[name] = (type, bytes);
        return name;
    }
}

/// <summary>A small blank PNG made in code, served for every seeded picture.</summary>
public static class Png
{
    public static readonly byte[] Blank = Make(8, 8, 0xEE);

    static byte[] Make(int w, int h, byte grey)
    {
        var raw = new byte[h * (1 + w * 3)];
        for (int y = 0; y < h; y++) Array.Fill(raw, grey, y * (1 + w * 3) + 1, w * 3);   // filter byte 0, then RGB
        using var z = new MemoryStream();
        using (var zs = new ZLibStream(z, CompressionLevel.Optimal)) zs.Write(raw);
        var ihdr = new byte[13];
        WriteBE(ihdr, 0, (uint)w); WriteBE(ihdr, 4, (uint)h);
        ihdr[8] = 8; ihdr[9] = 2;   // 8-bit RGB
        using var png = new MemoryStream();
        png.Write([0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10]);
        Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", []);
        return png.ToArray();
    }

    static void Chunk(Stream s, string type, byte[] data)
    {
        var body = new byte[4 + data.Length];
        for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
        data.CopyTo(body, 4);
        var n = new byte[4];
        WriteBE(n, 0, (uint)data.Length); s.Write(n);
        s.Write(body);
        WriteBE(n, 0, Crc(body)); s.Write(n);
    }

    static void WriteBE(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

    static uint Crc(byte[] data)
    {
        uint c = 0xFFFFFFFF;
        foreach (var b in data)
        {
            c ^= b;
            for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
        }
        return ~c;
    }
}
