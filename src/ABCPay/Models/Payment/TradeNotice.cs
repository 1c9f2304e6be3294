namespace QuasaRio.Payment.ABCPay.Models.Payment
{
    /// <summary>
    /// 网银在线支持交易类型异步返回支付结果，您需实现该异步接口，交易请求的异步返回支持格式为JSON。
    /// 如果您想单独引用此包的交易通知接口，可以直接使用该实体映射返回参数;如果您要使用本包推荐的通知处理方式，可以参考商户服务-ABCPay-Notice 的处理方式
    /// </summary>
    public class TradeNotice
    {
        /// <summary>
        /// 返回码 0000 表示成功，具体 请参考随联迪商 返回码说明-1
        /// </summary>
        public string ReturnCode { get; set; }
        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorMessage { get; set; }
        /// <summary>
        /// ECmerchant 类型
        /// </summary>
        public string ECMerchantType { get; set; }
        /// <summary>
        /// 商户号
        /// </summary>
        public string MerchantID { get; set; }
        /// <summary>
        /// 接口服务 DirectTrxreq
        /// </summary>
        public string TrxType { get; set; }
        /// <summary>
        /// 网站订单
        /// </summary>
        public string OrderNo { get; set; }
        /// <summary>
        /// 交易金额
        /// </summary>
        public string Amount { get; set; }
        /// <summary>
        /// 农行批次号
        /// </summary>
        public string BatchNo { get; set; }
        /// <summary>
        /// 农行流水号
        /// </summary>
        public string VoucherNo { get; set; }
        /// <summary>
        /// 交易日期
        /// </summary>
        public string HostDate { get; set; }
        /// <summary>
        /// 交易时间
        /// </summary>
        public string HostTime { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public string PayType { get; set; }
        /// <summary>
        /// 返回类型 ServerNotify 或 WapNotify
        /// </summary>
        public string NotifyType { get; set; }
        /// <summary>
        ///  付款人 IP
        /// </summary>
        public string PayIP { get; set; }
        /// <summary>
        ///  响应参考号
        /// </summary>
        public string iRspRef { get; set; }
        /// <summary>
        ///  清算日期
        /// </summary>
        public string AccDate { get; set; }
        /// <summary>
        /// Payer identifier from the third-party payment system.
        /// </summary>
        public string OpenID { get; set; }
        /// <summary>
        /// 付款银行类型
        /// </summary>
        public string bank_type { get; set; }
        /// <summary>
        /// 第三方支付系统的交易流水号
        /// </summary>
        public string ThirdOrderNo { get; set; }
    }

}
