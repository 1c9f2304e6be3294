/*
 * Request body for looking up one merchant by outVendorId. AppID has an internal setter, so only
 * code in this assembly can fill it.
 */
using Newtonsoft.Json;
using QuasaRio.Payment.ICBCPay.Models.BaseModels;
namespace QuasaRio.Payment.ICBCPay.Models.Merchant
{
#pragma warning disable CS1591
    public class QueryMerchantRequest
    {
        [JsonProperty("appId")]
        public string AppID { get; internal set; }

        /// <summary>
        /// 商户号
        /// </summary>
        [JsonProperty("outVendorId")]
        public string OutVendorID { get; set; }
    }
#pragma warning restore CS1591
}
