/*
 * Declares RefundNotice in the refund models namespace as a type with no members.
 */
namespace QuasaRio.Payment.ABCPay.Models.Refund;

public class RefundNotice
{
}
