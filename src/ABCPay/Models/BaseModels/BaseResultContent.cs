/*
 * Fields every transaction reply shares; IsSucceed is true only for ReturnCode exactly "0000" and
 * is kept out of JSON output.
 */
using Newtonsoft.Json;

namespace QuasaRio.Payment.ABCPay.Models.BaseModels
{
    public class BaseResultContent
    {
        /// <summary>
        /// 应答返回码(errCode)，返回码说明详见 3.4 附录
        /// </summary>
        public string ReturnCode { get; set; }

        public string ErrorMessage { get; set; }

        public string TrxType { get; set; }
        [JsonIgnore]
        public bool IsSucceed => ReturnCode == "0000";
    }
}
