namespace QuasaRio.Payment.Gateway.Models.Payment
{
    /// <summary>
    /// 下单结果
    /// </summary>
    public class PlaceOrderResult
    {
        /// <summary>
        /// 操作结果
        /// </summary>
        public PlaceOrderResultResultCode ResultCode { get; set; }
        /// <summary>
        /// 操作结果消息
        /// </summary>
        public string ResultMsg { get; set; }
        public int PayType { get; set; }
        /// <summary>
        /// Newtonsoft writes this enum as its numeric value unless a string converter is
        /// configured.
        /// </summary>
        public PlaceOrderResultPrePayType PrePayType { get; set; }
        /// <summary>
        /// Declared as object, so serialized output takes the shape of whatever is assigned.
        /// Deserializing yields a JToken, not a typed model.
        /// </summary>
        public object PrePay { get; set; }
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
        /// 支付金额
        /// </summary>
        public int OrderAmount { get; set; }
        /// <summary>
        /// 实际支付金额
        /// </summary>
        public decimal CommissionAmount { get; set; }
        /// <summary>
        /// 佣金比例
        /// </summary>
        public decimal CommissionRatio { get; set; }
        /// <summary>
        /// 下单时间
        /// </summary>
        public DateTime? PlaceOrderTime { get; set; }
        /// <summary>
        /// 订单状态
        /// 0 下单
        /// 1 处理中
        /// 2 成功
        /// 3 失败
        /// 4 退款
        /// 5 关闭
        /// </summary>
        public int OrderStatus { get; set; }
    }
}
