/*
 * Drives ICBC and Ningbo Bank operations through the example's /call endpoint. The StandIn bank
 * host pays orders, sends notices and exposes what it recorded, such as uploaded ICBC images and
 * the Ningbo token request count. Notices are checked both on the bank side, through the reply the
 * StandIn reports, and on the example side, through Hosts.Received. IcbcNingBoRuleTests checks
 * signing, reply verification and status-code mapping directly, without hosts.
 */
using System.Security.Cryptography;
using System.Text;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using QuasaRio.Payment.ICBCPay;
using QuasaRio.Payment.ICBCPay.Models.BaseModels;
using QuasaRio.Payment.ICBCPay.Payment;
using QuasaRio.Payment.NingBoPay.Models.Business;
using Xunit;

namespace QuasaRio.Payment.Tests;

/// <summary>
/// ICBC jobs J13-J15 and Ningbo Bank jobs J16-J17 through the example and the stand-in.
/// </summary>
[Collection("hosts")]
public class IcbcNingBoTests(Hosts hosts)
{
    /// <summary>
    /// Appends 10 hex characters from a GUID so IDs stay distinct on the shared hosts.
    /// </summary>
    private static string Id(string prefix) => prefix + Guid.NewGuid().ToString("N")[..10];

    /// <summary>
    /// Places a 3000-cent order split into sub-orders "a" (1000) and "b" (2000). Its notify URL
    /// points back at the example's ICBC notice route.
    /// </summary>
    private async Task<string> PlaceIcbcOrder()
    {
        string orderNo = Id("IC");
        var placed = await hosts.Call("IICBCPayment/PlaceOrder", new
        {
            OutVendorID = "V001",
            OutUserID = "U1",
            NotifyUrl = hosts.ExampleUrl + "/ICBC/PaymentNotice",
            OutOrderID = orderNo,
            PayAmount = 3000,
            PayType = 2,
            SubOrderList = new[] { new { SubOutOrderID = orderNo + "a", SubPayAmount = 1000 }, new { SubOutOrderID = orderNo + "b", SubPayAmount = 2000 } },
        });
        // return_code "0" means success, and the returned QR code URL ends with the order number.
        Assert.Equal("0", placed.Value<string>("return_code"));
        Assert.EndsWith("/icbc/qrcode/" + orderNo, placed.Value<string>("qrcode"));
        return orderNo;
    }

    [Fact]
    public async Task J13_PaymentAndRefund()
    {
        string orderNo = await PlaceIcbcOrder();
        var unpaid = await hosts.Call("IICBCPayment/QueryOrder", new { OutOrderID = orderNo });
        Assert.Equal("0", unpaid["orderStatus"]);
        // msg_id is 32 lowercase hex characters, the same form J13_ReplyWithABadSignature_Throws
        // expects in its error message.
        Assert.Matches("^[0-9a-f]{32}$", unpaid.Value<string>("msg_id"));
        await hosts.Pay(orderNo);
        Assert.Equal("1", (await hosts.Call("IICBCPayment/QueryOrder", new { OutOrderID = orderNo }))["orderStatus"]);

        string refundId = Id("IR");
        // Refunds 1000 cents of sub-order "a". rra comes back as 10, in yuan.
        var refund = await hosts.Call("IICBCRefund/ApplyRefund", new { OrderID = orderNo, RefundID = refundId, RefundAmount = 1000, SubRefundList = new[] { new { SubOrderID = orderNo + "a", SubRefundID = refundId + "a", SubRefundAmount = 1000 } } });
        Assert.Equal(10m, refund["subOrders"][0].Value<decimal>("rra"));
        var query = await hosts.Call("IICBCRefund/QueryOrder", new { RefundID = refundId });
        Assert.Equal("10.00", query.Value<string>("refundAmount"));
        // After 1000 of 3000 is refunded, 2000 remains, so asking for 2001 is refused.
        Assert.Equal("退款金额超过可退金额", (await hosts.Call("IICBCRefund/ApplyRefund", new { OrderID = orderNo, RefundID = Id("IR"), RefundAmount = 2001 })).Value<string>("return_msg"));
    }

    [Fact]
    public async Task J13_ReplyWithABadSignature_Throws()
    {
        // icbc_bank.pub is given the merchant's public key, so a genuine bank reply no longer
        // verifies.
        await using var example = hosts.ExampleVariant("--KeysDir", Hosts.KeysWith("icbc_bank.pub", "icbc_merchant.pub"));

        var error = await Assert.ThrowsAsync<InvalidOperationException>(() => example.Services.GetRequiredService<IICBCPayment>().QueryOrder(new() { OutOrderID = "X" }));

        // The failure message ends with a bracketed 32-hex value.
        Assert.Matches(@"返回参数校验失败\[[0-9a-f]{32}\]$", error.Message);
    }

