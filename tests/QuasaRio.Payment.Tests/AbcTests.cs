using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using QuasaRio.Payment.ABCPay.Models.Merchant;
using QuasaRio.Payment.ABCPay.Models.Payment;
using QuasaRio.Payment.ABCPay.Models.Transfer;
using QuasaRio.Payment.ABCPay.Models.Transfer.Result;
using QuasaRio.Payment.ABCPay.Payment;
using Xunit;

namespace QuasaRio.Payment.Tests;

/// <summary>
/// ABC jobs J9-J12 through the example's /call and notice paths and the stand-in.
/// </summary>
[Collection("hosts")]
public class AbcTests(Hosts hosts)
{
    /// <summary>
    /// Ten hex characters of a new GUID after the prefix keep every order, refund and batch number
    /// new, so nothing collides with what the in-memory stores kept from earlier tests or runs.
    /// </summary>
    private static string Id(string prefix) => prefix + Guid.NewGuid().ToString("N")[..10];

    /// <summary>
    /// Builds the PlaceOrder argument with its payment notice aimed at the example's
    /// /ABC/PaymentNotice. The splits become SplitAccInfoItems, which is an empty array when none
    /// are given. J9 splits 20.00 as 15.00 plus 5.00, and J11 splits 100.00 as 70.00 plus 30.00.
    /// </summary>
    private object Order(string orderNo, string amount, params object[] splits) => new
    {
        PaymentType = "A",
        PaymentLinkType = "2",
        NotifyType = "1",
        ResultNotifyURL = hosts.ExampleUrl + "/ABC/PaymentNotice",
        IsBreakAccount = "1",
        Order = new
        {
            PayTypeID = "ImmediatePay",
            OrderNo = orderNo,
            OrderAmount = amount,
            OrderDesc = "直连订单",
            OrderItems = new[] { new { ProductName = "苹果" }, new { ProductName = "香蕉" } },
            SplitAccInfoItems = splits,
        },
    };

    /// <summary>
    /// Registers a sub-merchant whose account is "6228" plus the mobile and returns the SubMerId.
    /// J10 reads that account back from QueryMerchant.
    /// </summary>
    private async Task<string> RegisterSubMerchant(string name, string mobile)
    {
        var result = await hosts.Call("IABCMerchant/RegisterMerchant", new { SubMerName = name, Account = "6228" + mobile, AccountName = name, MobilePhone = mobile, MerMobilePhone = mobile });
        Assert.Equal("0000", result.Value<string>("ReturnCode"));
        return result.Value<string>("SubMerId");
    }

    [Fact]
    public async Task J9_PaymentQueryAndRefund()
    {
        // The order is paid by hosts.Pay, so the query afterwards shows the paid status "04" and
        // both split items.
        string orderNo = Id("ABC");
        var placed = await hosts.Call("IABCPayment/PlaceOrder", Order(orderNo, "20.00", new { SplitMerchantID = "S1", SplitAmount = "15.00" }, new { SplitMerchantID = "S2", SplitAmount = "5.00" }));
        Assert.Equal("0000", placed.Value<string>("ReturnCode"));
        Assert.EndsWith("/abc/scanpay/" + orderNo, placed.Value<string>("ScanPayQRURL"));

        await hosts.Pay(orderNo);
        var query = (await hosts.Call("IABCPayment/QueryOrder", new { PayTypeID = "ImmediatePay", OrderNo = orderNo, QueryDetail = "1" }))["QueryOrder"];
        Assert.Equal("04", query.Value<string>("Status"));
        Assert.Equal("直连订单", query.Value<string>("OrderDesc"));
        Assert.Equal(2, query["SplitAccInfoItems"].Count());

        // A refund of 5.00 from the 20.00 order leaves 15.00 to refund. So 15.01, one fen more, is
        // refused with 退款金额超过可退金额.
        var refund = await hosts.Call("IABCRefund/ApplyRefund", new { OrderNo = orderNo, NewOrderNo = Id("RF"), TrxAmount = "5.00" });
        Assert.Equal("0000", refund.Value<string>("ReturnCode"));
        var tooMuch = await hosts.Call("IABCRefund/ApplyRefund", new { OrderNo = orderNo, NewOrderNo = Id("RF"), TrxAmount = "15.01" });
        Assert.Equal("退款金额超过可退金额", tooMuch.Value<string>("ErrorMessage"));
    }

