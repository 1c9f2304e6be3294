/*
 * Places a cash transfer order to a receiving account and reads back its outcome. The caller sets
 * Amount in cents, and serialization sends it as a two-decimal string: Amount 12345 gives 123.45
 * and 5 gives 0.05, because the cast to decimal before dividing keeps the fraction. TransID is
 * fixed at TX02. MerDtTm comes from the local clock each time the property is read, so serializing
 * twice can send different times. The result turns TrxAmt back into cents, ClearDate into a
 * nullable DateTime and TransStatus into an OrderTransStatus.
 */
using Newtonsoft.Json;

namespace QuasaRio.Payment.NingBoPay.Models.Business
{
    /// <summary>
    /// 提现转账下单
    /// </summary>
    [Product(ProductID = "YFT", ServiceID = "cashOrder")]
    public class TransferCash: BaseParameter
    {
        /// <summary>
        /// 交易类型
        /// </summary>
        [JsonProperty("transId")]
        public string TransID => "TX02";
        /// <summary>
        /// 商户发起交易日期时间
        /// </summary>
        [JsonProperty("merDtTm")]
        public string MerDtTm => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        /// <summary>
        /// 交易金额
        /// </summary>
        [JsonProperty("trxAmt")]
        public string TrxAmt => ((decimal)Amount /100 ).ToString("0.00");
        /// <summary>
        /// 转账的金额 分
        /// </summary>
        [JsonIgnore]
        public int Amount {get; set;}
        /// <summary>
        /// 商户流水号
        /// </summary>
        [JsonProperty("merSeqNo")]
        public string MerSeqNo { get; set;} = string.Empty;
        /// <summary>
        /// 收款方账户
        /// </summary>
        [JsonProperty("rcvAcctNo")]
        public string RcvAcctNo { get; set;} = string.Empty;
        /// <summary>
        /// 收款方账户名
        /// </summary>
        [JsonProperty("rcvAcctName")]
        public string RcvAcctName { get; set;} = string.Empty;
        /// <summary>
        /// 客户编号
        /// </summary>
        [JsonProperty("customerId")]
        public string CustomerID { get; set;} = string.Empty;
    }

    /// <summary>
    /// Mapped from the decrypted Data field of a cashOrder reply.
    /// </summary>
    public class TransferCashResult : ResultParameter
    {
        /// <summary>
        /// 交易金额
        /// </summary>
        [JsonProperty("trxAmt")]
        public decimal TrxAmt { get; set;}
        /// <summary>
        /// Not serialized; TrxAmt 123.45 gives 12345, and 0.999 truncates to 99.
        /// </summary>
        [JsonIgnore]
        public int Amount => (int)(TrxAmt * 100);
        /// <summary>
        /// 商户编码
        /// </summary>
        [JsonProperty("merId")]
        public string MerID { get; set;} =  string.Empty;
        /// <summary>
        /// 商户编码
        /// </summary>
        [JsonProperty("merSeqNo")]
        public string MerSeqNo { get; set;} =  string.Empty;
        /// <summary>
        /// 交易流水号
        /// </summary>
        [JsonProperty("transSeqNo")]
        public string TransSeqNo { get; set;} = string.Empty;
        /// <summary>
        /// 清算日期
        /// </summary>
        [JsonProperty("clearDate")]
        public string ClearDate { get; set;} =  string.Empty;
        /// <summary>
        /// 清算日期转为时间对象
        /// </summary>
        public DateTime? ClearDateTime
        {
            get
            {
                // Only an eight-digit yyyyMMdd string parses; anything else, including empty,
                // gives null.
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
        /// 交易状态
        /// </summary>
        [JsonProperty("transStatus")]
        public string TransStatus { get; set;} =  string.Empty;
        /// <summary>
        /// Same code table as the notice and order-query results; it is re-evaluated from
        /// TransStatus on every read.
        /// </summary>
        public OrderTransStatus Status
        {
            get
            {
                // Stays unknown for empty or unlisted codes.
                var result = OrderTransStatus.交易状态未知;
                switch (TransStatus)
                {
                    case "00":
                        result = OrderTransStatus.交易成功;
                        break;
                    case "01":
                        result = OrderTransStatus.交易失败;
                        break;
                    // Case-sensitive exact match; 80 gives 订单初始状态 and 90 gives 交易不存在.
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
