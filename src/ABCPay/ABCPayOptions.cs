using Microsoft.AspNetCore.Http;

namespace QuasaRio.Payment.ABCPay
{
    /// <summary>
    /// 农行支付配置
    /// </summary>
    public class ABCPayOptions
    {
        private string baseUrl;
        /// <summary>
        /// 请求地址
        /// </summary>

        public string BaseUrl
        {
            get => baseUrl + (baseUrl.EndsWith("/") ? "" : "/");
            set => baseUrl = value;
        }
        /// <summary>
        /// 商户号
        /// </summary>
        public string MerchantID { get; set; }
        /// <summary>
        /// 终端号
        /// </summary>
        public string TerminalNo { get; set; }
        /// <summary>
        /// 补贴分账商户号
        /// </summary>
        public string SubsidyMerchantID { get; set; }
        /// <summary>
        /// 佣金分账商户号
        /// </summary>
        public string CommissionMerchantID { get; set; }
        /// <summary>
        /// 商户类型
        /// 07-微信生活缴费 16-支付宝生活缴费 02-公众号支付 01-青绿支付
        /// </summary>
        public string ECMerchantType { get; set; }        
        /// <summary>
        /// 商户私钥
        /// </summary>
        public string FilePrivateKey { get; set; }
        /// <summary>
        /// 私钥密码
        /// </summary>
        public string FilePrivateKeyPassword { get; set; }
        /// <summary>
        /// 平台农行公钥
        /// </summary>
        public string ABCFilePublicKey { get; set; }
        /// <summary>
        /// 支付通知地址
        /// </summary>
        internal PathString PaymentNoticePath { get; set; }
        /// <summary>
        /// 商户通知地址
        /// </summary>
        internal PathString MerchantNoticePath { get; set; }
    }
}