    [Fact]
    public async Task J10_MerchantOnboarding()
    {
        // A random eight-digit tail gives a fresh mobile, so GET /sms/{mobile} returns the code
        // sent for this registration and not one kept from an earlier run.
        string mobile = "139" + Random.Shared.Next(10000000, 99999999);
        string subMerId = await RegisterSubMerchant("测试小店", mobile);
        var wrongCode = await hosts.Call("IABCMerchant/RegisterMerchantConfirm", new { SubMerchantNo = subMerId, VerificationCode = "000000x" });
        Assert.Equal("短信验证码错误", wrongCode.Value<string>("ErrorMessage"));

        Assert.Equal("0000", (await hosts.Call("IABCMerchant/RegisterMerchantReSend", new { SubMerId = subMerId })).Value<string>("ReturnCode"));
        string code = (await hosts.Http.GetStringAsync($"{hosts.StandInUrl}/sms/{mobile}"));
        Assert.Equal("0000", (await hosts.Call("IABCMerchant/RegisterMerchantConfirm", new { SubMerchantNo = subMerId, VerificationCode = code })).Value<string>("ReturnCode"));

        // SubMerCertFile is Base64 file content; the assertion only pins that the returned FileId
        // starts with "F".
        var upload = await hosts.Call("IABCMerchant/RegisterMerchantUploadFile", new { SubMerNo = subMerId, Flag = "1", SubMerCertFile = "aGVsbG8=" });
        Assert.StartsWith("F", upload.Value<string>("FileId"));
        var append = await hosts.Call("IABCMerchant/AppendSubmerchantInfo", new { OriSubMerNo = subMerId, ServicePhone = "0571-1234567" });
        Assert.Equal(subMerId, append.Value<string>("SubMerId"));
        var merchant = (await hosts.Call("IABCMerchant/QueryMerchant", new { SubMerId = subMerId })).ToObject<QueryMerchantResult>();
        Assert.Equal("测试小店", merchant.SubMerName);
        Assert.Equal("6228" + mobile, merchant.AccountRecords[0][0].Account);
        Assert.Equal("1", (await hosts.Call("IABCMerchant/QueryMerchantStatus", new { SubMerchantNo = subMerId })).Value<string>("isPassed"));
        // An unknown sub-merchant gives an error message ending in the id that was asked for.
        Assert.Equal("子商户不存在:NOPE", (await hosts.Call("IABCMerchant/QueryMerchant", new { SubMerId = "NOPE" })).Value<string>("ErrorMessage"));
    }

