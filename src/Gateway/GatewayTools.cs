/*
 * Gateway encryption and MD5 signing. Encrypt and Decode are inverses: both use DES-CBC with PKCS7
 * padding, split the merchant key into IV and key, and carry the ciphertext as URL-encoded Base64.
 * Sign turns a dictionary or an object's properties into sorted key=value pairs and appends the
 * merchant key. It then returns an uppercase MD5 hex digest from GetMD5String.
 */
using Newtonsoft.Json;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace QuasaRio.Payment.Gateway
{
    /// <summary>
    /// 网关支付加解密
    /// </summary>
    public class GatewayTools
    {
        #region 加密

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="EncryptString">待加密的密文</param>
        /// <param name="Key">加密密钥</param>
        public static string Encrypt(string EncryptString, string Key)
        {
            try
            {
                // Key needs at least 32 characters: characters 24 to 31 feed the DES key and
                // characters 0 to 23 the IV argument. With a shorter Key, Substring throws, and
                // the catch rethrows that as a CryptographicException.
                var rgbKey = Encoding.UTF8.GetBytes(Key.Substring(24, 8));
                var rgbIV = Encoding.UTF8.GetBytes(Key.Substring(0, 24));
                var byteEncryptString = Encoding.UTF8.GetBytes(EncryptString);
                //声明一个使用DES算法的加密服务提供者对象
                using var desProvider = new DESCryptoServiceProvider();
                desProvider.Mode = CipherMode.CBC;
                desProvider.Padding = PaddingMode.PKCS7;
                //声明缓存
                var stream = new MemoryStream();
                //声明加密流
                using var transform = desProvider.CreateEncryptor(rgbKey, rgbIV);
                using var cryStream = new CryptoStream(stream, transform, CryptoStreamMode.Write);
                //写入加密流
                cryStream.Write(byteEncryptString, 0, byteEncryptString.Length);
                // FlushFinalBlock writes the padded last block before stream.ToArray is read;
                // without it the final block would be missing. For example, a 5-byte input pads to
                // 8 bytes, giving 12 Base64 characters.
                cryStream.FlushFinalBlock();

                // URL encoding escapes Base64's '+', '/' and '=' so the text survives in a query
                // string or form field.
                return HttpUtility.UrlEncode(Convert.ToBase64String(stream.ToArray()), Encoding.UTF8);
            }
            catch (Exception e)
            {
                throw new CryptographicException("加密失败", e);
            }
        }

        #endregion

        #region 解密

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="DecryptString">待解密的密文</param>
        /// <param name="Key">解密密钥</param>
        public static string Decode(string DecryptString, string Key)
        {
            try
            {
                // Expects the URL-encoded form that Encrypt returns. Decoding restores the Base64
                // text, and the key is then split the same way as in Encrypt.
                DecryptString = HttpUtility.UrlDecode(DecryptString, Encoding.UTF8);

                var rgbKey = Encoding.UTF8.GetBytes(Key.Substring(24, 8));
                var rgbIV = Encoding.UTF8.GetBytes(Key.Substring(0, 24));
                byte[] byteEncryptString = Convert.FromBase64String(DecryptString);
                //声明一个解密服务提供者对象
                using var desProvider = new DESCryptoServiceProvider();
                desProvider.Mode = CipherMode.CBC;
                desProvider.Padding = PaddingMode.PKCS7;
                //声明缓存
                var stream = new MemoryStream();
                //声明解密流
                using var transform = desProvider.CreateDecryptor(rgbKey, rgbIV);
                using var cryStream = new CryptoStream(stream, transform, CryptoStreamMode.Write);
                //写入解密流
                cryStream.Write(byteEncryptString, 0, byteEncryptString.Length);
                cryStream.FlushFinalBlock();

                return Encoding.UTF8.GetString(stream.ToArray());
            }
            catch (Exception e)
            {
                throw new CryptographicException("解密失败", e);
            }
        }

        #endregion

        #region 签名

        /// <summary>
        /// 签名
        /// </summary>
        /// <param name="ReturnValue">待签名参数集合</param>
        /// <param name="MerchantKey">商户密钥</param>
        public static string Sign(Dictionary<string, object> ReturnValue, string MerchantKey)
        {
            //词典排序,字典key排序 并拼接
            var dicKeys = new List<string>();
            foreach (var key in ReturnValue.Keys)
            {
                // The Sign entry is excluded and null values are skipped, so a null field and an
                // absent field produce the same signature.
                if (key != "Sign")
                {
                    //value不等于null 拼接
                    if (ReturnValue[key] != null)
                    {
                        var typeBase = ReturnValue[key].GetType();
                        //判断类型
                        if ((typeBase != typeof(object) && Type.GetTypeCode(typeBase) == TypeCode.Object) || typeBase.BaseType == typeof(Enum))
                        {
                            dicKeys.Add(key + "=" + JsonConvert.SerializeObject(ReturnValue[key]));
                        }
                        else
                        {
                            //判断Key的value是否为空
                            if (!string.IsNullOrEmpty(ReturnValue[key].ToString()))
                                dicKeys.Add(key + "=" + ReturnValue[key].ToString());
                        }
                    }
                }
            }
            //词典排序
            dicKeys.Sort((a, b) => string.CompareOrdinal(a, b));
            //拼接
            string signStr = string.Join("&", dicKeys);
            //拼接Key
            signStr += "&Key=" + MerchantKey;

            return GetMD5String(signStr).ToUpper();
        }

        /// <summary>
        /// 对象签名 属性参与
        /// </summary>
        /// <param name="Model">对象</param>
        /// <param name="MerchantKey">商户密钥</param>
        /// <returns></returns>
        public static string Sign(object Model, string MerchantKey)
        {
            //模型到词典
            var dictionary = new Dictionary<string, object>();
            // ExpandoObject is matched by type name and read as a dictionary. Other objects
            // contribute their public properties, and a null Model signs an empty set.
            if (Model != null && Model.GetType().Name == "ExpandoObject")
            {
                var eo = Model as IDictionary<string, object>;
                foreach (var key in eo.Keys)
                {
                    if (!dictionary.Keys.Contains(key))
                        dictionary.Add(key, eo[key]);
                }
            }
            else if (Model != null)
            {
                var propertys = Model.GetType().GetProperties();
                foreach (PropertyInfo p in propertys)
                {
                    // The check keeps the first of two properties that share a name, so Add cannot
                    // throw on a duplicate.
                    if (!dictionary.Keys.Contains(p.Name))
                        dictionary.Add(p.Name, p.GetValue(Model));
                }
            }
            return Sign(dictionary, MerchantKey);
        }
        /// <summary>
        /// MD5加密
        /// </summary>
        /// <param name="SignData"></param>
        /// <returns></returns>
        public static string GetMD5String(string SignData)
        {
            byte[] bytes = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(SignData));
            var result = new StringBuilder();
            for (int i = 0; i < bytes.Length; i++)
            {
                // x2 gives two lowercase hex digits per byte, 32 characters for MD5's 16 bytes.
                result.Append(bytes[i].ToString("x2"));
            }

            return result.ToString();
        }
        #endregion
    }
}
