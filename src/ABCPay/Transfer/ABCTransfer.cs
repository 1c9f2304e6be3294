/*
 * Transfer, balance, deposit and statement calls for the bank gateway. Every method but
 * GetSettleFileDownload passes its request, the bound options, the HTTP client factory, the
 * logger, the current method's reflection info and the merchant transaction servlet path to
 * ABCTools.RequestSend; GetSettleFileDownload uses ABCTools.RequestSendFile with no path. Each
 * then reads the TrxResponse part of the returned BaseResult into the method's result type. The
 * class holds only the three injected services, so calls share no request state.
 */
using System.Reflection;
using System.Net.Http;
using Microsoft.Extensions.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using QuasaRio.Payment.ABCPay.Models.BaseModels;
using QuasaRio.Payment.ABCPay.Models.Payment;
using QuasaRio.Payment.ABCPay.Models.Transfer;
using QuasaRio.Payment.ABCPay.Models.Transfer.Result;
using System;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace QuasaRio.Payment.ABCPay.Transfer;

public class ABCTransfer : IABCTransfer
{
    private readonly ABCPayOptions options;
    private readonly IHttpClientFactory httpClientFactory;
    private readonly ILogger<ABCTransfer> logger;

    public ABCTransfer(IOptions<ABCPayOptions> options, IHttpClientFactory httpClientFactory,
        ILogger<ABCTransfer> logger)
    {
        // Options are captured once and reused by every call below.
        this.options = options.Value;
        this.httpClientFactory = httpClientFactory;
        this.logger = logger;
        
    }

    public async Task<BaseResultContent> SubsidyTransfer(SubsidyTransferRequest subsidyTransferRequest)
    {
        BaseResult result =
            await ABCTools.RequestSend<SubsidyTransferRequest, ABCTransfer>(MethodBase.GetCurrentMethod(),
                subsidyTransferRequest, options, httpClientFactory, logger,
                "ebus/trustpay/ReceiveMerchantTrxReqServlet");
        // Read as plain BaseResultContent, so only the common reply fields reach the caller.
        return result.GetResult<BaseResultContent>("TrxResponse");
    }
    
    public async Task<DepositResult> Deposit(DepositRequest depositRequest)
    {
        BaseResult result =
            await ABCTools.RequestSend<DepositRequest, ABCTransfer>(MethodBase.GetCurrentMethod(),
                depositRequest, options, httpClientFactory, logger,
                "ebus/trustpay/ReceiveMerchantTrxReqServlet");
        // DepositResult adds PaymentURL to the common fields.
        return result.GetResult<DepositResult>("TrxResponse");
    }

    public async Task<QueryBalanceResult> QueryBalance(QueryBalanceRequest queryBalanceRequest)
    {
        BaseResult result =
            await ABCTools.RequestSend<QueryBalanceRequest, ABCTransfer>(MethodBase.GetCurrentMethod(),
                queryBalanceRequest, options, httpClientFactory, logger,
                "ebus/trustpay/ReceiveMerchantTrxReqServlet");
        // QueryBalanceResult holds Balance as a decimal, unlike the string amounts of the other
        // results.
        return result.GetResult<QueryBalanceResult>("TrxResponse");
    }

    public async Task<OutPayResult> OutPay(OutPayRequest outPayRequest)
    {
        BaseResult result =
            await ABCTools.RequestSend<OutPayRequest, ABCTransfer>(MethodBase.GetCurrentMethod(),
                outPayRequest, options, httpClientFactory, logger,
                "ebus/trustpay/ReceiveMerchantTrxReqServlet");
        // OutPayResult maps the ABC, IBPS and SVPS groups of the reply as nested objects next to
        // OrderNo.
        return result.GetResult<OutPayResult>("TrxResponse");
    }

    public async Task<OrderSyncOkResult> SubsidyOrderTransferOk(OrderSyncOkRequest orderSyncOkRequest)
    {
        BaseResult result = await ABCTools.RequestSend<OrderSyncOkRequest, ABCTransfer>(
            MethodBase.GetCurrentMethod(), orderSyncOkRequest, options, httpClientFactory, logger,
            "ebus/trustpay/ReceiveMerchantTrxReqServlet");
        // Sends the ThirdConfirmTranslog transaction named by OrderSyncOkRequest;
        // OrderSyncOkResult adds nothing to the common fields.
        return result.GetResult<OrderSyncOkResult>("TrxResponse");
    }

    /// <summary>
    /// The request's TrxType is fixed to BatchRegister; the result adds counts, totals, host date
    /// and time, and a serial number.
    /// </summary>
    public async Task<OrderSyncResult> SubsidyOrderTransfer(OrderSync orderSyncRequest)
    {
        var result = await ABCTools.RequestSend<OrderSync, ABCTransfer>(MethodBase.GetCurrentMethod(),
            orderSyncRequest, options, httpClientFactory, logger,
            "ebus/trustpay/ReceiveMerchantTrxReqServlet");
        return result.GetResult<OrderSyncResult>("TrxResponse");
    }

