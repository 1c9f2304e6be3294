/*
 * Builds a cloudRegister request that registers or cancels a QR code signing for a customer. Two
 * booleans are hidden from JSON and turned into the string flags that are sent. The result returns
 * SignNo and CodeUrl.
 */
using Newtonsoft.Json;

namespace QuasaRio.Payment.NingBoPay.Models.Business
{
    /// <summary>
    /// 二维码登记签约
    /// </summary>
    [Product(ProductID = "YFT", ServiceID = "cloudRegister")]
    public class RegisterMerchant:BaseParameter
    {
        /// <summary>
        /// 交易类型 
        /// 0：登记标志
        /// 1：解约标志
        /// </summary>
        [JsonProperty("transTp")]
        public string TransTp
        {
            // IsClose true sends transTp 1; false, the default, sends 0.
            get
            {
                if (IsClose)
                {
                    return "1";
                }
                return "0";
            }
        }
        /// <summary>
        /// 是否解约只生成二维码码串
        /// </summary>
        [JsonIgnore]
        public bool IsClose { get; set; } = false;
        /// <summary>
        /// 是否绑定宁波银行账户
        /// </summary>
        [JsonProperty("bindAcctFlag")] 
        public string BindAcctFlag
        {
            // IsNingBo true sends bindAcctFlag 0 and the default false sends 1, so the flag reads
            // opposite to the bool.
            get
            {
                if (IsNingBo)
                {
                    return "0";
                }
                return "1";
            }
        }
        /// <summary>
        /// 是否宁波银行账户
        /// </summary>
        [JsonIgnore]
        public bool IsNingBo { get; set; } = false;
        /// <summary>
        /// 商户流水号
        /// </summary>
        [JsonProperty("merSeqNo")]
        public string MerSeqNo { get; set; } = string.Empty;
        /// <summary>
        /// 客户编号
        /// </summary>
        [JsonProperty("customerId")]
        public string CustomerID { get; set; } = string.Empty;
        /// <summary>
        /// 客户名
        /// </summary>
        [JsonProperty("customerName")] 
        public string CustomerName {  get; set; } = string.Empty;
        /// <summary>
        /// 绑定银行账户
        /// </summary>
        [JsonProperty("bindAcctNo")] 
        public string BindAcctNo { get; set; } = string.Empty;
        /// <summary>
        /// 绑定银行账户名
        /// </summary>
        [JsonProperty("bindAcctNm")]
        public string BindAcctNm { get; set; } = string.Empty;
    }

    /// <summary>
    /// Maps signNo and codeUrl from the decrypted Data field.
    /// </summary>
    public class RegisterMerchantResult : ResultParameter
    {
        /// <summary>
        /// 签约流水号
        /// </summary>
        [JsonProperty("signNo")] 
        public string SignNo { get; set; } = string.Empty;
        /// <summary>
        /// 二维码URL
        /// </summary>
        [JsonProperty("codeUrl")]
        public string CodeUrl { get; set; } = string.Empty;
    }
}
