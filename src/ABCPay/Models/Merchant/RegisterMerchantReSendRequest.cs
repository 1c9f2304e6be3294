namespace QuasaRio.Payment.ABCPay.Models.Merchant
{
    /// <summary>
    /// Asks the bank to resend the SMS code used by the confirm step.
    /// </summary>
    public class RegisterMerchantReSendRequest
    {
        /// <summary>
        /// 交易类型
        /// </summary>
        public string TrxType => "SendMobileMessageForSubMer";

        /// <summary>
        ///  平台合同编号(交易请求返回 “平台合同编号”取 值) 
        /// </summary>
        public string SubMerId { get; set; }
        /// <summary>
        /// 银行结算卡账号（交易请求时设置银行结算 
        /// </summary>
        public string SubMerchantAccNo { get; set; }
    }

}
