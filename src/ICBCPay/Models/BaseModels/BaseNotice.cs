/*
 * Reads an asynchronous notification from JSON into its signature, encoded payload and sign type,
 * decodes the payload into T on request, and builds the signed JSON reply returned after handling
 * it. NotifyContent reruns the full decoding each time it is read. HandleResult serializes a
 * result code, message and Beijing-time timestamp, signs a text fragment holding that JSON plus
 * the sign type with ICBCTools.Sign, and returns both with the signature.
 */
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web;

namespace QuasaRio.Payment.ICBCPay.Models.BaseModels
{
    /// <summary>
    /// 异步消息通知的基类
    /// </summary>
    public class BaseNotice<T>
    {
        /// <summary>
        /// 构建异步结果
        /// </summary>
        /// <param name="json"></param>
        public BaseNotice(String json)
        {
            JToken json_parse = JToken.Parse(json);

            SignData = json_parse.Value<string>("signData");
            NotifyData = json_parse.Value<string>("notifyData");
            SignType = json_parse.Value<string>("signType");
        }

        /// <summary>
        /// 签名
        /// </summary>
        public String SignData { get; private set; }

        /// <summary>
        /// 组合且经过Base64编码后的异步通知业务参数。
        /// </summary>
        public String NotifyData { get; private set; }

        /// <summary>
        /// 异步通知内容，将<see cref="NotifyData"/>通过Base64进行解码后，进行反序列化JSON字符中得到的内容
        /// </summary>
        public T NotifyContent
        {
            get
            {
                // The decoding order matters: URL-decode, then Base64, then UTF-8 text, then JSON
                // into T. A payload that is not valid Base64 after URL-decoding makes
                // Convert.FromBase64String throw.
                return JsonConvert.DeserializeObject<T>(
                    Encoding.UTF8.GetString(
                        Convert.FromBase64String(HttpUtility.UrlDecode(NotifyData))
                     )
                );
            }
        }


        /// <summary>
        /// 签名类型，当前仅支持RSA。
        /// </summary>
        public String SignType { get; private set; }


        /// <summary>
        /// 处理异步响应
        /// </summary>
        /// <param name="succeed"></param>
        /// <param name="privateKey">商户私钥</param>
        /// <returns></returns>
        internal String HandleResult(Boolean succeed, String privateKey)
        {
            // Success yields code 0 and "success"; failure yields 1 and "error".
            Int32 code = 0;
            String message = "success";

            if ( succeed == false )
            {
                code = 1;
                message = "error";
            }

            // The timestamp uses Beijing time to the millisecond in the form yyyyMMddHHmmssfff.
            String timestamp = DateTimeOffset.UtcNow.ToOffset(TimeSpan.FromHours(8)).ToString("yyyyMMddHHmmssfff");

            // The property order here fixes the field order of the serialized JSON, so the text
            // signed below matches the response_biz_content written in the reply.
            var biz_data = new
            {
                return_code = code,
                return_msg  = message,
                timestamp   = timestamp,
            };


            //生成需要待签名的字符串
            String toBeSignedString = $@"""response_biz_content"":{JsonConvert.SerializeObject(biz_data)},""sign_type"":""RSA2""";

            //生成签名
            String signedResult = ICBCTools.Sign(toBeSignedString, privateKey);

            var response_result = new
            {
                response_biz_content = biz_data,
                sign_type = "RSA2",
                sign = signedResult
            };

            return JsonConvert.SerializeObject(response_result);
        }
    }
}
