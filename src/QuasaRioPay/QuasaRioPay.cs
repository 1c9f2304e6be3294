/*
 * Client for the QuasaRioPay gateway, configured through bound options. PlaceOrder and QueryOrder
 * follow the same path: fall back to the default merchant credentials, wrap the request with
 * PublicParameter.CreateResult, log it and post it as JSON, blocking on the result. A success
 * status is decoded through PlaceOrderTradeContent with the merchant key into the typed result;
 * any other status becomes a 失败 result whose message comes from the error body. Both rely on
 * ApiUrl ending in a slash, which QuasaRioPayOptions ensures on read.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Text;
using QuasaRio.Payment.Gateway;
using QuasaRio.Payment.Gateway.Models.Payment;
using QuasaRio.Payment.QuasaRioPay.Models;

namespace QuasaRio.Payment.QuasaRioPay
{

    /// <summary>
    /// Default merchant number and key, API base address and the path for payment notices.
    /// </summary>
    public class QuasaRioPayOptions
    {
        private string apiUrl;

        public string DefaultMerchantNo { get; set; }

        public string DefaultMerchantKey { get; set; }

        public string ApiUrl
        {
            get
            {
                // Appends the slash on read so endpoint paths such as
                // OpenService/v1/Gateway/QueryOrder can be concatenated directly; apiUrl must be
                // set before it is read.
                if (!apiUrl.EndsWith("/"))
                {
                    apiUrl += "/";
                }
                return apiUrl;
            }
            set { apiUrl = value; }
        }


        public PathString PaymentNoticePath { get; set; }
    }
    public class QuasaRioPay : IQuasaRioPay
    {
        private readonly IHttpClientFactory httpClientFactory;
        private readonly QuasaRioPayOptions options;
        private readonly ILogger<QuasaRioPay> logger;
        public QuasaRioPay(IHttpClientFactory httpClientFactory, IOptions<QuasaRioPayOptions> options, ILogger<QuasaRioPay> logger)
        {
            this.httpClientFactory = httpClientFactory;            
            this.logger = logger;
            // Options are read once here; this instance keeps that snapshot.
            this.options = options.Value;
        }

        public Models.PlaceOrderResult PlaceOrder(Models.PlaceOrder placeOrder, string merchantNo = "", string merchantKey = "")
        {
            // If either value is empty both defaults are used, so a custom number is never paired
            // with the default key: merchantNo "M1" with an empty key sends the default number.
            if (string.IsNullOrEmpty(merchantNo) || string.IsNullOrEmpty(merchantKey))
            {
                merchantNo = options.DefaultMerchantNo;
                merchantKey = options.DefaultMerchantKey;
            }
            var errorMessage = string.Empty;
            var data = PublicParameter.CreateResult(merchantNo, merchantKey, placeOrder);
            // Each call takes a fresh client from the factory; disposing it does not dispose the
            // factory's pooled handlers.
            using (var client = httpClientFactory.CreateClient())
            {
                logger.LogInformation("执行下单请求:[" + options.ApiUrl + "OpenService/v1/Gateway/PaymentTrade" + "]:" + JsonConvert.SerializeObject(data));
                // .Result blocks the calling thread until the POST completes.
                var response = client.PostAsync(options.ApiUrl + "OpenService/v1/Gateway/PaymentTrade", new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json")).Result;
                if (response.IsSuccessStatusCode)
                {
                    // Deserialization or decoding errors on this path are not caught and reach the
                    // caller.
                    return JsonConvert.DeserializeObject<Models.PlaceOrderTradeContent>(response.Content.ReadAsStringAsync().Result).GetBusinessData<Models.PlaceOrderResult>(merchantKey);
                }
                else
                {
                    var body = string.Empty;
                    try
                    {
                        body = response.Content.ReadAsStringAsync().Result;
                        try
                        {
                            // Prefers "msg" and falls back to "ErrMsg": a body {"ErrMsg":"x"}
                            // gives "x"; a body that is not JSON lands in the catch and becomes
                            // the message as is.
                            errorMessage = JToken.Parse(body).Value<string>("msg");
                            if (string.IsNullOrEmpty(errorMessage))
                            {
                                errorMessage = JToken.Parse(body).Value<string>("ErrMsg");
                            }

                        }
                        catch (Exception ex)
                        {
                            logger.LogError(ex, "解析下单返回值失败：[" + body + "]");
                            errorMessage = body;
                        }

                    }
                    catch (Exception ex)
                    {
                        logger.LogError(ex, "读取下单返回值失败");
                        // Reached only if reading the body itself fails.
                        errorMessage = "下单失败:" + ex.Message;
                    }

                }
            }
            // Only non-success statuses get here, with ResultCode 失败 and the collected message.
            return new Models.PlaceOrderResult()
            {
                ResultCode = Models.PlaceOrderResultResultCode.失败,
                ResultMsg = errorMessage
            };
        }

        public Models.QueryOrderResult QueryOrder(Models.QueryOrder queryOrder, string merchantNo = "", string merchantKey = "")
        {
            if (string.IsNullOrEmpty(merchantNo) || string.IsNullOrEmpty(merchantKey))
            {
                merchantNo = options.DefaultMerchantNo;
                merchantKey = options.DefaultMerchantKey;
            }
            var errorMessage = string.Empty;
            var data = PublicParameter.CreateResult(merchantNo, merchantKey, queryOrder);
            using (var client = httpClientFactory.CreateClient())
            {
                logger.LogInformation("执行查询订单请求:[" + options.ApiUrl + "OpenService/v1/Gateway/QueryOrder" + "]:" + JsonConvert.SerializeObject(data));
                // Same flow as PlaceOrder against the QueryOrder endpoint, reusing the place-order
                // envelope type for decoding.
                var response = client.PostAsync(options.ApiUrl + "OpenService/v1/Gateway/QueryOrder", new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json")).Result;
                if (response.IsSuccessStatusCode)
                {
                    return JsonConvert.DeserializeObject<Models.PlaceOrderTradeContent>(response.Content.ReadAsStringAsync().Result).GetBusinessData<Models.QueryOrderResult>(merchantKey);
                }
                else
                {
                    var body = string.Empty;
                    try
                    {
                        body = response.Content.ReadAsStringAsync().Result;
                        try
                        {
                            errorMessage = JToken.Parse(body).Value<string>("msg");
                            if (string.IsNullOrEmpty(errorMessage))
                            {
                                errorMessage = JToken.Parse(body).Value<string>("ErrMsg");
                            }
                        }
                        catch (Exception ex)
                        {
                            // Unlike PlaceOrder, this log entry leaves out the raw body.
                            logger.LogError(ex, "解析下单返回值失败");
                            errorMessage = body;
                        }

                    }
                    catch (Exception ex)
                    {
                        logger.LogError(ex, "读取下单返回值失败");
                        errorMessage = "下单失败:" + ex.Message;
                    }

                }
            }
            return new Models.QueryOrderResult()
            {
                ResultCode = Models.PlaceOrderResultResultCode.失败,
                ResultMsg = errorMessage
            };
        }
    }
}
