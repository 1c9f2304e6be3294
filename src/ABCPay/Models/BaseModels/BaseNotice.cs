/*
 * Parses an asynchronous notification body. The constructor strips "MSG=", URL-decodes the rest,
 * decodes Base64 as UTF-8, loads the XML and reads the signature fields. It keeps the Message
 * node's inner XML verbatim for signature checking and turns Message into JSON for GetResult.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Text;
using System.Web;
using System.Xml;

namespace QuasaRio.Payment.ABCPay.Models.BaseModels
{
    /// <summary>
    /// 商户服务/ABCPay 提供的异步通知基类
    /// </summary>
    public class BaseNotice
    {
        public BaseNotice(string notice)
        {
            // Replace removes every "MSG=" in the string, not only a leading one.
            notice = notice.Replace("MSG=", "");
            notice = HttpUtility.UrlDecode(notice);
            var returnString = Encoding.UTF8.GetString(Convert.FromBase64String(notice));
            XmlDocument? xml = new XmlDocument();
            xml.LoadXml(returnString);
            SignatureAlgorithm = xml?.DocumentElement?.SelectSingleNode("Signature-Algorithm")?.InnerText ?? "";
            //Sping包编码不规范，被迫放在Message外面，这个验证Sping包的时候才能通过，包的处理应该传入SPing包的时候Message外面的Signature，里面的Signature统一无效
            Signature = xml?.DocumentElement?.SelectSingleNode("Signature")?.InnerText ?? "";
            var message = xml?.DocumentElement?.SelectSingleNode("Message");
            // The unmodified inner XML of Message is the text later checked against Signature.
            verifySignValue = message?.InnerXml ?? "";
            var JsonString = JsonConvert.SerializeXmlNode(message);
            // SerializeXmlNode wraps the node as {"Message":...}, so this step unwraps to the
            // node's content.
            Message = JToken.Parse(JsonString).Value<JToken>("Message");
        }

        public string SignatureAlgorithm { get; private set; }

        public string Signature { get; set; }

        public JToken Message
        {
            get;set;
        }

        /// <summary>
        /// ABCPay响应通知是否验签
        /// </summary>
        public bool SignVerify
        {
            get;
            internal set;
        }

        private string verifySignValue;


        public bool VerifySign(string file)
        {
            var s = Convert.FromBase64String(Signature);
            return ABCTools.VerifySign(file, verifySignValue, Signature);
        }

        /// <summary>
        /// With a null or empty path the whole Message is mapped; otherwise SelectToken picks a
        /// sub-node such as "TrxResponse".
        /// </summary>
        public T GetResult<T>(string path = null)
        {
            if (string.IsNullOrEmpty(path))
            {
                return Message.ToObject<T>();
            }
            else
            {
                return Message.SelectToken(path).ToObject<T>();
            }
        }
        /// <summary>
        /// Maps the verification outcome to a status code and body: false gives (400, "error"),
        /// true gives (200, "success").
        /// </summary>
        internal (int, string) HandleResult(bool succeed)
        {
            if (!succeed)
                return (400, "error");
            return (200, "success");
        }
    }
}
