using QuasaRio.Payment.ICBCPay.Models.Merchant;
using System.Threading.Tasks;

namespace QuasaRio.Payment.ICBCPay.Merchant
{
    /// <summary>
    /// ICBC merchant calls. Modify and query exist as separate calls, with no SMS confirmation
    /// step.
    /// </summary>
    public interface IICBCMerchant
    {
        /// <summary>
        /// 商户注册
        /// </summary>
        /// <param name="registerMerchant"></param>
        /// <returns></returns>
        Task<RegisterMerchantResult> RegisterMerchant(RegisterMerchantRequest registerMerchant);

        /// <summary>
        /// 商户修改
        /// </summary>
        /// <param name="modifyMerchantRequest"></param>
        /// <returns></returns>
        Task<ModifyMerchantResult> ModifyMerchant(ModifyMerchantRequest modifyMerchantRequest);

        /// <summary>
        /// 商户查询
        /// </summary>
        /// <param name="queryMerchantRequest"></param>
        /// <returns></returns>
        Task<QueryMerchantResult> QueryMerchant(QueryMerchantRequest queryMerchantRequest);
    }
}
