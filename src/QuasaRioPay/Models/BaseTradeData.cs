/*
 * Envelope of merchant number, encoded data and signature.
 */
using System;
using QuasaRio.Payment.Gateway;

namespace QuasaRio.Payment.QuasaRioPay.Models
{
    public class BaseTradeData
    {
        public string MerchantNo { get; set; }

        public string Data { get; set; }
        public string Sign { get; set; }

        public virtual bool VerifySign(string merchantKey)
        {
            var paramMap = new { MerchantNo = MerchantNo, Data = Data };
            // Signs MerchantNo and Data with the merchant key, uppercases the result and compares
            // exactly, so a lowercase Sign fails.
            var computedSign = GatewayTools.Sign(paramMap, merchantKey).ToUpper();
            if (computedSign == Sign)
            {
                return true;
            }
            return false;
        }
    }
}
