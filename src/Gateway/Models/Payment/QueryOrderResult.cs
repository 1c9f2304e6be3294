namespace QuasaRio.Payment.Gateway.Models.Payment
{
    /// <summary>
    /// 查询订单结果
    /// </summary>
    public class QueryOrderResult
    {
        /// <summary>
        /// 操作结果
        /// </summary>
        public PlaceOrderResultResultCode ResultCode { get; set; }
        /// <summary>
        /// 操作结果消息
        /// </summary>
        public string ResultMsg { get; set; }
        /// <summary>
        /// 商户订单号
        /// </summary>
        public string MerchantOrderNumber { get; set; }
        /// <summary>
        /// 平台订单号
        /// </summary>
        public string PlatformOrderNumber { get; set; }
        /// <summary>
        /// 通道订单号
        /// </summary>
        public string ChannelOrderNumber { get; set; }
        /// <summary>
        /// 订单金额
        /// 单位自定义(例:测试环境订单金额为单位元，生产环境订单金额 单位为分)
        /// </summary>
        public int OrderAmount { get; set; }
        /// <summary>
        /// 支付时间
        /// </summary>
        public DateTime? PaymentTime { get; set; }
        /// <summary>
        /// 订单状态
        /// 0下单（未支付,呼起支付）
        /// 1处理中(支付中)
        /// 2成功(支付成功)
        /// 3失败(支付失败)
        /// 4退款
        /// 5关闭(交易关闭)
        /// </summary>
        public int OrderStatus { get; set; }
    }
}
