/*
 * Tests the payment gateway end to end through the running example host. Each call is a
 * PublicParameter envelope built and signed by Hosts.Gateway, posted to one of the three gateway
 * paths, and decrypted with the same merchant key. The shared Hosts fixture provides one example
 * host and one StandIn bank host. Tests read the StandIn's in-memory Bank.Orders to see what the
 * channel was sent, and remove entries from it to make the bank forget an order. Hosts.Pay makes
 * the bank side send a payment notice, and StoredStatus reads the gateway's stored order so it can
 * be compared with what a query reports. PublicParameterTests checks the envelope on its own,
 * without any host.
 */
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using QuasaRio.Payment.Example;
using QuasaRio.Payment.Gateway;
using QuasaRio.Payment.Gateway.Models.Payment;
using QuasaRio.Payment.QuasaRioPay;
using Xunit;
using GatewayPlaceOrder = QuasaRio.Payment.Gateway.Models.Payment.PlaceOrder;
using QueryOrder = QuasaRio.Payment.Gateway.Models.Payment.QueryOrder;
using TradeContent = QuasaRio.Payment.QuasaRioPay.Models.TradeContent;
using GatewaySubAccount = QuasaRio.Payment.Gateway.Models.Payment.SubAccount;

namespace QuasaRio.Payment.Tests;

/// <summary>
/// Gateway jobs J1-J8 through the example's wiring and the stand-in.
/// </summary>
[Collection("hosts")]
public class GatewayTests(Hosts hosts)
{
    /// <summary>
    /// These are compile-time constants because the WrongSign theory uses them as InlineData
    /// arguments.
    /// </summary>
    private const string PaymentPath = "/OpenService/v1/Gateway/PaymentTrade", QueryPath = "/OpenService/v1/Gateway/QueryOrder", SubsidyPath = "/OpenService/v1/Gateway/Subsidy";

    /// <summary>
    /// OrderAmount is in cents, as J5 shows: 1000 becomes 9.50 plus 0.50 on the split lines. The
    /// GUID suffix gives every call its own merchant order number on the shared host. With no
    /// sub-accounts, SubAccountItem stays null rather than an empty list.
    /// </summary>
    private static GatewayPlaceOrder Order(int amount, params GatewaySubAccount[] subAccounts) => new()
    {
        OrderTitle = "测试商品",
        MerchantOrderNumber = "MO-" + Guid.NewGuid().ToString("N")[..8],
        OrderAmount = amount,
        PayType = 101,
        UserNumber = "openid-test",
        SubAccountItem = subAccounts.Length == 0 ? null : subAccounts.ToList(),
    };

    /// <summary>
    /// Returns only the decrypted business data of the reply. The default merchant is the ABC one,
    /// so orders placed with the WeChat merchant need its number and key passed in.
    /// </summary>
    private async Task<JObject> Query(string platformOrderNumber, string merchantNo = Hosts.AbcMerchant, string key = Hosts.AbcKey) =>
        (await hosts.Gateway(QueryPath, new QueryOrder { PlatformOrderNumber = platformOrderNumber }, merchantNo, key)).Data;

    /// <summary>
    /// Skips HTTP and reads the order record held by IGatewayService. This shows whether a notice
    /// or a query actually changed the stored state, not just what a reply said.
    /// </summary>
    private int StoredStatus(string platformOrderNumber) =>
        ((GatewayOrder)hosts.Example.Services.GetRequiredService<IGatewayService>().GetMerchantConfigure(platformOrderNumber).Order).OrderStatus;

