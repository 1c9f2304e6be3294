/*
 * Declares a gateway payment contract that places orders asynchronously from the HTTP request,
 * gateway options, JSON order and config.
 */
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using QuasaRio.Payment.Gateway;
using QuasaRio.Payment.Gateway.Models.Payment;

namespace QuasaRio.Payment.WeChat.Gateway
{
    public interface IGatewayPayment
    {
        Task<PlaceOrderResult> PlaceOrder(HttpContext context, GatewayOptions gatewayOptions, JToken order, PlaceOrder placeOrder, JToken config);

        /// <summary>
        /// Turns raw notice content into a PaymentNotice, using the JSON config.
        /// </summary>
        PaymentNotice ParsePaymentNotice(JToken config, string content);
    }
}
