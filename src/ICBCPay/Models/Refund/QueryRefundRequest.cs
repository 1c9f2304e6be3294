/*
 * Describes the body of a refund status query, carrying the vendor id and both refund ids. The pay
 * type and parent flag are exposed as strings, and AppID is filled from configuration by
 * ICBCRefund.QueryOrder before signing.
 */
using Newtonsoft.Json;
using QuasaRio.Payment.ICBCPay.Models.Refund;

namespace QuasaRio.Payment.ICBCPay.Models.Refund
{
    public class QueryRefundRequest
    {
        [JsonProperty("appId")]
        public string AppID { get; internal set; }
        /// <summary>
        /// 01-单订单
        /// 02-多订单合并
        /// </summary>
        [JsonProperty("payType")]
        public string payType
        {
            get
            {
                // Values other than the two listed enum members map to "01", as in
                // ApplyRefundRequest.
                string payType = "01";
                switch (PayType)
                {
                    case PayType.单订单:
                        payType = "01";
                        break;
                    case PayType.多订单合并:
                        payType = "02";
                        break;
                }
                return payType;
            }
        }
        /// <summary>
        /// 01-单订单
        /// 02-多订单合并
        /// </summary>
        [JsonIgnore]
        public PayType PayType { get; set; }
        [JsonProperty("isParent")]
        public string isParent => IsParent.ToString();
        [JsonIgnore]
        /// <summary>
        /// 0-否
        /// 1-是
        /// </summary>
        public int IsParent { get; set; }
        [JsonProperty("vendorId")]
        public string VendorID { get; set; }
        /// <summary>
        /// 工银退款订单号
        /// </summary>
        [JsonProperty("pRefundId")]
        public string PRefundID { get; set; }
        /// <summary>
        /// 退款订单号
        /// </summary>
        [JsonProperty("refundId")]
        public string RefundID { get; set; }
    }
}
