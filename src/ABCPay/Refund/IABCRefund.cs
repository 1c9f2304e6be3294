/*
 * Declares the ABC refund call, which takes a refund request and returns its result
 * asynchronously.
 */
using System.Threading.Tasks;
using QuasaRio.Payment.ABCPay.Models.Refund;

namespace QuasaRio.Payment.ABCPay.Refund
{
    public interface IABCRefund
    {
        /// <summary>
        /// 申请退款
        /// </summary>
        /// <param name="applyRefundRequest"></param>
        /// <returns></returns>
        Task<ApplyRefundResult> ApplyRefund(ApplyRefundRequest applyRefundRequest);
    }
}
