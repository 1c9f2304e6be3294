/*
 * Reply to the confirm call; carries only the shared return-code fields.
 */
using QuasaRio.Payment.ABCPay.Models.BaseModels;

namespace QuasaRio.Payment.ABCPay.Models.Merchant
{
    public class RegisterMerchantConfirmResult: BaseResultContent
    {

    }
}
