// Stand-in for the ABC, ICBC, Ningbo Bank and WeChat Pay servers that QuasaRio.Payment calls; the
// real ones cannot be reached here. It speaks each bank's wire format as the library writes and
// reads it, checks the merchant's signature on every request, signs every reply with the bank's
// test key from stubs/keys, and answers from what earlier requests stored in memory.
// Orders stay unpaid until POST /pay/{orderNo}, which marks one paid and posts that bank's signed
// notice to the notify address the order carried (for a Ningbo order: to ?url=). The other notices
// come from POST /notify/abc-merchant/{subMerId}?url= and POST /notify/icbc-refund/{refundId}?url=.
// ?tamper=true changes a notice after it was signed. GET /sms/{mobile} shows the last ABC SMS code.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BankStandIn;

public static partial class StandIn
{
    public static void Main(string[] args) => Build(args).Run();

    /// <summary>
    /// Builds the stand-in; --KeysDir names the key folder (default stubs/keys; a relative path is
    /// looked for above the program).
    /// </summary>
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Services.AddHttpClient();
        builder.Services.AddSingleton(new Store(new Keys(FindUp(builder.Configuration["KeysDir"] ?? "stubs/keys"))));
        var app = builder.Build();
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        app.MapPost("/ebus/trustpay/ReceiveMerchantTrxReqServlet", Abc);
        app.MapPost("/ebussettle/ReceiveMerchantFileTrxReqServlet", Abc);
        app.MapPost("/api/jft/api/{**api}", Icbc);
        app.MapPost("/v3/pay/transactions/jsapi", WeChatJsapi);
        app.MapPost("/pay/{orderNo}", Pay);
        app.MapPost("/notify/abc-merchant/{subMerId}", AbcMerchantNotice);
        app.MapPost("/notify/icbc-refund/{refundId}", IcbcRefundNotice);
        app.MapGet("/sms/{mobile}", (string mobile, Store s) => s.SmsByMobile.TryGetValue(mobile, out var code) ? Results.Text(code) : Results.NotFound());
        // The Ningbo paths may hold an empty segment (".../ningbo//YFT/..."), so they are read by hand.
        app.Use(async (ctx, next) =>
        {
            if (HttpMethods.IsPost(ctx.Request.Method) && ctx.Request.Path.StartsWithSegments("/ningbo", out var rest))
                await NingBo(ctx, ctx.RequestServices.GetRequiredService<Store>(), rest.Value.Trim('/'));
            else
                await next(ctx);
        });
        return app;
    }

    /// <summary>
    /// Finds a folder by walking up from the program's folder and then from the current one.
    /// </summary>
    public static string FindUp(string relative)
    {
        foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
        {
            for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                var path = Path.Combine(dir.FullName, relative);
                if (Directory.Exists(path)) return path;
            }
        }
        throw new DirectoryNotFoundException(relative);
    }

    /// <summary>
    /// POST /pay/{orderNo}: marks the order paid and posts the bank's notice; the reply carries what
    /// the notified program answered.
    /// </summary>
    private static async Task<IResult> Pay(string orderNo, HttpContext ctx, Store s, IHttpClientFactory http)
    {
        Order order;
        lock (s)
        {
            if (!s.Orders.TryGetValue(orderNo, out order)) return Results.NotFound(new { error = "订单不存在" });
            if (!order.Paid)
            {
                order.Paid = true;
                order.PaidTime = DateTime.Now;
                order.ThirdOrderNo = s.NextId("T");
                if (order.Bank == "ABC") AbcCreditSplits(s, order);
                if (order.Bank == "NingBo" && order.Customer != "") s.Credit(order.Customer, order.OrderNo, "PAY", order.Amount);
            }
        }
        bool tamper = ctx.Request.Query["tamper"] == "true";
        string url = order.Bank == "NingBo" ? ctx.Request.Query["url"].ToString() : order.NotifyUrl;
        if (string.IsNullOrEmpty(url)) return Results.Ok(new { orderNo, paid = true, notified = false });
        var reply = order.Bank switch
        {
            "ABC" => await PostForm(http, url, AbcTradeNotice(s, order, tamper)),
            "ICBC" => await IcbcNotice(http, s, url, IcbcTradeNoticeContent(order, "1"), tamper),
            "WeChat" => await WeChatNotice(http, s, url, order, tamper),
            _ => await NingBoNotice(http, s, url, order, tamper),
        };
        return Results.Ok(new { orderNo, paid = true, notified = true, url, reply });
    }

    internal static async Task<object> PostForm(IHttpClientFactory http, string url, string msg)
    {
        using var client = http.CreateClient();
        var response = await client.PostAsync(url, new FormUrlEncodedContent(new Dictionary<string, string> { ["MSG"] = msg }));
        return new { status = (int)response.StatusCode, body = await response.Content.ReadAsStringAsync() };
    }

    internal static async Task<(int status, string body)> PostJson(IHttpClientFactory http, string url, string json, IDictionary<string, string> headers = null)
    {
        using var client = http.CreateClient();
        var content = new StringContent(json, Encoding.UTF8, "application/json");
        foreach (var header in headers ?? new Dictionary<string, string>()) content.Headers.Add(header.Key, header.Value);
        var response = await client.PostAsync(url, content);
        return ((int)response.StatusCode, await response.Content.ReadAsStringAsync());
    }

    /// <summary>
    /// Compact JSON as Json.NET writes it again after parsing, which is the text the library checks.
    /// </summary>
    internal static string Normalize(JToken token) => JToken.Parse(token.ToString(Formatting.None)).ToString(Formatting.None);

    internal static string Yuan(decimal amount) => amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

    internal static decimal Money(JToken value) => decimal.TryParse(value?.ToString(), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var d) ? d : 0m;
}