    [Fact]
    public async Task J14_MerchantImagesAreUploadedFirst()
    {
        string vendorId = Id("V");
        // Registers the vendor with two pictures sent as byte arrays.
        var register = await hosts.Call("IICBCMerchant/RegisterMerchant", new
        {
            OutVendorID = vendorId,
            VendorName = "测试商户",
            CorprateIdPic1 = Encoding.UTF8.GetBytes("id-front-" + vendorId),
            CertPic = Encoding.UTF8.GetBytes("licence-" + vendorId),
        });
        Assert.Equal("0", register.Value<string>("return_code"));

        // Modifying the vendor adds a third picture.
        var modify = await hosts.Call("IICBCMerchant/ModifyMerchant", new { OutVendorID = vendorId, VendorPhone = "0571-1", OtherCertPic1 = Encoding.UTF8.GetBytes("other-" + vendorId) });
        Assert.Equal("0", modify.Value<string>("return_code"));
        var vendor = await hosts.Call("IICBCMerchant/QueryMerchant", new { OutVendorID = vendorId });
        // The StandIn records each uploaded image ID against its vendor ID.
        var images = hosts.Bank.IcbcImages.Where(i => i.Value == vendorId).Select(i => i.Key).ToHashSet();
        Assert.Equal(3, images.Count);
        // The picture fields that QueryMerchant returns hold the uploaded image IDs. This shows
        // the bytes were uploaded first and replaced by IDs.
        Assert.Equal(images, new[] { "corprateIdPic1", "certPic", "otherCertPic1" }.Select(f => vendor.Value<string>(f)).ToHashSet());
        Assert.Equal("商户不存在", (await hosts.Call("IICBCMerchant/ModifyMerchant", new { OutVendorID = Id("V") })).Value<string>("return_msg"));
    }

    [Fact]
    public async Task J15_NoticesReachTheHandlersAndTheRepliesAreSigned()
    {
        string orderNo = await PlaceIcbcOrder();
        var paid = await hosts.Pay(orderNo);
        // replySigned is the StandIn's report on the example's answer to the payment notice.
        Assert.True(paid["reply"].Value<bool>("replySigned"));
        // TrxAmount is in yuan: 3000 cents gives 30.
        Assert.Equal(30m, hosts.Received<ICBCPay.Models.Payment.TradeNotice>("ICBCPaymentNotice", n => n.OrderID == orderNo).TrxAmount);

        string refundId = Id("IR");
        await hosts.Call("IICBCRefund/ApplyRefund", new { OrderID = orderNo, RefundID = refundId, RefundAmount = 500 });
        // Asks the StandIn to send the refund notice for refundId to the given URL.
        var refunded = await hosts.Post($"{hosts.StandInUrl}/notify/icbc-refund/{refundId}?url={hosts.ExampleUrl}/ICBC/RefundNotice");
        Assert.True(JObject.Parse(refunded.Body)["reply"].Value<bool>("replySigned"));
        Assert.NotNull(hosts.Received<ICBCPay.Models.Refund.RefundNotice>("ICBCRefundNotice", n => n.RefundID == refundId));
    }

    [Fact]
    public async Task J16_NingBoRequests_TokenIsFetchedOnce()
    {
        // T and R name the request type and the result type that CommonSend uses.
        async Task<JObject> Send(string t, string r, object data) => await hosts.Call($"ICommonRequest/CommonSend?T={t}&R={r}", data);
        string customer = Id("C"), order = Id("NB");

        Assert.True((await Send("RegisterMerchant", "RegisterMerchantResult", new { MerID = "NB001", CustomerID = customer, CustomerName = "王五", BindAcctNo = "6230" })).Value<bool>("IsSucceed"));
        Assert.EndsWith("/ningbo/cashier/" + order, (await Send("CashierOrder", "CashierOrderResult", new { MerID = "NB001", MerSeqNo = order, Amount = 1250, MerchantUserID = customer })).Value<string>("frontUrl"));
        Assert.True((await Send("ScanCodeOrder", "ScanCodeOrderResult", new { MerID = "NB001", MerSeqNo = Id("NB"), Amount = 300 })).Value<bool>("IsSucceed"));
        await hosts.Pay(order);
        Assert.Equal("00", (await Send("QueryOrder", "QueryOrderResult", new { MerID = "NB001", MerSeqNo = order })).Value<string>("transStatus"));
        // The balance is the 1250 cents paid through the cashier order.
        Assert.Equal(1250, (await Send("QueryBalance", "QueryBalanceResult", new { MerID = "NB001", CustomerID = customer })).Value<int>("BalancePenny"));
        Assert.Equal("00", (await Send("TransferCash", "TransferCashResult", new { MerID = "NB001", MerSeqNo = Id("TX"), Amount = 1000, RcvAcctNo = "6230", CustomerID = customer })).Value<string>("transStatus"));
        // After the 1000-cent transfer, 250 remains, so 251 is refused.
        Assert.Equal("余额不足", (await Send("TransferCash", "TransferCashResult", new { MerID = "NB001", MerSeqNo = Id("TX"), Amount = 251, RcvAcctNo = "6230", CustomerID = customer })).Value<string>("errorMsg"));
        // Only one token request reached the StandIn across the Ningbo calls above.
        Assert.Equal(1, hosts.Bank.ApproveDevCount);

        // CreateOrder is answered with the quoted product-attribute error instead of a result.
        Assert.Equal("Exception: 请求参数类，未指定产品特性", (await Send("CreateOrder", "CashierOrderResult", new { MerID = "NB001" })).Value<string>("error"));
    }

