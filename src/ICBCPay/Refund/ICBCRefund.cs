/*
 * Calls the bank's refund endpoints: ApplyRefund submits a refund and QueryOrder queries a
 * refund's status. Each call builds a BaseRequest envelope with a new MsgID and a Beijing-time
 * timestamp, and copies the configured app id into the model. It then signs the fields with the
 * merchant private key and posts them as a form. It returns the parsed content only after the
 * reply's signature verifies against the bank's public key, and otherwise it throws.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Net.Http;
using QuasaRio.Payment.ICBCPay.Models.BaseModels;
using QuasaRio.Payment.ICBCPay.Models.Refund;

namespace QuasaRio.Payment.ICBCPay.Refund
{
    public class ICBCRefund : IICBCRefund
    {
        /// <summary>
        /// Holds AppID, BaseUrl, PrivateKey and ICBCPublicKey, which both methods use.
        /// </summary>
        private readonly ICBCOptions options;
        private readonly IHttpClientFactory httpClientFactory;
        private readonly ILogger<ICBCRefund> logger;
        public ICBCRefund(IOptions<ICBCOptions> options, IHttpClientFactory httpClientFactory, ILogger<ICBCRefund> logger)
        {
            this.options = options.Value;
            this.httpClientFactory = httpClientFactory;
            this.logger = logger;
        }

        /// <summary>
        /// 申请退款
        /// </summary>
        /// <param name="applyRefundRequest"></param>
        /// <returns></returns>
        public async Task<ApplyRefundResult> ApplyRefund(ApplyRefundRequest applyRefundRequest)
        {
            // The timestamp uses Beijing time; MsgID is a 32-character hex GUID without
            // dashes.
            var baseParameter = new BaseRequest<ApplyRefundRequest>()
            {
                AppID = options.AppID,
                MsgID = Guid.NewGuid().ToString("N"),
                Content = applyRefundRequest,
                SignType = "RSA2",
                Timestamp = DateTimeOffset.UtcNow.ToOffset(TimeSpan.FromHours(8)).ToString("yyyy-MM-dd HH:mm:ss")
            };
            // ApplyRefundRequest.AppID has an internal setter and gets its value here. It is set
            // before signing so the signature covers it.
            baseParameter.Content.AppID = baseParameter.AppID;
            // A null SubRefundList becomes an empty list, so the content always carries a
            // subOrders list.
            baseParameter.Content.SubRefundList ??= new();
            // Concatenated onto BaseUrl, which therefore needs a trailing slash. Its path part is
            // what Sign puts in front of the sorted fields.
            string apiUrl = options.BaseUrl + "api/jft/api/pay/refund/accept/V1";
            // Returns the envelope fields plus "sign"; RSAHelper converts the private key again on
            // every call.
            var parameter = ICBCTools.GetParameter(apiUrl, baseParameter, options.PrivateKey);
            var content = new FormUrlEncodedContent(parameter);
            var text = await content.ReadAsStringAsync();
            logger.LogInformation("ICBCRefund:ApplyRefund:上送参数[" + baseParameter.MsgID + "]:" + text);
            using (var client = httpClientFactory.CreateClient())
            {
                var response = await client.PostAsync(apiUrl, content);
                var responseObject = await response.Content.ReadAsStringAsync();
                logger.LogInformation("ICBCRefund:ApplyRefund:返回参数[" + baseParameter.MsgID + "]:" + responseObject);
                // The raw text is parsed here so the signature can be checked before Content is
                // handed back.
                var baseResult = new BaseResult<ApplyRefundResult>(responseObject);
                if (baseResult.VerifySign(options.ICBCPublicKey))
                {
                    logger.LogInformation("ICBCRefund:ApplyRefund:返回参数校验[" + baseParameter.MsgID + "]:true");
                }
                else
                {
                    logger.LogError("ICBCRefund:ApplyRefund:返回参数校验[" + baseParameter.MsgID + "]:false");
                    // Throwing means a reply whose signature fails never reaches the caller, even
                    // if it parsed.
                    throw new InvalidOperationException("ICBCRefund:ApplyRefund:返回参数校验失败[" + baseParameter.MsgID + "]");
                }
                return baseResult.Content;
            }
        }

        /// <summary>
        /// 查询退款
        /// </summary>
        /// <param name="queryRefundRequest"></param>
        /// <returns></returns>
        public async Task<QueryRefundResult> QueryOrder(QueryRefundRequest queryRefundRequest)
        {
            var baseParameter = new BaseRequest<QueryRefundRequest>()
            {
                AppID = options.AppID,
                MsgID = Guid.NewGuid().ToString("N"),
                Content = queryRefundRequest,
                SignType = "RSA2",
                Timestamp = DateTimeOffset.UtcNow.ToOffset(TimeSpan.FromHours(8)).ToString("yyyy-MM-dd HH:mm:ss")
            };
            // QueryRefundRequest.AppID is overwritten with the configured app id before signing,
            // like the refund application's.
            baseParameter.Content.AppID = baseParameter.AppID;
            // Same trailing-slash requirement on BaseUrl as above; no list needs defaulting for
            // this request.
            string apiUrl = options.BaseUrl + "api/jft/api/pay/refund/query/V1";
            var parameter = ICBCTools.GetParameter(apiUrl, baseParameter, options.PrivateKey);
            var content = new FormUrlEncodedContent(parameter);
            var text = await content.ReadAsStringAsync();
            logger.LogInformation("ICBCRefund:QueryOrder:上送参数[" + baseParameter.MsgID + "]:" + text);
            using (var client = httpClientFactory.CreateClient())
            {
                var response = await client.PostAsync(apiUrl, content);
                var responseObject = await response.Content.ReadAsStringAsync();
                logger.LogInformation("ICBCRefund:QueryOrder:返回参数[" + baseParameter.MsgID + "]:" + responseObject);
                var baseResult = new BaseResult<QueryRefundResult>(responseObject);
                if (baseResult.VerifySign(options.ICBCPublicKey))
                {
                    logger.LogInformation("ICBCRefund:QueryOrder:返回参数校验[" + baseParameter.MsgID + "]:true");
                }
                else
                {
                    logger.LogError("ICBCRefund:QueryOrder:返回参数校验[" + baseParameter.MsgID + "]:false");
                    throw new InvalidOperationException("ICBCRefund:QueryOrder:返回参数校验失败[" + baseParameter.MsgID + "]");
                }
                return baseResult.Content;
            }
        }
    }
}
