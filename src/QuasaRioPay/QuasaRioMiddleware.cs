/*
 * Handles payment notices for the QuasaRio payment service after the rest of the pipeline has run.
 * A request whose path starts with the configured PaymentNoticePath, ignoring case, has its body
 * read as UTF-8 JSON and turned into a TradeContent. That TradeContent is passed to the registered
 * IQuasaRioService. The handler's boolean result becomes a plain-text "succeed" or "error" reply.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using System.Text;
using QuasaRio.Payment.QuasaRioPay.Models;

namespace QuasaRio.Payment.QuasaRioPay
{
    /// <summary>
    /// 处理一些让其他人自定义实现的逻辑，主要是交易通知，目前都是实现这来，不具体实现具体业务，交给继承类实现
    /// </summary>
    public class QuasaRioMiddleware
    {
        /// <summary>
        /// Next stage of the pipeline, captured once when the middleware is constructed.
        /// </summary>
        private readonly RequestDelegate next;

        private ILogger<QuasaRioMiddleware> logger;

        private QuasaRioPayOptions options;

        //就年我没想明白为什么官方各种依赖方式，只让注入没定义的中间件
        public QuasaRioMiddleware(RequestDelegate next)
        {
            this.next = next;
        }

        /// <summary>
        /// Awaits the downstream pipeline before anything else, so notice handling happens only
        /// after other middleware and endpoints have seen the request.
        /// </summary>
        public async Task Invoke(HttpContext context)
        {
            {
                //先交给core后续的中间件处理
                await this.next(context);

                //约定好回调地址，一致的会交给这里处理
                //其实判断也没这么麻烦，就是微信没办法判断，就对地址的格式做了一个约定
                //之前的格式是http://192.168.1.17/apiservice/Wechat/PaymentNotice
                //按这种格式需要预判的地址太多了，所以增加约定的格式（约定之前的格式已经使用，微信交易回调只能用这种格式）
                //新约定（回调通知+业务类/方法）：微信交易回调地址：http:// /apiservice/WechatPaymentNotice
                //新约定非常简单，只需要路由里面配置微信或其他第三方通知回调的地址即可

                //2025年1月12日-由于三方支付可能会需要回调，因此修改为检测微信或三方支付交易回调的地址（回调地址统一为以/paymentNotice开头以判断）-
                //比如微信回调地址：http://192.168.1.17/apiservice/Wechat/paymentNotice
                //          建行回调地址：http://192.168.1.17/apiservice/CbcPay/paymentNotice
                //这样的写法是为了兼容微信的回调地址格式，避免上线后需要修改回调地址或其他兼容改造
                //另：如果不是微信或三方支付的交易通知将无法触发后续操作

                //创建临时service
                using var scope = context.RequestServices.CreateScope();
                // Logger, options and handler come from a new scope on each call; the scope is
                // disposed when Invoke returns, along with any scoped dependencies of the handler.
                this.logger = scope.ServiceProvider.GetService<ILogger<QuasaRioMiddleware>>();
                this.options = scope.ServiceProvider.GetService<IOptions<QuasaRioPayOptions>>()?.Value;
                var service = scope.ServiceProvider.GetService<IQuasaRioService>();

                // Lowercase prefix match: PaymentNoticePath "/paymentNotice" matches
                // "/PaymentNotice/wechat". The exact root "/" never counts as a notice, and
                // nothing happens when options or the path are unset.
                if (this.options?.PaymentNoticePath.Value != null && context.Request.Path.Value.ToLower() != "/" && context.Request.Path.Value.ToLower().StartsWith(this.options.PaymentNoticePath.Value.ToLower()))
                {
                    //拿到返回通知流
                    var response = new StreamReader(context.Request.Body, Encoding.UTF8).ReadToEndAsync().Result ?? "";

                    this.logger?.LogInformation("QuasaRioMiddleware收到交易通知:" + response);

                    var trade = JsonConvert.DeserializeObject<TradeContent>(response);

                    // The status is set before the handler runs, so both "succeed" and "error"
                    // replies go out as 200.
                    context.Response.StatusCode = 200;//默认就是第三方都是需要200的，我进行了简单封装，默认只允许返回200响应，其他状态均报异常

                    // If no IQuasaRioService is registered, the null-conditional call yields a
                    // null task and awaiting it throws; the catch below then replies "error".
                    try
                    {
                        //返回个性化业务通知SDK处理，正式业务结果随便处理，所以不强制200，你写的业务回处理例如修改订单、积分、扣费等等业务
                        if ((await service?.PaymentNoticeHandle(trade)))
                        {
                            //业务处理成功
                            await context.Response.WriteAsync("succeed");
                        }
                        else
                        {
                            await context.Response.WriteAsync("error");
                        }
                    }
                    catch (Exception exp)
                    {
                        // Handler exceptions are logged with their stack and turned into an
                        // "error" reply rather than propagated.
                        this.logger?.LogError(exp, "QuasaRioMiddleware交易通知处理失败:" + exp.Message);
                        await context.Response.WriteAsync("error");
                    }                    
                }
            }                
        }
    }
}
