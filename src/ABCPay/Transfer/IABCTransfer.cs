using System.Threading.Tasks;
using QuasaRio.Payment.ABCPay.Models.BaseModels;
using QuasaRio.Payment.ABCPay.Models.Transfer;

namespace QuasaRio.Payment.ABCPay.Transfer
{
    /// <summary>
    /// ABC fund movement and statement calls. The subsidy transfer flow works through order sync
    /// apply, order sync complete, and query. Deposit, payout and the balance queries act on
    /// platform and second-level accounts.
    /// </summary>
    public interface IABCTransfer
    {
        /// <summary>
        /// 对账文件下载
        /// </summary>
        /// <param name="receiveMerchantFileRequest"></param>
        /// <returns></returns>
        Task<Models.Transfer.Result.ReceiveMerchantFileStatementResult> GetSettleFileDownload(ReceiveMerchantFileRequest receiveMerchantFileRequest);

        /// <summary>
        /// 补贴后转账
        /// </summary>
        /// <param name="subsidyTransferRequest"></param>
        /// <returns></returns>
        Task<BaseResultContent> SubsidyTransfer(SubsidyTransferRequest subsidyTransferRequest);

        /// <summary>
        /// 订单同步完成
        /// </summary>
        /// <param name="orderSyncOkRequest"></param>
        /// <returns></returns>
        Task<OrderSyncOkResult> SubsidyOrderTransferOk(OrderSyncOkRequest orderSyncOkRequest);

        /// <summary>
        /// 订单同步申请
        /// </summary>
        /// <param name="orderSyncRequest"></param>
        /// <returns></returns>
        Task<OrderSyncResult> SubsidyOrderTransfer(OrderSync orderSyncRequest);

        /// <summary>
        /// 补贴后转账订单查询
        /// </summary>
        /// <param name="queryOrderSyncRequest"></param>
        /// <returns></returns>
        Task<QueryOrderSyncResult> QuerySubsidyOrderTransfer(QueryOrderSyncRequest queryOrderSyncRequest);

        /// <summary>
        /// 入金
        /// </summary>
        /// <param name="depositRequest"></param>
        /// <returns></returns>
        Task<DepositResult> Deposit(DepositRequest depositRequest);

        /// <summary>
        /// 查询余额
        /// </summary>
        /// <param name="queryBalanceRequest"></param>
        /// <returns></returns>
        Task<QueryBalanceResult> QueryBalance(QueryBalanceRequest queryBalanceRequest);

        /// <summary>
        /// 出金
        /// </summary>
        /// <param name="outPayRequest"></param>
        /// <returns></returns>
        Task<OutPayResult> OutPay(OutPayRequest outPayRequest);

        /// <summary>
        /// 获取商户对账文件
        /// </summary>
        /// <param name="bankStatementRequest"></param>
        /// <returns></returns>
        Task<Models.Transfer.Result.BankStatementResult> GetSettle(BankStatementRequest bankStatementRequest);

        /// <summary>
        /// 平台入金账户查询
        /// </summary>
        /// <param name="settlePlatFormRequest"></param>
        /// <returns></returns>
        Task<SettlePlatFormResult> GetSettlePlatForm(SettlePlatFormRequest settlePlatFormRequest);

        /// <summary>
        /// 二级账户余额查询
        /// </summary>
        /// <param name="subMerAccDetailRequest"></param>
        /// <returns></returns>
        Task<SubMerAccDetailResult> GetSubMerAccDetail(SubMerAccDetailRequest subMerAccDetailRequest);

        /// <summary>
        /// 二级账户交易明细
        /// </summary>
        /// <param name="subMerTransDetailRequest"></param>
        /// <returns></returns>
        Task<SubMerTransDetailResult> GetSubMerTransDetail(SubMerTransDetailRequest subMerTransDetailRequest);


        /// <summary>
        /// 担保户流水明细查询
        /// </summary>
        /// <param name="guarantedFundAccDetailRequest"></param>
        /// <returns></returns>
        Task<GuarantedFundAccDetailResult> GuarantedFundAccDetail(GuarantedFundAccDetailRequest guarantedFundAccDetailRequest);
    }
}
