/*
 * Refund notifications reuse the trade notice fields unchanged, adding nothing.
 */
using QuasaRio.Payment.ICBCPay.Models.Payment;

namespace QuasaRio.Payment.ICBCPay.Models.Refund
{
    public class RefundNotice : TradeNotice
    {
    }
}
