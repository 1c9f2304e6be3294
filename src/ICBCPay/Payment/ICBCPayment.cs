/*
 * Calls the bank's order endpoints: PlaceOrder creates an order and QueryOrder looks one up. Both
 * follow the same path. They wrap the caller's model in a BaseRequest envelope with a fresh MsgID
 * and copy the configured app id into the model. They then flatten and sign it with
 * ICBCTools.GetParameter using the merchant private key, and POST it as a form. Finally they parse
 * the reply into BaseResult and verify its signature against the bank's public key. The MsgID ties
 * together the request, response and verification log lines of one call.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Net.Http;
using QuasaRio.Payment.ICBCPay.Models.BaseModels;
using QuasaRio.Payment.ICBCPay.Models.Payment;

namespace QuasaRio.Payment.ICBCPay.Payment
{
    public class ICBCPayment : IICBCPayment
    {
        /// <summary>
        /// Read once at construction; supplies AppID, BaseUrl, PrivateKey and ICBCPublicKey to both
        /// methods.
        /// </summary>
        private readonly ICBCOptions options;
        private readonly IHttpClientFactory httpClientFactory;
        private readonly ILogger<ICBCPayment> logger;
        public ICBCPayment(IOptions<ICBCOptions> options, IHttpClientFactory httpClientFactory, ILogger<ICBCPayment> logger)
        {
            this.options = options.Value;
            this.httpClientFactory = httpClientFactory;
            this.logger = logger;
        }

        /// <summary>
        /// 下单
        /// </summary>
        /// <param name="placeOrderRequest"></param>
        /// <returns></returns>
        public async Task<PlaceOrderResult> PlaceOrder(PlaceOrderRequest placeOrderRequest)
        {
            // Beijing time in "yyyy-MM-dd HH:mm:ss", e.g. "2024-01-05 09:30:00" style, goes into the
            // signed fields.
            var baseParameter = new BaseRequest<PlaceOrderRequest>()
            {
                AppID = options.AppID,
                MsgID = Guid.NewGuid().ToString("N"),
                Content = placeOrderRequest,
                SignType = "RSA2",
                Timestamp = DateTimeOffset.UtcNow.ToOffset(TimeSpan.FromHours(8)).ToString("yyyy-MM-dd HH:mm:ss")
            };
            // Done before GetParameter so the content's appId is part of the signed text and
            // matches the envelope's.
            baseParameter.Content.AppID = baseParameter.AppID;
            // A null sub-order list is replaced by an empty one, so the content carries a list
            // rather than null.
            baseParameter.Content.SubOrderList ??= new();
            // Plain concatenation, so BaseUrl needs a trailing slash. The same string supplies the
            // path that Sign puts in front of the sorted fields.
            string apiUrl = options.BaseUrl + "api/jft/api/pay/gen/pay/order/qrcode/V2";
            var parameter = ICBCTools.GetParameter(apiUrl, baseParameter, options.PrivateKey);
            // The same form content is logged and posted, so the log shows exactly the fields that
            // were sent, including sign.
            var content = new FormUrlEncodedContent(parameter);
            var text = await content.ReadAsStringAsync();
            logger.LogInformation("ICBCPayment:PlaceOrder:上送参数[" + baseParameter.MsgID + "]:" + text);
            using (var client = httpClientFactory.CreateClient())
            {
                var response = await client.PostAsync(apiUrl, content);
                var responseObject = await response.Content.ReadAsStringAsync();
                logger.LogInformation("ICBCPayment:PlaceOrder:返回参数[" + baseParameter.MsgID + "]:" + responseObject);
                // BaseResult parses the raw reply text, and verification runs on that object
                // before its Content is returned.
                var baseResult = new BaseResult<PlaceOrderResult>(responseObject);
                if (baseResult.VerifySign(options.ICBCPublicKey))
                {
                    logger.LogInformation("ICBCPayment:PlaceOrder:返回参数校验[" + baseParameter.MsgID + "]:true");
                }
                else
                {
                    logger.LogError("ICBCPayment:PlaceOrder:返回参数校验[" + baseParameter.MsgID + "]:false");
                    // A failed signature check throws instead of returning content, so an
                    // unverified reply never reaches the caller.
                    throw new InvalidOperationException("ICBCPayment:PlaceOrder:返回参数校验失败[" + baseParameter.MsgID + "]");
                }
                return baseResult.Content;
            }
        }

        /// <summary>
        /// 查询订单
        /// </summary>
        /// <param name="queryOrderRequest"></param>
        /// <returns></returns>
        public async Task<QueryOrderResult> QueryOrder(QueryOrderRequest queryOrderRequest)
        {
            var baseParameter = new BaseRequest<QueryOrderRequest>()
            {
                AppID = options.AppID,
                MsgID = Guid.NewGuid().ToString("N"),
                Content = queryOrderRequest,
                SignType = "RSA2",
                Timestamp = DateTimeOffset.UtcNow.ToOffset(TimeSpan.FromHours(8)).ToString("yyyy-MM-dd HH:mm:ss")
            };
            baseParameter.Content.AppID = baseParameter.AppID;
            // Same envelope and signing steps as PlaceOrder; only the model type and endpoint
            // differ, and there is no list to default.
            string apiUrl = options.BaseUrl + "api/jft/api/pay/query/order/V1";
            var parameter = ICBCTools.GetParameter(apiUrl, baseParameter, options.PrivateKey);
            var content = new FormUrlEncodedContent(parameter);
            var text = await content.ReadAsStringAsync();
            logger.LogInformation("ICBCPayment:QueryOrder:上送参数[" + baseParameter.MsgID + "]:" + text);
            using (var client = httpClientFactory.CreateClient())
            {
                var response = await client.PostAsync(apiUrl, content);
                var responseObject = await response.Content.ReadAsStringAsync();
                logger.LogInformation("ICBCPayment:QueryOrder:返回参数[" + baseParameter.MsgID + "]:" + responseObject);
                var baseResult = new BaseResult<QueryOrderResult>(responseObject);
                if (baseResult.VerifySign(options.ICBCPublicKey))
                {
                    logger.LogInformation("ICBCPayment:QueryOrder:返回参数校验[" + baseParameter.MsgID + "]:true");
                }
                else
                {
                    logger.LogError("ICBCPayment:QueryOrder:返回参数校验[" + baseParameter.MsgID + "]:false");
                    throw new InvalidOperationException("ICBCPayment:QueryOrder:返回参数校验失败[" + baseParameter.MsgID + "]");
                }
                return baseResult.Content;
            }
        }
    }
}
