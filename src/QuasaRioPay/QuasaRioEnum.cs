/*
 * Enums for the pay service's codes; NotifyType and OrderStatus use the same numbers as
 * ICallbackData.
 */
namespace QuasaRio.Payment.QuasaRioPay
{
    /// <summary>
    /// No explicit values are given, so 回调地址 is 0 and 队列推送 is 1.
    /// </summary>
    public enum MerchantNotifyType
    {
        回调地址,
        队列推送
    }

    public enum NotifyType
    {
        支付通知 = 1000,
        优惠券补贴通知 = 2000,
        金消钱包补贴通知 = 3000,
    }

    public enum OrderStatus
    {
        未支付 = 0,
        已关闭 = 1,
        已支付 = 2,
        支付中 = 3,
        已撤销 = 4,
        支付失败 = 5,
        退款中 = 6,
        已退款 = 7,
    }

    public enum PayType
    {
        微信公众号 = 101,
        支付宝服务窗 = 201,
    }
}
