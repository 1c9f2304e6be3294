namespace QuasaRio.Payment.ICBCPay
{
    /// <summary>
    /// 支付类型 单订单/合并订单
    /// </summary>
    public enum PayType
    {
        /// <summary>
        /// 1 means a single order is paid on its own, and 2 means several orders are combined into
        /// one payment.
        /// </summary>
        单订单 = 1,
        多订单合并 = 2
    }
}
