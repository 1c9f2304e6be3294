/*
 * Unified-order response that adds its own fields to the shared result fields of
 * BaseResultContent.
 */
using QuasaRio.Payment.ABCPay.Models.BaseModels;

namespace QuasaRio.Payment.ABCPay.Models.Payment;

public class WeChatMiniPlaceOrderResult : BaseResultContent
{
    public string OrderNo { get; set; } = string.Empty;
    public string OrderAmount { get; set; } = string.Empty;
    public string ThirdOrderNo { get; set; } = string.Empty;
    /// <summary>
    /// Typed as object, so any returned payload shape is accepted as is.
    /// </summary>
    public object? JSAPI { get; set; }
}
