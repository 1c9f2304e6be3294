/*
 * Registers, modifies and queries merchants through a remote API using signed form posts, after
 * first uploading any images the request needs. For register and modify, each property marked with
 * UploadImageAttribute gets the key returned by UploadImage for the bytes in the property the
 * attribute names. Every call then wraps its content in a BaseRequest with a fresh MsgID and a
 * UTC+8 timestamp. ICBCTools.GetParameter turns that into form fields using the private key, and
 * the reply is wrapped in BaseResult. A reply whose signature fails VerifySign against
 * ICBCPublicKey throws InvalidOperationException instead of returning content.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using QuasaRio.Payment.ICBCPay.Models.BaseModels;
using QuasaRio.Payment.ICBCPay.Models.Merchant;
using QuasaRio.Payment.ICBCPay.Models;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace QuasaRio.Payment.ICBCPay.Merchant
{
    /// <summary>
    /// 商户相关-工行支付
    /// </summary>
    public class ICBCMerchant : IICBCMerchant
    {
        /// <summary>
        /// A copy of IOptions&lt;ICBCOptions&gt;.Value taken in the constructor; it supplies AppID,
        /// BaseUrl, PrivateKey and ICBCPublicKey to every request.
        /// </summary>
        private readonly ICBCOptions options;
        private readonly IHttpClientFactory httpClientFactory;
        private readonly ILogger<ICBCMerchant> logger;


        public ICBCMerchant(
            IOptions<ICBCOptions> options,
            IHttpClientFactory httpClientFactory,
            ILogger<ICBCMerchant> logger
        )
        {
            this.options = options.Value;
            this.httpClientFactory = httpClientFactory;
            this.logger = logger;
        }

        /// <summary>
        /// 商户进件
        /// </summary>
        /// <returns></returns>
        public async Task<RegisterMerchantResult> RegisterMerchant(RegisterMerchantRequest registerMerchant)
        {
            // Picks the properties carrying UploadImageAttribute. For a property A marked
            // UploadImage("B"), the bytes in B are uploaded and the returned key is stored in A.
            var imageFields = registerMerchant.GetType().GetProperties().Where(p => p.CustomAttributes.Count(pr => pr.AttributeType == typeof(UploadImageAttribute)) > 0).ToList();
            foreach (var item in imageFields)
            {
                var uia = item.GetCustomAttributes(typeof(UploadImageAttribute), false).FirstOrDefault() as UploadImageAttribute;
                if (uia != null)
                {
                    // GetProperty matches the exact name, and ?. yields null when no such property
                    // exists, so that field is skipped. A property that exists but isn't byte[]
                    // makes the cast below throw.
                    var valueBuff = registerMerchant.GetType().GetProperty(uia.RelevanceProperty)?.GetValue(registerMerchant);
                    if (valueBuff != null)
                    {
                        // Uploads run one at a time, in reflection order. If any upload throws,
                        // registration is never sent, but keys already written stay on the request
                        // object.
                        var imageKey = await UploadImage(registerMerchant.OutVendorID, (byte[])valueBuff);
                        // The key is a string, so the marked property must accept a string or
                        // SetValue throws.
                        item.SetValue(registerMerchant, imageKey);
                    }
                }
            }

            var baseParameter = new BaseRequest<RegisterMerchantRequest>
            {
                AppID = options.AppID,
                MsgID = Guid.NewGuid().ToString("N"), // 请求消息唯一 ID，可长度 32 位
                Content = registerMerchant,
                SignType = "RSA2",
                Timestamp = DateTimeOffset.UtcNow.ToOffset(TimeSpan.FromHours(8)).ToString("yyyy-MM-dd HH:mm:ss") // 请求时间戳，时间格式用 yyyy-MM-dd HH:mm:ss；北京时区。如 2019-01-01 12:00:00
            };
            // The caller's content object is changed in place so that its AppID matches the one in
            // the envelope.
            baseParameter.Content.AppID = baseParameter.AppID;
            // A null or empty OutUpperVendorID falls back to AppID; any value the caller supplied
            // is kept.
            if (string.IsNullOrEmpty(baseParameter.Content.OutUpperVendorID))
            {
                baseParameter.Content.OutUpperVendorID = baseParameter.AppID;
            }

            // Plain concatenation, so BaseUrl must end with '/', or the path fuses with the host
            // part.
            var apiUrl = options.BaseUrl + "api/jft/api/vendor/info/register/V2";
            // Receives the URL, the envelope and the private key; the name/value pairs it returns
            // become the form body.
            var postParameters = ICBCTools.GetParameter(apiUrl, baseParameter, options.PrivateKey);
            var postContent = new FormUrlEncodedContent(postParameters);
            // The encoded body is read here only for logging; FormUrlEncodedContent holds its
            // bytes in a buffer, so it can still be sent afterwards.
            var postContentPara = await postContent.ReadAsStringAsync();
            logger.LogInformation($"ICBCMerchant:RegisterMerchant:上送参数[{baseParameter.MsgID}]:{postContentPara}");
            // The client is disposed after the call; the factory keeps the underlying handlers.
            using (var httpClient = httpClientFactory.CreateClient())
            {
                // The HTTP status is not inspected; whatever body comes back goes to BaseResult
                // and the signature check.
                var httpResponse = await httpClient.PostAsync(apiUrl, postContent);
                var response = await httpResponse.Content.ReadAsStringAsync();
                logger.LogInformation($"ICBCMerchant:RegisterMerchant:返回参数[{baseParameter.MsgID}]:{response}");
                var result = new BaseResult<RegisterMerchantResult>(response);
                // The check gates the return: content is handed back only after VerifySign
                // succeeds, otherwise the throw below ends the call.
                if (result.VerifySign(options.ICBCPublicKey))
                {
                    logger.LogInformation($"ICBCMerchant:RegisterMerchant:返回参数校验[{baseParameter.MsgID}]:true");
                }
                else
                {
                    logger.LogError($"ICBCMerchant:RegisterMerchant:返回参数校验[{baseParameter.MsgID}]:false");
                    throw new InvalidOperationException($"ICBCMerchant:RegisterMerchant:返回参数签名校验失败[{baseParameter.MsgID}]");
                }
                return result.Content;
            }
        }

        /// <summary>
        /// 商户进件修改
        /// </summary>
        /// <param name="modifyMerchantRequest"></param>
        /// <returns></returns>
        public async Task<ModifyMerchantResult> ModifyMerchant(ModifyMerchantRequest modifyMerchantRequest)
        {
            // Follows the same upload-then-send path as RegisterMerchant, with the same rules on
            // missing, null and non-byte[] related properties.
            var imageFields = modifyMerchantRequest.GetType().GetProperties().Where(p => p.CustomAttributes.Count(pr => pr.AttributeType == typeof(UploadImageAttribute)) > 0).ToList();
            foreach (var item in imageFields)
            {
                var uia = item.GetCustomAttributes(typeof(UploadImageAttribute), false).FirstOrDefault() as UploadImageAttribute;
                if (uia != null)
                {
                    var valueBuff = modifyMerchantRequest.GetType().GetProperty(uia.RelevanceProperty)?.GetValue(modifyMerchantRequest);
                    if (valueBuff != null)
                    {
                        var imageKey = await UploadImage(modifyMerchantRequest.OutVendorID, (byte[])valueBuff);
                        item.SetValue(modifyMerchantRequest, imageKey);
                    }
                }
            }

            var baseParameter = new BaseRequest<ModifyMerchantRequest>
            {
                AppID = options.AppID,
                MsgID = Guid.NewGuid().ToString("N"), // 请求消息唯一 ID，可长度 32 位
                Content = modifyMerchantRequest,
                SignType = "RSA2",
                Timestamp = DateTimeOffset.UtcNow.ToOffset(TimeSpan.FromHours(8)).ToString("yyyy-MM-dd HH:mm:ss") // 请求时间戳，时间格式用 yyyy-MM-dd HH:mm:ss；北京时区。如 2019-01-01 12:00:00
            };
            // As in registration, the content's AppID is overwritten and an empty OutUpperVendorID
            // falls back to AppID.
            baseParameter.Content.AppID = baseParameter.AppID;
            if (string.IsNullOrEmpty(baseParameter.Content.OutUpperVendorID))
            {
                baseParameter.Content.OutUpperVendorID = baseParameter.AppID;
            }

            // Posts to the modify endpoint; everything after this matches registration apart from
            // the result type.
            var apiUrl = options.BaseUrl + "api/jft/api/vendor/info/modify/V1";
            var postParameters = ICBCTools.GetParameter(apiUrl, baseParameter, options.PrivateKey);
            var postContent = new FormUrlEncodedContent(postParameters);
            var postContentPara = await postContent.ReadAsStringAsync();
            logger.LogInformation($"ICBCMerchant:ModifyMerchant:上送参数[{baseParameter.MsgID}]:{postContentPara}");
            using (var httpClient = httpClientFactory.CreateClient())
            {
                var httpResponse = await httpClient.PostAsync(apiUrl, postContent);
                var response = await httpResponse.Content.ReadAsStringAsync();
                logger.LogInformation($"ICBCMerchant:ModifyMerchant:返回参数[{baseParameter.MsgID}]:{response}");
                var result = new BaseResult<ModifyMerchantResult>(response);
                if (result.VerifySign(options.ICBCPublicKey))
                {
                    logger.LogInformation($"ICBCMerchant:ModifyMerchant:返回参数校验[{baseParameter.MsgID}]:true");
                }
                else
                {
                    logger.LogError($"ICBCMerchant:ModifyMerchant:返回参数校验[{baseParameter.MsgID}]:false");
                    throw new InvalidOperationException($"ICBCMerchant:ModifyMerchant:返回参数签名校验失败[{baseParameter.MsgID}]");
                }
                return result.Content;
            }
        }

        /// <summary>
        /// 商户进件查询
        /// </summary>
        /// <param name="queryMerchantRequest"></param>
        /// <returns></returns>
        public async Task<QueryMerchantResult> QueryMerchant(QueryMerchantRequest queryMerchantRequest)
        {
            // Has no image step and no OutUpperVendorID fallback; only AppID is copied into the
            // content.
            var baseParameter = new BaseRequest<QueryMerchantRequest>
            {
                AppID = options.AppID,
                MsgID = Guid.NewGuid().ToString("N"), // 请求消息唯一 ID，可长度 32 位
                Content = queryMerchantRequest,
                SignType = "RSA2",
                Timestamp = DateTimeOffset.UtcNow.ToOffset(TimeSpan.FromHours(8)).ToString("yyyy-MM-dd HH:mm:ss") // 请求时间戳，时间格式用 yyyy-MM-dd HH:mm:ss；北京时区。如 2019-01-01 12:00:00
            };
            baseParameter.Content.AppID = baseParameter.AppID;

            // Posts to the query endpoint with the same signing, logging and verification steps as
            // the other calls.
            var apiUrl = options.BaseUrl + "api/jft/api/vendor/info/query/V1";
            var postParameters = ICBCTools.GetParameter(apiUrl, baseParameter, options.PrivateKey);
            var postContent = new FormUrlEncodedContent(postParameters);
            var postContentPara = await postContent.ReadAsStringAsync();
            logger.LogInformation($"ICBCMerchant:QueryMerchant:上送参数[{baseParameter.MsgID}]:{postContentPara}");
            using (var httpClient = httpClientFactory.CreateClient())
            {
                var httpResponse = await httpClient.PostAsync(apiUrl, postContent);
                var response = await httpResponse.Content.ReadAsStringAsync();
                logger.LogInformation($"ICBCMerchant:QueryMerchant:返回参数[{baseParameter.MsgID}]:{response}");
                var result = new BaseResult<QueryMerchantResult>(response);
                if (result.VerifySign(options.ICBCPublicKey))
                {
                    logger.LogInformation($"ICBCMerchant:QueryMerchant:返回参数校验[{baseParameter.MsgID}]:true");
                }
                else
                {
                    logger.LogError($"ICBCMerchant:QueryMerchant:返回参数校验[{baseParameter.MsgID}]:false");
                    throw new InvalidOperationException($"ICBCMerchant:QueryMerchant:返回参数签名校验失败[{baseParameter.MsgID}]");
                }
                return result.Content;
            }
        }

        /// <summary>
        /// 图片上传
        /// </summary>
        /// <returns></returns>
        private async Task<string> UploadImage(string outVendorId, byte[] img)
        {
            // Content is an anonymous object holding AppID, the vendor id and the image as Base64;
            // for example, 3 bytes become 4 characters and 4 bytes become 8 with padding.
            var baseParameter = new BaseRequest<object>
            {
                AppID = options.AppID,
                MsgID = Guid.NewGuid().ToString("N"), // 请求消息唯一 ID，可长度 32 位
                Content = new
                {
                    AppID = options.AppID,
                    OutVendorID = outVendorId,
                    PicStream = Convert.ToBase64String(img)
                },
                SignType = "RSA2",
                Timestamp = DateTimeOffset.UtcNow.ToOffset(TimeSpan.FromHours(8)).ToString("yyyy-MM-dd HH:mm:ss") // 请求时间戳，时间格式用 yyyy-MM-dd HH:mm:ss；北京时区。如 2019-01-01 12:00:00
            };

            // Each call makes its own signed request with its own MsgID, so the log ties each
            // image to its own MsgID, separate from the MsgID of the outer request.
            var apiUrl = options.BaseUrl + "api/jft/api/vendor/pic/upload/V1";
            var postParameters = ICBCTools.GetParameter(apiUrl, baseParameter, options.PrivateKey);
            var postContent = new FormUrlEncodedContent(postParameters);
            var postContentPara = await postContent.ReadAsStringAsync();
            logger.LogInformation($"ICBCMerchant:UploadImage:上送参数[{baseParameter.MsgID}]:{postContentPara}");
            using (var httpClient = httpClientFactory.CreateClient())
            {
                var httpResponse = await httpClient.PostAsync(apiUrl, postContent);
                var response = await httpResponse.Content.ReadAsStringAsync();
                logger.LogInformation($"ICBCMerchant:UploadImage:返回参数[{baseParameter.MsgID}]:{response}");
                // The reply content is read as a raw JToken, because only one field of it is
                // needed.
                var result = new BaseResult<Newtonsoft.Json.Linq.JToken>(response);
                if (result.VerifySign(options.ICBCPublicKey))
                {
                    logger.LogInformation($"ICBCMerchant:UploadImage:返回参数校验[{baseParameter.MsgID}]:true");
                }
                else
                {
                    logger.LogError($"ICBCMerchant:UploadImage:返回参数校验[{baseParameter.MsgID}]:false");
                    throw new InvalidOperationException($"ICBCMerchant:UploadImage:返回参数签名校验失败[{baseParameter.MsgID}]");
                }
                // A reply without imageKey gives an empty string, which the caller then writes
                // into the marked property.
                return result.Content.Value<string>("imageKey") ?? "";
            }
        }
    }

    /// <summary>
    /// 图片上传申明，并关联属性
    /// </summary>
    public class UploadImageAttribute : Attribute
    {
        /// <summary>
        /// Takes the name of the property whose byte[] value is uploaded for the property this
        /// attribute marks.
        /// </summary>
        public UploadImageAttribute(string relevanceProperty)
        {
            RelevanceProperty = relevanceProperty;
        }

        /// <summary>
        /// Looked up by exact, case-sensitive name on the request's runtime type.
        /// </summary>
        public string RelevanceProperty { get; set; }
    }
}
