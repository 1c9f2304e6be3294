/*
 * Keeps the gateway's merchants and orders in memory. Merchants are read once from the Merchants
 * configuration section, and orders live in a concurrent dictionary keyed by platform order
 * number; both lookups ignore case. Only OnPlaceOrderFront creates orders, so the after-hooks, the
 * query lookup and the notice handler can act only on orders it has already stored, and they
 * update those orders in place. Each returned MerchantConfigure is built fresh from the merchant's
 * Channel setting and then gets the stored order attached by WithOrder. Nothing is persisted, so
 * orders last only as long as the process.
 */
using System.Collections.Concurrent;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuasaRio.Payment.Gateway;
using QuasaRio.Payment.Gateway.Models.Payment;

namespace QuasaRio.Payment.Example;

/// <summary>
/// 内存中的网关服务：商户（密钥与渠道配置）和按平台订单号保存的订单
/// </summary>
public class GatewayService : IGatewayService
{
    private readonly Dictionary<string, IConfigurationSection> merchants;
    /// <summary>
    /// Entries are added only by OnPlaceOrderFront and never removed. The same GatewayOrder
    /// instances are later changed in place by the after-hooks and the notice handler.
    /// </summary>
    private readonly ConcurrentDictionary<string, GatewayOrder> orders = new(StringComparer.OrdinalIgnoreCase);
    private readonly IConfiguration config;
    private readonly KeyFiles keys;
    /// <summary>
    /// Feeds the four-digit suffix of platform order numbers, so orders placed in the same second
    /// still differ. For example, the seventh order gives P, then the 14-digit local time, then
    /// 0007. Past 9999, the D4 format prints more digits.
    /// </summary>
    private int counter;

