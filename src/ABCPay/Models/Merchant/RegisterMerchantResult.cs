/*
 * Reply to the register call, read from TrxResponse; adds the contract number, serial number and
 * sub-merchant number to the shared fields.
 */
using Newtonsoft.Json;
using QuasaRio.Payment.ABCPay.Models.BaseModels;

namespace QuasaRio.Payment.ABCPay.Models.Merchant
{
    public class RegisterMerchantResult : BaseResultContent
    {
        /// <summary>
        /// 平台合同编号
        /// </summary>
        public string SubMerSignNo { get; set; }
        /// <summary>
        /// 交易流水号
        /// </summary>
        public string SerialNo { get; set; }
        /// <summary>
        /// 子商户号
        /// </summary>
        public string SubMerId { get; set; }
    }

}
