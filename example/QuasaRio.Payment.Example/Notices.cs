/*
 * Receives bank and gateway notices. Each handler class wraps one library notice interface and
 * forwards the notice, tagged with a fixed kind label, to the shared NoticeLog. NoticeLog queues
 * the notice for inspection and writes it to the log as JSON. Because Add always completes with
 * true, every handler reports its notice as handled.
 */
using System.Collections.Concurrent;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using QuasaRio.Payment.ABCPay.Merchant.Notice;
using QuasaRio.Payment.ABCPay.Models.BaseModels;
using QuasaRio.Payment.ABCPay.Models.Merchant;
using QuasaRio.Payment.ABCPay.Payment.Notice;
using QuasaRio.Payment.ICBCPay.Payment.Notice;
using QuasaRio.Payment.ICBCPay.Refund.Notice;
using QuasaRio.Payment.QuasaRioPay;
using QuasaRio.Payment.QuasaRioPay.Models;
using ABCTradeNotice = QuasaRio.Payment.ABCPay.Models.Payment.TradeNotice;
using ICBCBaseNotice = QuasaRio.Payment.ICBCPay.Models.BaseModels;
using ICBCRefundNotice = QuasaRio.Payment.ICBCPay.Models.Refund.RefundNotice;
using ICBCTradeNotice = QuasaRio.Payment.ICBCPay.Models.Payment.TradeNotice;

namespace QuasaRio.Payment.Example;

/// <summary>
/// 收到的通知：记录日志并保留，供查看
/// </summary>
public class NoticeLog(ILogger<NoticeLog> logger)
{
    /// <summary>
    /// Unbounded: every notice is appended and nothing here removes entries, so the queue grows for
    /// the life of the instance.
    /// </summary>
    public ConcurrentQueue<(string Kind, object Notice)> Received { get; } = new();

    public Task<bool> Add(string kind, object notice)
    {
        Received.Enqueue((kind, notice));
        logger.LogInformation("{Kind}: {Notice}", kind, JsonConvert.SerializeObject(notice));
        return Task.FromResult(true);
    }
}

public class AbcPaymentNotice(NoticeLog log) : IABCPaymentNotice
{
    /// <summary>
    /// The ABC handlers log the trade together with the base notice's SignVerify flag, so the log
    /// shows whether the signature check passed. The HttpContext is not used.
    /// </summary>
    public Task<bool> ReceiveTradeNotice(ABCTradeNotice trade, BaseNotice baseTradeNotice, HttpContext context) =>
        log.Add("ABCPaymentNotice", new { trade, baseTradeNotice.SignVerify });
}

public class AbcMerchantNotice(NoticeLog log) : IABCMerchantNotice
{
    public Task<bool> ReceiveMerchantNotice(MerchantNotice trade, BaseNotice baseMerchantNotice, HttpContext context) =>
        log.Add("ABCMerchantNotice", new { trade, baseMerchantNotice.SignVerify });
}

public class IcbcPaymentNotice(NoticeLog log) : IICBCPaymentNotice
{
    /// <summary>
    /// The ICBC handlers log only the trade; the base notice is dropped.
    /// </summary>
    public Task<bool> ReceiveTradeNotice(ICBCTradeNotice trade, ICBCBaseNotice.BaseNotice<ICBCTradeNotice> baseTradeNotice, HttpContext context) =>
        log.Add("ICBCPaymentNotice", trade);
}

public class IcbcRefundNotice(NoticeLog log) : IICBCRefundNotice
{
    public Task<bool> ReceiveRefundNotice(ICBCRefundNotice trade, ICBCBaseNotice.BaseNotice<ICBCRefundNotice> baseTradeNotice, HttpContext context) =>
        log.Add("ICBCRefundNotice", trade);
}

public class QuasaRioService(NoticeLog log) : IQuasaRioService
{
    public Task<bool> PaymentNoticeHandle(TradeContent tradeContent) => log.Add("QuasaRioNotice", tradeContent);
}
