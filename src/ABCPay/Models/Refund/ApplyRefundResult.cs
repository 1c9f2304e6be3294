using QuasaRio.Payment.ABCPay.Models.BaseModels;

namespace QuasaRio.Payment.ABCPay.Models.Refund
{
    /// <summary>
    /// 退款结果
    /// </summary>
    public class ApplyRefundResult : BaseResultContent
    {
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
