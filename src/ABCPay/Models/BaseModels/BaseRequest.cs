namespace QuasaRio.Payment.ABCPay.Models.BaseModels
{
    /// <summary>
    /// 支付包传输参数基类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class BaseRequest<T>
    {
        /// <summary>
        /// 支付干协议版本
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// 报文格式
        /// </summary>
        public string Format { get; set; }
        /// <summary>
        /// 商户(子商户)证书信息
        /// </summary>
        public Merchant Merchant { get; set; }
        /// <summary>
        /// 交易请求
        /// </summary>
        public T TrxRequest { get; set; }
    }
    /// <summary>
    /// 商户(子商户)证书信息
    /// </summary>
    public class Merchant
    {
        /// <summary>
        /// 报文格式
        /// </summary>
        public string ECMerchantType { get; set; }
        /// <summary>
        /// 平台商户号 (交易绑定使用公众号、浮动商户号才需要上送)
        /// </summary>
        public string MerchantID { get; set; }
        /// <summary>
        /// 子商户号
        /// </summary>
        public string SubMerchantNo { get; set; }
        /// <summary>
        /// 交易流水号
        /// </summary>
        public string SerialNo { get; set; }
    }

}
