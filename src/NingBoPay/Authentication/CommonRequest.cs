/*
 * Sends encrypted business requests to the NingBo bank API, and builds or reads encrypted notice
 * payloads. The generic CommonSend reads ProductAttribute from the parameter type to form the URL.
 * The private CommonSend then gets a developer token from GetToken, encrypts the data with a fresh
 * 16-character key through SafetyTools, and posts it. It decrypts the reply with that key and the
 * token's CntrKey. Tokens are shared through IDistributedCache under one fixed key, so every
 * instance using the same cache reuses one token until the entry expires.
 */
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using System.Text;
using QuasaRio.Payment.NingBoPay.Models;
using QuasaRio.Payment.NingBoPay.Models.Business;

namespace QuasaRio.Payment.NingBoPay.Authentication
{
    public class CommonRequest : ICommonRequest
    {
        private ILogger<CommonRequest> logger;
        private IDistributedCache distributedCache;
        private NingBoPayOptions options;
        private IHttpClientFactory httpClientFactory;

        public CommonRequest(IOptions<NingBoPayOptions> options, IHttpClientFactory httpClientFactory, ILogger<CommonRequest> logger, IDistributedCache distributedCache)
        {
            this.logger = logger;
            this.options = options.Value;
            this.httpClientFactory = httpClientFactory;
            this.distributedCache = distributedCache;
        }
        #region private

        /// <summary>
        /// Returns the cached token, or fetches a new one when the cache is empty or unreadable.
        /// The cache lifetime follows SurplusTime in seconds; a token with no time left is not
        /// cached.
        /// </summary>
        private async Task<DeveloperToken> GetToken()
        {
            // Fixed key, so every CommonRequest sharing this cache reads the same token whatever
            // its AppKey.
            string key = "NingBoPay_DeveloperToken";
            var tokenStr = distributedCache.GetString(key);
            DeveloperToken? token = null;
            if (!string.IsNullOrEmpty(tokenStr))
            {
                token = JsonConvert.DeserializeObject<DeveloperToken>(tokenStr);
            }
            if (token == null)
            {
                // 16 lowercase hex characters cut from a GUID, so 16 bytes as text; it fills both
                // key arguments below.
                string aesKey = Guid.NewGuid().ToString("N").Substring(0, 16).ToLower();
                // Before a token exists, the same key is offered as SyncKey and as CntrKey, each
                // base64 encoded, and the token argument is empty.
                var restRequest = SafetyTools.GetRequestContent(options.AppKey,
                                                                options.PrivateKey,
                                                                new { SyncKey = Convert.ToBase64String(Encoding.Default.GetBytes(aesKey)) ,CntrKey = Convert.ToBase64String(Encoding.Default.GetBytes(aesKey)) },
                                                                aesKey,
                                                                aesKey,
                                                                options.PublicKey, "");
                using (var client = this.httpClientFactory.CreateClient())
                {
                    // BaseUrl is joined with no separator, so it must end with a slash.
                    var tokenResponse = await client.PostAsync(options.BaseUrl + "approveDev", restRequest);
                    // A reply whose Data converts to null yields an empty DeveloperToken instead
                    // of null.
                    token = CommonEntity.Create(await tokenResponse.Content.ReadAsStringAsync()).ConvertToResult<DeveloperToken>(aesKey, options.PublicKey, "Data") ?? new DeveloperToken();
                    // The keys arrive base64 encoded and are decoded to UTF-8 text here, so the
                    // cached JSON holds them decoded and a cache hit needs no further decoding.
                    token.SyncKey = Encoding.UTF8.GetString(Convert.FromBase64String(token.SyncKey));
                    token.CntrKey = Encoding.UTF8.GetString(Convert.FromBase64String(token.CntrKey));
                    // SurplusTime is in seconds: 7200 gives new TimeSpan(0, 0, 7200), which is two
                    // hours.
                    if (token.SurplusTime > 0)
                        distributedCache.SetString(key, JsonConvert.SerializeObject(token), new DistributedCacheEntryOptions()
                        {
                            AbsoluteExpirationRelativeToNow = new TimeSpan(0, 0, token.SurplusTime),
                        });
                }
            }
            return token ?? new DeveloperToken();
        }

