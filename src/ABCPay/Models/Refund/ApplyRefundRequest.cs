namespace QuasaRio.Payment.ABCPay.Models.Refund
{
    /// <summary>
    /// 退款请求
    /// </summary>
    public class ApplyRefundRequest
    {
        /// <summary>
        /// 交易类型
        /// </summary>
        public string TrxType => "Refund";
        /// <summary>
        /// 原交易订单号
        /// </summary>
        public string OrderNo { get; set; }
        /// <summary>
        /// 退款交易编号
        /// </summary>
        public string NewOrderNo { get; set; }
        /// <summary>
        /// 退款金额
        /// </summary>
        public string TrxAmount { get; set; }
    }
}
