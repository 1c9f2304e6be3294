using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;
using QuasaRio.Payment.ABCPay.Models.BaseModels;
using QuasaRio.Payment.ABCPay.Models.Payment;

namespace QuasaRio.Payment.ABCPay.Payment.Notice
{
    /// <summary>
    /// 订单交易通知可选设置
    /// </summary>
    public interface IABCPaymentNotice
    {
        /// <summary>
        /// 接收订单交易结果异步通知
        /// </summary>
        /// <param name="trade">订单交易结果对象</param>
        /// <param name="baseTradeNotice">返回Base对象</param>
        /// <param name="context">http请求参数</param>
        /// <returns></returns>
        Task<bool> ReceiveTradeNotice(TradeNotice trade, BaseNotice baseTradeNotice, HttpContext context);
    }
}