    [Fact]
    public async Task J1_PlaceOrder_RepliesSignedResultFromTheAbcChannel()
    {
        var (reply, data) = await hosts.Gateway(PaymentPath, Order(1000));

        // Checks the reply's signature with the merchant key, so the answer is signed and not only
        // the request.
        Assert.True(reply.VerifySign(Hosts.AbcKey));
        Assert.Equal(200, data.Value<int>("ResultCode"));
        // On the ABC channel PrePayType is 1 and PrePay is a URL string. On the WeChat channel
        // (J6) it is 2 and PrePay is a JSON object.
        Assert.Equal(1, data.Value<int>("PrePayType"));
        string platformOrderNumber = data.Value<string>("PlatformOrderNumber");
        // The StandIn builds this scan-pay URL from the platform order number, so a match shows
        // the order went through the ABC channel.
        Assert.Equal($"{hosts.StandInUrl}/abc/scanpay/{platformOrderNumber}", data.Value<string>("PrePay"));
        Assert.True(hosts.Bank.Orders.ContainsKey(platformOrderNumber));
    }

    [Fact]
    public async Task J1_ZeroAmountOrder_IsFinishedWithoutTheChannel()
    {
        // A zero amount is expected to succeed without any bank order or PrePay value.
        var (_, data) = await hosts.Gateway(PaymentPath, Order(0));

        Assert.Equal(200, data.Value<int>("ResultCode"));
        Assert.Null(data.Value<string>("PrePay"));
        Assert.False(hosts.Bank.Orders.ContainsKey(data.Value<string>("PlatformOrderNumber")));
    }

    [Theory]
    [InlineData(PaymentPath)]
    [InlineData(QueryPath)]
    [InlineData(SubsidyPath)]
    public async Task WrongSign_IsAnsweredWith101(string path)
    {
        // The hook runs after CreateResult and before posting. It leaves a well-formed envelope
        // whose Sign is 32 zero characters. The same PlaceOrder body is posted to all three paths,
        // since only the sign failure is expected.
        var (_, data) = await hosts.Gateway(path, Order(1000), change: p => p.Sign = new string('0', 32));

        // Even the failure reply is decrypted with the merchant key, so error answers are
        // enveloped too.
        Assert.Equal(101, data.Value<int>("ResultCode"));
        Assert.Equal("签名校验失败", data.Value<string>("ResultMsg"));
    }

    [Fact]
    public async Task J2_J3_QueryAsksTheChannelUntilTheNoticeMarksTheOrderPaid()
    {
        string order = (await hosts.Gateway(PaymentPath, Order(500))).Data.Value<string>("PlatformOrderNumber");
        // Before payment the query reports status 0.
        Assert.Equal(0, (await Query(order)).Value<int>("OrderStatus"));

        // The StandIn marks the order paid and sends the notice to the example. "reply" holds the
        // example's HTTP status and body.
        var paid = await hosts.Pay(order);
        Assert.Equal(200, paid["reply"].Value<int>("status"));
        Assert.Equal("Success", paid["reply"].Value<string>("body"));
        // The number is lowercased before the lookup, so this assertion also relies on the stored
        // order being found under that casing.
        Assert.Equal(2, StoredStatus(order.ToLowerInvariant()));

        // Once paid, the stored state answers: the bank no longer knowing the order changes nothing.
        lock (hosts.Bank) hosts.Bank.Orders.Remove(order);
        // After the removal the bank query would fail, so status 2 here can only come from the
        // stored order.
        var result = await Query(order);
        Assert.Equal(200, result.Value<int>("ResultCode"));
        Assert.Equal(2, result.Value<int>("OrderStatus"));
    }

    [Fact]
    public async Task J4_Subsidy_AlwaysCallsTheChannel()
    {
        // J1 finishes a zero-amount payment locally. A zero-amount subsidy, by contrast, is
        // forwarded, and the channel's refusal comes back as ResultCode 201 with the channel's
        // message.
        var (_, data) = await hosts.Gateway(SubsidyPath, Order(0));

        Assert.Equal(201, data.Value<int>("ResultCode"));
        Assert.Equal("订单金额必须大于0", data.Value<string>("ResultMsg"));
    }