    [Fact]
    public async Task J11_TransfersBalancesAndStatements()
    {
        // The fixed mobiles are fine here because J11 never reads an SMS code.
        string a = await RegisterSubMerchant("店A", "13700000001"), b = await RegisterSubMerchant("店B", "13700000002");
        string orderNo = Id("T"), date = DateTime.Now.ToString("yyyyMMdd");
        await hosts.Call("IABCPayment/PlaceOrder", Order(orderNo, "100.00", new { SplitMerchantID = a, SplitAmount = "70.00" }, new { SplitMerchantID = b, SplitAmount = "30.00" }));
        await hosts.Pay(orderNo);
        async Task<string> Call(string method, object argument, string field = "ReturnCode") => (await hosts.Call("IABCTransfer/" + method, argument)).Value<string>(field);

        // After the pay, a holds its 70.00 split and b holds 30.00. The subsidy then moves 10.00
        // from a to b, leaving a 60.00 and b 40.00. An OutPay of 40.01 from b fails on balance,
        // while 40.00 goes through and empties b.
        Assert.Equal(70m, (await hosts.Call("IABCTransfer/QueryBalance", new { SubMerId = a })).Value<decimal>("Balance"));
        Assert.Equal("0000", await Call("SubsidyTransfer", new { OrderNo = orderNo, RemitterSubMerchantNo = a, RemitteeSubMerchantNo = b, Amount = "10.00" }));
        Assert.Equal("余额不足", await Call("OutPay", new { SubMerId = b, TrxAmount = "40.01", OrderNo = Id("OP") }, "ErrorMessage"));
        Assert.Equal("0000", await Call("OutPay", new { SubMerId = b, TrxAmount = "40.00", OrderNo = Id("OP") }));
        string syncNo = Id("S");
        // The batch credits 2.00 to a and 3.00 to b, two records. The status reads "0001" until
        // SubsidyOrderTransferOk, and "0000" after it.
        Assert.Equal("2", await Call("SubsidyOrderTransfer", new { RequestNo = "1", OrderNo = syncNo, OrderAmount = "5.00", OrderData = new[] { new { SubMerchantNo = a, SubAmt = "2.00" }, new { SubMerchantNo = b, SubAmt = "3.00" } } }, "TotalCount"));
        Assert.Equal("0001", await Call("QuerySubsidyOrderTransfer", new { OrderNo = syncNo }, "Status"));
        Assert.Equal("0000", await Call("SubsidyOrderTransferOk", new { OrderNo = syncNo }));
        Assert.Equal("0000", await Call("QuerySubsidyOrderTransfer", new { OrderNo = syncNo }, "Status"));
        string deposit = Id("DP");
        // A deposit order gets a PaymentURL ending in /abc/pay/{orderNo}. Once paid, it shows up
        // in the platform settlement and in the guaranteed-fund detail below.
        Assert.EndsWith("/abc/pay/" + deposit, await Call("Deposit", new { ResultNotifyURL = hosts.ExampleUrl + "/ABC/PaymentNotice", Order = new { OrderNo = deposit, OrderAmount = "200.00" } }, "PaymentURL"));
        await hosts.Pay(deposit);

        var settle = (await hosts.Call("IABCTransfer/GetSettle", new { SettleDate = date })).ToObject<BankStatementResult>();
        Assert.Contains(settle.Table.Rows.Cast<System.Data.DataRow>(), r => (string)r["OrderNo"] == orderNo);
        var file = (await hosts.Call("IABCTransfer/GetSettleFileDownload", new { StatementDate = date })).ToObject<ReceiveMerchantFileStatementResult>();
        // The settlement reply and the settlement file must list the same number of rows for the
        // day.
        Assert.Equal(settle.Table.Rows.Count, file.Table.Rows.Count);
        Assert.Contains(deposit, await Call("GetSettlePlatForm", new { SettleDate = date }, "DetailRecords"));
        // The three entries on a are the 70.00 split credit, the 10.00 subsidy debit and the 2.00
        // batch credit, and the transfer detail lists them in that order.
        Assert.Equal("3", await Call("GetSubMerAccDetail", new { SubMerchantNo = a, AccDate = date }, "NumEntryRec"));
        var trans = (await hosts.Call("IABCTransfer/GetSubMerTransDetail", new { SubMerchantNo = a, sDate = date, eDate = date })).ToObject<SubMerTransDetailResult>();
        Assert.Equal(new[] { "70.00", "-10.00", "2.00" }, trans.OrderList.Select(o => o.Amount));
        Assert.Contains(deposit, await Call("GuarantedFundAccDetail", new { AccDate = date }, "DetailTable"));
    }

    [Fact]
    public async Task J12_PaymentAndMerchantNoticesArriveWithTheirSignatureCheck()
    {
        string orderNo = Id("N");
        await hosts.Call("IABCPayment/PlaceOrder", Order(orderNo, "1.00"));
        // The first pay sends a valid notice, which the example answers with status 200 and
        // "success". The second pay with ?tamper=true changes the notice after signing. Notices
        // are filtered by kind and by this order number, so the expected SignVerify values are
        // true then false.
        var paid = await hosts.Pay(orderNo);
        Assert.Equal(200, paid["reply"].Value<int>("status"));
        Assert.Equal("success", paid["reply"].Value<string>("body"));
        await hosts.Pay(orderNo, "?tamper=true");
        var notices = hosts.Notices.Received.Where(n => n.Kind == "ABCPaymentNotice").Select(n => JObject.FromObject(n.Notice)).Where(n => n["trade"].Value<string>("OrderNo") == orderNo).ToList();
        Assert.Equal(new[] { true, false }, notices.Select(n => n.Value<bool>("SignVerify")));
        Assert.Equal("1.00", notices[0]["trade"].Value<string>("Amount"));

        string subMerId = await RegisterSubMerchant("通知店", "13600000001");
        var merchant = await hosts.Post($"{hosts.StandInUrl}/notify/abc-merchant/{subMerId}?url={hosts.ExampleUrl}/ABC/MerchantNotice");
        Assert.Equal("success", JObject.Parse(merchant.Body)["reply"].Value<string>("body"));
        var notice = JObject.FromObject(hosts.Notices.Received.Last(n => n.Kind == "ABCMerchantNotice").Notice);
        Assert.Equal(subMerId, notice["trade"].Value<string>("SubMerchantNo"));
        Assert.True(notice.Value<bool>("SignVerify"));
    }

