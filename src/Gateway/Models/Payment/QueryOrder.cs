using QuasaRio.Payment.Gateway;

namespace QuasaRio.Payment.Gateway.Models.Payment
{
    /// <summary>
    /// 查询订单信息
    /// </summary>
    public class QueryOrder
    {
        /// <summary>
        /// 商户订单号
        /// </summary>
        public string MerchantOrderNumber { get; set; }
        /// <summary>
        /// 平台订单号
        /// </summary>
        public string PlatformOrderNumber { get; set; }
    }
}
