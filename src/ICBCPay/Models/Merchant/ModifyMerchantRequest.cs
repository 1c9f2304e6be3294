/*
 * Request body for changing a merchant. It reuses every field and JSON name of
 * RegisterMerchantRequest unchanged.
 */
using Newtonsoft.Json;
using QuasaRio.Payment.ICBCPay.Models.BaseModels;
namespace QuasaRio.Payment.ICBCPay.Models.Merchant
{
#pragma warning disable CS1591
    public class ModifyMerchantRequest: RegisterMerchantRequest
    {

    }
#pragma warning restore CS1591
}
