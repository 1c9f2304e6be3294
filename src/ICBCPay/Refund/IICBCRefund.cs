using System.Threading.Tasks;
using QuasaRio.Payment.ICBCPay.Models.Refund;

namespace QuasaRio.Payment.ICBCPay.Refund
{
    /// <summary>
    /// ICBC refunds can be applied for and queried. Note that the query method is named QueryOrder.
    /// </summary>
    public interface IICBCRefund
    {
        /// <summary>
        /// 申请退款
        /// </summary>
        /// <param name="applyRefundRequest"></param>
        /// <returns></returns>
        Task<ApplyRefundResult> ApplyRefund(ApplyRefundRequest applyRefundRequest);

        /// <summary>
        /// 查询退款
        /// </summary>
        /// <param name="queryRefundRequest"></param>
        /// <returns></returns>
        Task<QueryRefundResult> QueryOrder(QueryRefundRequest queryRefundRequest);
    }
}
