namespace QuasaRio.Payment.QuasaRioPay
{
    /// <summary>
    /// Notices from the pay service. OrderAmount and RealityPayAmount are whole fen (cents), so
    /// 1250 means 12.50 yuan, but CommissionAmount is already in yuan as a decimal. Convert before
    /// comparing or adding them. NotifyType, OrderStatus and PayType carry the numeric codes of the
    /// enums in QuasaRioEnum. PaymentTime is required, while PlaceOrderTime can be null.
    /// </summary>
    public interface ICallbackData
    {
        /// <summary>
        /// 通知类型
        ///1000:支付通知
        ///2000:优惠券补贴通知
        ///3000:金消钱包补贴通知
        /// </summary>
        int NotifyType { get; set; }
        /// <summary>
        /// 商户订单编号
        /// </summary>
        string MerchantOrderNumber { get; set; }
        /// <summary>
        /// 订单状态
        ///0:未支付
        ///1:已关闭
        ///2:已支付
        ///3:支付中
        ///4:已撤销
        ///5:支付失败
        ///6:退款中
        ///7:已退款
        /// </summary>
        int OrderStatus { get; set; }
        /// <summary>
        /// 渠道订单号
        /// 即:微信/支付宝等给出的订单号
        /// </summary>
        string ChannelOrderNumber { get; set; }
        /// <summary>
        /// 平台订单编号
        /// 也叫金消单号,这个参数是由金消支付自动生成的。
        /// </summary>
        string PlatformOrderNumber { get; set; }
        ///<summary>
        /// 支付类型
        ///101:微信公众号 ——补贴用户
        ///102:微信扫码 ——补贴用户
        ///103:微信线下交易 ——绑定商家
        ///201:支付宝服务窗 ——补贴用户
        ///202:支付宝扫码 ——补贴用户
        ///203:支付宝线下交易 ——绑定商家 
        /// </summary>
        int PayType { get; set; }
        /// <summary>
        /// 支付完成时间
        /// </summary>
        DateTime PaymentTime { get; set; }
        /// <summary>
        /// 下单时间
        /// </summary>
        DateTime? PlaceOrderTime { get; set; }
        /// <summary>
        /// 订单原始金额
        /// 单位/分/
        /// </summary>
        int OrderAmount { get; set; }
        /// <summary>
        /// 实际支付金额
        /// 单位/分/
        /// </summary>
        int RealityPayAmount { get; set; }
        /// <summary>
        /// 佣金金额
        /// 单位/元/
        /// </summary>
        decimal CommissionAmount { get; set; }
        /// <summary>
        /// 佣金比例
        /// </summary>
        decimal CommissionRatio { get; set; }

    }
}