    [Fact]
    public async Task J5_AbcChannel_SplitLinesAreNetOfCommissionAndMergedByMerchant()
    {
        var (_, withoutSubAccounts) = await hosts.Gateway(PaymentPath, Order(1000));
        var (_, withSubAccounts) = await hosts.Gateway(PaymentPath, Order(1000,
            new GatewaySubAccount { MerchantNo = "SUB-A", SplitAmount = 800, CommissionAmount = 40 },
            new GatewaySubAccount { MerchantNo = "SUB-A", SplitAmount = 100 },
            new GatewaySubAccount { MerchantNo = "103882200000008", SplitAmount = 50 }));

        // Reads the JSON request the StandIn recorded for the order and lists each split line as
        // merchant=amount, in request order. Amounts there are in yuan with two decimals.
        string Lines(JObject data) => string.Join(",", hosts.Bank.Orders[data.Value<string>("PlatformOrderNumber")].Request["Order"]["SplitAccInfoItems"]
            .Select(i => $"{i["SplitMerchantID"]}={i["SplitAmount"]}"));
        // Commission is 5% of the order: 50 cents to the commission merchant 103882200000008.
        Assert.Equal("103882200000101=9.50,103882200000008=0.50", Lines(withoutSubAccounts));
        // SUB-A's lines of 800 and 100 cents (900 in total) become one 8.60 line, which is 900
        // minus its 40 commission. The explicit 50-cent line for 103882200000008 becomes 1.00,
        // which is 50 plus the 5% commission of 50.
        Assert.Equal("SUB-A=8.60,103882200000008=1.00", Lines(withSubAccounts));
    }

    [Fact]
    public async Task J5_AbcChannel_TamperedNoticeIsRefusedAndTheBankStatusStillCounts()
    {
        string order = (await hosts.Gateway(PaymentPath, Order(300))).Data.Value<string>("PlatformOrderNumber");

        // The tamper flag makes the StandIn alter the notice, and the example answers it with HTTP
        // 500.
        var refused = await hosts.Pay(order, "?tamper=true");
        Assert.Equal(500, refused["reply"].Value<int>("status"));
        // The refused notice left the stored status unchanged.
        Assert.Equal(0, StoredStatus(order));

        // The bank reports the order paid (04), which the query maps to 2.
        Assert.Equal(2, (await Query(order)).Value<int>("OrderStatus"));
        // The query also wrote the bank's status back into the stored order.
        Assert.Equal(2, StoredStatus(order));
    }

    [Fact]
    public async Task J5_AbcChannel_FailedQueryKeepsTheStoredStatus()
    {
        string order = (await hosts.Gateway(PaymentPath, Order(300))).Data.Value<string>("PlatformOrderNumber");
        // The order is removed before any payment, so the channel query has nothing to find.
        lock (hosts.Bank) hosts.Bank.Orders.Remove(order);

        var result = await Query(order);

        // The failed channel query gives 201, yet OrderStatus still carries the stored 0. In J2,
        // by contrast, a paid order answers 200 without the bank.
        Assert.Equal(201, result.Value<int>("ResultCode"));
        Assert.Equal(0, result.Value<int>("OrderStatus"));
    }

