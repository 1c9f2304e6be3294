using QuasaRio.Payment.ABCPay.Models.BaseModels;

namespace QuasaRio.Payment.ABCPay.Models.Merchant
{
    /// <summary>
    /// Read from the TrxResponse node, like the other merchant calls.
    /// </summary>
    public class RegisterMerchantUploadFileResult: BaseResultContent
    {
        /// <summary>
        /// 图片文件下载 ID
        /// </summary>
        public string FileId { get; set; }
        /// <summary>
        /// 交易日期
        /// </summary>
        public string HostDate { get; set; }
        /// <summary>
        /// 交易时间
        /// </summary>
        public string HostTime { get; set; }
    }
}
