/*
 * Kinds of value a place-order result can carry in PrePay.
 */
namespace QuasaRio.Payment.Gateway.Models.Payment
{
    /// <summary>
    /// 预支付类型
    /// </summary>
    public enum PlaceOrderResultPrePayType
    {
        跳转链接 = 1,
        原生代码 = 2
    }
}
