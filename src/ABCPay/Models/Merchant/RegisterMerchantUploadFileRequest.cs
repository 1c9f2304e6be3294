namespace QuasaRio.Payment.ABCPay.Models.Merchant
{
   /// <summary>
   /// 上传入网资料/补录资料（新） 
   /// </summary>
    public class RegisterMerchantUploadFileRequest
    {
        /// <summary>
        /// Fixed transaction type for the bank; one request uploads one file for one Flag.
        /// </summary>
        public string TrxType => "UploadSubMerCertNew";
        /// <summary>
        /// 子商户号
        /// </summary>
        public string SubMerNo { get; set; }
        /// <summary>
        /// 证件类型标识（见附件 2） 
        /// 样例： 
        /// 法人身份证正反面 1 
        /// 
        /// 该参数为枚举类型，角标 1-18 分别用于标识法人身份证正反面，
        /// 企业/个体工商户营业执照，银行卡（正反面），支付许可证，店铺/经营场
        /// 所(门脸)照片，收银台/摊位照片，室内照片，室外照片，卖场进口，企业授
        /// 权书，授权人/法人身份证（正反面）等字段标识，根据实际清算账户类型，
        /// 相关照片格式要求为：jpg/jpeg/png。
        /// </summary>
        public string Flag { get; set; }
        /// <summary>
        /// .上传文件（Base64 格式）内容
        /// 转编码前，每个子商户入网齐备的照片总大 
        /// 小不超过 10M 
        /// 转编码后，每张照片不超过 2000k，子商户 
        /// 入网齐备的照片总大小不超过 10M 
        /// 备注：请按照证件类型标识严格对应 
        /// </summary>
        public string? SubMerCertFile { get; set; }
    }

}
