// Stand-in for the ICBC api/jft/api paths: form posts signed SHA256withRSA over the path and the
// sorted non-empty fields; replies {"response_biz_content":{...},"sign":...} signed SHA1withRSA over
// the compact content, which echoes msg_id. Notices are JSON {signData, notifyData (Base64 JSON),
// signType}.
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BankStandIn;

public static partial class StandIn
{
    private static async Task Icbc(HttpContext ctx, Store s, string api)
    {
        var form = await ctx.Request.ReadFormAsync();
        var fields = form.Where(f => f.Key != "sign").Select(f => new KeyValuePair<string, string>(f.Key, f.Value.ToString())).ToList();
        string signString = ctx.Request.Path.Value + "?" + string.Join("&", fields.Where(p => !string.IsNullOrEmpty(p.Value)).OrderBy(p => p.Key).Select(p => $"{p.Key}={p.Value}"));
        JObject content;
        try
        {
            using var merchantKey = s.Keys.Public("icbc_merchant.pub");
            if (!merchantKey.VerifyData(Encoding.UTF8.GetBytes(signString), Convert.FromBase64String(form["sign"].ToString()), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
                throw new BankError("签名验证失败");
            // The timestamp is Beijing time; one more than 10 minutes off the bank clock has expired.
            if (!DateTime.TryParseExact(form["timestamp"].ToString(), "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var timestamp)
                || Math.Abs((timestamp - DateTime.UtcNow.AddHours(8)).TotalMinutes) > 10)
                throw new BankError("时间戳无效或已过期");
            var biz = JObject.Parse(form["biz_content"].ToString());
            lock (s) content = IcbcDispatch(s, api, biz, $"{ctx.Request.Scheme}://{ctx.Request.Host}");
            content["return_code"] = "0";
            content["return_msg"] = "success";
        }
        catch (Exception e) when (e is BankError or FormatException or JsonException)
        {
            content = new JObject { ["return_code"] = "1", ["return_msg"] = e.Message };
        }
        content["msg_id"] = form["msg_id"].ToString();
        string text = Normalize(content);
        using var bankKey = s.Keys.Private("icbc_bank.key");
        string sign = Convert.ToBase64String(bankKey.SignData(Encoding.UTF8.GetBytes(text), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
        ctx.Response.ContentType = "application/json; charset=utf-8";
        await ctx.Response.WriteAsync("{\"response_biz_content\":" + text + ",\"sign\":\"" + sign + "\"}");
    }

    private static JObject IcbcDispatch(Store s, string api, JObject q, string baseUrl)
    {
        switch (api)
        {
            case "pay/gen/pay/order/qrcode/V2":
                {
                    string orderNo = q.Value<string>("outOrderId");
                    if (string.IsNullOrEmpty(orderNo) || s.Orders.ContainsKey(orderNo)) throw new BankError("外部订单号为空或重复");
                    decimal amount = Money(q["payAmount"]);
                    if (amount <= 0) throw new BankError("支付金额必须大于0");
                    var subs = q["subOrders"] as JArray ?? new JArray();
                    if (q.Value<string>("payType") == "02" && (subs.Count == 0 || subs.Sum(o => Money(o["pA"])) != amount))
                        throw new BankError("合并订单的子订单金额之和须等于支付金额");
                    s.Orders[orderNo] = new Order { Bank = "ICBC", OrderNo = orderNo, Amount = amount, NotifyUrl = q.Value<string>("notifyUrl"), MerchantID = q.Value<string>("outVendorId"), BankOrderNo = s.NextId("ICBC"), Request = q };
                    return new JObject { ["qrcode"] = $"{baseUrl}/icbc/qrcode/{orderNo}", ["outUserId"] = q["outUserId"] };
                }
            case "pay/query/order/V1":
                {
                    var order = IcbcOrder(s, q.Value<string>("outOrderId"), q.Value<string>("icbcOrderId"));
                    var result = new JObject
                    {
                        ["orderStatus"] = order.Refunded > 0 ? "6" : order.Paid ? "1" : "0",
                        ["icbcOrderId"] = order.BankOrderNo,
                        ["jOrderId"] = order.BankOrderNo,
                        ["serialNo"] = order.ThirdOrderNo,
                        ["outVendorId"] = order.MerchantID,
                        ["outOrderId"] = order.OrderNo,
                        ["appId"] = order.Request["appId"],
                        ["payAmount"] = Yuan(order.Amount),
                        ["orderCreateDate"] = order.Created.ToString("yyyyMMdd"),
                        ["orderCreateTime"] = order.Created.ToString("HHmmss"),
                    };
                    if (order.Paid)
                    {
                        result["payMethod"] = "1";
                        result["payCompleteDate"] = order.PaidTime.ToString("yyyyMMdd");
                        result["payCompleteTime"] = order.PaidTime.ToString("HHmmss");
                    }
                    return result;
                }
            case "pay/refund/accept/V1":
                {
                    var order = IcbcOrder(s, q.Value<string>("orderId"), null);
                    string refundId = q.Value<string>("refundId");
                    decimal amount = Money(q["refundAmount"]);
                    if (!order.Paid) throw new BankError("原订单未支付");
                    if (string.IsNullOrEmpty(refundId) || s.Refunds.ContainsKey(refundId)) throw new BankError("退款编号为空或重复");
                    if (amount <= 0 || amount > order.Amount - order.Refunded) throw new BankError("退款金额超过可退金额");
                    order.Refunded += amount;
                    var refund = (JObject)q.DeepClone();
                    refund["jRefundId"] = s.NextId("R");
                    refund["acceptTime"] = DateTime.Now.ToString("yyyyMMddHHmmss");
                    refund["refundStatus"] = "0";
                    s.Refunds[refundId] = refund;
                    var subs = new JArray((q["subOrders"] as JArray ?? new JArray()).Select(o => new JObject { ["ec"] = "0", ["em"] = "success", ["ri"] = o["ri"], ["rs"] = "0", ["rra"] = Money(o["pa"]), ["jda"] = Money(o["pa"]) }));
                    return new JObject { ["subOrders"] = subs };
                }
            case "pay/refund/query/V1":
                {
                    string refundId = q.Value<string>("refundId");
                    if (!s.Refunds.TryGetValue(refundId ?? "", out var refund) || !refund.ContainsKey("jRefundId")) throw new BankError("退款不存在");
                    var order = s.Orders[refund.Value<string>("orderId")];
                    return new JObject
                    {
                        ["refundId"] = refundId,
                        ["orderId"] = order.OrderNo,
                        ["jOrderId"] = order.BankOrderNo,
                        ["jRefundId"] = refund["jRefundId"],
                        ["payAmount"] = Yuan(order.Amount),
                        ["refundAmount"] = refund["refundAmount"],
                        ["realRefundAmount"] = refund["refundAmount"],
                        ["refundStatus"] = refund["refundStatus"],
                        ["acceptTime"] = refund["acceptTime"],
                        ["CompleteTime"] = refund["completeTime"],
                    };
                }
            case "vendor/pic/upload/V1":
                {
                    string pic = q.Value<string>("PicStream");
                    if (string.IsNullOrEmpty(pic)) throw new BankError("图片内容不能为空");
                    string key = "IMG" + Convert.ToHexString(SHA256.HashData(Convert.FromBase64String(pic)))[..16];
                    s.IcbcImages[key] = q.Value<string>("OutVendorID");
                    return new JObject { ["imageKey"] = key };
                }
            case "vendor/info/register/V2":
            case "vendor/info/modify/V1":
                {
                    string vendorId = q.Value<string>("outVendorId");
                    bool register = api.StartsWith("vendor/info/register");
                    if (string.IsNullOrEmpty(vendorId)) throw new BankError("商户编号不能为空");
                    if (register == s.IcbcVendors.ContainsKey(vendorId)) throw new BankError(register ? "商户已进件" : "商户不存在");
                    foreach (var p in q.Properties().Where(p => p.Name.Contains("Pic") && !string.IsNullOrEmpty(p.Value.ToString())))
                        if (!s.IcbcImages.ContainsKey(p.Value.ToString())) throw new BankError("图片不存在:" + p.Name);
                    var vendor = register ? new JObject { ["vendorStatus"] = "9", ["auditStatus"] = "0" } : s.IcbcVendors[vendorId];
                    foreach (var p in q.Properties().Where(p => !string.IsNullOrEmpty(p.Value.ToString()))) vendor[p.Name] = p.Value;
                    s.IcbcVendors[vendorId] = vendor;
                    return register
                        ? new JObject { ["outVendorId"] = vendorId, ["vendorStatus"] = vendor["vendorStatus"], ["auditStatus"] = vendor["auditStatus"] }
                        : new JObject { ["outVendorId"] = vendorId };
                }
            case "vendor/info/query/V1":
                {
                    string vendorId = q.Value<string>("outVendorId");
                    if (!s.IcbcVendors.TryGetValue(vendorId ?? "", out var vendor)) throw new BankError("商户不存在");
                    return (JObject)vendor.DeepClone();
                }
            default:
                throw new BankError("不支持的接口:" + api);
        }
    }

    private static Order IcbcOrder(Store s, string orderNo, string icbcOrderNo) =>
        s.Orders.Values.FirstOrDefault(o => o.Bank == "ICBC" && (o.OrderNo == orderNo || (!string.IsNullOrEmpty(icbcOrderNo) && o.BankOrderNo == icbcOrderNo))) ?? throw new BankError("订单不存在");

    private static JObject IcbcTradeNoticeContent(Order order, string orderStatus) => new()
    {
        ["txCode"] = "0001",
        ["respCode"] = "0",
        ["respMsg"] = "success",
        ["trxAmount"] = Yuan(order.Amount),
        ["payMethod"] = "1",
        ["orderStatus"] = orderStatus,
        ["orderId"] = order.OrderNo,
        ["completeDate"] = order.PaidTime.ToString("yyyyMMdd"),
        ["completeTime"] = order.PaidTime.ToString("HHmmss"),
        ["appId"] = order.Request["appId"],
        ["vendorId"] = order.MerchantID,
        ["userId"] = order.Request["outUserId"],
        ["icbcOrderId"] = order.BankOrderNo,
        ["jOrderId"] = order.BankOrderNo,
    };

    /// <summary>
    /// Posts a notice and checks the reply's signature with the merchant's public key.
    /// </summary>
    private static async Task<object> IcbcNotice(IHttpClientFactory http, Store s, string url, JObject notice, bool tamper)
    {
        string notifyData = Convert.ToBase64String(Encoding.UTF8.GetBytes(notice.ToString(Formatting.None)));
        using var bankKey = s.Keys.Private("icbc_bank.key");
        string signData = Convert.ToBase64String(bankKey.SignData(Encoding.UTF8.GetBytes(notifyData), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
        if (tamper) notifyData = Convert.ToBase64String(Encoding.UTF8.GetBytes(notice.ToString(Formatting.None).Replace("\"respCode\":\"0\"", "\"respCode\":\"1\"")));
        var (status, body) = await PostJson(http, url, new JObject { ["signData"] = signData, ["notifyData"] = notifyData, ["signType"] = "RSA2" }.ToString(Formatting.None));
        bool replySigned = false;
        try
        {
            var reply = JObject.Parse(body);
            string signed = $"\"response_biz_content\":{reply["response_biz_content"].ToString(Formatting.None)},\"sign_type\":\"{reply.Value<string>("sign_type")}\"";
            using var merchantKey = s.Keys.Public("icbc_merchant.pub");
            replySigned = merchantKey.VerifyData(Encoding.UTF8.GetBytes(signed), Convert.FromBase64String(reply.Value<string>("sign")), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        }
        catch (Exception e) when (e is JsonException or FormatException or ArgumentNullException or NullReferenceException)
        {
        }
        return new { status, body, replySigned };
    }

    /// <summary>
    /// POST /notify/icbc-refund/{refundId}?url=: completes a refund and posts its notice.
    /// </summary>
    private static async Task<IResult> IcbcRefundNotice(string refundId, string url, bool? tamper, Store s, IHttpClientFactory http)
    {
        JObject notice;
        lock (s)
        {
            if (!s.Refunds.TryGetValue(refundId, out var refund) || !refund.ContainsKey("jRefundId")) return Results.NotFound(new { error = "退款不存在" });
            var order = s.Orders[refund.Value<string>("orderId")];
            refund["refundStatus"] = "1";
            refund["completeTime"] = DateTime.Now.ToString("yyyyMMddHHmmss");
            notice = IcbcTradeNoticeContent(order, "6");
            notice["txCode"] = "0002";
            notice["refundStatus"] = "1";
            notice["refundId"] = refundId;
            notice["jRefundId"] = refund["jRefundId"];
            notice["trxAmount"] = refund["refundAmount"];
        }
        return Results.Ok(new { refundId, url, reply = await IcbcNotice(http, s, url, notice, tamper == true) });
    }
}
