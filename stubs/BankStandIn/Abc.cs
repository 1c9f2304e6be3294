// Stand-in for the ABC servlets: one JSON envelope {Message, Signature-Algorithm, Signature} per
// request, dispatched on TrxRequest.TrxType; every reply is MSG.Message.TrxResponse signed SHA1withRSA
// over the GB2312 bytes of the compact Message. Notices are MSG=Base64(UTF-8 XML).
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Formatting = Newtonsoft.Json.Formatting;

namespace BankStandIn;

public static partial class StandIn
{
    private static async Task Abc(HttpContext ctx, Store s)
    {
        string body = await new StreamReader(ctx.Request.Body, Encoding.UTF8).ReadToEndAsync();
        using var doc = JsonDocument.Parse(body);
        string msg = doc.RootElement.GetProperty("Message").GetRawText();
        var message = JObject.Parse(msg);
        var request = (JObject)message["TrxRequest"];
        string trxType = request.Value<string>("TrxType");
        JObject response;
        try
        {
            using var merchantKey = s.Keys.Certificate("abc_merchant.cer");
            if (!merchantKey.VerifyData(Encoding.UTF8.GetBytes(msg), Convert.FromBase64String(doc.RootElement.GetProperty("Signature").GetString() ?? ""), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1))
                throw new BankError("商户签名验证失败");
            lock (s) response = AbcDispatch(s, trxType, request, message["Merchant"] as JObject, $"{ctx.Request.Scheme}://{ctx.Request.Host}");
            response["ReturnCode"] = "0000";
            response["ErrorMessage"] = "交易成功";
        }
        catch (Exception e) when (e is BankError or FormatException)
        {
            response = new JObject { ["ReturnCode"] = "9999", ["ErrorMessage"] = e.Message };
        }
        response["TrxType"] = trxType;
        var reply = new JObject { ["Version"] = "V3.0.0", ["Format"] = "JSON", ["Merchant"] = message["Merchant"], ["TrxResponse"] = response };
        string text = Normalize(reply);
        using var bankKey = s.Keys.Private("abc_bank.key");
        string sign = Convert.ToBase64String(bankKey.SignData(Encoding.GetEncoding("gb2312").GetBytes(text), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
        ctx.Response.ContentType = "application/json; charset=utf-8";
        await ctx.Response.WriteAsync("{\"MSG\":{\"Message\":" + text + ",\"Signature-Algorithm\":\"SHA1withRSA\",\"Signature\":\"" + sign + "\"}}");
    }

    private static JObject AbcDispatch(Store s, string trxType, JObject q, JObject merchant, string baseUrl)
    {
        string now = DateTime.Now.ToString("yyyyMMdd"), time = DateTime.Now.ToString("HHmmss");
        switch (trxType)
        {
            case "OLScanPayOrderReq":
            case "PayReq":
                {
                    var o = q["Order"] as JObject ?? throw new BankError("缺少订单信息");
                    string orderNo = o.Value<string>("OrderNo");
                    if (string.IsNullOrEmpty(orderNo)) throw new BankError("订单号不能为空");
                    if (s.Orders.ContainsKey(orderNo)) throw new BankError("订单号重复");
                    decimal amount = Money(o["OrderAmount"]);
                    if (amount <= 0) throw new BankError("订单金额必须大于0");
                    decimal split = (o["SplitAccInfoItems"] as JArray ?? new JArray()).Sum(i => Money(i["SplitAmount"]));
                    if (split > amount) throw new BankError("分账明细出金总和大于订单金额");
                    s.Orders[orderNo] = new Order { Bank = "ABC", OrderNo = orderNo, Amount = amount, NotifyUrl = q.Value<string>("ResultNotifyURL"), MerchantID = merchant?.Value<string>("MerchantID"), Request = q };
                    return trxType == "PayReq"
                        ? new JObject { ["PaymentURL"] = $"{baseUrl}/abc/pay/{orderNo}" }
                        : new JObject { ["OrderNo"] = orderNo, ["OrderAmount"] = Yuan(amount), ["ScanPayQRURL"] = $"{baseUrl}/abc/scanpay/{orderNo}" };
                }
            case "Query":
                {
                    var order = AbcOrder(s, q.Value<string>("OrderNo"));
                    var o = (JObject)order.Request["Order"];
                    var record = new JObject
                    {
                        ["PayTypeID"] = o["PayTypeID"],
                        ["OrderNo"] = order.OrderNo,
                        ["OrderDate"] = o["OrderDate"],
                        ["OrderTime"] = o["OrderTime"],
                        ["OrderAmount"] = Yuan(order.Amount),
                        ["Status"] = order.Paid ? "04" : "01",
                        ["OrderDesc"] = o["OrderDesc"],
                        ["ThirdOrderNo"] = order.ThirdOrderNo,
                        ["szAccDate"] = order.Paid ? order.PaidTime.ToString("yyyyMMddHHmmss") : "",
                        ["SplitAccInfoItems"] = o["SplitAccInfoItems"],
                        ["OrderItems"] = o["OrderItems"],
                    };
                    return new JObject { ["OrderNo"] = order.OrderNo, ["Order"] = Convert.ToBase64String(Encoding.GetEncoding("gb2312").GetBytes(record.ToString(Formatting.None))) };
                }
            case "Refund":
                {
                    var order = AbcOrder(s, q.Value<string>("OrderNo"));
                    decimal amount = Money(q["TrxAmount"]);
                    if (!order.Paid) throw new BankError("原订单未支付");
                    if (amount <= 0 || amount > order.Amount - order.Refunded) throw new BankError("退款金额超过可退金额");
                    string refundNo = q.Value<string>("NewOrderNo");
                    if (string.IsNullOrEmpty(refundNo) || s.Refunds.ContainsKey(refundNo)) throw new BankError("退款交易编号为空或重复");
                    order.Refunded += amount;
                    s.Refunds[refundNo] = new JObject { ["OrderNo"] = order.OrderNo, ["TrxAmount"] = Yuan(amount) };
                    return new JObject { ["OrderNo"] = order.OrderNo, ["NewOrderNo"] = refundNo, ["TrxAmount"] = Yuan(amount) };
                }
            case "RegisterSubmerchantInfo":
                {
                    string id = q.Value<string>("SubMerId");
                    if (string.IsNullOrEmpty(q.Value<string>("SubMerName")) || string.IsNullOrEmpty(q.Value<string>("Account"))) throw new BankError("子商户名称和账号不能为空");
                    if (string.IsNullOrEmpty(id)) id = s.NextId("SM");
                    else AbcSubMerchant(s, id);
                    var sub = (JObject)q.DeepClone();
                    sub["SubMerId"] = id;
                    sub["SerialNo"] = s.NextId("SN");
                    sub["SubMerSignNo"] = s.NextId("SG");
                    sub["MerchantID"] = merchant?.Value<string>("MerchantID");
                    sub["isPassed"] = "0";
                    s.AbcSubMerchants[id] = sub;
                    AbcSendSms(s, id);
                    return new JObject { ["SubMerId"] = id, ["SerialNo"] = sub["SerialNo"], ["SubMerSignNo"] = sub["SubMerSignNo"] };
                }
            case "SendMobileMessageForSubMer":
                AbcSubMerchant(s, q.Value<string>("SubMerId"));
                AbcSendSms(s, q.Value<string>("SubMerId"));
                return new JObject();
            case "VerifyMessageCodeAndRandomAmount":
                {
                    var sub = AbcSubMerchant(s, q.Value<string>("SubMerchantNo"));
                    if (!s.SmsCodes.TryGetValue(sub.Value<string>("SubMerId"), out var code) || code != q.Value<string>("VerificationCode"))
                        throw new BankError("短信验证码错误");
                    sub["isPassed"] = "1";
                    return new JObject();
                }
            case "UploadSubMerCertNew":
                {
                    var sub = AbcSubMerchant(s, q.Value<string>("SubMerNo"));
                    if (string.IsNullOrEmpty(q.Value<string>("SubMerCertFile"))) throw new BankError("文件内容不能为空");
                    string fileId = s.NextId("F");
                    sub["Files"] = (sub["Files"] as JArray ?? new JArray());
                    ((JArray)sub["Files"]).Add(fileId);
                    return new JObject { ["FileId"] = fileId, ["HostDate"] = now, ["HostTime"] = time };
                }
            case "AppendSubmerchantInfo":
                {
                    var sub = AbcSubMerchant(s, q.Value<string>("OriSubMerNo"));
                    foreach (var p in q.Properties().Where(p => p.Name != "TrxType" && p.Value.Type != JTokenType.Null)) sub[p.Name] = p.Value;
                    return new JObject { ["SubMerId"] = sub["SubMerId"], ["SubMerSignNo"] = sub["SubMerSignNo"] };
                }
            case "QrySubMerchantInfo":
                {
                    var sub = AbcSubMerchant(s, q.Value<string>("SubMerId"));
                    var result = new JObject { ["MerchantName"] = sub["MerchantID"], ["StatusMessage"] = sub.Value<string>("isPassed") == "1" ? "已审核" : "待验证" };
                    foreach (var name in new[] { "SubMerId", "SubMerName", "SubMerType", "CertificateType", "CertificateNo", "ContactName", "CompanyCertType", "CompanyCertNo", "CompanyName", "NotifyUrl", "SubMerSignNo", "isPassed" })
                        result[name] = sub[name];
                    result["SubMerchantType"] = sub["SubMerType"];
                    result["MerMobileNo"] = sub["MerMobilePhone"];
                    result["Status"] = sub["isPassed"];
                    result["AccountRecords"] = new JArray { new JArray { new JObject
                    {
                        ["Account"] = sub["Account"],
                        ["AccountName"] = sub["AccountName"],
                        ["AccountType"] = sub["AccountType"],
                        ["MobilePhone"] = sub["MobilePhone"],
                        ["AccStatus"] = sub["isPassed"],
                        ["IsABCAccount"] = (sub.Value<string>("BankName") ?? "").Contains("农业银行") ? "1" : "0",
                    } } };
                    return result;
                }
            case "QrySubMerReviewStatus":
                {
                    var sub = AbcSubMerchant(s, q.Value<string>("SubMerchantNo"));
                    return new JObject { ["Account"] = sub["Account"], ["isPassed"] = sub["isPassed"] };
                }
            case "SubsidyTransfer":
                {
                    AbcSubMerchant(s, q.Value<string>("RemitterSubMerchantNo"));
                    AbcSubMerchant(s, q.Value<string>("RemitteeSubMerchantNo"));
                    decimal amount = Money(q["Amount"]);
                    s.Debit(q.Value<string>("RemitterSubMerchantNo"), q.Value<string>("OrderNo"), "SUBSIDY", amount);
                    s.Credit(q.Value<string>("RemitteeSubMerchantNo"), q.Value<string>("OrderNo"), "SUBSIDY", amount);
                    return new JObject();
                }
            case "BatchRegister":
                {
                    string orderNo = q.Value<string>("OrderNo");
                    if (string.IsNullOrEmpty(orderNo) || s.AbcBatches.ContainsKey(orderNo)) throw new BankError("订单号为空或重复");
                    var items = q["OrderData"] as JArray ?? new JArray();
                    if (items.Count == 0) throw new BankError("订单明细不能为空");
                    foreach (var item in items) AbcSubMerchant(s, item.Value<string>("SubMerchantNo"));
                    decimal total = items.Sum(i => Money(i["SubAmt"]));
                    if (total > Money(q["OrderAmount"])) throw new BankError("明细金额之和大于订单金额");
                    var batch = (JObject)q.DeepClone();
                    batch["SerialNumber"] = s.NextId("B");
                    batch["Status"] = "0001";
                    s.AbcBatches[orderNo] = batch;
                    return new JObject { ["TotalCount"] = items.Count.ToString(), ["TotalAmount"] = Yuan(total), ["HostDate"] = now, ["HostTime"] = time, ["SerialNumber"] = batch["SerialNumber"] };
                }
            case "ThirdConfirmTranslog":
                {
                    if (!s.AbcBatches.TryGetValue(q.Value<string>("OrderNo") ?? "", out var batch)) throw new BankError("同步订单不存在");
                    if (!string.IsNullOrEmpty(q.Value<string>("BatchNo")) && q.Value<string>("BatchNo") != batch.Value<string>("SerialNumber")) throw new BankError("批次号不符");
                    if (batch.Value<string>("Status") == "0000") throw new BankError("订单已确认");
                    batch["Status"] = "0000";
                    foreach (var item in batch["OrderData"]) s.Credit(item.Value<string>("SubMerchantNo"), batch.Value<string>("OrderNo"), "SYNC", Money(item["SubAmt"]));
                    return new JObject();
                }
            case "QueryRealTimeRegister":
                {
                    if (!s.AbcBatches.TryGetValue(q.Value<string>("OrderNo") ?? "", out var batch)) throw new BankError("同步订单不存在");
                    return new JObject
                    {
                        ["MerchantNo"] = merchant?.Value<string>("MerchantID"),
                        ["RequestNo"] = batch["RequestNo"],
                        ["OrderNo"] = batch["OrderNo"],
                        ["SubMerchantNo"] = q["SubMerchantNo"],
                        ["Status"] = batch["Status"],
                    };
                }
            case "QrySubMerAcctBlc":
                {
                    var sub = AbcSubMerchant(s, q.Value<string>("SubMerId"));
                    return new JObject { ["MerchantName"] = sub["SubMerName"], ["SubMerId"] = sub["SubMerId"], ["Balance"] = Yuan(s.Balance(sub.Value<string>("SubMerId"))), ["SubMerchantAccNo"] = sub["Account"] };
                }
            case "PayForAnother":
                {
                    var sub = AbcSubMerchant(s, q.Value<string>("SubMerId"));
                    var entry = s.Debit(sub.Value<string>("SubMerId"), q.Value<string>("OrderNo"), "OUTPAY", Money(q["TrxAmount"]));
                    return new JObject { ["OrderNo"] = q["OrderNo"], ["ABC"] = new JObject { ["AccDate"] = now, ["JrnNo"] = entry.JrnNo } };
                }
            case "Settle":
            case "DownloadStatement":
            case "SettleAliWxDZH":
                {
                    string date = Day(q.Value<string>(trxType == "DownloadStatement" ? "StatementDate" : "SettleDate"));
                    bool deposits = trxType == "SettleAliWxDZH";
                    var rows = s.Orders.Values.Where(o => o.Bank == "ABC" && o.Paid && o.PaidTime.ToString("yyyyMMdd") == date && (o.Request.Value<string>("TrxType") == "PayReq") == deposits)
                        .Select(o => $"{o.OrderNo}|{Yuan(o.Amount)}|{Yuan(o.Refunded)}|{o.PaidTime:yyyyMMddHHmmss}|{o.ThirdOrderNo}");
                    string records = string.Join("^^", rows.Prepend("OrderNo|OrderAmount|RefundAmount|PayTime|ThirdOrderNo"));
                    return trxType == "DownloadStatement"
                        ? new JObject { ["Statement"] = records }
                        : new JObject { ["SettleDate"] = date, ["SettleType"] = trxType, ["DetailRecords"] = records };
                }
            case "CheckSubMerAccDetailNew":
            case "CheckGuarantedFundAccDetail":
                {
                    string date = Day(q.Value<string>("AccDate"));
                    string account = trxType == "CheckSubMerAccDetailNew" ? AbcSubMerchant(s, q.Value<string>("SubMerchantNo")).Value<string>("SubMerId") : null;
                    var entries = s.Ledger.Where(e => (account == null || e.Account == account) && e.Time.ToString("yyyyMMdd") == date).ToList();
                    var result = new JObject
                    {
                        ["DetailTable"] = string.Join("^^", entries.Select(e => $"{e.Time:yyyyMMdd}|{e.JrnNo}|{e.Account}|{e.OrderNo}|{e.Type}|{Yuan(e.Amount)}").Prepend("AccDate|JrnNo|SubMerchantNo|OrderNo|TrxType|Amount")),
                        ["NumEntryRec"] = entries.Count.ToString(),
                        ["JrnNo"] = entries.LastOrDefault()?.JrnNo ?? "",
                    };
                    if (account != null) result["NextPage"] = "0";
                    return result;
                }
            case "QuerySubMerTransDetail":
                {
                    string account = AbcSubMerchant(s, q.Value<string>("SubMerchantNo")).Value<string>("SubMerId");
                    string from = Day(q.Value<string>("sDate")), to = Day(q.Value<string>("eDate")), orderNo = q.Value<string>("OrderNo");
                    var entries = s.Ledger.Where(e => e.Account == account && string.CompareOrdinal(e.Time.ToString("yyyyMMdd"), from) >= 0 && string.CompareOrdinal(e.Time.ToString("yyyyMMdd"), to) <= 0 && (string.IsNullOrEmpty(orderNo) || e.OrderNo == orderNo));
                    return new JObject { ["TrxList"] = string.Join("||", entries.Select(e => $"{account}^{e.OrderNo}^{e.Type}^0000^{Yuan(e.Amount)}^{e.Time:yyyyMMddHHmmss}")) };
                }
            default:
                throw new BankError("不支持的交易类型:" + trxType);
        }
    }

    private static string Day(string date) => (date ?? DateTime.Now.ToString("yyyyMMdd")).Replace("-", "").Replace("/", "");

    private static Order AbcOrder(Store s, string orderNo) =>
        s.Orders.TryGetValue(orderNo ?? "", out var order) && order.Bank == "ABC" ? order : throw new BankError("订单不存在");

    private static JObject AbcSubMerchant(Store s, string id) =>
        s.AbcSubMerchants.TryGetValue(id ?? "", out var sub) ? sub : throw new BankError("子商户不存在:" + id);

    private static void AbcSendSms(Store s, string subMerId)
    {
        string code = RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
        s.SmsCodes[subMerId] = code;
        s.SmsByMobile[s.AbcSubMerchants[subMerId].Value<string>("MobilePhone") ?? subMerId] = code;
    }

    /// <summary>
    /// A paid order credits each split line to its merchant, or the whole amount to the platform.
    /// </summary>
    private static void AbcCreditSplits(Store s, Order order)
    {
        var splits = order.Request["Order"]?["SplitAccInfoItems"] as JArray;
        if (splits == null || splits.Count == 0) s.Credit(order.MerchantID, order.OrderNo, "PAY", order.Amount);
        else foreach (var split in splits) s.Credit(split.Value<string>("SplitMerchantID"), order.OrderNo, "PAY", Money(split["SplitAmount"]));
    }

    /// <summary>
    /// MSG value of a notice: Base64 of the UTF-8 XML whose Message is signed over its GB2312 bytes.
    /// </summary>
    internal static string AbcNotice(Store s, IDictionary<string, string> fields, bool tamper)
    {
        var xml = new XmlDocument();
        xml.LoadXml("<MSG><Message><TrxResponse>" + string.Concat(fields.Select(f => $"<{f.Key}>{SecurityElement.Escape(f.Value ?? "")}</{f.Key}>")) + "</TrxResponse></Message></MSG>");
        var message = xml.DocumentElement.SelectSingleNode("Message");
        using var bankKey = s.Keys.Private("abc_bank.key");
        string sign = Convert.ToBase64String(bankKey.SignData(Encoding.GetEncoding("gb2312").GetBytes(message.InnerXml), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
        if (tamper) message.FirstChild.FirstChild.InnerText = "9999";
        string text = xml.OuterXml.Replace("</Message>", "</Message><Signature-Algorithm>SHA1withRSA</Signature-Algorithm><Signature>" + sign + "</Signature>");
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }

    private static string AbcTradeNotice(Store s, Order order, bool tamper) => AbcNotice(s, new Dictionary<string, string>
    {
        ["ReturnCode"] = "0000",
        ["ErrorMessage"] = "交易成功",
        ["MerchantID"] = order.MerchantID,
        ["TrxType"] = "PayResult",
        ["OrderNo"] = order.OrderNo,
        ["Amount"] = Yuan(order.Amount),
        ["BatchNo"] = order.PaidTime.ToString("yyyyMMdd"),
        ["VoucherNo"] = order.ThirdOrderNo,
        ["HostDate"] = order.PaidTime.ToString("yyyy/MM/dd"),
        ["HostTime"] = order.PaidTime.ToString("HH:mm:ss"),
        ["PayType"] = "EP",
        ["NotifyType"] = "ServerNotify",
        ["AccDate"] = order.PaidTime.ToString("yyyyMMdd"),
        ["ThirdOrderNo"] = order.ThirdOrderNo,
    }, tamper);

    /// <summary>
    /// POST /notify/abc-merchant/{subMerId}?url=: posts the review result of a sub-merchant.
    /// </summary>
    private static async Task<IResult> AbcMerchantNotice(string subMerId, string url, bool? tamper, Store s, IHttpClientFactory http)
    {
        JObject sub;
        lock (s)
        {
            if (!s.AbcSubMerchants.TryGetValue(subMerId, out sub)) return Results.NotFound(new { error = "子商户不存在" });
        }
        string msg = AbcNotice(s, new Dictionary<string, string>
        {
            ["ReturnCode"] = "0000",
            ["MerchantID"] = sub.Value<string>("MerchantID"),
            ["SubMerchantNo"] = subMerId,
            ["isPassed"] = sub.Value<string>("isPassed"),
            ["Account"] = sub.Value<string>("Account"),
            ["SerialNo"] = sub.Value<string>("SerialNo"),
        }, tamper == true);
        return Results.Ok(new { subMerId, url, reply = await PostForm(http, url, msg) });
    }
}
