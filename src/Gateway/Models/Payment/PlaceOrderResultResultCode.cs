/*
 * Result codes for gateway results; ABC sets only 成功 or 失败.
 */
namespace QuasaRio.Payment.Gateway.Models.Payment
{
    /// <summary>
    /// 结果代码
    /// </summary>
    public enum PlaceOrderResultResultCode
    {
        成功 = 200,

        失败 = 201,

        签名校验失败 = 101
    }
}
