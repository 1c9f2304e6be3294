// Stand-in for the Ningbo Bank gateway: approveDev hands out a developer token with its two AES
// keys; business calls ({productType}/{productId}/{serviceId}) carry a signed head and a body
// encrypted with a per-call key, and are answered encrypted and signed with the token's keys.
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BankStandIn;

public static partial class StandIn
{
    internal static string AesEncrypt(byte[] data, string key)
    {
        using var aes = Aes.Create();
        aes.Key = Encoding.UTF8.GetBytes(key);
        return Convert.ToBase64String(aes.EncryptCbc(data, new byte[16]));
    }

    internal static string AesEncrypt(string text, string key) => AesEncrypt(Encoding.UTF8.GetBytes(text), key);

    internal static string AesDecrypt(string data, string key)
    {
        using var aes = Aes.Create();
        aes.Key = Encoding.UTF8.GetBytes(key);
        return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(data), new byte[16]));
    }

    private static string NewKey() => Guid.NewGuid().ToString("N")[..16];

    /// <summary>
    /// Reads an encrypted request, checks both signatures and returns the plain {Head, Data}.
    /// </summary>
    private static JObject NingBoOpen(Store s, JObject entity, string dataKey, string signKey)
    {
        string data = AesDecrypt(entity.Value<string>("ScrtData"), dataKey);
        if (AesEncrypt(SHA256.HashData(Encoding.UTF8.GetBytes(data)), signKey) != entity.Value<string>("ScrtSgn")) throw new BankError("报文签名校验失败");
        var request = JObject.Parse(data);
        var head = (JObject)request["Head"];
        using var merchantKey = s.Keys.Public("ningbo_merchant.pub");
        string signed = head.Value<string>("APP_Key") + head.Value<string>("Rndm_Num") + head.Value<string>("MAC_Adr") + head.Value<string>("IP_Adr");
        if (!merchantKey.VerifyData(Encoding.UTF8.GetBytes(signed), Convert.FromBase64String(head.Value<string>("Sgn") ?? ""), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
            throw new BankError("请求头签名校验失败");
        if (!DateTime.TryParseExact(head.Value<string>("Rqs_Dt") + head.Value<string>("Rqs_Tm"), "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out _))
            throw new BankError("请求日期时间格式错误");
        return request;
    }

    private static async Task NingBo(HttpContext ctx, Store s, string path)
    {
        var entity = JObject.Parse(await new StreamReader(ctx.Request.Body, Encoding.UTF8).ReadToEndAsync());
        ctx.Response.ContentType = "application/json; charset=utf-8";
        if (path == "approveDev")
        {
            using var bankKey = s.Keys.Private("ningbo_bank.key");
            string aesKey = Encoding.UTF8.GetString(bankKey.Decrypt(Convert.FromBase64String(entity.Value<string>("ScrtKey")), RSAEncryptionPadding.Pkcs1));
            JObject token;
            try
            {
                NingBoOpen(s, entity, aesKey, aesKey);
                string appToken = Guid.NewGuid().ToString("N"), syncKey = NewKey(), cntrKey = NewKey();
                lock (s)
                {
                    s.ApproveDevCount++;
                    s.NingBoTokens[appToken] = (syncKey, cntrKey);
                }
                token = new JObject
                {
                    ["expirein"] = DateTimeOffset.Now.AddHours(2).ToUnixTimeMilliseconds(),
                    ["APP_Token"] = appToken,
                    ["SyncKey"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(syncKey)),
                    ["CntrKey"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(cntrKey)),
                };
            }
            catch (BankError e)
            {
                token = new JObject { ["errorCode"] = "ZLJX_AUTH", ["errorMsg"] = e.Message };
            }
            string data = new JObject { ["Data"] = token }.ToString(Formatting.None);
            string sign = Convert.ToBase64String(bankKey.SignData(Encoding.UTF8.GetBytes(data), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
            await ctx.Response.WriteAsync(new JObject { ["ScrtSgn"] = AesEncrypt(sign, aesKey), ["ScrtData"] = AesEncrypt(data, aesKey), ["ScrtKey"] = "" }.ToString(Formatting.None));
            return;
        }
        (string SyncKey, string CntrKey) keys;
        bool known;
        lock (s) known = s.NingBoTokens.TryGetValue(ctx.Request.Headers["APP_Token"].ToString(), out keys);
        if (!known)
        {
            ctx.Response.StatusCode = 401;
            await ctx.Response.WriteAsync("{\"errorCode\":\"ZLJX_TOKEN\",\"errorMsg\":\"开发者令牌无效\"}");
            return;
        }
        string callKey = AesDecrypt(entity.Value<string>("ScrtKey"), keys.SyncKey);
        JObject result;
        try
        {
            var data = (JObject)NingBoOpen(s, entity, callKey, keys.CntrKey)["Data"];
            lock (s) result = NingBoDispatch(s, path.Split('/').Last(), data, $"{ctx.Request.Scheme}://{ctx.Request.Host}");
            result["errorCode"] = "000000";
            result["errorMsg"] = "成功";
        }
        catch (BankError e)
        {
            result = new JObject { ["errorCode"] = "ZLJX_ERROR", ["errorMsg"] = e.Message };
        }
        string reply = new JObject { ["Data"] = result }.ToString(Formatting.None);
        await ctx.Response.WriteAsync(new JObject { ["ScrtSgn"] = AesEncrypt(SHA256.HashData(Encoding.UTF8.GetBytes(reply)), keys.CntrKey), ["ScrtData"] = AesEncrypt(reply, callKey), ["ScrtKey"] = "" }.ToString(Formatting.None));
    }

    private static JObject NingBoDispatch(Store s, string service, JObject q, string baseUrl)
    {
        string orderNo = q.Value<string>("merSeqNo");
        switch (service)
        {
            case "directQrCodeTransfer":
                {
                    if (string.IsNullOrEmpty(orderNo) || s.Orders.ContainsKey(orderNo)) throw new BankError("商户流水号为空或重复");
                    decimal amount = Money(q["trxAmt"]);
                    if (amount <= 0) throw new BankError("交易金额必须大于0");
                    var order = new Order { Bank = "NingBo", OrderNo = orderNo, Amount = amount, MerchantID = q.Value<string>("merId"), Customer = q.Value<string>("merchantUserId") ?? "", BankOrderNo = s.NextId("NB"), Request = q };
                    s.Orders[orderNo] = order;
                    return new JObject { ["transSeqNo"] = order.BankOrderNo, ["frontUrl"] = $"{baseUrl}/ningbo/cashier/{orderNo}" };
                }
            case "queryOrder":
                return s.Orders.TryGetValue(orderNo ?? "", out var found) && found.Bank == "NingBo"
                    ? new JObject { ["merId"] = found.MerchantID, ["merSeqNo"] = orderNo, ["transSeqNo"] = found.BankOrderNo, ["transStatus"] = found.Paid ? "00" : "80" }
                    : new JObject { ["merId"] = q["merId"], ["merSeqNo"] = orderNo, ["transStatus"] = "90" };
            case "cloudRegister":
                {
                    string customerId = q.Value<string>("customerId");
                    if (string.IsNullOrEmpty(customerId)) throw new BankError("客户号不能为空");
                    if (q.Value<string>("transTp") == "1")
                    {
                        if (!s.NingBoCustomers.Remove(customerId)) throw new BankError("客户未签约");
                        return new JObject { ["signNo"] = "" };
                    }
                    var customer = (JObject)q.DeepClone();
                    customer["signNo"] = s.NextId("SIGN");
                    customer["openDate"] = DateTime.Now.ToString("yyyyMMdd");
                    s.NingBoCustomers[customerId] = customer;
                    return new JObject { ["signNo"] = customer["signNo"], ["codeUrl"] = $"{baseUrl}/ningbo/sign/{customer["signNo"]}" };
                }
            case "balanceQuery":
                {
                    var customer = NingBoCustomer(s, q.Value<string>("customerId"));
                    string balance = Yuan(s.Balance(q.Value<string>("customerId")));
                    return new JObject { ["acctName"] = customer["customerName"], ["acctOpenDate"] = customer["openDate"], ["balance"] = balance, ["totalPledgeAmt"] = "0.00", ["totalAuthOd"] = "0.00", ["availableBal"] = balance };
                }
            case "cashOrder":
                {
                    NingBoCustomer(s, q.Value<string>("customerId"));
                    if (string.IsNullOrEmpty(orderNo)) throw new BankError("商户流水号不能为空");
                    if (string.IsNullOrEmpty(q.Value<string>("rcvAcctNo"))) throw new BankError("收款账号不能为空");
                    var entry = s.Debit(q.Value<string>("customerId"), orderNo, "CASH", Money(q["trxAmt"]));
                    return new JObject { ["trxAmt"] = q["trxAmt"], ["merId"] = q["merId"], ["merSeqNo"] = orderNo, ["transSeqNo"] = entry.JrnNo, ["clearDate"] = entry.Time.ToString("yyyyMMdd"), ["transStatus"] = "00" };
                }
            default:
                throw new BankError("不支持的服务:" + service);
        }
    }

    private static JObject NingBoCustomer(Store s, string customerId) =>
        s.NingBoCustomers.TryGetValue(customerId ?? "", out var customer) ? customer : throw new BankError("客户未签约");

    /// <summary>
    /// Posts a paid order's notice encrypted for the merchant and reads its encrypted reply.
    /// </summary>
    private static async Task<object> NingBoNotice(IHttpClientFactory http, Store s, string url, Order order, bool tamper)
    {
        string data = new JObject
        {
            ["realTrxAmt"] = Yuan(order.Amount),
            ["trxAmt"] = Yuan(order.Amount),
            ["clearDate"] = order.PaidTime.ToString("yyyyMMdd"),
            ["transDate"] = order.PaidTime.ToString("yyyyMMdd"),
            ["transSeqNo"] = order.BankOrderNo,
            ["payMethod"] = order.Request.Value<string>("scanChannel") ?? "",
            ["merSeqNo"] = order.OrderNo,
            ["merId"] = order.MerchantID,
            ["ChannelId"] = order.ThirdOrderNo,
            ["transStatus"] = "00",
        }.ToString(Formatting.None);
        string key = NewKey();
        using var merchantKey = s.Keys.Public("ningbo_merchant.pub");
        var notice = new JObject
        {
            ["ScrtSgn"] = AesEncrypt(SHA256.HashData(Encoding.UTF8.GetBytes(data)), key),
            ["ScrtData"] = AesEncrypt(tamper ? data.Replace("\"transStatus\":\"00\"", "\"transStatus\":\"01\"") : data, key),
            ["ScrtKey"] = Convert.ToBase64String(merchantKey.Encrypt(Encoding.UTF8.GetBytes(key), RSAEncryptionPadding.Pkcs1)),
        };
        var (status, body) = await PostJson(http, url, notice.ToString(Formatting.None));
        string reply = null;
        try
        {
            var entity = JObject.Parse(body);
            using var bankKey = s.Keys.Private("ningbo_bank.key");
            string replyKey = Encoding.UTF8.GetString(bankKey.Decrypt(Convert.FromBase64String(entity.Value<string>("ScrtKey")), RSAEncryptionPadding.Pkcs1));
            reply = AesDecrypt(entity.Value<string>("ScrtData"), replyKey);
        }
        catch (Exception e) when (e is JsonException or FormatException or CryptographicException or ArgumentNullException)
        {
        }
        return new { status, body, reply };
    }
}
