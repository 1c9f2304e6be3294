/*
 * Response content for an order query, adding order identifiers, status, amount, discount and
 * timing fields to BaseResultContent. Every added field is a string and nothing is parsed, so
 * callers convert amounts, statuses and dates themselves. In particular, payAmount is not divided
 * by 100 the way PlaceOrderRequest converts its outgoing amount.
 */
using Newtonsoft.Json;
using QuasaRio.Payment.ICBCPay.Models.BaseModels;
namespace QuasaRio.Payment.ICBCPay.Models.Payment
{
#pragma warning disable CS1591
    public class QueryOrderResult : BaseResultContent
    {

        /// <summary>
        /// 2.0产品 Y 卡台交易享受推广优惠N 反之
        /// </summary>
        [JsonProperty("isJftDiscount")]
        public string IsJftDiscount { get; set; }

        /// <summary>
        /// Discount figures such as vendorDiscount and bankDiscount arrive as raw strings; a key
        /// missing from the JSON leaves its property null.
        /// </summary>
        [JsonProperty("vendorDiscount")]
        public string VendorDiscount { get; set; }

        /// <summary>
        /// 订单生成时间：格式：yyyy-MM-dd HH:mm:ss
        /// </summary>
        [JsonProperty("orderCreateTime")]
        public string OrderCreateTime { get; set; }

        /// <summary>
        /// Kept apart from payCompleteTime; both are plain strings read as received.
        /// </summary>
        [JsonProperty("payCompleteDate")]
        public string PayCompleteDate { get; set; }

        [JsonProperty("bankDiscount")]
        public string BankDiscount { get; set; }

        [JsonProperty("varNote")]
        public string VarNote { get; set; }


        /// <summary>
        /// 订单状态  0 初始状态  1支付成功 2支付中  3 订单正在退款 6 订单已退款 9支付异常 8订单已关闭
        /// </summary>
        [JsonProperty("orderStatus")]
        public string OrderStatus { get; set; }

        /// <summary>
        /// 工行订单号
        /// </summary>
        [JsonProperty("icbcOrderId")]
        public string ICBCOrderID { get; set; }

        /// <summary>
        /// 工行流水号
        /// </summary>
        [JsonProperty("serialNo")]
        public string SerialNo { get; set; }

        [JsonProperty("outVendorId")]
        public string OutVendorID { get; set; }

        /// <summary>
        /// 银行卡账号后四位
        /// </summary>
        [JsonProperty("personalCardNum")]
        public string PersonalCardNum { get; set; }

        /// <summary>
        /// 订单生成时间：格式：YYYYMMDD
        /// </summary>
        [JsonProperty("orderCreateDate")]
        public string OrderCreateDate { get; set; }

        /// <summary>
        /// 金额，单位：分
        /// </summary>
        [JsonProperty("payAmount")]
        public string PayAmount { get; set; }

        [JsonProperty("payMethod")]
        public string PayMethod { get; set; }

        /// <summary>
        /// appId here has a public setter, unlike the request types, because it is filled from the
        /// response.
        /// </summary>
        [JsonProperty("appId")]
        public string AppID { get; set; }


        /// <summary>
        /// 商户订单号
        /// </summary>
        [JsonProperty("outOrderId")]
        public string OutOrderID { get; set; }

        /// <summary>
        /// jOrderId is a third order identifier alongside outOrderId and icbcOrderId, read from its
        /// own key.
        /// </summary>
        [JsonProperty("jOrderId")]
        public string JOrderID { get; set; }

        /// <summary>
        /// 订单完成时间 ：格式：yyyy-MM-dd HH:mm:ss
        /// </summary>
        [JsonProperty("payCompleteTime")]
        public string PayCompleteTime { get; set; }
    }
#pragma warning restore CS1591
}
