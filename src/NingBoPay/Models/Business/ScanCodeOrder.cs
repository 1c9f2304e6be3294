using Newtonsoft.Json;

namespace QuasaRio.Payment.NingBoPay.Models.Business
{
    /// <summary>
    /// 二维码扫码(被扫)下单
    /// </summary>
    [Product(ProductID = "YFT", ServiceID = "directQrCodeTransfer")]
    public class ScanCodeOrder : CreateOrder
    {
        /// <summary>
        /// 商店编号
        /// </summary>
        [JsonProperty("casherId")]
        public string CasherID { get; set; } = string.Empty;
        /// <summary>
        /// 扫码场景
        /// 1：线上场景-手机扫商户二维码
        /// 2：线下场景-扫玩家声波 
        /// 3：线下场景-扫玩家主扫
        /// </summary>
        [JsonProperty("scanChannel")]
        public string ScanChannel { get; set; } = string.Empty;
        /// <summary>
        /// 商场编号
        /// </summary>
        [JsonProperty("merchantUserId")]
        public string MerchantUserID { get; set; } = string.Empty;
    }

    /// <summary>
    /// 二维码扫码(被扫)下单返回结果
    /// </summary>
    public class ScanCodeOrderResult : ResultParameter
    {
        /// <summary>
        /// 交易流水号
        /// </summary>
        [JsonProperty("transSeqNo")]
        public string TransSeqNo { get; set; } = string.Empty;
        /// <summary>
        /// 前端跳转路径
        /// </summary>
        [JsonProperty("frontUrl")]
        public string FrontUrl { get; set; } = string.Empty;
    }
}
