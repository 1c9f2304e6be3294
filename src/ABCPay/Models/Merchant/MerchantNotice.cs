namespace QuasaRio.Payment.ABCPay.Models.Merchant
{
    /// <summary>
    /// Asynchronous review result notice for a sub-merchant; SerialNo matches the serial number
    /// sent at registration.
    /// </summary>
    public class MerchantNotice
    {
        /// <summary>
        /// 返回码 0000 表示成功，具体 请参考随联迪商 返回码说明-1
        /// </summary>
        public string ReturnCode { get; set; }
        /// <summary>
        /// 商户号
        /// </summary>
        public string MerchantID { get; set; }
        /// <summary>
        /// 子商户号
        /// </summary>
        public string SubMerchantNo { get; set; }
        /// <summary>
        /// 审核状态 “是”通过
        /// </summary>
        public string isPassed { get; set; }
        /// <summary>
        /// 审核对象账号
        /// </summary>
        public string Account { get; set; }
        /// <summary>
        /// 子商户创建时上送的交易流水号
        /// </summary>
        public string SerialNo { get; set; }
    }
}
