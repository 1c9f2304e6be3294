namespace QuasaRio.Payment.QuasaRioPay.Models
{
    /// <summary>
    /// 201 means failure even though it sits beside 200. Test for 200 itself, not a range.
    /// </summary>
    public enum PlaceOrderResultResultCode
    {
        签名校验失败 = 101,
        成功 = 200,
        失败 = 201,
    }

    public enum PlaceOrderResultPrePayType
    {
        跳转链接 = 1,
        原生代码 = 2,
    }
}
