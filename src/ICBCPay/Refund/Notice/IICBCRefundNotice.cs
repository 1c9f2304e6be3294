using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;
using QuasaRio.Payment.ICBCPay.Models.BaseModels;
using QuasaRio.Payment.ICBCPay.Models.Refund;

namespace QuasaRio.Payment.ICBCPay.Refund.Notice
{
    /// <summary>
    /// 退款通知可选设置
    /// </summary>
    public interface IICBCRefundNotice
    {
        /// <summary>
        /// 接收退款结果异步通知
        /// </summary>
        /// <param name="trade"></param>
        /// <param name="baseTradeNotice"></param>
        /// <returns></returns>
        Task<bool> ReceiveRefundNotice(RefundNotice trade, BaseNotice<RefundNotice> baseTradeNotice, HttpContext context);
    }
}
