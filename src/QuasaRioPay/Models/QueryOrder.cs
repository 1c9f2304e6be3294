/*
 * Names the order to look up, by merchant and platform numbers.
 */
namespace QuasaRio.Payment.QuasaRioPay.Models
{
    public class QueryOrder
    {
        public string MerchantOrderNumber { get; set; }
        public string PlatformOrderNumber { get; set; }
    }
}
