namespace QuasaRio.Payment.Gateway
{
    /// <summary>
    /// 动态接口路由配置
    /// </summary>
    public enum DynamicExecuteMethod
    {
        /// <summary>
        /// 支付下单
        /// </summary>
        支付下单 = 0,

        /// <summary>
        /// 支付通知
        /// </summary>
        支付通知 = 1,

        /// <summary>
        /// 查询订单
        /// </summary>
        查询订单 = 2,

        /// <summary>
        /// 申请退款
        /// </summary>
        申请退款 = 3
    }
}
