namespace QuasaRio.Payment.ABCPay.Models.Transfer
{
    /// <summary>
    /// 入金请求
    /// </summary>
    public class DepositRequest
    {
        /// <summary>
        /// 交易类型
        /// </summary>
        public string TrxType => "PayReq";
        /// <summary>
        /// 支付方式
        /// </summary>
        public string PaymentType { get; set; }
        /// <summary>
        /// 支付返回方式
        /// </summary>
        public string PaymentLinkType { get; set; }
        /// <summary>
        /// 异步通知方式
        /// </summary>
        public string NotifyType { get; set; }
        /// <summary>
        /// 结果通知地址
        /// </summary>
        public string ResultNotifyURL { get; set; }
        /// <summary>
        /// 入金订单
        /// </summary>
        public DepositOrder Order { get; set; }
    }
}
