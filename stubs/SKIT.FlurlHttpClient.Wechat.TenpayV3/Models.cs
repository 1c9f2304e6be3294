// Stand-in for the WeChat Pay v3 client package: the request, reply and notice models that
// src/WeChat/Gateway/GatewayPayment.cs uses, with the v3 JSON field names.
using Newtonsoft.Json;

namespace SKIT.FlurlHttpClient.Wechat.TenpayV3.Models
{
    /// <summary>
    /// JSAPI order request.
    /// </summary>
    public class CreatePayTransactionJsapiRequest
    {
        public static class Types
        {
            public class Amount
            {
                [JsonProperty("total")]
                public int Total { get; set; }

                [JsonProperty("currency")]
                public string Currency { get; set; }
            }

            public class Payer
            {
                [JsonProperty("openid")]
                public string OpenId { get; set; }
            }
        }

        [JsonProperty("appid")]
        public string AppId { get; set; }

        [JsonProperty("mchid")]
        public string MerchantId { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("out_trade_no")]
        public string OutTradeNumber { get; set; }

        [JsonProperty("notify_url")]
        public string NotifyUrl { get; set; }

        [JsonProperty("amount")]
        public Types.Amount Amount { get; set; }

        [JsonProperty("payer")]
        public Types.Payer Payer { get; set; }
    }

    /// <summary>
    /// JSAPI order reply: prepay_id, or code and message on failure.
    /// </summary>
    public class CreatePayTransactionJsapiResponse
    {
        [JsonProperty("prepay_id")]
        public string PrepayId { get; set; }

        [JsonProperty("code")]
        public string ErrorCode { get; set; }

        [JsonProperty("message")]
        public string ErrorMessage { get; set; }

        [JsonIgnore]
        public int StatusCode { get; set; }

        public bool IsSuccessful() => StatusCode >= 200 && StatusCode < 300 && string.IsNullOrEmpty(ErrorCode);
    }

    /// <summary>
    /// A v3 notice body.
    /// </summary>
    public class WechatTenpayEvent
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("event_type")]
        public string EventType { get; set; }

        [JsonProperty("resource")]
        public Types.Resource Resource { get; set; }

        public static class Types
        {
            public class Resource
            {
                [JsonProperty("algorithm")]
                public string Algorithm { get; set; }

                [JsonProperty("ciphertext")]
                public string CipherText { get; set; }

                [JsonProperty("associated_data")]
                public string AssociatedData { get; set; }

                [JsonProperty("nonce")]
                public string Nonce { get; set; }
            }
        }
    }

    /// <summary>
    /// The decrypted resource of a payment notice.
    /// </summary>
    public class TransactionResource
    {
        /// <summary>
        /// Only these four fields of the decrypted transaction are read, and amount holds total
        /// alone. Fields the library's model also carries, such as appid, mchid, payer and
        /// payer_total, are dropped.
        /// </summary>
        [JsonProperty("out_trade_no")]
        public string OutTradeNumber { get; set; }

        [JsonProperty("transaction_id")]
        public string TransactionId { get; set; }

        [JsonProperty("trade_state")]
        public string TradeState { get; set; }

        [JsonProperty("success_time")]
        public DateTimeOffset? SuccessTime { get; set; }

        [JsonProperty("amount")]
        public Types.Amount Amount { get; set; }

        public static class Types
        {
            public class Amount
            {
                [JsonProperty("total")]
                public int Total { get; set; }
            }
        }
    }
}
