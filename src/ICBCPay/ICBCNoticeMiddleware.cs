/*
 * Answers bank callback notices inside the ASP.NET Core pipeline. On each request it resolves
 * ICBCOptions, then compares the request path, ignoring case, first with PaymentNoticePath and
 * then with RefundNoticePath. On a match it reads the body as UTF-8 text and wraps it in a
 * BaseNotice. The registered IICBCPaymentNotice or IICBCRefundNotice handler judges the notice,
 * and notice.HandleResult is written as the response, which ends the pipeline there. A path that
 * matches neither goes on to the next middleware.
 */
using System.Text;

using QuasaRio.Payment.ICBCPay.Models.BaseModels;
using QuasaRio.Payment.ICBCPay.Models.Payment;
using QuasaRio.Payment.ICBCPay.Payment.Notice;
using QuasaRio.Payment.ICBCPay.Refund.Notice;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using QuasaRio.Payment.ICBCPay.Models.Refund;

namespace QuasaRio.Payment.ICBCPay
{
    /// <summary>
    /// 'ICBC回调通知'中间件
    /// </summary>
    /// <remarks>
    /// 主要作用对公收单回调以及对公收退款回调通知验证和暂时储存通知信息，通知验证的成功与否会有对公收单或对公收退款的回调通知处理服务返回值决定
    /// </remarks> 
    public class ICBCNoticeMiddleware
    {
        private readonly RequestDelegate _next;
        /// <summary>
        /// Logger and options are assigned inside Invoke from the request's services, not in the
        /// constructor.
        /// </summary>
        private ILogger<ICBCNoticeMiddleware> logger;

        private ICBCOptions options;

        public ICBCNoticeMiddleware(RequestDelegate next)
        {
            _next = next;
        }

        /// <summary>
        /// Resolves options per request. A notice is answered here; every other request goes on to
        /// the rest of the pipeline.
        /// </summary>
        public async Task Invoke(HttpContext context)
        {
            // If IOptions<ICBCOptions> is not registered, GetService returns null and reading
            // Value throws.
            options = ((IOptions<ICBCOptions>)context.RequestServices.GetService(typeof(IOptions<ICBCOptions>))).Value;
            //'ICBC支付通知'验证
            if (options.PaymentNoticePath.Value != null)
            {
                // Both sides are lowercased, so a request to /Notify/Pay matches a configured
                // /notify/pay.
                if (context.Request.Path.Value.ToLower() == options.PaymentNoticePath.Value.ToLower())
                {
                    var handler = (IICBCPaymentNotice)context.RequestServices.GetService(typeof(IICBCPaymentNotice));
                    logger = (ILogger<ICBCNoticeMiddleware>)context.RequestServices.GetService(typeof(ILogger<ICBCNoticeMiddleware>));
                    // The whole body is read before parsing; an empty body reaches BaseNotice as
                    // an empty string.
                    var requestData = new StreamReader(context.Request.Body, Encoding.UTF8).ReadToEndAsync().Result ?? "";
                    logger?.LogInformation($"ICBCPayment收到交易通知:{requestData}");
                    context.Request.EnableBuffering();
                    context.Request.Body.Position = 0;
                    var notice = new BaseNotice<TradeNotice>(requestData);
                    // The handler's bool is the only input that decides which reply HandleResult
                    // builds.
                    bool isSucceed = await handler.ReceiveTradeNotice(notice.NotifyContent, notice, context);
                    var handleResult = notice.HandleResult(isSucceed, options.PrivateKey);
                    // Status is 200 whether or not the handler accepted the notice; the outcome
                    // travels only in the body.
                    context.Response.StatusCode = 200;
                    await context.Response.WriteAsync(handleResult);
                    return;
                }
            }
            //'ICBC退款通知'验证
            if (options.RefundNoticePath.Value != null)
            {
                // Reached only when the payment path is unset or did not match, so a path
                // configured as both is handled as a payment notice.
                if (context.Request.Path.Value.ToLower() == options.RefundNoticePath.Value.ToLower())
                {
                    var handler = (IICBCRefundNotice)context.RequestServices.GetService(typeof(IICBCRefundNotice));
                    logger = (ILogger<ICBCNoticeMiddleware>)context.RequestServices.GetService(typeof(ILogger<ICBCNoticeMiddleware>));
                    var requestData = new StreamReader(context.Request.Body, Encoding.UTF8).ReadToEndAsync().Result ?? "";
                    logger?.LogInformation($"ICBCRefund收到退款通知:{requestData}");
                    context.Request.EnableBuffering();
                    context.Request.Body.Position = 0;
                    var notice = new BaseNotice<RefundNotice>(requestData);
                    bool isSucceed = await handler.ReceiveRefundNotice(notice.NotifyContent, notice, context);
                    var handleResult = notice.HandleResult(isSucceed, options.PrivateKey);
                    context.Response.StatusCode = 200;
                    await context.Response.WriteAsync(handleResult);
                    return;
                }
            }
            await _next(context);
        }
    }
}
