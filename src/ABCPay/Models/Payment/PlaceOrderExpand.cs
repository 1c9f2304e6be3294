/*
 * Carries the WeChat official-account AppID and user OpenID used alongside an order.
 */
namespace QuasaRio.Payment.ABCPay.Models.Payment;

public class PlaceOrderExpand
{
    ///<summary>微信公众号APPID</summary>
    public string AppID { get; set; } = string.Empty;
    ///<summary>用户微信OPENID</summary>
    public string OpenID { get; set; } = string.Empty;
}
