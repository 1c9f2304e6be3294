/*
 * Describes the body of a refund application as JSON, including a list of sub-refunds. The typed
 * inputs (the PayType enum and the integer amounts) are hidden with JsonIgnore. They reach the
 * serializer through read-only string properties that convert them, so callers control the sent
 * "payType", "refundAmount" and "pa" by setting PayType and the integer amounts. AppID has an
 * internal setter. ICBCRefund.ApplyRefund overwrites it with the configured app id and replaces a
 * null sub-refund list with an empty one before signing.
 */
using Newtonsoft.Json;

namespace QuasaRio.Payment.ICBCPay.Models.Refund
{
    public class ApplyRefundRequest
    {
        [JsonProperty("appId")]
        public string AppID { get; internal set; }
        [JsonProperty("vendorId")]
        public string VendorID { get; set; }
        [JsonProperty("userId")]
        public string UserID { get; set; }
        /// <summary>
        /// 01-单订单
        /// 02-多订单合并
        /// </summary>
        [JsonProperty("payType")]
        public string payType
        {
            get
            {
                // Any PayType value other than the two listed falls back to "01".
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
        /// Not serialized; its value reaches the JSON only through the payType property above.
        /// </summary>
        [JsonIgnore]
        public PayType PayType { get; set; }
        [JsonProperty("orderId")]
        public string OrderID { get; set; }
        [JsonProperty("refundId")]
        public string RefundID { get; set; }
        [JsonProperty("refundAmount")]
        public string refundAmount
        {
            get
            {
                // A null RefundAmount yields null rather than "0.00".
                if (!RefundAmount.HasValue)
                    return null;
                // Casting to decimal before dividing keeps the fraction: 1234 becomes 12.34,
                // printed as "12.34", and 5 becomes "0.05".
                return ((decimal)RefundAmount.Value / 100).ToString("0.00");
            }
        }
        [JsonIgnore]
        /// <summary>
        /// 单位：分
        /// </summary>
        public int? RefundAmount { get; set; }
        /// <summary>
        /// 异步通知地址
        /// </summary>
        [JsonProperty("notifyUrl")]
        public string NotifyUrl { get; set; }
        [JsonProperty("extension")]
        public string Extension { get; set; }
        /// <summary>
        /// 合作机构自担手续费
        /// </summary>
        [JsonProperty("fixedCommissionOwn")]
        public string FixedCommissionOwn { get; set; }
        /// <summary>
        /// 非合作机构承担手续费
        /// </summary>
        [JsonProperty("fixedCommissionOther")]
        public string FixedCommissionOther { get; set; }
        /// <summary>
        /// 微信 
        /// </summary>
        [JsonProperty("fixedCommissionWx")]
        public string FixedCommissionWx { get; set; }
        /// <summary>
        /// 支付宝
        /// </summary>
        [JsonProperty("fixedCommissionZfb")]
        public string FixedCommissionZfb { get; set; }
        /// <summary>
        /// 合计
        /// </summary>
        [JsonProperty("fixedCommission")]
        public string FixedCommission { get; set; }
        /// <summary>
        /// 单订单模式 只含有一条数据
        /// </summary>
        [JsonProperty("subOrders")]
        public List<ApplySubRefund> SubRefundList { get; set; }
    }

    /// <summary>
    /// One entry per sub-order refund, serialized under two- or three-letter JSON keys, with
    /// amounts converted the same way as in the parent request.
    /// </summary>
    public class ApplySubRefund
    {
        /// <summary>
        /// 子订单合作机构编号
        /// </summary>
        [JsonProperty("ov")]
        public string SubVendorID { get; set; }
        /// <summary>
        /// 子订单号
        /// </summary>
        [JsonProperty("oi")]
        public string SubOrderID { get; set; }
        /// <summary>
        /// 子订单退款号
        /// </summary>
        [JsonProperty("ri")]
        public string SubRefundID { get; set; }
        [JsonProperty("pa")]
        public string subrefundAmount
        {
            get
            {
                if (!SubRefundAmount.HasValue)
                    return null;
                // Same conversion as the parent's refundAmount: 250 becomes "2.50", and null stays
                // null.
                return ((decimal)SubRefundAmount.Value / 100).ToString("0.00");
            }
        }
        [JsonIgnore]
        /// <summary>
        /// 单位：分
        /// </summary>
        public int? SubRefundAmount { get; set; }
        /// <summary>
        /// 合作机构自担手续费
        /// </summary>
        [JsonProperty("cow")]
        public string SubFixedCommissionOwn { get; set; }
        /// <summary>
        /// 非合作机构承担手续费
        /// </summary>
        [JsonProperty("cot")]
        public string SubFixedCommissionOther { get; set; }
        /// <summary>
        /// 微信 
        /// </summary>
        [JsonProperty("cw")]
        public string SubFixedCommissionWx { get; set; }
        /// <summary>
        /// 支付宝
        /// </summary>
        [JsonProperty("cz")]
        public string SubFixedCommissionZfb { get; set; }
        /// <summary>
        /// 合计
        /// </summary>
        [JsonProperty("fc")]
        public string SubFixedCommission { get; set; }
        [JsonProperty("et")]
        public string SubExtension { get; set; }
    }
}
