namespace QuasaRio.Payment.ABCPay.Models.Merchant
{
    /// <summary>
    ///  子商户入网审核状态查询
    /// </summary>
    public class QueryMerchantStatusRequest
    {
        /// <summary>
        /// 交易类型
        /// </summary>
        public string TrxType => "QrySubMerReviewStatus";
        /// <summary>
        /// 平台合同编号(子商户号)
        /// </summary>
        public string SubMerchantNo { get; set; }
        /// <summary>
        /// 交易流水号
        /// </summary>
        public string SerialNo { get; set; }
    }

}