    [Fact]
    public async Task ReplyWithABadSignature_Throws()
    {
        // Runs a variant of the example whose key folder is built by Hosts.KeysWith from the two
        // named files. With it, checking the bank's reply fails, and QueryOrder throws before any
        // result is read.
        await using var example = hosts.ExampleVariant("--KeysDir", Hosts.KeysWith("abc_bank.cer", "abc_merchant.cer"));

        var error = await Assert.ThrowsAsync<InvalidOperationException>(() => example.Services.GetRequiredService<IABCPayment>().QueryOrder(new QueryOrderRequest { OrderNo = "UNKNOWN" }));

        // The message ends in 返回参数校验失败 followed by 32 uppercase hex characters in brackets.
        Assert.Matches(@"返回参数校验失败\[[0-9A-F]{32}\]$", error.Message);
    }

    [Fact]
    public async Task J12_J15_NoticesAreAnsweredBeforeTheHostsOwnEndpoints()
    {
        // The variant listens on a free URL and maps a fallback that answers "host page". Both
        // orders send their notices to that variant rather than the shared example.
        string url = Hosts.FreeUrl(), abcOrder = Id("F"), icbcOrder = Id("F");
        await using var example = hosts.ExampleVariant("--urls", url);
        example.MapFallback(() => "host page");
        await example.StartAsync();
        var order = JObject.FromObject(Order(abcOrder, "1.00"));
        order["ResultNotifyURL"] = url + "/ABC/PaymentNotice";
        await hosts.Call("IABCPayment/PlaceOrder", order);
        await hosts.Call("IICBCPayment/PlaceOrder", new { OutVendorID = "V001", OutUserID = "U1", NotifyUrl = url + "/ICBC/PaymentNotice", OutOrderID = icbcOrder, PayAmount = 100, PayType = 1 });

        var abc = await hosts.Pay(abcOrder);
        var icbc = await hosts.Pay(icbcOrder);

        // The ABC notice still gets "success" and the ICBC notice gets a signed reply, not the
        // fallback page, so the notice paths answer before the host's own endpoints.
        Assert.Equal("success", abc["reply"].Value<string>("body"));
        Assert.True(icbc["reply"].Value<bool>("replySigned"));
    }
}

/// <summary>
/// How ABC replies are read: the GB2312 order record and the statement and transfer lists.
/// </summary>
public class AbcModelTests
{
    [Fact]
    public void QueryOrderRecord_IsBase64OfGb2312Json()
    {
        // GB2312 is only available once the code-pages provider is registered. Without it,
        // GetEncoding("gb2312") throws.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        // The Order field holds Base64 of GB2312 bytes of JSON. QueryOrder decodes it back to
        // Unicode text, and a result with no Order throws ArgumentNullException.
        var result = new QueryOrderResult { Order = Convert.ToBase64String(Encoding.GetEncoding("gb2312").GetBytes("{\"OrderNo\":\"A1\",\"OrderDesc\":\"农行订单\"}")) };

        Assert.Equal("农行订单", result.QueryOrder.OrderDesc);
        Assert.ThrowsAny<ArgumentNullException>(() => new QueryOrderResult().QueryOrder);
    }

    [Fact]
    public void StatementTable_FirstRowIsTheHeaderAndShortRowsLeaveNulls()
    {
        // Records are split on "^^" and fields on "|". The first record names the columns, so
        // "A|B|C" gives three columns and two data rows. The short row "4|5" leaves column C as
        // DBNull.
        var table = new BankStatementResult { DetailRecords = "A|B|C^^1|2|3^^4|5" }.Table;

        Assert.Equal(new[] { "A", "B", "C" }, table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
        Assert.Equal(2, table.Rows.Count);
        Assert.Equal(DBNull.Value, table.Rows[1]["C"]);
        // The settlement file statement parses differently: "A|B" gives no columns, and "A^^1|2"
        // throws ArgumentException.
        Assert.Empty(new ReceiveMerchantFileStatementResult { Statement = "A|B" }.Table.Columns);
        Assert.ThrowsAny<ArgumentException>(() => new ReceiveMerchantFileStatementResult { Statement = "A^^1|2" }.Table);
    }

    [Fact]
    public void TransferList_SplitsRecordsAndFields()
    {
        // Records are split on "||||" and fields on "^", and the order number is the second field.
        // An extra seventh field is ignored, and a null TrxList gives an empty list.
        Assert.Equal(new[] { "O1", "O2" }, new SubMerTransDetailResult { TrxList = "S1^O1^T^0^10.00^T1||||S2^O2^T^0^5.00^T2^extra" }.OrderList.Select(o => o.OrderNo));
        Assert.Empty(new SubMerTransDetailResult().OrderList);
        // A record with three fields throws IndexOutOfRangeException when the list is read.
        Assert.Throws<IndexOutOfRangeException>(() => new SubMerTransDetailResult { TrxList = "S1^O1^T" }.OrderList);
    }
}
