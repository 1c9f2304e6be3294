using QuasaRio.Payment.Gateway;

namespace QuasaRio.Payment.Gateway.Models.Payment
{
    /// <summary>
    /// 支付通知
    /// </summary>
    public class PaymentNotice
    {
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
