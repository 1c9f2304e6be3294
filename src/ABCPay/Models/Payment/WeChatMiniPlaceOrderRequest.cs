/*
 * Top-level unified-order request for a WeChat mini-program payment: the fixed TrxType names the
 * operation and Order carries the order details.
 */
namespace QuasaRio.Payment.ABCPay.Models.Payment;
/// <summary>
/// IsBreakAccount defaults to "1", the value under which the order's ReceiverAddress is marked
/// required. Order is nullable and stays null unless set.
/// </summary>
public class WeChatMiniPlaceOrderRequest
{
    /// <summary>
    /// Getter-only, so it is serialized but can never be overwritten.
    /// </summary>
    public string TrxType { get => "UnifiedOrderReq"; }
    /// <summary>支付方式</summary>
    public string PaymentType { get; set; } = "8";
    /// <summary>支付返回方式</summary>
    public string PaymentLinkType { get; set; } = "2";
    /// <summary>异步通知方式</summary>
    public string NotifyType { get; set; } = "1";
    /// <summary>结果通知地址 您配置的异步通知地址（选填）</summary>
    public string ResultNotifyURL { get; set; } = string.Empty;
    /// <summary>备注 商家备注信息（选填）</summary>
    public string MerchantRemarks { get; set; } = string.Empty;
    /// <summary>分账标志</summary>
    public string IsBreakAccount { get; set; } = "1";
    /// <summary>分账模板ID</summary>
    public string SplitAccTemplate { get; set; } = string.Empty;
    /// <summary>商品类型</summary>
    public string CommodityType { get; set; } = "0202";
    /// <summary>收银宝模式</summary>
    public string MerModelFlag { get; set; } = "1";
    /// <summary>实际收款子商户号 收银宝子商户号， 银盛线上支付时填区域代码（0202 时必填）</summary>
    public string SubMerchantID { get; set; } = string.Empty;
    /// <summary>实际收款商户号 银盛线上支付（选填）</summary>
    public string SubMerNo { get; set; } = string.Empty;
    /// <summary>微信小程序账户信息</summary>
    public WeChatMiniOrder? Order { get; set; }
}