    /// <summary>
    /// BankStatementRequest chooses its TrxType, Settle by default; the returned
    /// BankStatementResult parses DetailRecords into a table only when its Table property is read.
    /// </summary>
    public async Task<BankStatementResult> GetSettle(BankStatementRequest bankStatementRequest)
    {
        var result =
            await ABCTools.RequestSend<BankStatementRequest, ABCTransfer>(MethodBase.GetCurrentMethod(),
                bankStatementRequest, options, httpClientFactory, logger,
                "ebus/trustpay/ReceiveMerchantTrxReqServlet");
        return result.GetResult<BankStatementResult>("TrxResponse");
    }

    public async Task<ReceiveMerchantFileStatementResult> GetSettleFileDownload(
        ReceiveMerchantFileRequest receiveMerchantFileRequest)
    {
         // The only call routed through RequestSendFile, and no servlet path is passed here; the
         // result's Table parses Statement on demand.
         var result = await ABCTools.RequestSendFile<ReceiveMerchantFileRequest, ABCTransfer>(
            MethodBase.GetCurrentMethod(), receiveMerchantFileRequest, options, httpClientFactory,
            logger);
        return result.GetResult<ReceiveMerchantFileStatementResult>("TrxResponse");
    }


    public async Task<SettlePlatFormResult> GetSettlePlatForm(SettlePlatFormRequest settlePlatFormRequest)
    {
        BaseResult result =
            await ABCTools.RequestSend<SettlePlatFormRequest, ABCTransfer>(MethodBase.GetCurrentMethod(),
                settlePlatFormRequest, options, httpClientFactory, logger,
                "ebus/trustpay/ReceiveMerchantTrxReqServlet");
        // Uses the fixed SettleAliWxDZH transaction; the result keeps DetailRecords as raw text
        // with no table parser.
        return result.GetResult<SettlePlatFormResult>("TrxResponse");
    }

    public async Task<SubMerAccDetailResult> GetSubMerAccDetail(SubMerAccDetailRequest subMerAccDetailRequest)
    {
        BaseResult result =
            await ABCTools.RequestSend<SubMerAccDetailRequest, ABCTransfer>(MethodBase.GetCurrentMethod(),
                subMerAccDetailRequest, options, httpClientFactory, logger,
                "ebus/trustpay/ReceiveMerchantTrxReqServlet");
        // The request's AccDate, JrnNo and NumEntryRec come back in the result next to NextPage
        // and DetailTable, which stays raw text.
        return result.GetResult<SubMerAccDetailResult>("TrxResponse");
    }

    public async Task<SubMerTransDetailResult> GetSubMerTransDetail(
        SubMerTransDetailRequest subMerTransDetailRequest)
    {
        BaseResult result =
            await ABCTools.RequestSend<SubMerTransDetailRequest, ABCTransfer>(MethodBase.GetCurrentMethod(),
                subMerTransDetailRequest, options, httpClientFactory, logger,
                "ebus/trustpay/ReceiveMerchantTrxReqServlet");
        // The result's OrderList splits TrxList into items on each read; a record with fewer than
        // six ^ fields throws there, not here.
        return result.GetResult<SubMerTransDetailResult>("TrxResponse");
    }

    public async Task<GuarantedFundAccDetailResult> GuarantedFundAccDetail(
        GuarantedFundAccDetailRequest guarantedFundAccDetailRequest)
    {
        BaseResult result =
            await ABCTools.RequestSend<GuarantedFundAccDetailRequest, ABCTransfer>(MethodBase.GetCurrentMethod(),
                guarantedFundAccDetailRequest, options, httpClientFactory, logger,
                "ebus/trustpay/ReceiveMerchantTrxReqServlet");
        // DetailTable is returned as a raw string, as in the sub-merchant account detail call.
        return result.GetResult<GuarantedFundAccDetailResult>("TrxResponse");
    }



    public async Task<QueryOrderSyncResult> QuerySubsidyOrderTransfer(
        QueryOrderSyncRequest queryOrderSyncRequest)
    {
        BaseResult result =
            await ABCTools.RequestSend<QueryOrderSyncRequest, ABCTransfer>(MethodBase.GetCurrentMethod(),
                queryOrderSyncRequest, options, httpClientFactory, logger,
                "ebus/trustpay/ReceiveMerchantTrxReqServlet");
        // Looks up by RequestNo, OrderNo and SubMerchantNo; the result echoes those fields with
        // MerchantNo, Status and FailedReason.
        return result.GetResult<QueryOrderSyncResult>("TrxResponse");
    }
}
