using QuasaRio.Payment.ABCPay.Models.BaseModels;

namespace QuasaRio.Payment.ABCPay.Models.Merchant
{
    /// <summary>
    /// Reply to QrySubMerReviewStatus, read from the TrxResponse node.
    /// </summary>
    public class QueryMerchantStatusResult: BaseResultContent
    {
        /// <summary>
        /// 子商户指定的结算卡/折账户
        /// </summary>
        public string Account { get; set; }
        /// <summary>
        /// 审核状态
        /// 00-未通过，须修改重新提交入网申请或补录申请
        /// 10-审核中
        /// 20-已通过，可开始交易
        /// 30-禁止交易，可补录资料后重试或重新提交入网申请
        /// </summary>
        public string isPassed { get; set; }
    }

}
