// Stand-in for the WeChat Pay v3 client package (SKIT.FlurlHttpClient.Wechat.TenpayV3), which no
// registry here serves. It holds only the members that src/WeChat/Gateway/GatewayPayment.cs calls,
// written from those calls: the v3 JSAPI order request signed with the merchant key, the JSAPI pay
// parameters, and the AEAD_AES_256_GCM decryption of a payment notice. The endpoint comes from the
// WECHAT_TENPAY_ENDPOINT environment variable.
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using SKIT.FlurlHttpClient.Wechat.TenpayV3.Models;
using SKIT.FlurlHttpClient.Wechat.TenpayV3.Settings;

namespace SKIT.FlurlHttpClient.Wechat.TenpayV3
{
    /// <summary>
    /// Merchant settings of the client.
    /// </summary>
    public class WechatTenpayClientOptions
    {
        public string MerchantId { get; set; }
        /// <summary>APIv3 key (32 characters), used to decrypt notices.</summary>
        public string MerchantV3Secret { get; set; }
        public string MerchantCertificateSerialNumber { get; set; }
        /// <summary>Merchant private key, PEM text.</summary>
        public string MerchantCertificatePrivateKey { get; set; }
        public InMemoryCertificateManager PlatformCertificateManager { get; set; }
    }

    /// <summary>
    /// Sends v3 requests and builds pay parameters for one merchant.
    /// </summary>
    public class WechatTenpayClient
    {
        private static readonly HttpClient httpClient = new HttpClient();
        private readonly WechatTenpayClientOptions options;

        public WechatTenpayClient(WechatTenpayClientOptions options)
        {
            this.options = options;
        }

        private static string Endpoint => (Environment.GetEnvironmentVariable("WECHAT_TENPAY_ENDPOINT") ?? "https://api.mch.weixin.qq.com").TrimEnd('/');

        private string SignWithMerchantKey(string message)
        {
            using var rsa = RSA.Create();
            rsa.ImportFromPem(options.MerchantCertificatePrivateKey);
            return Convert.ToBase64String(rsa.SignData(Encoding.UTF8.GetBytes(message), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
        }

        private static string Nonce() => Guid.NewGuid().ToString("N");

        private static string Timestamp() => DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();

        /// <summary>
        /// POST /v3/pay/transactions/jsapi
        /// </summary>
        public async Task<CreatePayTransactionJsapiResponse> ExecuteCreatePayTransactionJsapiAsync(CreatePayTransactionJsapiRequest request)
        {
            const string path = "/v3/pay/transactions/jsapi";
            string body = JsonConvert.SerializeObject(request, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            string timestamp = Timestamp(), nonce = Nonce();
            string signature = SignWithMerchantKey($"POST\n{path}\n{timestamp}\n{nonce}\n{body}\n");
            using var message = new HttpRequestMessage(HttpMethod.Post, Endpoint + path)
            {
                Content = new StringContent(body, Encoding.UTF8, "application/json")
            };
            message.Headers.TryAddWithoutValidation("Authorization",
                $"WECHATPAY2-SHA256-RSA2048 mchid=\"{options.MerchantId}\",nonce_str=\"{nonce}\",signature=\"{signature}\",timestamp=\"{timestamp}\",serial_no=\"{options.MerchantCertificateSerialNumber}\"");
            message.Headers.Accept.ParseAdd("application/json");
            using var response = await httpClient.SendAsync(message);
            string text = await response.Content.ReadAsStringAsync();
            CreatePayTransactionJsapiResponse result;
            try
            {
                result = JsonConvert.DeserializeObject<CreatePayTransactionJsapiResponse>(text) ?? new CreatePayTransactionJsapiResponse();
            }
            catch (JsonException)
            {
                result = new CreatePayTransactionJsapiResponse { ErrorMessage = text };
            }
            result.StatusCode = (int)response.StatusCode;
            return result;
        }

        /// <summary>
        /// JSAPI pay parameters for the page: paySign is the merchant's signature over appId,
        /// timeStamp, nonceStr and package, one per line.
        /// </summary>
        public IDictionary<string, string> GenerateParametersForJsapiPayRequest(string appId, string prepayId)
        {
            string timestamp = Timestamp(), nonce = Nonce(), package = "prepay_id=" + prepayId;
            return new Dictionary<string, string>
            {
                ["appId"] = appId,
                ["timeStamp"] = timestamp,
                ["nonceStr"] = nonce,
                ["package"] = package,
                ["signType"] = "RSA",
                ["paySign"] = SignWithMerchantKey($"{appId}\n{timestamp}\n{nonce}\n{package}\n")
            };
        }

        /// <summary>
        /// Reads the JSON body of a v3 notice.
        /// </summary>
        public WechatTenpayEvent DeserializeEvent(string callbackJson)
        {
            return JsonConvert.DeserializeObject<WechatTenpayEvent>(callbackJson);
        }

        /// <summary>
        /// Decrypts the notice resource (AEAD_AES_256_GCM, APIv3 key) and reads it as T.
        /// </summary>
        public T DecryptEventResource<T>(WechatTenpayEvent callbackEvent)
        {
            var resource = callbackEvent.Resource;
            byte[] data = Convert.FromBase64String(resource.CipherText);
            byte[] tag = data[^16..], cipher = data[..^16], plain = new byte[cipher.Length];
            using var aes = new AesGcm(Encoding.UTF8.GetBytes(options.MerchantV3Secret), 16);
            aes.Decrypt(Encoding.UTF8.GetBytes(resource.Nonce), cipher, tag, plain, Encoding.UTF8.GetBytes(resource.AssociatedData ?? ""));
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(plain));
        }
    }
}

namespace SKIT.FlurlHttpClient.Wechat.TenpayV3.Settings
{
    /// <summary>
    /// Holds the platform certificates; the gateway hands in an empty one.
    /// </summary>
    public class InMemoryCertificateManager
    {
    }
}
