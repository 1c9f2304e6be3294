/*
 * Parses a JSON reply with a top-level "MSG" object. It takes the signature fields from inside
 * MSG, falling back to the top level when they are empty. It keeps the compact text of MSG.Message
 * both for verification and as the Message token that GetResult maps.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace QuasaRio.Payment.ABCPay.Models.BaseModels
{
    /// <summary>
    /// 支付目标查询应答抽象实体
    /// </summary>
    public class BaseResult
    {
        public BaseResult(string json)
        {
           var jsonToken = JToken.Parse(json);
           var msg = jsonToken.Value<JToken>("MSG");
           SignatureAlgorithm = msg.Value<string>("Signature-Algorithm");
           Signature = msg.Value<string>("Signature");
            //Sping包编码不规范，被迫放在Message外面，这个验证Sping包的时候才能通过，包的处理应该传入SPing包的时候Message外面的Signature，里面的Signature统一无效
           if (string.IsNullOrEmpty(SignatureAlgorithm))
           {
                SignatureAlgorithm = jsonToken.Value<string>("Signature-Algorithm");
           }
            if (string.IsNullOrEmpty(Signature))
            {
                Signature = jsonToken.Value<string>("Signature");
            }


            // Formatting.None makes the compact string that is passed unchanged to
            // ABCTools.VerifySign.
            verifySignValue = msg.Value<JToken>("Message").ToString(Formatting.None);
           // Re-parsing gives Message a token built from exactly the verified text.
           Message = JToken.Parse(verifySignValue);
        }
        private string verifySignValue;

        public string SignatureAlgorithm { get; private set; }

        public string Signature { get; set; }

        public JToken Message
        {
            get;set;
        }

        /// <summary>
        /// 验证签名
        /// </summary>
        /// <param name="file">RSA2公钥文件路径</param>
        /// <returns></returns>
        public bool VerifySign(string file)
        {
            var s = Convert.FromBase64String(Signature);
            // Passes the key file path, the stored compact Message text and the Base64 signature.
            return ABCTools.VerifySign(file, verifySignValue, Signature);
        }

        /// <summary>
        /// An empty path maps all of Message; "TrxResponse" maps just that node.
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
         
    }
}
