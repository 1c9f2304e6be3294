/*
 * Holds the response body of a refund application, adding per-sub-order outcomes to the fields
 * inherited from BaseResultContent. ICBCRefund.ApplyRefund returns it only after the response
 * signature has been verified.
 */
using Newtonsoft.Json;
using QuasaRio.Payment.ICBCPay.Models.BaseModels;

namespace QuasaRio.Payment.ICBCPay.Models.Refund
{
    public class ApplyRefundResult : BaseResultContent
    {
        [JsonProperty("subOrders")]
        public List<ApplySubRefundResult> SubRefundList { get; set; }
    }

    /// <summary>
    /// Each entry has its own code and message. Its amounts deserialize straight to decimal, unlike
    /// the request, which sends them as formatted strings.
    /// </summary>
    public class ApplySubRefundResult
    {
        [JsonProperty("ec")]
        public string ReturnCode { get; set; }
        [JsonProperty("em")]
        public string ReturnMsg { get; set; }
        /// <summary>
        /// 子订单退款号
        /// </summary>
        [JsonProperty("ri")]
        public string RefundID { get; set; }
        /// <summary>
        /// 订单状态
        /// </summary>
        [JsonProperty("rs")]
        public string RefundStatus { get; set; }
        /// <summary>
        /// 子订单退款总金额
        /// </summary>
        [JsonProperty("rra")]
        public decimal? RefundAmount { get; set; }
        /// <summary>
        /// 实际退款总金额
        /// </summary>
        [JsonProperty("jda")]
        public decimal? JRefundAmount { get; set; }
    }
}
