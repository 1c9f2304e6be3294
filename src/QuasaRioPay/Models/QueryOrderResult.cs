/*
 * Decoded reply to an order query, reusing PlaceOrderResultResultCode; after an HTTP failure only
 * ResultCode 失败 and ResultMsg are set, and PaymentTime may be null.
 */
using System;
using QuasaRio.Payment.Gateway.Models.Payment;

namespace QuasaRio.Payment.QuasaRioPay.Models
{
    public class QueryOrderResult
    {
        public PlaceOrderResultResultCode ResultCode { get; set; }
        public string ResultMsg { get; set; }
        public string MerchantOrderNumber { get; set; }
        public string PlatformOrderNumber { get; set; }
        public string ChannelOrderNumber { get; set; }
        public int OrderAmount { get; set; }
        public DateTime? PaymentTime { get; set; }
        public OrderStatus OrderStatus { get; set; }
    }
}
