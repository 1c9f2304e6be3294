using Microsoft.AspNetCore.Http;

namespace QuasaRio.Payment.ICBCPay
{
    /// <summary>
    /// ICBCPay配置选项
    /// </summary>
    public class ICBCOptions
    {
        /// <summary>
        /// Must be set before it is read; the getter calls EndsWith on it.
        /// </summary>
        private string baseUrl;
        /// <summary>
        /// ICBCpay服务器地址
        /// </summary>
        public string BaseUrl
        {
            get
            {
                // Appends a trailing slash once, and stores it, so relative paths concatenate
                // correctly.
                if (!baseUrl.EndsWith("/"))
                {
                    baseUrl += "/";
                }
                return baseUrl;
            }
            set
            {
                baseUrl = value;
            }
        }
        /// <summary>
        /// 应用ID
        /// </summary>
        public string AppID { get; set; }
        /// <summary>
        /// 应用私钥，需2048位RSA私钥，BASE64字符串
        /// </summary>
        public string PrivateKey { get; set; }
        /// <summary>
        /// ICBC对公公钥，需2048位RSA公钥，BASE64字符串
        /// </summary>
        public string ICBCPublicKey { get; set; }

        /// <summary>
        /// '对公交易通知'路径配置
        /// </summary>
        /// <remarks>
        /// 注意，仅引用于中间件，未非直接获取'对公交易通知'地址。
        /// 如需获取对应平台的'对公交易通知'地址需调用接口中的方法获取
        /// '对公交易通知'相对url
        /// </remarks> 
        internal PathString PaymentNoticePath { get; set; }

        /// <summary>
        /// '对公退款通知'路径配置
        /// </summary>
        /// <remarks>
        /// 注意，仅引用于中间件，未非直接获取'对公退款通知'地址。
        /// 如需获取对应平台的'对公交易通知'地址需调用接口中的方法获取
        /// '对公退款通知'相对url
        /// </remarks> 
        internal PathString RefundNoticePath { get; set; }
    }
}
