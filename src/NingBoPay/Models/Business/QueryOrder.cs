/*
 * Queries one order by the merchant's MerSeqNo, with TransID fixed at CP01 and the endpoint taken
 * from the Product attribute. The result echoes the merchant and bank serial numbers and turns the
 * raw TransStatus code into an OrderTransStatus.
 */
using Newtonsoft.Json;

namespace QuasaRio.Payment.NingBoPay.Models.Business
{
    /// <summary>
    /// 查询订单
    /// </summary>
    [Product(ProductID = "YFT", ServiceID = "queryOrder")]
    public class QueryOrder:BaseParameter
    {
        /// <summary>
        /// 交易类型
        /// </summary>
        [JsonProperty("transId")]
        public string TransID => "CP01";
        /// <summary>
        /// 商户编码
        /// </summary>
        [JsonProperty("merSeqNo")]
        public string MerSeqNo { get; set;} = string.Empty;
    }

    /// <summary>
    /// MerID and MerSeqNo carry the same summary text but map to separate JSON fields, merId and
    /// merSeqNo.
    /// </summary>
    public class QueryOrderResult : ResultParameter
    {
        /// <summary>
        /// 商户编码
        /// </summary>
        [JsonProperty("merId")]
        public string MerID { get; set; } = string.Empty;
        /// <summary>
        /// 商户编码
        /// </summary>
        [JsonProperty("merSeqNo")]
        public string MerSeqNo {  get; set; } = string.Empty;
        /// <summary>
        /// 交易流水号
        /// </summary>
        [JsonProperty("transSeqNo")]
        public string TransSeqNo { get; set; } = string.Empty;
        /// <summary>
        /// 交易状态
        /// </summary>
        [JsonProperty("transStatus")]
        public string TransStatus { get; set; } = string.Empty;
        /// <summary>
        /// Computed on each read from TransStatus, so it changes as soon as TransStatus is set.
        /// </summary>
        public OrderTransStatus Status
        {
            get
            {
                // Unknown is the fallback for every code not listed, including an empty or null
                // TransStatus.
                var result = OrderTransStatus.交易状态未知;
                // Exact string match: 00 is success, 01 failure and 99 timeout.
                switch (TransStatus)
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
