/*
 * Reply to the supplementary-info request, adding the sub-merchant number and platform contract
 * number to the shared return-code fields.
 */
using QuasaRio.Payment.ABCPay.Models.BaseModels;

namespace QuasaRio.Payment.ABCPay.Models.Merchant
{
    public class AppendSubmerchantInfoResult: BaseResultContent
    {
        /// <summary>
        /// 子商户号
        /// </summary>
        public string SubMerId { get; set; }
        /// <summary>
        /// 平台合同编号
        /// </summary>
        public string SubMerSignNo { get; set; }
    }

}
