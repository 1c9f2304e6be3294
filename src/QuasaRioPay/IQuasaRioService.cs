/*
 * Declares one asynchronous handler for trade content from payment notices.
 */
using QuasaRio.Payment.QuasaRioPay.Models;

namespace QuasaRio.Payment.QuasaRioPay
{
    public interface IQuasaRioService
    {
        Task<bool> PaymentNoticeHandle(TradeContent tradeContent);
    }
}
