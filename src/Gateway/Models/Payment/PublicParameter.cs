/*
 * Envelope for gateway messages: merchant number, business payload encrypted with the merchant
 * key, and an MD5 signature over those two fields. CreateResult encrypts and then signs. A
 * receiver checks VerifySign on the Data it received before GetBusinessData decrypts and
 * deserializes it.
 */
using Newtonsoft.Json;
using QuasaRio.Payment.Gateway;

namespace QuasaRio.Payment.Gateway.Models.Payment
{
    public class PublicParameter
    {
        public string MerchantNo { get; set; }
        public string Data { get; set; }
        public string Sign { get; set; }

        public T GetBusinessData<T>(string merchantKey)
        {
            return JsonConvert.DeserializeObject<T>(GatewayTools.Decode(Data, merchantKey));
        }

        /// <summary>
        /// 验证签名
        /// </summary>
        /// <param name="merchantKey">商户密钥</param>
        /// <returns>验签成功返回true 验签失败返回false</returns>
        public bool VerifySign(string merchantKey)
        {
            // Signs an anonymous object, so the hashed text is Data=...&MerchantNo=...&Key=....
            // The comparison is case-sensitive against the stored uppercase Sign.
            if (GatewayTools.Sign(new { MerchantNo, Data }, merchantKey).ToUpper() == this.Sign)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static PublicParameter CreateResult<T>(string merchantNo, string merchantKey, T data)
        {
            PublicParameter pp = new PublicParameter();
            pp.MerchantNo = merchantNo;
            pp.Data = GatewayTools.Encrypt(JsonConvert.SerializeObject(data), merchantKey);
            pp.Sign = GatewayTools.Sign(new { MerchantNo = merchantNo, pp.Data }, merchantKey);
            return pp;
        }
    }
}
