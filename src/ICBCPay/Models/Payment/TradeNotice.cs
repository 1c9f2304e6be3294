/*
 * Shape of a trade notification deserialized from JSON, covering payment, refund and confirmation
 * outcomes with order, vendor, user and discount details. All fields except TrxAmount and
 * JftDiscountAmt are strings taken as received. Sub-order and sub-refund data stay as unparsed
 * strings.
 */
using Newtonsoft.Json;

namespace QuasaRio.Payment.ICBCPay.Models.Payment
{
#pragma warning disable CS1591
    public class TradeNotice
    {
        [JsonProperty("txCode")]
        public string TxCode { get; set; }

        [JsonProperty("respCode")]
        public string RespCode { get; set; }

        [JsonProperty("respMsg")]
        public string RespMsg { get; set; }

        /// <summary>
        /// 交易金额
        /// </summary>
        [JsonProperty("trxAmount")]
        public decimal TrxAmount { get; set; }

        [JsonProperty("payMethod")]
        public string PayMethod { get; set; }

        /// <summary>
        /// 订单状态
        /// </summary>
        [JsonProperty("orderStatus")]
        public string OrderStatus { get; set; }

        /// <summary>
        /// 退款状态
        /// </summary>
        [JsonProperty("refundStatus")]
        public string RefundStatus { get; set; }

        /// <summary>
        /// orderId, icbcOrderId, jOrderId and orderNo are distinct keys; each is filled only if the
        /// JSON includes it.
        /// </summary>
        [JsonProperty("orderId")]
        public string OrderID { get; set; }

        [JsonProperty("refundId")]
        public string RefundID { get; set; }

        [JsonProperty("completeDate")]
        public string CompleteDate { get; set; }

        [JsonProperty("completeTime")]
        public string CompleteTime { get; set; }

        [JsonProperty("appId")]
        public string AppID { get; set; }

        [JsonProperty("vendorId")]
        public string VendorID { get; set; }

        [JsonProperty("userId")]
        public string UserID { get; set; }

        [JsonProperty("merName")]
        public string MerName { get; set; }

        [JsonProperty("subMerName")]
        public string SubMerName { get; set; }

        [JsonProperty("orderNo")]
        public string OrderNo { get; set; }

        /// <summary>
        /// realUnfreezeAmt stays a string, unlike trxAmount and jftDiscountAmt, so it needs parsing
        /// before arithmetic.
        /// </summary>
        [JsonProperty("realUnfreezeAmt")]
        public string RealUnfreezeAmt { get; set; }

        [JsonProperty("vendorDiscount")]
        public string VendorDiscount { get; set; }

        /// <summary>
        /// The JSON key is capitalized "BankDiscount" while the property is lowercase, the reverse
        /// of the other pairs in this class. Serializing writes that exact key.
        /// </summary>
        [JsonProperty("BankDiscount")]
        public string bankDiscount { get; set; }

        [JsonProperty("isJftDiscount")]
        public string IsJftDiscount { get; set; }

        /// <summary>
        /// As a non-nullable decimal, this takes a JSON number or numeric string and stays 0 when
        /// the key is absent. A null or non-numeric value makes Newtonsoft fail the whole
        /// deserialization. trxAmount behaves the same.
        /// </summary>
        [JsonProperty("jftDiscountAmt")]
        public decimal JftDiscountAmt { get; set; }

        [JsonProperty("shopCode")]
        public string ShopCode { get; set; }

        /// <summary>
        /// 工行订单号
        /// </summary>
        [JsonProperty("icbcOrderId")]
        public string IcbcOrderID { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        [JsonProperty("extension")]
        public string Extension { get; set; }

        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }

        [JsonProperty("jOrderId")]
        public string JOrderID { get; set; }

        [JsonProperty("jParentRefundId")]
        public string JParentRefundID { get; set; }

        [JsonProperty("jRefundId")]
        public string JRefundID { get; set; }

        [JsonProperty("confirmStatus")]
        public string ConfirmStatus { get; set; }

        [JsonProperty("merConfirmId")]
        public string MerConfirmID { get; set; }

        /// <summary>
        /// Held as one string under the capitalized key "SubOrderInfoList", and subRefunds is
        /// handled the same way; any nested structure must be parsed by the caller.
        /// </summary>
        [JsonProperty("SubOrderInfoList")]
        public string subOrderInfoList { get; set; }

        [JsonProperty("subRefunds")]
        public string SubRefunds { get; set; }
    }
#pragma warning restore CS1591
}
