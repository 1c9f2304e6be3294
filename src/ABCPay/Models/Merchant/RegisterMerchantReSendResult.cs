/*
 * Reply to the SMS resend call; only shared return-code fields.
 */
using QuasaRio.Payment.ABCPay.Models.BaseModels;

namespace QuasaRio.Payment.ABCPay.Models.Merchant
{
    public class RegisterMerchantReSendResult: BaseResultContent
    {

    }
}
