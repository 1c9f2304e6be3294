/*
 * Holds a decrypted payment notice as mapped from the bank's JSON names, and adds read-only
 * conversions. The two decimal amounts become whole cents by multiplying by 100 and truncating, so
 * 12.345 gives 1234. ClearDate becomes a nullable DateTime, and the two-character TransStatus
 * becomes an OrderTransStatus. A decimal beyond int range after scaling makes the cents cast throw
 * OverflowException.
 */
using Newtonsoft.Json;

namespace QuasaRio.Payment.NingBoPay.Models.Business
{
    /// <summary>
    /// 回调参数实体
    /// </summary>
    public class NoticeContent
    {
        /// <summary>
        /// 实际交易金额
        /// </summary>
        [JsonProperty("realTrxAmt")]
        public decimal RealTrxAmt { get; set; }
        /// <summary>
        /// 转换为分的整数
        /// </summary>
        public int RealAmount => (int)(RealTrxAmt * 100);
        /// <summary>
        /// 清算日期 yyyyMMdd
        /// </summary>
        [JsonProperty("clearDate")]
        public string ClearDate { get; set; } = string.Empty;
        /// <summary>
        /// 清算日期转换为时间对象
        /// </summary>
        public DateTime? ClearDateTime
        {
            get
            {
                // Only exactly eight digits as yyyyMMdd parse; an empty string, separators or an
                // impossible day give null rather than an exception.
                if (DateTime.TryParseExact(ClearDate, "yyyyMMdd", new System.Globalization.CultureInfo("zh-CN", true), System.Globalization.DateTimeStyles.None, out var _date))
                {
                    return _date;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// 订单金额
        /// </summary>
        [JsonProperty("trxAmt")]
        public decimal TrxAmt { get; set; }
        /// <summary>
        /// 订单金额转换为分的整数
        /// </summary>
        public int Amount => (int)(TrxAmt * 100);
        /// <summary>
        /// 交易流水号
        /// </summary>
        [JsonProperty("transSeqNo")]
        public string TransSeqNo { get; set; } = string.Empty;
        /// <summary>
        /// 支付方式 
        /// 01：微信支付
        /// 02：银联云闪付
        /// </summary>
        [JsonProperty("payMethod")]
        public string PayMethod { get; set; } = string.Empty;
        /// <summary>
        /// 交易日期 yyyyMMdd
        /// </summary>
        [JsonProperty("transDate")]
        public string TransDate { get; set; } = string.Empty;
        /// <summary>
        /// 商户编码
        /// </summary>
        [JsonProperty("merSeqNo")]
        public string MerSeqNo { get; set; } = string.Empty;
        /// <summary>
        /// 商户ID
        /// </summary>
        [JsonProperty("merId")]
        public string MerId { get; set; } = string.Empty;
        /// <summary>
        /// 服务商编码
        /// </summary>
        [JsonProperty("ChannelId")]
        public string ChannelID { get; set; } = string.Empty;
        /// <summary>
        /// 交易状态
        /// </summary>
        [JsonProperty("transStatus")]
        public string TransStatus { get; set; } = string.Empty;
        /// <summary>
        /// Recomputed from TransStatus on every read; it has no JsonIgnore, so Newtonsoft also
        /// writes it out when the object is serialized.
        /// </summary>
        public OrderTransStatus Status
        {
            get
            {
                // Any code not listed below, including an empty or null string, leaves 交易状态未知.
                var result = OrderTransStatus.交易状态未知;
                // Matching is exact and case-sensitive: 02 gives 交易已受理, while 2 or 002 falls
                // through to unknown.
                switch(TransStatus)
                {
                    case "00":
                        result = OrderTransStatus.交易成功;
                        break;
                    case "01":
                        result = OrderTransStatus.交易失败;
                        break;
                    case "02":
                        result = OrderTransStatus.交易已受理;
                        break;
                    case "80":
                        result = OrderTransStatus.订单初始状态;
                        break;
                    case "90":
                        result = OrderTransStatus.交易不存在;
                        break;
                    case "99":
                        result = OrderTransStatus.交易超时;
                        break;
                }
                return result;
            }
        }
    }
}
