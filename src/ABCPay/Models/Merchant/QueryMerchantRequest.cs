namespace QuasaRio.Payment.ABCPay.Models.Merchant
{
    /// <summary>
    ///  子商户基本信息查询(未补录商户)
    /// </summary>
    public class QueryMerchantRequest
    {
        /// <summary>
        /// 交易类型
        /// </summary>
        public string TrxType => "QrySubMerchantInfo";
        /// <summary>
        /// 子商户号
        /// </summary>
        public string SubMerId { get; set; }
    }
}
