/*
 * Decoded reply to a place-order call, with PrePay holding payment data whose form PrePayType
 * names; QuasaRioPay fills only ResultCode and ResultMsg when the HTTP call fails.
 */
using System;
using QuasaRio.Payment.Gateway.Models.Payment;

namespace QuasaRio.Payment.QuasaRioPay.Models
{
    public class PlaceOrderResult
    {
        public PlaceOrderResultResultCode ResultCode { get; set; }
        public string ResultMsg { get; set; }

        public PayType PayType { get; set; }

        public PlaceOrderResultPrePayType PrePayType { get; set; }

        public object PrePay { get; set; }
        public string MerchantOrderNumber { get; set; }
        public decimal CommissionAmount { get; set; }
        public decimal CommissionRatio { get; set; }
        public string PlatformOrderNumber { get; set; }
        public string ChannelOrderNumber { get; set; }
        public int OrderAmount { get; set; }
        public DateTime? PlaceOrderTime { get; set; }
        public OrderStatus OrderStatus { get; set; }
    }

    /// <summary>
    /// Explicit values 101, 200 and 201, which Json.NET writes as those numbers by default.
    /// </summary>
    public enum PlaceOrderResultResultCode
    {
        签名校验失败 = 101,
        成功 = 200,
        失败 = 201,
    }

    /// <summary>
    /// 1 marks a redirect link, 2 native code.
    /// </summary>
    public enum PlaceOrderResultPrePayType
    {
        跳转链接 = 1,
        原生代码 = 2,
    }
}
