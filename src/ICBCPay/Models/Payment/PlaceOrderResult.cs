/*
 * Response content for an order placement, adding the qrcode text and outUserId to the fields
 * BaseResultContent carries.
 */
using Newtonsoft.Json;
using QuasaRio.Payment.ICBCPay.Models.BaseModels;
namespace QuasaRio.Payment.ICBCPay.Models.Payment
{
#pragma warning disable CS1591
    public class PlaceOrderResult : BaseResultContent
    {
        [JsonProperty("qrcode")]
        public string QRCode { get; set; }
         
        [JsonProperty("outUserId")]
        public string OutUserID { get; set; }
    }
#pragma warning restore CS1591
}
