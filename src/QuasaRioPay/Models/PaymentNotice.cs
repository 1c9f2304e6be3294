/*
 * Payment notice fields: platform, merchant and channel order numbers, pay type and status, order
 * and paid amounts as integers, commission amount and ratio as decimals, and times, of which only
 * the order time is nullable.
 */
using System;
using QuasaRio.Payment.Gateway.Models.Payment;

namespace QuasaRio.Payment.QuasaRioPay.Models
{
    public class PaymentNotice
    {
        public DateTime? PlaceOrderTime { get; set; }

        public string PlatformOrderNumber { get; set; }

        public PayType PayType { get; set; }

        public DateTime PaymentTime { get; set; }

        public OrderStatus OrderStatus { get; set; }

        public string MerchantOrderNumber { get; set; }

        public string ChannelOrderNumber { get; set; }

        public int OrderAmount { get; set; }
  
        public int RealityPayAmount { get; set; }

        public decimal CommissionAmount { get; set; }

        public decimal CommissionRatio { get; set; }
    }
}
