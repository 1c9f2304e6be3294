/*
 * Runs the rest of the pipeline first, then checks the request path against the configured gateway
 * paths and, on a match, writes the response. Place-order, query and subsidy requests are signed
 * JSON envelopes. Each body is parsed into a PublicParameter, its signature is checked with the
 * merchant key, the business payload is decoded, merchant hooks on IGatewayService run before and
 * after, and the payment channel is reached through DynamicExecute. Payment notices carry the
 * merchant number in the path instead and hand the channel's parsed notice to the gateway service.
 * Channel classes and method names come from merchant configuration JSON and are resolved by
 * reflection.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuasaRio.Payment.Gateway.Models.Payment;
using QuasaRio.Payment.QuasaRioPay;

namespace QuasaRio.Payment.Gateway
{
    /// <summary>
    /// ASP.NET Core middleware where only the first matching branch among place-order, notice,
    /// query and subsidy handles a request. A path matching none of them leaves the response as the
    /// downstream pipeline wrote it.
    /// </summary>
    public class GatewayMiddleware
    {
        private readonly RequestDelegate next;
        /// <summary>
        /// logger and options are assigned in Invoke from a scope created for each request, not in
        /// the constructor, so they stay null until the first request arrives.
        /// </summary>
        private ILogger<GatewayMiddleware> logger;
        private GatewayOptions options;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="next"></param>
        public GatewayMiddleware(RequestDelegate next)
        {
            this.next = next;
        }


        /// <summary>
        /// 方法入口
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public async Task Invoke(HttpContext context)
        {
            // Downstream middleware runs before any gateway path is checked, and the gateway
            // branches below write their output after it.
            await next(context);
            using IServiceScope scope = context.RequestServices.CreateScope();
            // Services come from a child scope of RequestServices that is disposed when Invoke
            // returns; GetService returns null for an unregistered service instead of throwing.
            logger = scope.ServiceProvider.GetService<ILogger<GatewayMiddleware>>();
            options = scope.ServiceProvider.GetService<IOptions<GatewayOptions>>()?.Value;
            IGatewayService gatewayService = scope.ServiceProvider.GetService<IGatewayService>();

            #region 下单接口
            // Place-order matches only the exact path, compared case-insensitively. A default
            // PathString has a null Value, so an unconfigured path switches its branch off. The
            // notice, query and subsidy branches below match by prefix instead and skip the root
            // path "/".
            if (options?.PaymentPath.Value != null && context.Request.Path.Value.ToLower() == options.PaymentPath.Value.ToLower())
            {
                var parameterJson = new StreamReader(context.Request.Body, Encoding.UTF8).ReadToEndAsync().Result ?? "";
                logger?.LogInformation("GatewayMiddleware收到交易参数:" + parameterJson);
                context.Request.EnableBuffering();
                context.Request.Body.Position = 0;
                // An empty body deserializes to null, so an empty PublicParameter is used and its
                // signature check decides the outcome.
                PublicParameter publicParameter = JsonConvert.DeserializeObject<PublicParameter>(parameterJson) ?? new PublicParameter();
                // The merchant key both verifies the incoming signature and signs the reply in
                // CreateResult.
                string key = gatewayService?.GetMerchantKey(publicParameter.MerchantNo);
                PublicParameter reData = null;
                if (publicParameter.VerifySign(key))
                {
                    PlaceOrder placeOrder = publicParameter.GetBusinessData<PlaceOrder>(key);
                    logger?.LogInformation("GatewayMiddleware交易下单参数:" + JsonConvert.SerializeObject(placeOrder));
                    // The merchant configuration is turned into a JToken through JSON so
                    // DynamicExecute can read PaymentChannel.ServiceClassName and the PaymentType
                    // method names by path.
                    JToken channelConfig = JToken.Parse(JsonConvert.SerializeObject(gatewayService?.GetMerchantConfigure(publicParameter.MerchantNo, placeOrder)));
                    // The pre-order hook returns a MerchantConfigure; its GetOrder() token seeds
                    // the result below and is also passed to the channel.
                    MerchantConfigure merchantConfigure = gatewayService?.OnPlaceOrderFront(publicParameter.MerchantNo, placeOrder, channelConfig);
                    // The result starts from the order token's fields, marked as success with no
                    // prepay data and the native prepay type.
                    PlaceOrderResult placeOrderResult = merchantConfigure.GetOrder().ToObject<PlaceOrderResult>();
                    placeOrderResult.ResultCode = PlaceOrderResultResultCode.成功;
                    placeOrderResult.ResultMsg = "";
                    placeOrderResult.PrePay = null;
                    placeOrderResult.PrePayType = PlaceOrderResultPrePayType.原生代码;
                    // An amount that isn't positive skips the channel. For example, an OrderAmount
                    // of 0 returns the success result above with PrePay null, while 100 calls the
                    // channel's payment method.
                    if (placeOrder.OrderAmount > 0)
                    {
                        // Arguments reach the channel method by position as (HttpContext,
                        // GatewayOptions, order token, PlaceOrder, channel config JToken). The
                        // configured method must take them in that order and return
                        // Task<PlaceOrderResult>.
                        placeOrderResult = await (Task<PlaceOrderResult>)DynamicExecute(context.RequestServices, channelConfig, DynamicExecuteMethod.支付下单, context, options, merchantConfigure.GetOrder(), placeOrder, channelConfig);
                    }
                    // The after-hook's return value replaces the result, whether it came from the
                    // channel or from the zero-amount path.
                    placeOrderResult = gatewayService?.OnPlaceOrderAfter(publicParameter.MerchantNo, placeOrder, placeOrderResult);
                    reData = PublicParameter.CreateResult(publicParameter.MerchantNo, key, placeOrderResult);
                }
                else
                {
                    // A failed signature still answers with HTTP 200; the failure travels in
                    // ResultCode inside an envelope built with the looked-up key.
                    reData = PublicParameter.CreateResult(publicParameter.MerchantNo, key, new PlaceOrderResult()
                    {
                        ResultCode = PlaceOrderResultResultCode.签名校验失败,
                        ResultMsg = "签名校验失败"
                    });
                }
                context.Response.StatusCode = 200;
                // If CreateResult returns null, the response is an empty body with status 200.
                if (reData == null)
                {
                    await context.Response.WriteAsync("");
                }
                else
                {
                    await context.Response.WriteAsync(JsonConvert.SerializeObject(reData));
                }
            }
            #endregion

            #region 通知接口
            else if (options?.PaymentNoticePath.Value != null && context.Request.Path.Value.ToLower() != "/" && context.Request.Path.Value.ToLower().StartsWith(options.PaymentNoticePath.Value.ToLower()))
            {
                var noticeJson = new StreamReader(context.Request.Body, Encoding.UTF8).ReadToEndAsync().Result ?? "";
                // The merchant number is whatever follows the notice path. For example,
                // PaymentNoticePath "/pay/notice" and a request to "/Pay/Notice/M01" give
                // merchantNo "m01", lowercased because the path was lowercased before the replace.
                string merchantNo = context.Request.Path.Value.ToLower().Replace(options.PaymentNoticePath.Value.ToLower() + "/", "");
                logger?.LogInformation($"GatewayMiddleware收到交易通知:[{merchantNo}]{noticeJson}");
                // The configuration is looked up by merchant number alone, and its service class
                // and notice method name decide which channel parses the body.
                var merchantConfigure = JToken.Parse(JsonConvert.SerializeObject(gatewayService.GetMerchantConfigure(merchantNo)));
                context.Request.EnableBuffering();
                context.Request.Body.Position = 0;

                // The channel notice method receives (configuration JToken, raw body), and its
                // return value is cast straight to PaymentNotice rather than awaited.
                PaymentNotice notice = (PaymentNotice)DynamicExecute(context.RequestServices, merchantConfigure, DynamicExecuteMethod.支付通知, merchantConfigure, noticeJson);
                NoticeHandleResult result = gatewayService.PaymentNoticeHandle(notice);
                // Status code and body come entirely from the gateway service's handling result.
                context.Response.StatusCode = result.StatusCode;
                await context.Response.WriteAsync(result.Result);
            }
            #endregion

            #region 查询接口
            else if (options?.QueryOrderPath.Value != null && context.Request.Path.Value.ToLower() != "/" && context.Request.Path.Value.ToLower().StartsWith(options.QueryOrderPath.Value.ToLower()))
            {
                var parameterJson = new StreamReader(context.Request.Body, Encoding.UTF8).ReadToEndAsync().Result ?? "";
                logger?.LogInformation("GatewayMiddleware收到查询订单参数:" + parameterJson);
                context.Request.EnableBuffering();
                context.Request.Body.Position = 0;
                PublicParameter publicParameter = JsonConvert.DeserializeObject<PublicParameter>(parameterJson) ?? new PublicParameter();
                string key = gatewayService?.GetMerchantKey(publicParameter.MerchantNo);
                PublicParameter reData = null;
                if (publicParameter.VerifySign(key))
                {
                    QueryOrder queryOrder = publicParameter.GetBusinessData<QueryOrder>(key);
                    logger?.LogInformation("GatewayMiddleware查询订单查询参数:" + JsonConvert.SerializeObject(queryOrder));
                    MerchantConfigure merchantConfigure = gatewayService?.OnQueryOrderFront(publicParameter.MerchantNo, queryOrder);
                    // If the pre-query hook returns null, an empty QueryOrderResult is used
                    // instead.
                    QueryOrderResult queryOrderResult = merchantConfigure?.GetOrder().ToObject<QueryOrderResult>() ?? new QueryOrderResult();
                    // For a query, the channel configuration is found by the platform order number
                    // from the order token rather than by merchant number.
                    JToken channelConfig = JToken.Parse(JsonConvert.SerializeObject(gatewayService?.GetMerchantConfigure(queryOrderResult.PlatformOrderNumber)));
                    queryOrderResult.ResultCode = PlaceOrderResultResultCode.成功;
                    queryOrderResult.ResultMsg = "";
                    // The channel is queried only for a positive amount on an order not yet paid;
                    // any other order returns its own fields marked as success.
                    if (queryOrderResult.OrderAmount > 0)
                    {
                        // An order already marked paid returns its stored state without asking the
                        // channel again.
                        if (queryOrderResult.OrderStatus != (int)OrderStatus.已支付)
                        {
                            // Uses the same positional contract as place-order, with QueryOrder in
                            // place of PlaceOrder and Task<QueryOrderResult> as the return type.
                            queryOrderResult = await (Task<QueryOrderResult>)DynamicExecute(context.RequestServices, channelConfig, DynamicExecuteMethod.查询订单, context, options, merchantConfigure.GetOrder(), queryOrder, channelConfig);
                        }
                    }
                    queryOrderResult = gatewayService?.OnQueryOrderAfter(publicParameter.MerchantNo, queryOrder, queryOrderResult);
                    reData = PublicParameter.CreateResult(publicParameter.MerchantNo, key, queryOrderResult);
                }
                else
                {
                    // As with place-order, a bad signature answers HTTP 200 with the
                    // signature-failure result code in the envelope.
                    reData = PublicParameter.CreateResult(publicParameter.MerchantNo, key, new PlaceOrderResult()
                    {
                        ResultCode = PlaceOrderResultResultCode.签名校验失败,
                        ResultMsg = "签名校验失败"
                    });
                }
                context.Response.StatusCode = 200;
                if (reData == null)
                {
                    await context.Response.WriteAsync("");
                }
                else
                {
                    await context.Response.WriteAsync(JsonConvert.SerializeObject(reData));
                }
            }
            #endregion

            #region 补贴服务
            else if (options?.SubsidyPath.Value != null && context.Request.Path.Value.ToLower() != "/" && context.Request.Path.Value.ToLower().StartsWith(options.SubsidyPath.Value.ToLower()))
            {
                var parameterJson = new StreamReader(context.Request.Body, Encoding.UTF8).ReadToEndAsync().Result ?? "";
                logger?.LogInformation("GatewayMiddleware收到补贴参数:" + parameterJson);
                context.Request.EnableBuffering();
                context.Request.Body.Position = 0;
                PublicParameter publicParameter = JsonConvert.DeserializeObject<PublicParameter>(parameterJson) ?? new PublicParameter();
                string key = gatewayService?.GetMerchantKey(publicParameter.MerchantNo);
                PublicParameter reData = null;
                if (publicParameter.VerifySign(key))
                {
                    // Subsidy reuses the place-order models and hooks, but it calls the channel
                    // whatever the order amount is.
                    PlaceOrder placeOrder = publicParameter.GetBusinessData<PlaceOrder>(key);
                    JToken channelConfig = JToken.Parse(JsonConvert.SerializeObject(gatewayService?.GetMerchantConfigure(publicParameter.MerchantNo, placeOrder)));
                    MerchantConfigure merchantConfigure = gatewayService?.OnPlaceOrderFront(publicParameter.MerchantNo, placeOrder, channelConfig);
                    // The channel's result is used as it comes, without the success defaults that
                    // the place-order branch sets before its call.
                    PlaceOrderResult placeOrderResult = await (Task<PlaceOrderResult>)DynamicExecute(context.RequestServices, channelConfig, DynamicExecuteMethod.支付下单, context, options, merchantConfigure.GetOrder(), placeOrder, channelConfig);
                    placeOrderResult = gatewayService?.OnPlaceOrderAfter(publicParameter.MerchantNo, placeOrder, placeOrderResult);
                    reData = PublicParameter.CreateResult(publicParameter.MerchantNo, key, placeOrderResult);
                }
                else
                {
                    reData = PublicParameter.CreateResult(publicParameter.MerchantNo, key, new PlaceOrderResult()
                    {
                        ResultCode = PlaceOrderResultResultCode.签名校验失败,
                        ResultMsg = "签名校验失败"
                    });
                }
                context.Response.StatusCode = 200;
                if (reData == null)
                {
                    await context.Response.WriteAsync("");
                }
                else
                {
                    await context.Response.WriteAsync(JsonConvert.SerializeObject(reData));
                }
            }
            #endregion

        }

        /// <summary>
        /// 动态执行支付方法
        /// </summary>
        /// <param name="serviceProvider">服务容器</param>
        /// <param name="config">渠道配置</param>
        /// <param name="method">执行的方法</param>
        /// <param name="parameters">方法参数</param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        private object DynamicExecute(IServiceProvider serviceProvider, JToken config, DynamicExecuteMethod method, params object[] parameters)
        {
            string serviceClassName = config?.SelectToken("PaymentChannel.ServiceClassName")?.Value<string>() ?? "";
            // Type.GetType resolves a name without an assembly only in the calling assembly and
            // the core library, so channel classes elsewhere need an assembly-qualified name in
            // ServiceClassName.
            Type serviceType = Type.GetType(serviceClassName);
            if (serviceType != null)
            {
                // The channel class must be registered in the container under that exact type;
                // otherwise GetService returns null and the "service not found" exception is
                // thrown.
                object serviceObj = serviceProvider.GetService(serviceType);
                if (serviceObj != null)
                {
                    string mName = string.Empty;
                    // Each operation maps to a JSON path under PaymentType whose string value is
                    // the name of the method on the channel class.
                    switch (method)
                    {
                        case DynamicExecuteMethod.支付下单: { mName = "PaymentType.PaymentMethodName"; break; }
                        case DynamicExecuteMethod.支付通知: { mName = "PaymentType.PaymentNoticeMethodName"; break; }
                        case DynamicExecuteMethod.查询订单: { mName = "PaymentType.QueryMethodName"; break; }
                        case DynamicExecuteMethod.申请退款: { mName = "PaymentType.RefundMethodName"; break; }
                    }
                    string methodName = config?.SelectToken(mName)?.Value<string>() ?? "";
                    // GetMethod looks up a public method by name only, so an overloaded channel
                    // method makes the lookup ambiguous and it throws.
                    MethodInfo methodInfo = serviceType.GetMethod(methodName);
                    if (methodInfo != null)
                    {
                        // The method's return value is returned as it is, so callers cast it to
                        // the Task or model type they expect. An exception thrown inside the
                        // channel method comes back wrapped in TargetInvocationException.
                        return methodInfo.Invoke(serviceObj, parameters);
                    }
                    else
                    {
                        throw new Exception("未找到对应的方法，支付方式配置错误");
                    }
                }
                else
                {
                    throw new Exception("未找到支持的渠道配置服务");
                }
            }
            else
            {
                throw new Exception("未找到渠道配置的服务类");
            }
        }
    }

    /// <summary>
    /// 网关配置
    /// </summary>
    public class GatewayOptions
    {
        /// <summary>
        /// 支付下单路径
        /// </summary>
        public PathString PaymentPath { get; set; }

        /// <summary>
        /// 支付查询路径
        /// </summary>
        public PathString QueryOrderPath { get; set; }

        /// <summary>
        /// 支付回调路径
        /// </summary>
        public PathString PaymentNoticePath { get; set; }

        /// <summary>
        /// 支付请求的基础网址
        /// </summary>
        public string SiteBaseUrl { get; set; } = string.Empty;

        /// <summary>
        /// 平台补贴支付路径
        /// </summary>
        public PathString SubsidyPath { get; set; }
    }
}
