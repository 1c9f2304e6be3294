/*
 * Wraps the sub-merchant onboarding calls, all posted to one merchant servlet path. Each public
 * method passes its request model to ABCTools.RequestSend, together with the reflection info of
 * the running method, the options, the HTTP client factory, the logger and MERCHANT_URL. It then
 * reads the reply's "TrxResponse" node into a result type derived from BaseResultContent. Which
 * transaction runs is fixed by the request model's read-only TrxType, not by the method. After
 * construction the instance holds only read-only dependencies and keeps no per-call state.
 */
using QuasaRio.Payment.ABCPay.Models.Merchant;
using Microsoft.Extensions.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace QuasaRio.Payment.ABCPay.Merchant
{
    public class ABCMerchant : IABCMerchant
    {
        /// <summary>
        /// Holds the options value captured once in the constructor, so every call uses that same
        /// snapshot.
        /// </summary>
        private readonly ABCPayOptions options;
        private readonly IHttpClientFactory httpClientFactory;
        private readonly ILogger<ABCMerchant> logger;
        /// <summary>
        /// Relative servlet path used by every method here; the request models' TrxType tells the
        /// calls apart.
        /// </summary>
        private const string MERCHANT_URL = "ebus/trustpay/ReceiveMerchantTrxReqServlet";
        public ABCMerchant(IOptions<ABCPayOptions> options,
            IHttpClientFactory httpClientFactory,
            ILogger<ABCMerchant> logger)
        {
            // Reading .Value here means later option changes are not seen by this instance.
            this.options = options.Value;
            this.httpClientFactory = httpClientFactory;
            this.logger = logger;
        }
        /// <summary>
        /// 急速入网(商户留存待提交入网申请)
        /// </summary>
        /// <param name="registerMerchant"></param>
        /// <returns></returns>
        public async Task<RegisterMerchantResult> RegisterMerchant(RegisterMerchantRequest registerMerchant)
        {
            // Replaces a null SubMerId with an empty string before sending, for example when
            // IsNewFlag is "Y" and no id is set. This changes the caller's request object in
            // place.
            registerMerchant.SubMerId ??= string.Empty;
            // Sends the request and maps the "TrxResponse" node onto RegisterMerchantResult.
            // Callers should check IsSucceed, which is true only for ReturnCode "0000", before
            // using SubMerSignNo or SubMerId.
            return (await ABCTools.RequestSend(MethodBase.GetCurrentMethod(), registerMerchant, options, httpClientFactory, logger, MERCHANT_URL))
           .GetResult<RegisterMerchantResult>("TrxResponse");
        }
        /// <summary>
        /// 商户入网申请校验(电商平台账户验证)
        /// </summary>
        /// <param name="registerMerchantConfirm"></param>
        /// <returns></returns>
        public async Task<RegisterMerchantConfirmResult> RegisterMerchantConfirm(RegisterMerchantConfirmRequest registerMerchantConfirm)
        {
            // Submits the SMS code and the random amount in fen for the account named in the
            // request. The reply carries only the common return-code fields.
            return (await ABCTools.RequestSend(MethodBase.GetCurrentMethod(), registerMerchantConfirm, options, httpClientFactory, logger, MERCHANT_URL))
            .GetResult<RegisterMerchantConfirmResult>("TrxResponse");
        }
        /// <summary>
        /// 手机短信验证码重发
        /// </summary>
        /// <param name="registerMerchantReSend"></param>
        /// <returns></returns>
        public async Task<RegisterMerchantReSendResult> RegisterMerchantReSend(
            RegisterMerchantReSendRequest registerMerchantReSend)
        {
            // Asks for the SMS code to be sent again for the given SubMerId and settlement
            // account.
            return (await ABCTools.RequestSend(MethodBase.GetCurrentMethod(), registerMerchantReSend, options, httpClientFactory, logger, MERCHANT_URL))
            .GetResult<RegisterMerchantReSendResult>("TrxResponse");
        }
        /// <summary>
        ///  商户入网资料齐备文件上传
        /// </summary>
        /// <param name="registerMerchantUploadFileRequest"></param>
        /// <returns></returns>
        public async Task<RegisterMerchantUploadFileResult> RegisterMerchantUploadFile(RegisterMerchantUploadFileRequest registerMerchantUploadFileRequest)
        {

            // Sends one Base64 file per call, tagged by Flag. Several documents need several
            // calls.
            return (await ABCTools.RequestSend(MethodBase.GetCurrentMethod(), registerMerchantUploadFileRequest, options, httpClientFactory, logger, MERCHANT_URL))
            .GetResult<RegisterMerchantUploadFileResult>("TrxResponse");
        }
        /// <summary>
        /// 商户附加信息补录申请
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public async Task<AppendSubmerchantInfoResult> AppendSubmerchantInfo(AppendSubmerchantInfoRequest request)
        {

            return (await ABCTools.RequestSend(MethodBase.GetCurrentMethod(), request, options, httpClientFactory, logger, MERCHANT_URL))
            .GetResult<AppendSubmerchantInfoResult>("TrxResponse");
        }
        /// <summary>
        /// 子商户基本信息查询(未补录商户)
        /// </summary>
        /// <param name="queryMerchant"></param>
        /// <returns></returns>
        public async Task<QueryMerchantResult> QueryMerchant(QueryMerchantRequest queryMerchant)
        {
            // Same send-and-read pattern; the "TrxResponse" node maps onto QueryMerchantResult,
            // including the nested AccountRecords lists.
            return (await ABCTools.RequestSend(MethodBase.GetCurrentMethod(), queryMerchant, options, httpClientFactory, logger, MERCHANT_URL))
            .GetResult<QueryMerchantResult>("TrxResponse");
        }
        /// <summary>
        ///  子商户入网审核状态查询
        /// </summary>
        /// <param name="queryMerchantStatus"></param>
        /// <returns></returns>
        public async Task<QueryMerchantStatusResult> QueryMerchantStatus(QueryMerchantStatusRequest queryMerchantStatus)
        {
            return (await ABCTools.RequestSend(MethodBase.GetCurrentMethod(), queryMerchantStatus, options, httpClientFactory, logger, MERCHANT_URL))
            .GetResult<QueryMerchantStatusResult>("TrxResponse");
        }
    }
}
