/*
 * Request body for querying an order, sending appId, outVendorId, outOrderId and icbcOrderId. None
 * of these is checked or required here, so the caller decides which identifiers to fill.
 */
using Newtonsoft.Json;
using QuasaRio.Payment.ICBCPay.Models.BaseModels;
namespace QuasaRio.Payment.ICBCPay.Models.Payment
{
#pragma warning disable CS1591
    public class QueryOrderRequest
    {
        /// <summary>
        /// Internal setter: only code inside this assembly assigns appId.
        /// </summary>
        [JsonProperty("appId")]
        public string AppID { get; internal set; }

        /// <summary>
        /// 商户编号
        /// </summary>
        [JsonProperty("outVendorId")]
        public string OutVendorID { get; set; }


        /// <summary>
        /// 商户订单号
        /// </summary>
        [JsonProperty("outOrderId")]
        public string OutOrderID { get; set; }


        /// <summary>
        /// 资金网订单号
        /// </summary>
        [JsonProperty("icbcOrderId")]
        public string ICBCOrderID { get; set; }
    }
#pragma warning restore CS1591
}
