using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using QuasaRio.Payment.ABCPay.Models.Refund;
using QuasaRio.Payment.Gateway;
using QuasaRio.Payment.Gateway.Models.Payment;

namespace QuasaRio.Payment.ABCPay.Gateway
{
    /// <summary>
    /// Contract the gateway uses to reach the ABC channel, covering placing orders, parsing
    /// notices, querying orders and refunds.
    /// </summary>
    public interface IGatewayPayment
    {
        /// <summary>
        /// 支付下单
        /// </summary>
        /// <param name="context"></param>
        /// <param name="gatewayOptions"></param>
        /// <param name="order"></param>
        /// <param name="placeOrder"></param>
        /// <param name="config"></param>
        /// <returns></returns>
        Task<PlaceOrderResult> PlaceOrder(HttpContext context, GatewayOptions gatewayOptions, JToken order, PlaceOrder placeOrder, JToken config);

        /// <summary>
        /// 请求通知解析
        /// </summary>
        /// <param name="config"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        PaymentNotice ParsePaymentNotice(JToken config, string content);

        /// <summary>
        /// 查询订单
        /// </summary>
        /// <param name="context"></param>
        /// <param name="gatewayOptions"></param>
        /// <param name="order"></param>
        /// <param name="queryOrder"></param>
        /// <param name="config"></param>
        /// <returns></returns>
        Task<QueryOrderResult> QueryOrder(HttpContext context, GatewayOptions gatewayOptions, JToken order, QueryOrder queryOrder, JToken config);

        /// <summary>
        /// 申请退款
        /// </summary>
        /// <param name="jToken"></param>
        /// <returns></returns>
        Task<ApplyRefundResult> ApplyRefund(JToken jToken);
    }
}
