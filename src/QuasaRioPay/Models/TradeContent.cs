/*
 * Generic reply envelope; GetBusinessData decodes Data with the merchant key and parses the JSON
 * into T.
 */
using Newtonsoft.Json;
using QuasaRio.Payment.Gateway;

namespace QuasaRio.Payment.QuasaRioPay.Models
{
    public class TradeContent : BaseTradeData
    {

        public T GetBusinessData<T>(string merchantKey) where T : class
        {

            return JsonConvert.DeserializeObject<T>(GatewayTools.Decode(this.Data, merchantKey));

        }
    }
}
