namespace QuasaRio.Payment.ABCPay.Models.Merchant
{
   /// <summary>
   /// 商户入网申请校验 
   /// </summary>
    public class RegisterMerchantConfirmRequest
    {
        /// <summary>
        /// 交易类型
        /// </summary>
        public string TrxType => "VerifyMessageCodeAndRandomAmount";

        /// <summary>
        /// 平台合同编号(交易请求返回 “平台合同编号”取 值) 
        /// </summary>
        public string SubMerchantNo { get; set; }
        /// <summary>
        /// 账号（交易请求时设置银行结算卡账号） 
        /// </summary>
        public string Account { get; set; }
        /// <summary>
        /// 短信验证码 
        /// </summary>
        public string VerificationCode { get; set; }
        /// <summary>
        /// 随机查账金额，单位为分 
        /// </summary>
        public string RandomAmount { get; set; }
    }
}
