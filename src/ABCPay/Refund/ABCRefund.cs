/*
 * Refund calls for the bank gateway: ApplyRefund sends its request through ABCTools.RequestSend to
 * the same merchant transaction servlet the payment calls use and reads the TrxResponse part of
 * the reply as an ApplyRefundResult.
 */
using System.Reflection;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Extensions.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using QuasaRio.Payment.ABCPay.Models.BaseModels;
using QuasaRio.Payment.ABCPay.Models.Refund;

namespace QuasaRio.Payment.ABCPay.Refund;

public class ABCRefund : IABCRefund
{
    private readonly ABCPayOptions options;
    private readonly IHttpClientFactory httpClientFactory;
    private readonly ILogger<ABCRefund> logger;

    public ABCRefund(IOptions<ABCPayOptions> options, IHttpClientFactory httpClientFactory,
        ILogger<ABCRefund> logger)
    {
        this.options = options.Value;
        this.httpClientFactory = httpClientFactory;
        this.logger = logger;
    }
    public async Task<ApplyRefundResult> ApplyRefund(ApplyRefundRequest applyRefundRequest)
    {
        // The current method's reflection info and this class as the second type argument are
        // passed along with the request, options, client factory and logger.
        BaseResult result = await ABCTools.RequestSend<ApplyRefundRequest, ABCRefund>(MethodBase.GetCurrentMethod(), applyRefundRequest, options, httpClientFactory, logger, "ebus/trustpay/ReceiveMerchantTrxReqServlet");
        return result.GetResult<ApplyRefundResult>("TrxResponse");
    }
}