/// <summary>
/// A request the bank refuses; its message goes into the bank's error reply.
/// </summary>
public class BankError(string message) : Exception(message);

/// <summary>
/// An order of any bank, kept by its order number.
/// </summary>
public class Order
{
    public string Bank { get; set; }
    public string OrderNo { get; set; }
    public decimal Amount { get; set; }
    public string NotifyUrl { get; set; }
    public string MerchantID { get; set; }
    public string Customer { get; set; } = "";
    public DateTime Created { get; set; } = DateTime.Now;
    public bool Paid { get; set; }
    public DateTime PaidTime { get; set; }
    public string ThirdOrderNo { get; set; }
    public string BankOrderNo { get; set; }
    public decimal Refunded { get; set; }
    public JObject Request { get; set; }
}

/// <summary>
/// One movement on an account: credits are positive, debits negative.
/// </summary>
public record Entry(string Account, string OrderNo, string Type, decimal Amount, DateTime Time, string JrnNo);

/// <summary>
/// Everything the stand-in remembers; handlers lock it while they read and change it.
/// </summary>
public class Store(Keys keys)
{
    private int counter;
    public Keys Keys { get; } = keys;
    public Dictionary<string, Order> Orders { get; } = new(StringComparer.OrdinalIgnoreCase);
    public Dictionary<string, JObject> AbcSubMerchants { get; } = new();
    public Dictionary<string, string> SmsCodes { get; } = new();
    public ConcurrentDictionary<string, string> SmsByMobile { get; } = new();
    public Dictionary<string, JObject> AbcBatches { get; } = new();
    public List<Entry> Ledger { get; } = new();
    public Dictionary<string, JObject> Refunds { get; } = new();
    public Dictionary<string, JObject> IcbcVendors { get; } = new();
    public Dictionary<string, string> IcbcImages { get; } = new();
    public Dictionary<string, (string SyncKey, string CntrKey)> NingBoTokens { get; } = new();
    public Dictionary<string, JObject> NingBoCustomers { get; } = new();
    public int ApproveDevCount { get; set; }

    public string NextId(string prefix) => prefix + DateTime.Now.ToString("yyyyMMdd") + Interlocked.Increment(ref counter).ToString("D6");

    public decimal Balance(string account) => Ledger.Where(e => e.Account == account).Sum(e => e.Amount);

    public Entry Credit(string account, string orderNo, string type, decimal amount)
    {
        var entry = new Entry(account, orderNo, type, amount, DateTime.Now, NextId("J"));
        Ledger.Add(entry);
        return entry;
    }

    public Entry Debit(string account, string orderNo, string type, decimal amount)
    {
        if (amount <= 0) throw new BankError("金额必须大于0");
        if (Balance(account) < amount) throw new BankError("余额不足");
        return Credit(account, orderNo, type, -amount);
    }
}

/// <summary>
/// The test keys of both sides, read from stubs/keys.
/// </summary>
public class Keys
{
    private readonly string dir;

    public Keys(string dir)
    {
        this.dir = dir;
    }

    public string Text(string name) => File.ReadAllText(Path.Combine(dir, name)).Trim();

    public RSA Private(string name)
    {
        var rsa = RSA.Create();
        rsa.ImportPkcs8PrivateKey(Convert.FromBase64String(Text(name)), out _);
        return rsa;
    }

    public RSA Public(string name)
    {
        var rsa = RSA.Create();
        rsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(Text(name)), out _);
        return rsa;
    }

    public RSA Certificate(string name) => new X509Certificate2(Convert.FromBase64String(Text(name))).GetRSAPublicKey();
}
