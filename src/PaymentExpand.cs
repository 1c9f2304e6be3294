/*
 * Registers the bank, gateway and QuasaRio payment services with the dependency container and adds
 * their middleware to the request pipeline. Most Add methods that take an options delegate follow
 * the same steps: they configure the matching options, add the HTTP client factory and a default
 * singleton, then return a small holder (ICBCService, ABCService, NingBoService) that wraps the
 * same collection. The overloads on those holders and the Notice methods keep registering on that
 * collection. Each Notice method adds a later Configure step that sets a notice path, and
 * registers the handler type under its notice interface. The Use methods put the matching
 * middleware into the pipeline, so registration and pipeline setup are separate calls.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using QuasaRio.Payment.ABCPay;
using QuasaRio.Payment.ABCPay.Merchant;
using QuasaRio.Payment.ABCPay.Merchant.Notice;
using QuasaRio.Payment.ABCPay.Payment;
using QuasaRio.Payment.ABCPay.Payment.Notice;
using QuasaRio.Payment.ABCPay.Refund;
using QuasaRio.Payment.ABCPay.Transfer;
using QuasaRio.Payment.Gateway;
using QuasaRio.Payment.ICBCPay;
using QuasaRio.Payment.ICBCPay.Merchant;
using QuasaRio.Payment.ICBCPay.Payment;
using QuasaRio.Payment.ICBCPay.Payment.Notice;
using QuasaRio.Payment.ICBCPay.Refund;
using QuasaRio.Payment.ICBCPay.Refund.Notice;
using QuasaRio.Payment.NingBoPay;
using QuasaRio.Payment.NingBoPay.Authentication;
using QuasaRio.Payment.NingBoPay.Payment;
using QuasaRio.Payment.QuasaRioPay;

namespace QuasaRio.Payment
{
    /// <summary>
    /// 支付模块
    /// </summary>
    public static class PaymentExpand
    {
        /// <summary>
        /// 微信相关支付注入
        /// </summary>
        /// <param name="services"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public static IServiceCollection AddPaymentGateway<T>(this IServiceCollection services, Action<GatewayOptions> options) where T : class, IGatewayService
        {
            // Configure adds an options setup step rather than replacing earlier ones; every step
            // registered for GatewayOptions runs in registration order when the options are first
            // read.
            services.Configure(options);
            // Makes IHttpClientFactory available to whatever the container builds; each Add method
            // below repeats this call so any one of them can be used on its own.
            services.AddHttpClient();

            // T is the caller's IGatewayService implementation; as a singleton it is created once
            // and shared by every request for the life of the container.
            services.AddSingleton<IGatewayService, T>();
            // The ABC and WeChat gateway payment interfaces share a name in different namespaces,
            // so both are written fully qualified; their default implementations are registered
            // next to T.
            services.AddSingleton<QuasaRio.Payment.ABCPay.Gateway.IGatewayPayment, QuasaRio.Payment.ABCPay.Gateway.GatewayPayment>();
            services.AddSingleton<QuasaRio.Payment.WeChat.Gateway.IGatewayPayment, QuasaRio.Payment.WeChat.Gateway.GatewayPayment>();
            return services;
        }

        /// <summary>
        /// 返回中间件
        /// </summary>
        /// <param name="applicationBuilder"></param>
        /// <returns></returns>
        public static IApplicationBuilder UsePaymentGateway(this IApplicationBuilder applicationBuilder)
        {
            // UseMiddleware inserts GatewayMiddleware at this point of the pipeline, so it sees
            // requests after whatever was added before this call.
            applicationBuilder.UseMiddleware<GatewayMiddleware>();
            return applicationBuilder;
        }

        #region 工行-支付
        /// <summary>
        /// 添加工行支付
        /// </summary>
        /// <param name="services"></param>
        /// <param name="options"></param>
        public static ICBCService AddICBCPayment(this IServiceCollection services, Action<ICBCOptions> options)
        {
            // Every ICBC Add method configures the same ICBCOptions, so delegates passed to
            // several of them all apply, in call order, to one options instance.
            services.Configure(options);
            services.AddHttpClient();

            // Default ICBC payment implementation; the returned holder lets later chained calls
            // add notice handlers to the same collection.
            services.AddSingleton<IICBCPayment, QuasaRio.Payment.ICBCPay.Payment.ICBCPayment>();
            //返回一个服务定义，用于注入自定义信息获取实现类
            return new ICBCService()
            {
                ServiceCollection = services,
            };
        }

        /// <summary>
        /// 添加自定义工行支付接口类服务
        /// </summary>
        /// <param name="services"></param>
        public static ICBCService AddICBCPayment(this ICBCService services)
        {
            // Registers the default type again on the holder's collection; when a single
            // IICBCPayment is resolved, the container returns the most recently registered
            // implementation.
            services.ServiceCollection.AddSingleton<IICBCPayment, QuasaRio.Payment.ICBCPay.Payment.ICBCPayment>();            
            return services;
        }

        /// <summary>
        /// 配置工行交易通知自定义模型以及路径
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="paymentNoticePath">交易通知路径配置：http://your_domain_name/payNotify</param>
        public static ICBCService AddICBCPaymentNotice<T>(this ICBCService iCBCService, PathString paymentNoticePath) where T : IICBCPaymentNotice
        {
            // This step is registered after the delegate given to AddICBCPayment, so it runs later
            // and its value wins; e.g. a delegate setting "/old" followed by
            // AddICBCPaymentNotice<T>("/payNotify") leaves PaymentNoticePath as "/payNotify".
            iCBCService.ServiceCollection.Configure<ICBCOptions>(op =>
            {
                op.PaymentNoticePath = paymentNoticePath;   
            });
            // The non-generic overload is used because T is constrained only to the notice
            // interface, not to class; the container builds one T the first time
            // IICBCPaymentNotice is resolved and reuses it.
            iCBCService.ServiceCollection.AddSingleton(typeof(IICBCPaymentNotice), typeof(T));
            return iCBCService;
        }
        #endregion

        #region 工行-商户信息

        /// <summary>
        /// 添加工行商户信息
        /// </summary>
        /// <param name="services"></param>
        /// <param name="options"></param>
        public static ICBCService AddICBCMerchant(this IServiceCollection services, Action<ICBCOptions> options)
        {
            // Merchant registration shares ICBCOptions with payment and refund, so settings from
            // any of their delegates are visible to the merchant service too.
            services.Configure(options);
            services.AddHttpClient();

            services.AddSingleton<IICBCMerchant, QuasaRio.Payment.ICBCPay.Merchant.ICBCMerchant>();

            //返回一个服务定义，用于注入自定义支付接口类
            return new ICBCService()
            {
                ServiceCollection = services,
            };
        }

        /// <summary>
        /// 添加自定义工行商户信息接口类服务
        /// </summary>
        /// <param name="services"></param>
        public static ICBCService AddICBCMerchant(this ICBCService services)
        {
            // Same re-registration pattern as the payment overload, here for IICBCMerchant.
            services.ServiceCollection.AddSingleton<IICBCMerchant, QuasaRio.Payment.ICBCPay.Merchant.ICBCMerchant>();
            return services;
        }
        #endregion

        #region 工行-退款
        /// <summary>
        /// 添加工行退款-手机端H5支付接口
        /// </summary>
        /// <param name="services"></param>
        /// <param name="options"></param>
        public static ICBCService AddICBCRefund(this IServiceCollection services, Action<ICBCOptions> options)
        {
            services.Configure(options);
            services.AddHttpClient();

            // Default ICBC refund implementation, registered as a singleton like the other bank
            // services.
            services.AddSingleton<IICBCRefund, QuasaRio.Payment.ICBCPay.Refund.ICBCRefund>();
            //返回一个服务定义，用于注入自定义信息获取实现类
            return new ICBCService()
            {
                ServiceCollection = services,
            };
        }

        /// <summary>
        /// 添加自定义工行退款-手机端H5支付接口类服务
        /// </summary>
        /// <param name="services"></param>
        public static ICBCService AddICBCRefund(this ICBCService services)
        {
            services.ServiceCollection.AddSingleton<IICBCRefund, QuasaRio.Payment.ICBCPay.Refund.ICBCRefund>();
            return services;
        }

        /// <summary>
        /// 配置工行退款通知自定义模型以及路径
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="refundNoticePath">退款通知路径配置：http://your_domain_name/refundNotify</param>        
        public static ICBCService AddICBCRefundNotice<T>(this ICBCService iCBCService, PathString refundNoticePath) where T : IICBCRefundNotice
        {
            // RefundNoticePath is a separate property from PaymentNoticePath, so payment and
            // refund notices can use different paths on the same options instance.
            iCBCService.ServiceCollection.Configure<ICBCOptions>(op =>
            {
                op.RefundNoticePath = refundNoticePath;
            });
            // Registers the caller's refund notice type as the single IICBCRefundNotice instance.
            iCBCService.ServiceCollection.AddSingleton(typeof(IICBCRefundNotice), typeof(T));
            return iCBCService;
        }
        #endregion

        #region 工行-通知个性化接口

        /// <summary>
        /// 返回中间件
        /// </summary>
        /// <param name="applicationBuilder"></param>
        /// <returns></returns>
        public static IApplicationBuilder UseICBCNotice(this IApplicationBuilder applicationBuilder)
        {
            // Adds the ICBC notice middleware at this point of the pipeline; the notice paths it
            // is meant for come from the Notice registration methods above.
            applicationBuilder.UseMiddleware<ICBCNoticeMiddleware>();
            return applicationBuilder;
        }

        #endregion

        #region 农行-支付
        /// <summary>
        /// 添加农行支付
        /// </summary>
        /// <param name="services"></param>
        /// <param name="options"></param>
        public static ABCService AddABCPayment(this IServiceCollection services, Action<ABCPayOptions> options)
        {
            // ABC services mirror the ICBC ones but share ABCPayOptions instead, so every ABC
            // delegate and notice path lands on that one options instance.
            services.Configure(options);
            services.AddHttpClient();

            services.AddSingleton<IABCPayment, QuasaRio.Payment.ABCPay.Payment.ABCPayment>();
            //返回一个服务定义，用于注入自定义信息获取实现类
            return new ABCService()
            {
                ServiceCollection = services,
            };
        }

        /// <summary>
        /// 添加自定义ABC支付接口类服务
        /// </summary>
        /// <param name="services"></param>
        public static ABCService AddABCPayment(this ABCService services)
        {
            services.ServiceCollection.AddSingleton<IABCPayment, QuasaRio.Payment.ABCPay.Payment.ABCPayment>();
            return services;
        }

        /// <summary>
        /// 配置农行交易通知自定义模型以及路径
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="paymentNoticePath">交易通知路径配置：http://your_domain_name/payNotify</param>
        public static ABCService AddABCPaymentNotice<T>(this ABCService services, PathString paymentNoticePath) where T : IABCPaymentNotice
        {
            // Runs after the delegate from AddABCPayment because it is registered later, so this
            // path overrides any PaymentNoticePath that delegate set.
            services.ServiceCollection.Configure<ABCPayOptions>(op =>
            {
                op.PaymentNoticePath = paymentNoticePath;
            });
            // The caller's type becomes the one IABCPaymentNotice instance; the non-generic
            // overload is needed for the same reason as in the ICBC notice method.
            services.ServiceCollection.AddSingleton(typeof(IABCPaymentNotice), typeof(T));
            return services;
        }

        #endregion

        #region 农行-商户信息

        /// <summary>
        /// 添加农行商户信息
        /// </summary>
        /// <param name="services"></param>
        /// <param name="options"></param>
        public static ABCService AddABCMerchant(this IServiceCollection services, Action<ABCPayOptions> options)
        {
            services.Configure(options);
            services.AddHttpClient();

            // Default ABC merchant implementation; merchant notices are set up separately through
            // AddABCMerchantNotice.
            services.AddSingleton<IABCMerchant, QuasaRio.Payment.ABCPay.Merchant.ABCMerchant>();

            //返回一个服务定义，用于注入自定义支付接口类
            return new ABCService()
            {
                ServiceCollection = services,
            };
        }

        /// <summary>
        /// 添加自定义农行商户信息接口类服务
        /// </summary>
        /// <param name="services"></param>
        public static ABCService AddABCMerchant(this ABCService services)
        {
            services.ServiceCollection.AddSingleton<IABCMerchant, QuasaRio.Payment.ABCPay.Merchant.ABCMerchant>();
            return services;
        }

        /// <summary>
        /// 配置农行进件通知自定义模型以及路径
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="merchantNoticePath">进件通知路径配置：http://your_domain_name/merchantNotify</param>        
        public static ABCService AddABCMerchantNotice<T>(this ABCService services, PathString merchantNoticePath) where T : IABCMerchantNotice
        {
            // MerchantNoticePath is its own property, so merchant notices can be given a path
            // apart from payment notices.
            services.ServiceCollection.Configure<ABCPayOptions>(op =>
            {
                op.MerchantNoticePath = merchantNoticePath;
            });
            // Registers the caller's merchant notice handler type as a singleton under
            // IABCMerchantNotice.
            services.ServiceCollection.AddSingleton(typeof(IABCMerchantNotice), typeof(T));
            return services;
        }
        #endregion

        #region 农行-退款
        /// <summary>
        /// 添加农行退款
        /// </summary>
        /// <param name="services"></param>
        /// <param name="options"></param>
        public static ABCService AddABCRefund(this IServiceCollection services, Action<ABCPayOptions> options)
        {
            services.Configure(options);
            services.AddHttpClient();

            // Default ABC refund implementation; ABC has no refund notice method here, only
            // payment and merchant notices.
            services.AddSingleton<IABCRefund, QuasaRio.Payment.ABCPay.Refund.ABCRefund>();
            //返回一个服务定义，用于注入自定义信息获取实现类
            return new ABCService()
            {
                ServiceCollection = services,
            };
        }

        /// <summary>
        /// 添加自定义农行退款-手机端H5支付接口类服务
        /// </summary>
        /// <param name="services"></param>
        public static ABCService AddABCRefund(this ABCService services)
        {
            services.ServiceCollection.AddSingleton<IABCRefund, QuasaRio.Payment.ABCPay.Refund.ABCRefund>();
            return services;
        }
        #endregion

        #region 农行-转账

        /// <summary>
        /// 添加农行转账
        /// </summary>
        /// <param name="services"></param>
        /// <param name="options"></param>
        public static ABCService AddABCTransfer(this IServiceCollection services, Action<ABCPayOptions> options)
        {
            services.Configure(options);
            services.AddHttpClient();

            // Default ABC transfer implementation, sharing ABCPayOptions with the other ABC
            // services.
            services.AddSingleton<IABCTransfer, QuasaRio.Payment.ABCPay.Transfer.ABCTransfer>();
            //返回一个服务定义，用于注入自定义信息获取实现类
            return new ABCService()
            {
                ServiceCollection = services,
            };
        }

        /// <summary>
        /// 添加自定义农行转账接口类服务
        /// </summary>
        /// <param name="services"></param>
        public static ABCService AddABCTransfer(this ABCService services)
        {
            services.ServiceCollection.AddSingleton<IABCTransfer, QuasaRio.Payment.ABCPay.Transfer.ABCTransfer>();
            return services;
        }

        #endregion

        #region 农行-通知个性化接口

        /// <summary>
        /// 返回中间件
        /// </summary>
        /// <param name="applicationBuilder"></param>
        /// <returns></returns>
        public static IApplicationBuilder UseABCNotice(this IApplicationBuilder applicationBuilder)
        {
            // Adds the ABC notice middleware at this point of the pipeline.
            applicationBuilder.UseMiddleware<ABCNoticeMiddleware>();
            return applicationBuilder;
        }

        #endregion

        #region 支付服务
        /// <summary>
        /// 添加支付服务
        /// </summary>
        /// <param name="services"></param>
        /// <param name="options"></param>
        public static IServiceCollection AddQuasaRioPayment<T>(this IServiceCollection services, Action<QuasaRioPayOptions> options) where T : class, IQuasaRioService
        {
            // Generic overload: configures QuasaRioPayOptions and also registers the caller's
            // notice handler T.
            services.Configure(options);
            //这个用不用都行。如果不是微信，是其他代码第三方支付的话可以使用
            services.AddHttpClient();

            services.AddSingleton<IQuasaRioPay, QuasaRio.Payment.QuasaRioPay.QuasaRioPay>();
            // IQuasaRioService is the handler QuasaRioMiddleware resolves for payment notices; the
            // overload without T leaves it unregistered, and the middleware then gets null.
            services.AddSingleton<IQuasaRioService, T>();
            return services;
        }

        /// <summary>
        /// 添加微信服务-不再需要继承实现类
        /// </summary>
        /// <param name="services"></param>
        /// <param name="options"></param>
        public static IServiceCollection AddQuasaRioPayment(this IServiceCollection services, Action<QuasaRioPayOptions> options)
        {
            // Overload for callers that need IQuasaRioPay only and supply no notice handler.
            services.Configure(options);
            //这个用不用都行。如果不是微信，是其他代码第三方支付的话可以使用
            services.AddHttpClient();

            services.AddSingleton<IQuasaRioPay, QuasaRio.Payment.QuasaRioPay.QuasaRioPay>();
            return services;
        }

        /// <summary>
        /// 返回中间件
        /// </summary>
        /// <param name="applicationBuilder"></param>
        /// <returns></returns>
        public static IApplicationBuilder UseQuasaRioPayment(this IApplicationBuilder applicationBuilder)
        {
            // QuasaRioMiddleware passes each request down the pipeline first and handles a
            // matching notice afterwards, so its position decides which middleware runs around it.
            applicationBuilder.UseMiddleware<QuasaRioMiddleware>();
            return applicationBuilder;
        }
        #endregion

        #region 宁波
        /// <summary>
        /// 添加宁波服务
        /// </summary>
        /// <param name="services"></param>
        public static NingBoService AddNingBoPayment(this IServiceCollection services, Action<NingBoPayOptions> options)
        {
            services.Configure(options);
            services.AddHttpClient();

            // Both NingBo services are singletons; their registration order does not affect
            // resolution, and the container supplies ICommonRequest to any constructor that asks
            // for it.
            services.AddSingleton<ICommonRequest, CommonRequest>();
            services.AddSingleton<INingBoPayment, NingBoPayment>();
            //返回一个宁波服务，用于注入自定义NingBoPayment接口类
            return new NingBoService()
            {
                ServiceCollection = services,
            };
        }
        #endregion
    }
}
