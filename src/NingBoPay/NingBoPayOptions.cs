/*
 * Connection settings: base address, app key, and private and public key strings.
 */
using System;

namespace QuasaRio.Payment.NingBoPay
{
    public class NingBoPayOptions
    {
        private string baseUrl;

        public string BaseUrl { 
            get { 
                // Adds a trailing slash on read so paths can be appended; BaseUrl must be set
                // before it is read.
                if(!baseUrl.EndsWith("/"))
                    baseUrl += "/";
                return baseUrl;
            } 
            set {
                baseUrl = value;
            } 
        }

        public string AppKey { get; set; } = null!;

        public string  PrivateKey { get; set; } = null!;

        public string PublicKey { get; set; } = null!;
    }
}
