/*
 * Holds the order-level details of a WeChat mini-program payment, nested as the Order of a
 * WeChatMiniPlaceOrderRequest. Amounts, dates and codes are all kept as strings, and nothing here
 * checks formats, lengths or the fields the summaries mark as required. OrderNo, OrderAmount,
 * AccountNo, OpenID and OrderDesc default to empty, so callers must fill them.
 */
namespace QuasaRio.Payment.ABCPay.Models.Payment;
/// <summary>
/// Defaults give a JSAPI order stamped with the local clock at construction. For example, an object
/// created at 2:05 pm gets OrderTime 14:05:00, because HH is the 24-hour format, and the stamp does
/// not move if the object is sent later.
/// </summary>
public class WeChatMiniOrder
{
    /// <summary>交易类型</summary>
    public string PayTypeID { get; set; } = "JSAPI";
    /// <summary>订单日期 订单日期，格式为 yyyy-mm-dd（服务端交易必输）</summary>
    public string OrderDate { get; set; } = DateTime.Now.ToString("yyyy-MM-dd");
    /// <summary>订单时间 订单时间，格式为 hh:mm:ss（服务端交易必输）</summary>
    public string OrderTime { get; set; } = DateTime.Now.ToString("HH:mm:ss");
    /// <summary>订单超时日期</summary>
    public string orderTimeoutDate { get; set; } = string.Empty;
    /// <summary>订单流水号 订单流水号为 35 位，系统不能重复（服务端交易必输）</summary>
    public string OrderNo { get; set; } = string.Empty;
    /// <summary>交易币种</summary>
    public string CurrencyCode { get; set; } = "156";
    /// <summary>订单金额 订单金额单位为分（订单总金额必须大于或等于分账明细出金总和）</summary>
    public string OrderAmount { get; set; } = string.Empty;
    /// <summary>红包金额</summary>
    public string SubsidyAmount { get; set; } = string.Empty;
    /// <summary>账户号 微信用户账户号（必输）</summary>
    public string AccountNo { get; set; } = string.Empty;
    /// <summary>公众账户 ID 公众号、小程序 ID（必输）</summary>
    public string OpenID { get; set; } = string.Empty;
    /// <summary>订单说明 订单展示标题（必输）</summary>
    public string OrderDesc { get; set; } = string.Empty;
    /// <summary>分账信息（使用微信配置的分账模板时必填）</summary>
    public List<SplitAccInfoItemsItem>? SplitAccInfoItems { get; set; }
    /// <summary>收货地址 收货地址（isBreakAccount=1 时必输）</summary>
    public string ReceiverAddress { get; set; } = string.Empty;
    /// <summary>商户端终端号 发送交易的用户设备 IP（服务端必输，客户端可为空）</summary>
    public string BuyIP { get; set; } = string.Empty;
    /// <summary>商户端设备号</summary>
    public string TerminalNo { get; set; } = string.Empty;
}
