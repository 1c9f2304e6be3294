/*
 * Payment calls for the bank gateway: each public method hands its request, the bound options, the
 * HTTP client factory, the logger, the current method's reflection info and the merchant
 * transaction servlet path to ABCTools.RequestSend. It then reads the TrxResponse part of the
 * returned BaseResult as its typed result. The class keeps no state beyond the three injected
 * services.
 */
using System.Reflection;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Extensions.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using QuasaRio.Payment.ABCPay.Models.Payment;
using QuasaRio.Payment.ABCPay.Models.BaseModels;

namespace QuasaRio.Payment.ABCPay.Payment;

public class ABCPayment : IABCPayment
{
    private readonly ABCPayOptions options;
    private readonly IHttpClientFactory httpClientFactory;
    private readonly ILogger<ABCPayment> logger;

    public ABCPayment(IOptions<ABCPayOptions> options, IHttpClientFactory httpClientFactory,
        ILogger<ABCPayment> logger)
    {
        // The options value is captured once at construction and shared by every call.
        this.options = options.Value;
        this.httpClientFactory = httpClientFactory;
        this.logger = logger;
    }

    public async Task<PlaceOrderResult> PlaceOrder(PlaceOrderRequest placeOrderRequest)
    {
        BaseResult result =
            await ABCTools.RequestSend<PlaceOrderRequest, ABCPayment>(MethodBase.GetCurrentMethod(),
                placeOrderRequest, options, httpClientFactory, logger,
                "ebus/trustpay/ReceiveMerchantTrxReqServlet");
        return result.GetResult<PlaceOrderResult>("TrxResponse");
    }

    public async Task<QueryOrderResult> QueryOrder(QueryOrderRequest queryOrderRequest)
    {
        BaseResult result =
            await ABCTools.RequestSend<QueryOrderRequest, ABCPayment>(MethodBase.GetCurrentMethod(),
                queryOrderRequest, options, httpClientFactory, logger,
                "ebus/trustpay/ReceiveMerchantTrxReqServlet");
        return result.GetResult<QueryOrderResult>("TrxResponse");
    }
}
