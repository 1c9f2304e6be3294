/*
 * Implements INingBoPayment with only an empty parameterless constructor.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace QuasaRio.Payment.NingBoPay.Payment
{
    public class NingBoPayment : INingBoPayment
    {
        public NingBoPayment()
        {
           
        }

    }
}
