namespace QuasaRio.Payment.ABCPay.Models.Payment
{
    /// <summary>
    /// 扫码支付下单请求
    /// </summary>
    public class PlaceOrderRequest
    {
        /// <summary>
        /// 交易类型
        /// </summary>
        public string TrxType => "OLScanPayOrderReq";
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
        /// 分账标志
        /// </summary>
        public string IsBreakAccount { get; set; }
        /// <summary>
        /// 订单信息
        /// </summary>
        public Order Order { get; set; }
    }
}
