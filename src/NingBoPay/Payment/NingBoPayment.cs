using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using QuasaRio.Payment.NingBoPay.Models.PaymentOrder;

namespace QuasaRio.Payment.NingBoPay.Payment
{
    public class NingBoPayment : INingBoPayment
    {
        public NingBoPayment()
        {
           
        }

    }
}
