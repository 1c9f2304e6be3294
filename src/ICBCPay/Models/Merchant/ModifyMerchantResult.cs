using Newtonsoft.Json;
using QuasaRio.Payment.ICBCPay.Models.BaseModels;

namespace QuasaRio.Payment.ICBCPay.Models.Merchant
{
#pragma warning disable CS1591
    /// <summary>
    /// https://intf.icbc.com.cn/newepaypub/tran/eva/EBPVendorResult2.0.jsp
    /// </summary>
    public class ModifyMerchantResult : BaseResultContent
    {

        /// <summary>
        /// 商户编号
        /// </summary>
        [JsonProperty("outVendorId")]
        public string OutVendorID { get; set; }
    }
#pragma warning restore CS1591
}