    [Fact]
    public async Task J17_NingBoNotice_IsDecodedAndAnsweredEncrypted()
    {
        string order = Id("NB");
        await hosts.Call("ICommonRequest/CommonSend?T=CashierOrder&R=CashierOrderResult", new { MerID = "NB001", MerSeqNo = order, Amount = 990 });

        // The url parameter sends the notice to the example's Ningbo route.
        var paid = await hosts.Pay(order, $"?url={hosts.ExampleUrl}/NingBo/Notice");
        // The example's reply is a JSON string inside the StandIn's reply, so it is parsed a
        // second time.
        Assert.Equal("000000", JObject.Parse(paid["reply"].Value<string>("reply")).Value<string>("ErrCode"));
        var notice = hosts.Received<NoticeContent>("NingBoNotice", n => n.MerSeqNo == order);
        Assert.Equal(990, notice.Amount);
        Assert.Equal(OrderTransStatus.交易成功, notice.Status);

        string other = Id("NB");
        await hosts.Call("ICommonRequest/CommonSend?T=CashierOrder&R=CashierOrderResult", new { MerID = "NB001", MerSeqNo = other, Amount = 1 });
        // A tampered notice is answered with the ErrCode ZLJX_ERROR instead of 000000.
        var tampered = await hosts.Pay(other, $"?url={hosts.ExampleUrl}/NingBo/Notice&tamper=true");
        Assert.Equal("ZLJX_ERROR", JObject.Parse(tampered["reply"].Value<string>("reply")).Value<string>("ErrCode"));
    }
}

/// <summary>
/// The rules the ICBC and Ningbo calls rest on.
/// </summary>
public class IcbcNingBoRuleTests
{
    [Fact]
    public void IcbcSign_CoversThePathAndTheSortedNonEmptyFields()
    {
        // A fresh key pair, so the test needs no key files.
        using var rsa = RSA.Create(2048);
        string privateKey = Convert.ToBase64String(rsa.ExportPkcs8PrivateKey()), publicKey = Convert.ToBase64String(rsa.ExportSubjectPublicKeyInfo());

        // The empty ca field is given, to check that empty values are left out of the signed text.
        var fields = ICBCTools.GetParameter("http://bank.test/api/jft/api/x/V1", new { msg_id = "m", app_id = "1", ca = "" }, privateKey);

        // Fields keep their input order, and sign is appended last.
        Assert.Equal(new[] { "msg_id", "app_id", "ca", "sign" }, fields.Select(f => f.Key));
        // The signed text is the URL path without scheme or host, plus the non-empty fields sorted
        // by name: app_id comes before msg_id, and ca is dropped.
        Assert.True(ICBCTools.VerifySign("/api/jft/api/x/V1?app_id=1&msg_id=m", fields.Last().Value, publicKey, HashAlgorithmName.SHA256));
    }

    [Fact]
    public void IcbcReply_IsVerifiedOverItsRawContentText()
    {
        using var rsa = RSA.Create(2048);
        string publicKey = Convert.ToBase64String(rsa.ExportSubjectPublicKeyInfo());
        string content = "{\"return_code\":\"0\",\"return_msg\":\"\\u6210\\u529f\",\"msg_id\":\"3f2a9c\",\"payAmount\":10.00}";
        string sign = Convert.ToBase64String(rsa.SignData(Encoding.UTF8.GetBytes(content), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));

        var result = new BaseResult<BaseResultContent>($"{{\"response_biz_content\":{content},\"sign\":\"{sign}\"}}");

        Assert.True(result.VerifySign(publicKey));
        Assert.Equal("成功", result.Content.ReturnMsg);
        // Changing 10.00 to 10.01 in the raw text breaks verification, so the check covers the
        // text as received.
        Assert.False(new BaseResult<BaseResultContent>($"{{\"response_biz_content\":{content.Replace("10.00", "10.01")},\"sign\":\"{sign}\"}}").VerifySign(publicKey));
    }

    [Theory]
    [InlineData("00", OrderTransStatus.交易成功)]
    [InlineData("01", OrderTransStatus.交易失败)]
    [InlineData("02", OrderTransStatus.交易已受理)]
    [InlineData("80", OrderTransStatus.订单初始状态)]
    [InlineData("90", OrderTransStatus.交易不存在)]
    [InlineData("99", OrderTransStatus.交易超时)]
    [InlineData("", OrderTransStatus.交易状态未知)]
    public void NingBoStatusCodes_MapAlikeInQueriesTransfersAndNotices(string code, OrderTransStatus status)
    {
        // The same code gives the same status in all three types, and an empty code maps to
        // 交易状态未知.
        Assert.Equal(status, new QueryOrderResult { TransStatus = code }.Status);
        Assert.Equal(status, new TransferCashResult { TransStatus = code }.Status);
        Assert.Equal(status, new NoticeContent { TransStatus = code }.Status);
    }
}
