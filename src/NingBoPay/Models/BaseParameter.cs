using Newtonsoft.Json;

namespace QuasaRio.Payment.NingBoPay.Models
{
    /// <summary>
    /// 基础数据
    /// </summary>
    public class BaseParameter
    {
        /// <summary>
        /// 商户号
        /// </summary>
        [JsonProperty("merId")]
        public string MerID { get; set; } = string.Empty;
    }
}
