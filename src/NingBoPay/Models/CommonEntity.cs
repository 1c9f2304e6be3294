/*
 * Carries an encrypted message as three strings: a signature, the payload and the encrypted
 * payload key. CreateEncrypt serializes an object, AES-encrypts it, signs its SHA-256 hash and
 * encrypts the AES key with AES or RSA; Decrypt reverses this and verifies the signature, throwing
 * on any mismatch. ConvertToResult decrypts and then reads a property from the JSON, while
 * ToResult reads ScrtData as it stands, so it needs an instance already returned by Decrypt.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Security.Cryptography;
using System.Text;

namespace QuasaRio.Payment.NingBoPay.Models
{
    /// <summary>
    /// 响应报文
    /// </summary>
    public class CommonEntity
    {
        //签名
        public string ScrtSgn { get; set; } = string.Empty;
        //响应报文
        public string ScrtData { get; set; } = string.Empty;
        //加密秘钥
        public string ScrtKey { get; set; } = string.Empty;

        /// <summary>
        /// Overwrites ScrtKey on this instance with the RSA-decrypted key, then uses that one
        /// string as both AES key and sign key, so a 16-character key takes the hash-comparison
        /// branch.
        /// </summary>
        internal CommonEntity? Decrypt(string privateKey)
        {
            //解密密钥
            ScrtKey = SafetyTools.RSADecrypt(ScrtKey, privateKey);
            return Decrypt(ScrtKey, ScrtKey);
        }
        internal CommonEntity? Decrypt(string aesKey, string signKey)
        {
            // Works on a copy, so this instance keeps its ciphertext, which is what the error
            // messages print.
            var result = new CommonEntity
            {
                ScrtData = ScrtData,
                ScrtKey = ScrtKey,
                ScrtSgn = ScrtSgn
            };
            if (string.IsNullOrEmpty(result.ScrtData) || string.IsNullOrEmpty(result.ScrtSgn))
            {
                throw new Exception("请求响应解析失败:" + ToString());
            }
            //解密响应数据   
            result.ScrtData = SafetyTools.AesDecrypt(result.ScrtData, aesKey);
            // A 16-character sign key means the signature is AES over the SHA-256 of the
            // plaintext, checked by re-encrypting and comparing base64 strings, which works
            // because AesEncrypt is deterministic; any other length is used as an RSA public key.
            var isAES = signKey.Length == 16;
            if (isAES)
            {
                //签名校验
                if (!SafetyTools.AesEncrypt(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(result.ScrtData)), signKey).Equals(result.ScrtSgn))
                {
                    throw new Exception("签名校验失败:" + ToString());
                }
            }
            else
            {
                // In this branch the signature is itself AES-encrypted with the payload key, so it
                // is decrypted before RSA verification.
                result.ScrtSgn = SafetyTools.AesDecrypt(result.ScrtSgn, aesKey);
                if (!SafetyTools.RSAVerifySign(result.ScrtData, result.ScrtSgn, signKey))
                {
                    throw new Exception("签名校验失败:" + ToString());
                }
            }
            return result;
        }
        internal T? ConvertToResult<T>(string aesKey, string signKey, string propertyName = "Data")
        {
            var entity = Decrypt(aesKey, signKey);
            var jo = JToken.Parse(entity.ScrtData);
            if (string.IsNullOrEmpty(propertyName))
                return jo.ToObject<T>();
            var result = jo.Value<JToken>(propertyName);
            if (result != null)
                return result.ToObject<T>();
            // A missing property yields default(T), such as null for reference types, instead of
            // an exception.
            return default;
        }

        internal T? ToResult<T>(string propertyName = "Data")
        {
            var jo = JToken.Parse(ScrtData);
            if (string.IsNullOrEmpty(propertyName))
                return jo.ToObject<T>();
            var result = jo.Value<JToken>(propertyName);
            if (result != null)
                return result.ToObject<T>();
            return default;
        }

        internal static CommonEntity CreateEncrypt(object data, string scrtSgnEncryptKey, string scrtDataEncryptKey, string scrtKeyEncryptKey)
        {
            var content = JsonConvert.SerializeObject(data, new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore });
            // Mirrors Decrypt: a 16-character key encrypts the data key with AES, any other is
            // used as an RSA public key.
            var isAES = scrtKeyEncryptKey.Length == 16;

            return new CommonEntity()
            {
                ScrtSgn = SafetyTools.AesEncrypt(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(content)), scrtSgnEncryptKey),
                ScrtData = SafetyTools.AesEncrypt(content, scrtDataEncryptKey),
                ScrtKey = isAES ? SafetyTools.AesEncrypt(scrtDataEncryptKey, scrtKeyEncryptKey) : SafetyTools.RSAEncrypt(scrtDataEncryptKey, scrtKeyEncryptKey)
            };
        }

        public static CommonEntity Create(string json)
        {
            // JSON that deserializes to null, such as the literal null, gives an empty instance
            // instead.
            return JsonConvert.DeserializeObject<CommonEntity>(json) ?? new CommonEntity();
        }
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
