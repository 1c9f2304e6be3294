/*
 * Holds the GatewayPayment type, which implements IGatewayPayment and is declared partial, so its
 * other members may sit in other files. An IHttpClientFactory and a logger are injected through
 * the constructor and kept in readonly fields.
 */
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using System.Net.Http;
using QuasaRio.Payment.Gateway;
using QuasaRio.Payment.Gateway.Models.Payment;
using QuasaRio.Payment.ICBCPay.Models.Refund;
using QuasaRio.Payment.ICBCPay.Models.BaseModels;

namespace QuasaRio.Payment.ICBCPay.Gateway
{
    /// <summary>
    /// 工行支付
    /// </summary>
    public partial class GatewayPayment : IGatewayPayment
    {
        /// <summary>
        /// Set once in the constructor; being readonly, it can't be swapped later.
        /// </summary>
        private readonly IHttpClientFactory httpClientFactory;
        private readonly ILogger<GatewayPayment> logger;

        /// <summary>
        /// 构造工具
        /// </summary>
        /// <param name="httpClientFactory"></param>
        /// <param name="logger"></param>
        public GatewayPayment(IHttpClientFactory httpClientFactory, ILogger<GatewayPayment> logger)
        {
            // Both dependencies are stored as given, with no null check, so a null only surfaces
            // where it is first used.
            this.httpClientFactory = httpClientFactory;
            this.logger = logger;
        }

        #region 支付API
        /// <summary>
        /// 下单
        /// </summary>
        /// <param name="context">上下文</param>
        /// <param name="gatewayOptions">配置</param>
        /// <param name="order">业务订单</param>
        /// <param name="placeOrder"></param>
        /// <param name="config"></param>
        /// <returns></returns>
        public Task<PlaceOrderResult> PlaceOrder(HttpContext context, GatewayOptions gatewayOptions, JToken order, PlaceOrder placeOrder, JToken config)
        {
            return null;
        }
        #endregion

    }
}