    public GatewayService(IConfiguration config, KeyFiles keys)
    {
        this.config = config;
        this.keys = keys;
        // Each child section is keyed by its own MerchantNo value. ToDictionary throws at
        // construction if two merchants share a number (ignoring case) or if one has no
        // MerchantNo.
        merchants = config.GetSection("Merchants").GetChildren().ToDictionary(m => m["MerchantNo"], StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Unlike the other lookups here, a null or unknown merchant gives null instead of an
    /// exception. A merchant without a MerchantKey also gives null.
    /// </summary>
    public string GetMerchantKey(string merchantNo) =>
        merchantNo != null && merchants.TryGetValue(merchantNo, out var merchant) ? merchant["MerchantKey"] : null;

    /// <summary>
    /// 商户的渠道配置：渠道服务类、方法名以及 JSON 字符串形式的渠道参数
    /// </summary>
    public MerchantConfigure GetMerchantConfigure(string merchantNo, PlaceOrder placeOrder)
    {
        // The indexer throws KeyNotFoundException for an unknown merchant number.
        var merchant = merchants[merchantNo];
        // The comparison is case-sensitive. Any Channel value other than exactly WeChat, including
        // a missing one, produces the ABC configuration below.
        if (merchant["Channel"] == "WeChat")
        {
            // The WeChat settings travel as one JSON string in MerchantPaymentType.Configure, and
            // both key files are read from disk on every call. placeOrder is null on the query and
            // notice paths, which is why the title falls back to an empty string.
            return new MerchantConfigure
            {
                PaymentChannel = new { ServiceClassName = "QuasaRio.Payment.WeChat.Gateway.IGatewayPayment" },
                PaymentType = new { PaymentMethodName = "PlaceOrder", PaymentNoticeMethodName = "ParsePaymentNotice" },
                MerchantPaymentType = new
                {
                    Configure = JsonConvert.SerializeObject(new
                    {
                        MerchantNo = merchant["MchId"],
                        MerchantKey = keys.Read("wechat_apiv3.key"),
                        MerchantCertificateSerialNumber = merchant["CertificateSerialNumber"],
                        MerchantCertificatePrivateKey = keys.Read("wechat_merchant.pem"),
                        AppID = merchant["AppID"],
                        OrderTitle = placeOrder?.OrderTitle ?? "",
                    })
                },
            };
        }
        // ABC options are filled by FillABC from the ABC configuration section and the key files,
        // then serialized into PaymentChannel.Configure. Only this branch names a query method.
        // The merchant's SubMerchantID is sent as MerchantID.
        var abc = new ABCPay.ABCPayOptions();
        keys.FillABC(abc, config, config["StandInUrl"]);
        return new MerchantConfigure
        {
            PaymentChannel = new { ServiceClassName = "QuasaRio.Payment.ABCPay.Gateway.IGatewayPayment", Configure = JsonConvert.SerializeObject(abc) },
            PaymentType = new { PaymentMethodName = "PlaceOrder", PaymentNoticeMethodName = "ParsePaymentNotice", QueryMethodName = "QueryOrder" },
            MerchantPaymentChannel = new { Configure = JsonConvert.SerializeObject(new { MerchantID = merchant["SubMerchantID"] }) },
        };
    }

    public MerchantConfigure OnPlaceOrderFront(string merchantNo, PlaceOrder placeOrder, JToken config)
    {
        // GetValue gives 0 when CommissionRatio is absent. An unknown merchant throws here, before
        // any order is stored.
        decimal ratio = merchants[merchantNo].GetValue<decimal>("CommissionRatio");
        // Math.Round on a decimal rounds half to even to a whole number. An amount of 250 with
        // ratio 0.01 gives 2.5, so the commission is 2; 1150 with ratio 0.006 gives 6.9, so the
        // commission is 7. Expand holds a JSON object whose OpenID is the caller's UserNumber.
        var order = new GatewayOrder
        {
            MerchantNo = merchantNo,
            PlatformOrderNumber = "P" + DateTime.Now.ToString("yyyyMMddHHmmss") + Interlocked.Increment(ref counter).ToString("D4"),
            MerchantOrderNumber = placeOrder.MerchantOrderNumber,
            OrderTitle = placeOrder.OrderTitle,
            OrderAmount = placeOrder.OrderAmount,
            PayType = placeOrder.PayType,
            CommissionRatio = ratio,
            CommissionAmount = Math.Round(placeOrder.OrderAmount * ratio),
            PlaceOrderTime = DateTime.Now,
            Expand = JsonConvert.SerializeObject(new { OpenID = placeOrder.UserNumber }),
        };
        // The order is stored before the channel configuration is built. If building it throws,
        // for example on a missing key file, the order stays in the dictionary.
        orders[order.PlatformOrderNumber] = order;
        return WithOrder(GetMerchantConfigure(merchantNo, placeOrder), order);
    }

    public PlaceOrderResult OnPlaceOrderAfter(string merchantNo, PlaceOrder placeOrder, PlaceOrderResult placeOrderResult)
    {
        // A result with no platform number, or with an unknown one, passes through untouched. Only
        // the channel order number is recorded here.
        if (placeOrderResult.PlatformOrderNumber != null && orders.TryGetValue(placeOrderResult.PlatformOrderNumber, out var order))
            order.ChannelOrderNumber = placeOrderResult.ChannelOrderNumber;
        return placeOrderResult;
    }

    public MerchantConfigure OnQueryOrderFront(string merchantNo, QueryOrder queryOrder)
    {
        // Scans all stored orders. With a platform number it matches that number ignoring case;
        // otherwise it compares MerchantOrderNumber exactly, and null matches null. If several
        // orders of the merchant share a merchant order number, which one is returned depends on
        // the dictionary's enumeration order.
        var order = orders.Values.FirstOrDefault(o => string.Equals(o.MerchantNo, merchantNo, StringComparison.OrdinalIgnoreCase)
            && (string.IsNullOrEmpty(queryOrder.PlatformOrderNumber) ? o.MerchantOrderNumber == queryOrder.MerchantOrderNumber : string.Equals(o.PlatformOrderNumber, queryOrder.PlatformOrderNumber, StringComparison.OrdinalIgnoreCase)));
        // Returns null when nothing matches. The configuration is built from the stored merchant
        // number, not from the caller's casing.
        return order == null ? null : WithOrder(GetMerchantConfigure(order.MerchantNo, null), order);
    }

    public QueryOrderResult OnQueryOrderAfter(string merchantNo, QueryOrder queryOrder, QueryOrderResult queryOrderResult)
    {
        // Only successful results update the order. The status is always taken from the result,
        // but a null channel number or payment time keeps the earlier value. PaymentNoticeHandle,
        // by contrast, overwrites all three fields.
        if (queryOrderResult.ResultCode == PlaceOrderResultResultCode.成功 && queryOrderResult.PlatformOrderNumber != null && orders.TryGetValue(queryOrderResult.PlatformOrderNumber, out var order))
        {
            order.OrderStatus = queryOrderResult.OrderStatus;
            order.ChannelOrderNumber = queryOrderResult.ChannelOrderNumber ?? order.ChannelOrderNumber;
            order.PaymentTime = queryOrderResult.PaymentTime ?? order.PaymentTime;
        }
        return queryOrderResult;
    }

    /// <summary>
    /// 通知路径中的平台订单号已转为小写，因此按不区分大小写查找
    /// </summary>
    public MerchantConfigure GetMerchantConfigure(string platformOrderNumber) =>
        platformOrderNumber != null && orders.TryGetValue(platformOrderNumber, out var order) ? WithOrder(GetMerchantConfigure(order.MerchantNo, null), order) : null;

    public NoticeHandleResult PaymentNoticeHandle(PaymentNotice paymentNotice)
    {
        // A null notice, a notice without a platform number, or an unknown order all answer 404
        // with Fail.
        if (paymentNotice?.PlatformOrderNumber == null || !orders.TryGetValue(paymentNotice.PlatformOrderNumber, out var order))
            return new NoticeHandleResult { StatusCode = 404, Result = "Fail" };
        order.OrderStatus = paymentNotice.OrderStatus;
        order.ChannelOrderNumber = paymentNotice.ChannelOrderNumber;
        order.PaymentTime = paymentNotice.PaymentTime;
        return new NoticeHandleResult { StatusCode = 200, Result = "Success" };
    }

    /// <summary>
    /// Sets Order on the given object and returns that same object. Every caller passes a configure
    /// freshly built by GetMerchantConfigure, so no two results share one.
    /// </summary>
    private static MerchantConfigure WithOrder(MerchantConfigure configure, GatewayOrder order)
    {
        configure.Order = order;
        return configure;
    }
}

/// <summary>
/// 网关保存的订单
/// </summary>
public class GatewayOrder
{
    public string MerchantNo { get; set; }
    public string PlatformOrderNumber { get; set; }
    public string MerchantOrderNumber { get; set; }
    public string ChannelOrderNumber { get; set; }
    public string OrderTitle { get; set; }
    public int OrderAmount { get; set; }
    public int PayType { get; set; }
    /// <summary>
    /// Stays 0 until a successful query result or a payment notice sets it.
    /// </summary>
    public int OrderStatus { get; set; }
    /// <summary>
    /// Always a whole number, rounded in OnPlaceOrderFront from OrderAmount times CommissionRatio.
    /// </summary>
    public decimal CommissionAmount { get; set; }
    public decimal CommissionRatio { get; set; }
    public DateTime PlaceOrderTime { get; set; }
    public DateTime? PaymentTime { get; set; }
    public string Expand { get; set; }
}
