/*
 * Request for querying transfer-out payouts by TransferNo.
 */
namespace QuasaRio.Payment.ABCPay.Models.Transfer;

public class QueryOutPayRequest
{
    /// <summary>
    /// Fixed operation name, read-only.
    /// </summary>
    public string TrxType { get => "QueryTransferOut"; }
    /// <summary>(二选一否则是全部查询)商户发起提现付款请求流水号</summary>
    public string TransferNo { get; set; } = string.Empty;
}
