using QuasaRio.Payment.ABCPay.Models.BaseModels;

namespace QuasaRio.Payment.ABCPay.Models.Transfer;

/// <summary>
/// OutPaySucceed is true only for Status "0000"; an empty or missing status reads as failure.
/// </summary>
public class QueryOutPayResult : BaseResultContent
{
    /// <summary>出款是否成功</summary>
    public bool OutPaySucceed { get => Status == "0000"; }
    /// <summary>状态（RecvCode 为 0 时返回） 0000 成功  9999 失败</summary>
    public string Status { get; set; } = string.Empty;
    /// <summary>失败原因（RecvCode 为 0 且状态为失败时返回）</summary>
    public string FailReason { get; set; } = string.Empty;
}
