// Stand-in for WeChat Pay v3: POST /v3/pay/transactions/jsapi checks the merchant's
// WECHATPAY2-SHA256-RSA2048 Authorization and answers a prepay_id; a paid order's notice carries the
// transaction encrypted AEAD_AES_256_GCM with the merchant's APIv3 key. Replies and notices are
// signed with the platform test key (Wechatpay-* headers).
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BankStandIn;

public static partial class StandIn
{
    private static Dictionary<string, string> WeChatSignHeaders(Store s, string body)
    {
        string timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(), nonce = Guid.NewGuid().ToString("N");
        using var platformKey = s.Keys.Private("wechat_platform.key");
        // Wechatpay-Serial is fixed at STANDIN-PLATFORM here. WeChat Pay sends the serial number
        // of the platform certificate whose key signed the message.
        return new Dictionary<string, string>
        {
            ["Wechatpay-Timestamp"] = timestamp,
            ["Wechatpay-Nonce"] = nonce,
            ["Wechatpay-Serial"] = "STANDIN-PLATFORM",
            ["Wechatpay-Signature"] = Convert.ToBase64String(platformKey.SignData(Encoding.UTF8.GetBytes($"{timestamp}\n{nonce}\n{body}\n"), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)),
        };
    }

    private static async Task WeChatJsapi(HttpContext ctx, Store s)
    {
        string body = await new StreamReader(ctx.Request.Body, Encoding.UTF8).ReadToEndAsync();
        var auth = Regex.Matches(ctx.Request.Headers.Authorization.ToString(), "(\\w+)=\"([^\"]*)\"").ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
        JObject reply;
        int status = 200;
        try
        {
            using var merchantKey = s.Keys.Public("wechat_merchant.pub");
            // Only the signature is checked: serial_no is never read, and the timestamp is not
            // compared with the clock. WeChat Pay refuses a request whose timestamp is too far
            // from its own time.
            string signed = $"POST\n{ctx.Request.Path}\n{auth.GetValueOrDefault("timestamp")}\n{auth.GetValueOrDefault("nonce_str")}\n{body}\n";
            if (!ctx.Request.Headers.Authorization.ToString().StartsWith("WECHATPAY2-SHA256-RSA2048 ")
                || !merchantKey.VerifyData(Encoding.UTF8.GetBytes(signed), Convert.FromBase64String(auth.GetValueOrDefault("signature") ?? ""), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
            {
                status = 401;
                throw new BankError("SIGN_ERROR|签名错误");
            }
            var q = JObject.Parse(body);
            status = 400;
            foreach (var field in new[] { "appid", "mchid", "description", "out_trade_no", "notify_url", "payer.openid" })
                if (string.IsNullOrEmpty(q.SelectToken(field)?.ToString())) throw new BankError($"PARAM_ERROR|缺少参数{field}");
            if (auth.GetValueOrDefault("mchid") != q.Value<string>("mchid")) throw new BankError("PARAM_ERROR|mchid与请求头不一致");
            int total = q.SelectToken("amount.total")?.Value<int>() ?? 0;
            if (total <= 0) throw new BankError("PARAM_ERROR|订单金额必须大于0");
            string orderNo = q.Value<string>("out_trade_no");
            lock (s)
            {
                if (s.Orders.ContainsKey(orderNo)) throw new BankError("ORDER_NO_USED|商户订单号重复");
                s.Orders[orderNo] = new Order { Bank = "WeChat", OrderNo = orderNo, Amount = total / 100m, NotifyUrl = q.Value<string>("notify_url"), MerchantID = q.Value<string>("mchid"), BankOrderNo = "wx" + s.NextId(""), Request = q };
                reply = new JObject { ["prepay_id"] = s.Orders[orderNo].BankOrderNo };
            }
            status = 200;
        }
        catch (Exception e) when (e is BankError or JsonException or FormatException)
        {
            var parts = e.Message.Split('|');
            reply = new JObject { ["code"] = parts.Length > 1 ? parts[0] : "PARAM_ERROR", ["message"] = parts[^1] };
            if (status == 200) status = 400;
        }
        string text = reply.ToString(Formatting.None);
        foreach (var header in WeChatSignHeaders(s, text)) ctx.Response.Headers[header.Key] = header.Value;
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = "application/json; charset=utf-8";
        await ctx.Response.WriteAsync(text);
    }

    private static async Task<object> WeChatNotice(IHttpClientFactory http, Store s, string url, Order order, bool tamper)
    {
        string transaction = new JObject
        {
            ["appid"] = order.Request["appid"],
            ["mchid"] = order.MerchantID,
            ["out_trade_no"] = order.OrderNo,
            ["transaction_id"] = order.ThirdOrderNo,
            ["trade_type"] = "JSAPI",
            ["trade_state"] = "SUCCESS",
            ["success_time"] = new DateTimeOffset(order.PaidTime).ToString("yyyy-MM-ddTHH:mm:sszzz"),
            ["payer"] = order.Request["payer"],
            ["amount"] = new JObject { ["total"] = (int)(order.Amount * 100), ["payer_total"] = (int)(order.Amount * 100), ["currency"] = "CNY", ["payer_currency"] = "CNY" },
        }.ToString(Formatting.None);
        string nonce = Guid.NewGuid().ToString("N")[..12];
        byte[] plain = Encoding.UTF8.GetBytes(transaction), cipher = new byte[plain.Length], tag = new byte[16];
        using (var aes = new AesGcm(Encoding.UTF8.GetBytes(s.Keys.Text("wechat_apiv3.key")), 16))
            aes.Encrypt(Encoding.UTF8.GetBytes(nonce), plain, cipher, tag, Encoding.UTF8.GetBytes("transaction"));
        if (tamper) cipher[0] ^= 1;
        string body = new JObject
        {
            ["id"] = Guid.NewGuid().ToString(),
            ["create_time"] = DateTimeOffset.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
            ["resource_type"] = "encrypt-resource",
            ["event_type"] = "TRANSACTION.SUCCESS",
            ["summary"] = "支付成功",
            ["resource"] = new JObject
            {
                ["original_type"] = "transaction",
                ["algorithm"] = "AEAD_AES_256_GCM",
                ["ciphertext"] = Convert.ToBase64String(cipher.Concat(tag).ToArray()),
                ["associated_data"] = "transaction",
                ["nonce"] = nonce,
            },
        }.ToString(Formatting.None);
        var (status, reply) = await PostJson(http, url, body, WeChatSignHeaders(s, body));
        return new { status, body = reply };
    }
}
