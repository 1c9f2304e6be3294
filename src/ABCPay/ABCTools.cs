/*
 * Builds signed JSON requests to the bank's servlets, posts them, and checks the RSA signature on
 * each reply. GetRequestContent wraps the business object in a BaseRequest envelope and
 * GetParameter signs it. RequestSend logs both sides under a hash of the request and throws on a
 * reply that fails verification. RequestSendFile only changes the servlet path.
 */
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using QuasaRio.Payment.ABCPay.Models.BaseModels;

namespace QuasaRio.Payment.ABCPay
{
    /// <summary>
    /// 农行工具类
    /// </summary>
    public static class ABCTools
    {
        /// <summary>
        /// 获取Http请求参数
        /// </summary>
        internal static StringContent GetParameter(string file, string pwd, object msgObj)
        {
            string msg = JsonConvert.SerializeObject(msgObj);
            string sign = Sign(file, pwd, msg);
            // The signed JSON text goes in unquoted as the Message value, so the signature covers
            // exactly the bytes sent. Serializing msgObj a second time could produce different
            // text.
            return new StringContent("{\"Message\":" + msg + ",\"Signature-Algorithm\":\"SHA1withRSA\",\"Signature\":\"" + sign + "\"}", Encoding.UTF8, "application/json");
        }

        internal static StringContent GetRequestContent<T>(T p, ABCPayOptions options)
        {
            BaseRequest<T> br = new BaseRequest<T>();
            br.Format = "JSON";
            br.Version = "V3.0.0";
            br.TrxRequest = p;
            br.Merchant = new Models.BaseModels.Merchant()
            {
                ECMerchantType = options.ECMerchantType,
                MerchantID = options.MerchantID
            };
            return GetParameter(options.FilePrivateKey, options.FilePrivateKeyPassword, br);
        }

        internal static async Task<BaseResult> RequestSend<T, TL>(System.Reflection.MethodBase method, T p, ABCPayOptions options, IHttpClientFactory httpClientFactory, ILogger<TL> logger, string requestUrl = "ebus/trustpay/ReceiveMerchantTrxReqServlet")
        {
            // Builds a log label from the caller's type name. For example, Ns.Svc+<Pay>x becomes
            // Ns.Svc.Pay>x after the replace and is then cut at the last '>' to Ns.Svc.Pay. With a
            // null method, TL's name is used, and a name with no '>' is kept whole.
            var mname = method?.DeclaringType?.FullName?.Replace("+<", ".") ?? typeof(TL).FullName;
            var endIndex = mname?.LastIndexOf(">") ?? -1;
            mname = endIndex >= 0 ? mname[..endIndex] : mname ?? "";
            var rp = GetRequestContent(p, options);
            var requestKey = JsonConvert.SerializeObject(p);
            // Uppercase hex MD5 of the bare business object, so the same input always logs under
            // the same key and request and response lines can be matched.
            requestKey = BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(requestKey))).Replace("-", "");
            var requestDataLog = await rp.ReadAsStringAsync();
            logger.LogInformation($"{mname}:上送参数[{requestKey}]:{requestDataLog}");
            //请求
            using (var httpClient = httpClientFactory.CreateClient())
            {
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                // BaseUrl always ends with a slash, so the relative servlet path is appended
                // directly.
                var response = await httpClient.PostAsync(options.BaseUrl + requestUrl, rp);
                var responseString = await response.Content.ReadAsStringAsync();
                logger.LogInformation($"{mname}:返回参数[{requestKey}]:{responseString}");
                //格式化返回body验签
                var baseResult = new BaseResult(responseString);
                if (baseResult.VerifySign(options.ABCFilePublicKey))
                {
                    logger.LogInformation($"{mname}:返回参数校验[{requestKey}]:true");
                }
                else
                {
                    logger.LogError($"{mname}:返回参数校验[{requestKey}]:false");
                    // A reply that fails verification never reaches the caller; it surfaces as
                    // this exception.
                    throw new InvalidOperationException($"{mname}:返回参数校验失败[{requestKey}]");
                }
                return baseResult;
            }
        }

        internal static async Task<BaseResult> RequestSendFile<T, TL>(System.Reflection.MethodBase method, T p, ABCPayOptions options, IHttpClientFactory httpClientFactory, ILogger<TL> logger)
        {
            return await RequestSend(method, p, options, httpClientFactory, logger, "ebussettle/ReceiveMerchantFileTrxReqServlet");
        }

        internal static string Sign(string file, string pwd, string msg)
        {
            // file is a Base64 PKCS#12 blob opened with pwd, and its private key signs a SHA-1
            // hash of the UTF-8 message.
            using (var rsaPrivateKey = new X509Certificate2(Convert.FromBase64String(file), pwd, X509KeyStorageFlags.MachineKeySet).GetRSAPrivateKey())
            {
                using (var sha1 = SHA1.Create())
                {
                    var hashData = sha1.ComputeHash(Encoding.UTF8.GetBytes(msg));
                    return Convert.ToBase64String(rsaPrivateKey.SignHash(hashData, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
                }
            }
        }
        internal static bool VerifySign(string file, string msg, string sign)
        {
            // GB2312 is not built into .NET Core, so the code-pages provider must be registered
            // before GetEncoding. Replies are checked over GB2312 bytes while Sign hashes UTF-8;
            // for ASCII text the two give the same bytes.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            using (var rsaPublicKey = new X509Certificate2(Convert.FromBase64String(file)).GetRSAPublicKey())
            {
                return rsaPublicKey.VerifyData(Encoding.GetEncoding("gb2312").GetBytes(msg), Convert.FromBase64String(sign), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
            }
        }
    }
}
