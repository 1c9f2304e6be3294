using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;
using QuasaRio.Payment.ABCPay.Models.BaseModels;
using QuasaRio.Payment.ABCPay.Models.Merchant;

namespace QuasaRio.Payment.ABCPay.Merchant.Notice
{
    /// <summary>
    /// 商户信息修改通知可选设置
    /// </summary>
    public interface IABCMerchantNotice
    {
        /// <summary>
        /// 接收商户信息修改结果异步通知
        /// </summary>
        /// <param name="trade">商户信息修改结果对象</param>
        /// <param name="baseMerchantNotice">返回Base对象</param>
        /// <param name="context">HttpContext</param>
        /// <returns></returns>
        Task<bool> ReceiveMerchantNotice(MerchantNotice trade, BaseNotice baseMerchantNotice, HttpContext context);
    }
}
