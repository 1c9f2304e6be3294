namespace QuasaRio.Payment.ABCPay.Models.Transfer;
/// <summary>
/// Outcome of one payout; IsSucceed and Status are set independently, so check both rather than
/// assuming they agree.
/// </summary>
public class OneOrderSyncResult
{
    ///<summary>
    /// 发放状态：false发放失败，true发放成功
    ///</summary>
    public bool IsSucceed { get; set; }
    /// <summary>错误信息</summary>
    public string ErrMsg { get; set; } = string.Empty;
    /// <summary>订单状态</summary>
    public OneOrderStatus Status { get; set; }
}
/// <summary>
/// Numeric values are part of the wire contract; renumbering breaks deserialized statuses.
/// </summary>
public enum OneOrderStatus
{
    ///<summary>
    ///未发放
    ///</summary>
    未发放=0,
    ///<summary>
    ///已发放
    ///</summary>
    已发放=1,
    ///<summary>
    ///发放失败
    ///</summary>
    发放失败=2
}
