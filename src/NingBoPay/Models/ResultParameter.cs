using Newtonsoft.Json;

namespace QuasaRio.Payment.NingBoPay.Models
{
    /// <summary>
    /// 基础返回结构
    /// </summary>
    public class ResultParameter
    {
        /// <summary>
        /// 响应码 000000为成功 其他失败
        /// </summary>
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; } = string.Empty;
        /// <summary>
        /// 响应信息
        /// </summary>
        [JsonProperty("errorMsg")]
        public string ErrorMsg { get; set; } = string.Empty;

        /// <summary>
        /// 成功
        /// </summary>
        public bool IsSucceed
        {
            get
            {
                // Only the exact string "000000" succeeds. The default empty ErrorCode counts as
                // failure.
                return ErrorCode == "000000";
            }
        }
    }
}
