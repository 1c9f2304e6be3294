using Newtonsoft.Json;
using QuasaRio.Payment.ICBCPay.Models.BaseModels;

namespace QuasaRio.Payment.ICBCPay.Models.Merchant;

/// <summary>
/// 商户进件接口 - 响应模型
/// </summary>
public class RegisterMerchantResult : BaseResultContent
{
    /// <summary>
    /// 进件商户外部方编号
    /// </summary>
    [JsonProperty("outVendorId")]
    public string OutVendorID { get; set; }

    /// <summary>
    /// 商户状态。
    /// 9：待信息补充，1：待微信确认，3：待支付宝确认，2：待工行对账户进行小额打款，4：待工行按微信或支付宝要求发起回拨电话，5：人脸认证，6：进件成功，8：7天后入账不活跃，7：进件失败
    /// </summary>
    [JsonProperty("vendorStatus")]
    public string VendorStatus { get; set; }

    /// <summary>
    /// 审核状态。
    /// -1初审不通过， 0初审中 ， 1审批中， 2审批通过， 3审核不通过， 4等待商户签约， 5签约确认中， 6签约确认不通过，7等待通知 8 审批不合格
    /// </summary>
    [JsonProperty("auditStatus")]
    public string AuditStatus { get; set; }
}
