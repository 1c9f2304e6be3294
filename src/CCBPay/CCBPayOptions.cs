namespace QuasaRio.Payment.CCBPay
{
    /// <summary>
    /// 建行支付根配置
    /// </summary>
    public class CCBPayOptions
    {
        /// <summary>
        /// The BaseUrl getter appends a trailing slash, and reading it before a value is set
        /// throws.
        /// </summary>
        private string baseUrl;
        /// <summary>
        /// 请求地址
        /// </summary>

        public string BaseUrl { get => baseUrl + (baseUrl.EndsWith("/") ? "" : "/"); set => baseUrl = value; }
        /// <summary>
        /// 平台商户公钥
        /// </summary>
        public string PlatformPublicKey { get; set; }
    }
}
