/*
 * Maps the refund query response. Top-level fields describe the whole refund and are kept as
 * strings, even the amounts and times. A subRefunds list holds the per-sub-order results.
 * ICBCRefund.QueryOrder returns it once the signature checks out, and nothing here interprets the
 * status or error codes, so callers read RefundStatus and the error fields themselves.
 */
using Newtonsoft.Json;
using QuasaRio.Payment.ICBCPay.Models.BaseModels;

namespace QuasaRio.Payment.ICBCPay.Models.Refund
{
    public class QueryRefundResult : BaseResultContent
    {
        [JsonProperty("extension")]
        public string Extension { get; set; }
        [JsonProperty("jftDisRefundAmount")]
        public string JftDisRefundAmount { get; set; }
        [JsonProperty("error_msg")]
        public string ErrorMsg { get; set; }
        [JsonProperty("jRefundId")]
        public string JRefundId { get; set; }
        [JsonProperty("orderId")]
        public string OrderID { get; set; }
        [JsonProperty("acceptTime")]
        public string AcceptTime { get; set; }
        /// <summary>
        /// Bound to "CompleteTime" with a capital C, unlike its camel-case neighbours, while the C#
        /// name is lower-case.
        /// </summary>
        [JsonProperty("CompleteTime")]
        public string completeTime { get; set; }
        [JsonProperty("refundStatus")]
        public string RefundStatus { get; set; }
        [JsonProperty("payAmount")]
        public string PayAmount { get; set; }
        [JsonProperty("error_code")]
        public string ErrorCode { get; set; }
        [JsonProperty("jOrderId")]
        public string JOrderID { get; set; }
        [JsonProperty("realRefundAmount")]
        public string RealRefundAmount { get; set; }
        [JsonProperty("refundId")]
        public string RefundID { get; set; }
        [JsonProperty("refundAmount")]
        public string RefundAmount { get; set; }
        /// <summary>
        /// Keyed "subRefunds" here, whereas the refund application response uses "subOrders".
        /// </summary>
        [JsonProperty("subRefunds")]
        public List<QuerySubRefundResult> SubRefundList { get; set; }
    }

    /// <summary>
    /// Like ApplySubRefundResult, but it also carries order ids. Its amounts deserialize to
    /// decimal, while the parent's amounts stay strings.
    /// </summary>
    public class QuerySubRefundResult
    {
        [JsonProperty("ec")]
        public string ReturnCode { get; set; }
        [JsonProperty("em")]
        public string ReturnMsg { get; set; }
        /// <summary>
        /// 订单号
        /// </summary>
        [JsonProperty("oi")]
        public string OrderID { get; set; }
        /// <summary>
        /// 工银订单号
        /// </summary>
        [JsonProperty("joi")]
        public string JOrderID { get; set; }
        /// <summary>
        /// 退款单号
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