    [Fact]
    public async Task J6_WeChatChannel_JsapiParametersAndNotice()
    {
        // Passing the WeChat merchant number and key routes the order to the WeChat channel.
        var (_, data) = await hosts.Gateway(PaymentPath, Order(888), Hosts.WeChatMerchant, Hosts.WeChatKey);

        Assert.Equal(200, data.Value<int>("ResultCode"));
        Assert.Equal(2, data.Value<int>("PrePayType"));
        var prePay = (JObject)data["PrePay"];
        string order = data.Value<string>("PlatformOrderNumber");
        // package carries the prepay id that the StandIn issued as BankOrderNo.
        Assert.Equal("prepay_id=" + hosts.Bank.Orders[order].BankOrderNo, prePay.Value<string>("package"));
        Assert.Equal("wx8888888888888888", prePay.Value<string>("appId"));
        Assert.Equal("RSA", prePay.Value<string>("signType"));
        using var merchantKey = hosts.Bank.Keys.Public("wechat_merchant.pub");
        // The signed message is appId, timeStamp, nonceStr and package, each followed by a
        // newline. It is checked with SHA-256 and PKCS#1 v1.5 against wechat_merchant.pub.
        string signed = $"{prePay["appId"]}\n{prePay["timeStamp"]}\n{prePay["nonceStr"]}\n{prePay["package"]}\n";
        Assert.True(merchantKey.VerifyData(Encoding.UTF8.GetBytes(signed), Convert.FromBase64String(prePay.Value<string>("paySign")), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));

        Assert.Equal("Success", (await hosts.Pay(order))["reply"].Value<string>("body"));
        var stored = (GatewayOrder)hosts.Example.Services.GetRequiredService<IGatewayService>().GetMerchantConfigure(order).Order;
        Assert.Equal(2, stored.OrderStatus);
        // Besides status 2, the notice stores the bank's ThirdOrderNo as the channel order number.
        Assert.Equal(hosts.Bank.Orders[order].ThirdOrderNo, stored.ChannelOrderNumber);
    }

    [Fact]
    public async Task J7_Client_PlacesAndQueriesWithTheDefaultAndAnExplicitMerchant()
    {
        // Without merchantNo and merchantKey in the query string, the IQuasaRioPay client uses its
        // default merchant, and PrePayType 1 shows the ABC channel was used.
        var abc = await hosts.Call("IQuasaRioPay/PlaceOrder", new { OrderTitle = "测试", MerchantOrderNumber = "C-1", OrderAmount = 1000, PayType = 101 });
        Assert.Equal(200, abc.Value<int>("ResultCode"));
        Assert.Equal(1, abc.Value<int>("PrePayType"));

        // The explicit merchant number and key in the query string select the WeChat channel,
        // which also needs UserNumber.
        var weChat = await hosts.Call($"IQuasaRioPay/PlaceOrder?merchantNo={Hosts.WeChatMerchant}&merchantKey={Hosts.WeChatKey}",
            new { OrderTitle = "测试", MerchantOrderNumber = "C-2", OrderAmount = 600, PayType = 101, UserNumber = "openid-2" });
        Assert.Equal(2, weChat.Value<int>("PrePayType"));

        // Querying by C-1 alone, with the default merchant, finds the ABC order placed above.
        var query = await hosts.Call("IQuasaRioPay/QueryOrder", new { MerchantOrderNumber = "C-1" });
        Assert.Equal(200, query.Value<int>("ResultCode"));
        Assert.Equal(abc.Value<string>("PlatformOrderNumber"), query.Value<string>("PlatformOrderNumber"));
    }

    [Fact]
    public async Task J7_Client_NonSuccessReplyGivesFailureWithTheReplyMessage()
    {
        string url = Hosts.FreeUrl();
        // A minimal gateway on a free port: PaymentTrade answers 400 with a "msg" field, and
        // QueryOrder answers 500 with an "ErrMsg" field.
        var gateway = WebApplication.Create(["--urls", url]);
        gateway.MapPost("/OpenService/v1/Gateway/PaymentTrade", () => Results.Json(new { msg = "商户未开通" }, statusCode: 400));
        gateway.MapPost("/OpenService/v1/Gateway/QueryOrder", () => Results.Text("{\"ErrMsg\":\"查询失败\"}", "application/json", statusCode: 500));
        await gateway.StartAsync();
        // This ApiUrl comes after the default one in ExampleVariant's argument list, so the client
        // uses the fake gateway.
        await using var example = hosts.ExampleVariant("--QuasaRioPay:ApiUrl", url);
        var client = example.Services.GetRequiredService<IQuasaRioPay>();

        // The client methods are called without await and return their result directly.
        var placed = client.PlaceOrder(new QuasaRioPay.Models.PlaceOrder { OrderAmount = 1 });
        var queried = client.QueryOrder(new QuasaRioPay.Models.QueryOrder { MerchantOrderNumber = "X" });
        // The fake gateway is stopped before asserting, since the results are already in hand.
        await gateway.StopAsync();

        // Failure messages come from "msg" on the 400 reply and from "ErrMsg" on the 500 reply.
        Assert.Equal(QuasaRioPay.Models.PlaceOrderResultResultCode.失败, placed.ResultCode);
        Assert.Equal("商户未开通", placed.ResultMsg);
        Assert.Equal("查询失败", queried.ResultMsg);
    }

