/*
 * Request body for creating an order under transaction code CP01; Json.NET writes the get-only
 * TransID, MerDtTm and TrxAmt along with the settable fields, while Amount is kept out of the
 * JSON.
 */
using Newtonsoft.Json;
using System;

namespace QuasaRio.Payment.NingBoPay.Models
{
    /// <summary>
    /// 创建订单
    /// </summary>
    public class CreateOrder: BaseParameter
    {
        /// <summary>
        /// 交易码   固定值：CP01
        /// </summary>
        [JsonProperty("transId")]
        public string TransID { get { return "CP01"; } }
        /// <summary>
        /// 商户终端号
        /// </summary>
        [JsonProperty("shopId")]
        public string ShopID { get; set; } = string.Empty;
        [JsonProperty("merSeqNo")]
        public string MerSeqNo { get; set; } = string.Empty;
        /// <summary>
        /// Computed from the local clock each time it is read, so the timestamp is the moment of
        /// serialization.
        /// </summary>
        [JsonProperty("merDtTm")]
        public string MerDtTm { get { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); } }

        [JsonProperty("trxAmt")]
        public string TrxAmt { 
            get {
                // Converts fen to yuan with two decimals: Amount 12345 gives "123.45", Amount 5
                // gives "0.05".
                return ((decimal)Amount/100).ToString("0.00");
            }
        }
        /// <summary>
        /// Excluded from JSON; only its formatted form TrxAmt is sent.
        /// </summary>
        [JsonIgnore]
        /// <summary>
        /// 交易金额 单位分
        /// </summary>
        public int Amount { get; set; }
        /// <summary>
        /// 交易描述
        /// </summary>
        [JsonProperty("orderDesc")]
        public string OrderDesc { get; set; } = string.Empty;
        /// <summary>
        /// 商户商品名称
        /// </summary>
        [JsonProperty("productName")]
        public string ProductName { get; set; } = string.Empty;
        /// <summary>
        /// 商户商品ID
        /// </summary>
        [JsonProperty("productId")]
        public string ProductID { get; set; } = string.Empty;
        /// <summary>
        /// 商品数量
        /// </summary>
        [JsonProperty("productNum")]
        public int ProductNum  { get; set; }   
    }
}
