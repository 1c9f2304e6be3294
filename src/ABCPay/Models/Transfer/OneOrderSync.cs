/*
 * Describes one payout to a sub-merchant, identified by a request number and an order number.
 */
namespace QuasaRio.Payment.ABCPay.Models.Transfer;
/// <summary>
/// Amount is an int in fen, unlike the string amounts of the payment models, and no format rule is
/// checked here.
/// </summary>
public class OneOrderSync
{
    ///<summary>请求流水号（必须）（8-20位，纯数字）</summary>
    public string RequestNo { get; set; } = string.Empty;
    ///<summary>支付订单号（必须）（建议传6-70位，数字字母组成，不同批次订单号不能相同）</summary>
    public string OrderNo { get; set; } = string.Empty;
    ///<summary>子商户号（必须）</summary>
    public string SubMerchantNo { get; set; } = string.Empty;
    ///<summary>出款金额（必须），单位（分）</summary>
    public int Amount { get; set; }
    ///<summary>备注（可选）</summary>
    public string Remark { get; set; } = string.Empty;
}