    [Fact]
    public async Task J8_MerchantNotice_ReachesTheQuasaRioService()
    {
        // The notice is built with the same envelope as a gateway reply, for the ABC merchant.
        var notice = PublicParameter.CreateResult(Hosts.AbcMerchant, Hosts.AbcKey, new { PlatformOrderNumber = "P-J8", OrderStatus = 2 });

        var (status, body) = await hosts.Post(hosts.ExampleUrl + "/Merchant/PaymentNotice/abc", Newtonsoft.Json.JsonConvert.SerializeObject(notice));

        Assert.Equal(HttpStatusCode.OK, status);
        // The example answers an accepted merchant notice with the text "succeed".
        Assert.Equal("succeed", body);
        // Matches on the encrypted Data, which shows that the same envelope reached the service.
        var received = hosts.Received<TradeContent>("QuasaRioNotice", t => t.Data == notice.Data);
        Assert.True(received.VerifySign(Hosts.AbcKey));
        Assert.Equal("P-J8", received.GetBusinessData<JObject>(Hosts.AbcKey).Value<string>("PlatformOrderNumber"));
    }
}

/// <summary>
/// The signed, encrypted envelope every gateway call rests on.
/// </summary>
public class PublicParameterTests
{
    /// <summary>
    /// A 32-character key. A 16-character prefix of it makes CreateResult throw, as
    /// ShortOrWrongKey_Throws shows.
    /// </summary>
    private const string Key = "0123456789abcdefghijklmnopqrstuv";

    [Fact]
    public void CreateResult_VerifiesAndDecryptsWithTheSameKey()
    {
        var p = PublicParameter.CreateResult("M1", Key, new QueryOrder { PlatformOrderNumber = "P1", MerchantOrderNumber = "订单1" });

        Assert.True(p.VerifySign(Key));
        Assert.Equal("订单1", p.GetBusinessData<QueryOrder>(Key).MerchantOrderNumber);
    }

    [Fact]
    public void ChangedSignOrData_FailsVerification()
    {
        var p = PublicParameter.CreateResult("M1", Key, new QueryOrder { PlatformOrderNumber = "P1" });
        var other = PublicParameter.CreateResult("M1", Key, new QueryOrder { PlatformOrderNumber = "P2" });

        // Data taken from another envelope, signed with the same key, no longer matches this Sign.
        Assert.False(new PublicParameter { MerchantNo = "M1", Data = other.Data, Sign = p.Sign }.VerifySign(Key));
        // Sign is compared exactly, so changing its letter case fails verification.
        Assert.False(new PublicParameter { MerchantNo = "M1", Data = p.Data, Sign = p.Sign.ToLowerInvariant() }.VerifySign(Key));
        // The same envelope checked with a key differing in one character fails.
        Assert.False(p.VerifySign(Key.Replace('0', '1')));
    }

    [Fact]
    public void ShortOrWrongKey_Throws()
    {
        Assert.Throws<CryptographicException>(() => PublicParameter.CreateResult("M1", Key[..16], new QueryOrder { PlatformOrderNumber = "P1" }));
        var p = PublicParameter.CreateResult("M1", Key, new QueryOrder { PlatformOrderNumber = "P1" });

        // Decrypting with a different key throws instead of returning garbled data.
        Assert.Throws<CryptographicException>(() => p.GetBusinessData<QueryOrder>(Key.Replace('v', 'x')));
    }
}
