/*
 * Catches HTTP requests whose path matches either of the two configured bank notice paths and
 * hands each one, after its signature is checked, to an injected handler. All other requests pass
 * on down the pipeline. Options, handler and logger are looked up from the request's services on
 * every call. For a matching request, the raw body is read and logged, then parsed into a
 * BaseNotice and checked against the bank public key. The handler gets the parsed TrxResponse
 * section, and its true or false becomes the reply through HandleResult.
 */
using System.Text;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using QuasaRio.Payment.ABCPay.Models.BaseModels;
using QuasaRio.Payment.ABCPay.Models.Merchant;
using QuasaRio.Payment.ABCPay.Models.Payment;

namespace QuasaRio.Payment.ABCPay
{
    /// <summary>
    /// ABC支付通知中间件
    /// </summary>
    public class ABCNoticeMiddleware
    {
        private readonly RequestDelegate _next;
        private ILogger<ABCNoticeMiddleware> logger;
        private ABCPayOptions options;

        public ABCNoticeMiddleware(RequestDelegate next)
        {
            _next = next;
        }

        public async Task Invoke(HttpContext context)
        {
            //服务获取注入关系
            options = ((IOptions<ABCPayOptions>)context.RequestServices.GetService(typeof(IOptions<ABCPayOptions>))).Value;
            // A PathString that was never set has a null Value, so this branch is skipped when no
            // payment notice path is configured.
            if (options.PaymentNoticePath.Value != null)
            {
                // Both sides are lowercased, so a request to /ABC/Notice matches a configured
                // /abc/notice. The payment path is checked first, so it wins when both paths are
                // the same.
                if (context.Request.Path.Value.ToLower() == options.PaymentNoticePath.Value.ToLower())
                {
                    //自定义处理类
                    var nh = (Payment.Notice.IABCPaymentNotice)context.RequestServices.GetService(typeof(Payment.Notice.IABCPaymentNotice));
                    logger = (ILogger<ABCNoticeMiddleware>)context.RequestServices.GetService(typeof(ILogger<ABCNoticeMiddleware>));
                    //获取通知数据
                    var requestData = new StreamReader(context.Request.Body, Encoding.UTF8).ReadToEndAsync().Result ?? "";
                    logger?.LogInformation($"ABCPayment收到交易通知:{requestData}");
                    context.Request.EnableBuffering();
                    context.Request.Body.Position = 0;
                    //构造baseRequest
                    var baseNotice = new BaseNotice(requestData);
                    //进行验签
                    baseNotice.SignVerify=baseNotice.VerifySign(options.ABCFilePublicKey);
                    //返回处理结果 true：处理成功 false：处理失败
                    bool result = await nh.ReceiveTradeNotice(baseNotice.GetResult<TradeNotice>("TrxResponse"), baseNotice, context);

                    // HandleResult turns the handler's boolean into a pair: Item1 becomes the HTTP
                    // status code and Item2 the response body.
                    var handleResult = baseNotice.HandleResult(result);
                    context.Response.StatusCode = handleResult.Item1;
                    await context.Response.WriteAsync(handleResult.Item2);
                    // Returning without calling _next ends the pipeline for this request.
                    return;
                }
            }
            if (options.MerchantNoticePath.Value != null)
            {
                // Same flow as the payment branch, using the merchant handler and the
                // MerchantNotice payload.
                if (context.Request.Path.Value.ToLower() == options.MerchantNoticePath.Value.ToLower())
                {
                    //自定义处理类
                    var nh = (Merchant.Notice.IABCMerchantNotice)context.RequestServices.GetService(typeof(Merchant.Notice.IABCMerchantNotice));
                    logger = (ILogger<ABCNoticeMiddleware>)context.RequestServices.GetService(typeof(ILogger<ABCNoticeMiddleware>));
                    //获取通知数据
                    var requestData = new StreamReader(context.Request.Body, Encoding.UTF8).ReadToEndAsync().Result ?? "";
                    logger?.LogInformation($"ABCMerchantNotice收到商户通知:{requestData}");
                    context.Request.EnableBuffering();
                    context.Request.Body.Position = 0;
                    //构造baseRequest
                    var baseNotice = new BaseNotice(requestData);
                    //进行验签
                    baseNotice.SignVerify=baseNotice.VerifySign(options.ABCFilePublicKey);
                    //返回处理结果 true：处理成功 false：处理失败
                    bool result = await nh.ReceiveMerchantNotice(baseNotice.GetResult<MerchantNotice>("TrxResponse"), baseNotice, context);
                    
                    var handleResult = baseNotice.HandleResult(result);
                    context.Response.StatusCode = handleResult.Item1;
                    await context.Response.WriteAsync(handleResult.Item2);
                    return;
                }
            }
            //非通知请求交给后续中间件处理
            await _next(context);
        }
    }
}