        /// <summary>
        /// 通用执行接口
        /// </summary>
        /// <param name="productType">产品类型</param>
        /// <param name="productId">子产品id</param>
        /// <param name="serviceId">子产品服务id</param>
        /// <param name="data">请求参数类</param>
        /// <returns></returns>
        private async Task<CommonEntity> CommonSend(string productType, string productId, string serviceId, object data)
        {
            // Used only to tie together the three log lines of this call.
            string requestId = Guid.NewGuid().ToString("N");
            var token = await GetToken();
            // A fresh key for each call. The same key must decrypt the response, so it is kept
            // local until the response is decrypted.
            string aesKey = Guid.NewGuid().ToString("N").Substring(0, 16).ToLower();
            // The token's CntrKey, the fresh key, SyncKey and APP_Token all go into the request;
            // the reply is later decrypted with the fresh key and CntrKey.
            var restRequest = SafetyTools.GetRequestContent(options.AppKey,
                                                            options.PrivateKey,
                                                            data,
                                                            token.CntrKey,
                                                            aesKey,
                                                            token.SyncKey,
                                                            token.APP_Token);

            // Read as a string only for logging; the same content object is posted below.
            var _request = await restRequest.ReadAsStringAsync();
            this.logger.LogInformation($"宁波银行支付 requestId={requestId} productType={productType} productId={productId} serviceId={serviceId} 上送业务参数明文:{JsonConvert.SerializeObject(data)} 上送密文参数:{_request}");
            using (var client = this.httpClientFactory.CreateClient())
            {
                // With ProductType empty, ProductID YFT and ServiceID balanceQuery, this posts to
                // BaseUrl followed by /YFT/balanceQuery.
                var response = await client.PostAsync($"{options.BaseUrl}{productType}/{productId}/{serviceId}", restRequest);

                var responseStr = await response.Content.ReadAsStringAsync();
                this.logger.LogInformation($"宁波银行支付 requestId={requestId} productType={productType} productId={productId} serviceId={serviceId} 响应原文:{responseStr}");
                // The decrypted entity is returned whole, and each caller picks the field it
                // needs.
                CommonEntity commonEntity = CommonEntity.Create(responseStr).Decrypt(aesKey, token.CntrKey);
                var mingWenResponse = commonEntity.ToString();
                this.logger.LogInformation($"宁波银行支付 requestId={requestId} productType={productType} productId={productId} serviceId={serviceId} 响应明文:{mingWenResponse}");

                return commonEntity;
            }
        }
        #endregion

        /// <summary>
        /// 通用请求方法，会根据传入参数类自动识别接口地址
        /// </summary>
        /// <typeparam name="T">传入参数类，必须继承BaseParameter</typeparam>
        /// <typeparam name="R">返回参数类，必须继承ResultParameter</typeparam>
        /// <param name="data">传入参数类，必须继承BaseParameter</param>
        /// <returns>返回实例R</returns>
        /// <exception cref="Exception"></exception>
        public async Task<R> CommonSend<T, R>(T data)
            where T : BaseParameter
            where R : ResultParameter
        {
            // 从相关类获取接口地址
            object? attr = typeof(T).GetCustomAttributes(typeof(ProductAttribute), false).FirstOrDefault();
            // Inherit is false, so the attribute must sit on T itself; a subclass of a marked
            // class that lacks its own attribute throws here.
            if (attr == null)
            {
                throw new Exception("请求参数类，未指定产品特性");
            }
            var _attr = (ProductAttribute)attr;
            var result = await CommonSend(_attr.ProductType, _attr.ProductID, _attr.ServiceID, data);
            // R is read from the Data field of the decrypted reply.
            return result.ToResult<R>("Data");
        }


        /// <summary>
        /// 创建通知返回参数
        /// </summary>
        /// <param name="isSucceed">是否成功</param>
        /// <param name="errMsg">错误信息</param>
        /// <returns>公共返回实体</returns>
        public CommonEntity CreateNoticeResult(bool isSucceed, string errMsg = "error")
        {
            // Success sends ErrCode 000000 and ErrMsg ok; failure sends ZLJX_ERROR with errMsg,
            // which defaults to error.
            string status = "000000";
            string msg = "ok";
            if (!isSucceed)
            {
                status = "ZLJX_ERROR";
                msg = errMsg;
            }
            // A fresh 16-character key fills both key arguments, and the reply is encrypted with
            // the configured PublicKey.
            string key = Guid.NewGuid().ToString("N").Substring(0, 16).ToLower();
            return CommonEntity.CreateEncrypt(new { ErrCode = status, ErrMsg = msg }, key, key, options.PublicKey);
        }
        /// <summary>
        /// 解析通知信息
        /// </summary>
        /// <param name="entity">公共返回实体</param>
        /// <returns>回调参数实体</returns>
        public NoticeContent GetNoticeContent(CommonEntity entity)
        {
            // Decrypted with the configured PrivateKey and read from the entity's root, since the
            // field name is empty.
            return entity.Decrypt(options.PrivateKey).ToResult<NoticeContent>(string.Empty);
        }
    }
}
