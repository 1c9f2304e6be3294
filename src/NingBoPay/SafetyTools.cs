/*
 * Static AES and RSA helpers behind CommonEntity's encryption, signing and verification, plus a
 * builder for HTTP request bodies. The AES routines use CBC with PKCS7 padding, a fixed all-zero
 * IV and the UTF-8 bytes of the key string, and exchange ciphertext as base64. The RSA routines
 * convert key strings to XML form through RSAHelper and use PKCS#1 v1.5 padding, with SHA-256 for
 * signatures. GetRequestContent ties these together through CommonEntity.CreateEncrypt.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using QuasaRio.Payment.NingBoPay.Models;

namespace QuasaRio.Payment.NingBoPay
{
    static class SafetyTools
    {
        /// <summary>
        /// AES解密
        /// </summary>
        /// <param name="content"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        internal static string AesDecrypt(string content, string key)
        {
            // Input must be base64; anything else throws FormatException.
            byte[] toDecryptArray = Convert.FromBase64String(content);
            using var aes = Aes.Create();
            // The key's UTF-8 byte count must be 16, 24 or 32, giving AES-128, -192 or -256; other
            // lengths throw on assignment.
            aes.Key = Encoding.UTF8.GetBytes(key);
            aes.Mode = CipherMode.CBC;
            // A fixed IV makes encryption deterministic: the same key and text always give the
            // same base64, which the signature checks in CommonEntity depend on.
            aes.IV = new byte[16];
            aes.Padding = PaddingMode.PKCS7;
            using ICryptoTransform cTransform = aes.CreateDecryptor();
            // A wrong key usually surfaces here as a CryptographicException from invalid padding.
            byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
            return Encoding.UTF8.GetString(resultArray);
        }

        /// <summary>
        /// AES加密
        /// </summary>
        /// <param name="content"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        internal static string AesEncrypt(string content, string key)
        {
            byte[] data = Encoding.UTF8.GetBytes(content);
            return AesEncrypt(data, key);
        }
        /// <summary>
        /// Byte overload used for raw SHA-256 digests: 32 bytes plus a full 16-byte PKCS7 block
        /// give 48 bytes, or 64 base64 characters.
        /// </summary>
        internal static string AesEncrypt(byte[] val, string key)
        {
            using var aes = Aes.Create();
            aes.Key = Encoding.UTF8.GetBytes(key);
            aes.Mode = CipherMode.CBC;
            aes.IV = new byte[16];
            aes.Padding = PaddingMode.PKCS7;
            using ICryptoTransform cTransform = aes.CreateEncryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(val, 0, val.Length);
            return Convert.ToBase64String(resultArray);
        }

        /// <summary>
        /// RSA私钥签名
        /// </summary>
        /// <param name="content"></param>
        /// <param name="privateKey"></param>
        /// <returns></returns>
        internal static string RSASign(string content, string privateKey)
        {
            var hash = SHA256.Create();
            // Hashing first and then calling SignHash gives an RSA PKCS#1 v1.5 signature over the
            // SHA-256 of the UTF-8 text.
            byte[] dataHashBytes = hash.ComputeHash(Encoding.UTF8.GetBytes(content));
            using (RSA rsa = RSA.Create())
            {
                rsa.FromXmlString(RSAHelper.RSAPrivateKeyToDotNet(privateKey));
                return Convert.ToBase64String(rsa.SignHash(dataHashBytes, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
            }
        }

        /// <summary>
        /// RSA公钥验签
        /// </summary>
        /// <param name="content"></param>
        /// <param name="sign"></param>
        /// <param name="publicKey"></param>
        /// <returns></returns>
        internal static bool RSAVerifySign(string content, string sign, string publicKey)
        {
            // Any failure, such as bad base64 or an unreadable key, returns false instead of
            // throwing, so callers see a failed check.
            try
            {
                using (RSA rsa = RSA.Create())
                {
                    byte[] bytes = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(content));
                    rsa.FromXmlString(RSAHelper.RSAPublicKeyToDotNet(publicKey));
                    return rsa.VerifyHash(bytes, Convert.FromBase64String(sign), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                }
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// 公钥加密
        /// </summary>
        /// <param name="content"></param>
        /// <param name="publicKey"></param>
        /// <returns></returns>
        internal static string RSAEncrypt(string content, string publicKey)
        {
            return Convert.ToBase64String(RSAEncrypt(Encoding.Default.GetBytes(content), publicKey));
        }
        internal static string RSADecrypt(string content, string privateKey)
        {
            byte[] buf = Convert.FromBase64String(content);
            return Encoding.UTF8.GetString(RSADecrypt(buf, privateKey));
        }
        internal static byte[] RSAEncrypt(byte[] content, string publicKey)
        {
            using (RSA rsa = RSA.Create())
            {
                rsa.FromXmlString(RSAHelper.RSAPublicKeyToDotNet(publicKey));
                // PKCS#1 v1.5 limits the plaintext to the key size in bytes minus 11, for example
                // 245 bytes with a 2048-bit key, enough for a short AES key string.
                return rsa.Encrypt(content, RSAEncryptionPadding.Pkcs1);
            }
        }
        internal static byte[] RSADecrypt(byte[] content, string privateKey)
        {
            using (RSA rsa = RSA.Create())
            {
                rsa.FromXmlString(RSAHelper.RSAPrivateKeyToDotNet(privateKey));
                return rsa.Decrypt(content, RSAEncryptionPadding.Pkcs1);
            }
        }

        /// <summary>
        /// Builds the JSON body: wraps the head and data as {Head, Data}, encrypts it with
        /// CreateEncrypt, then also copies the head's fields into content headers.
        /// </summary>
        internal static StringContent GetRequestContent(string appKey, string privateKey, object data, string scrtSgnEncryptKey, string scrtDataEncryptKey, string scrtKeyEncryptKey, string appToken = "")
        {
            var head = new RequestHead(appKey, privateKey, appToken);
            var request = CommonEntity.CreateEncrypt(new { Head = head, Data = data }, scrtSgnEncryptKey, scrtDataEncryptKey, scrtKeyEncryptKey).ToString();
            var content = new StringContent(request, Encoding.UTF8, "application/json");
            // Each public RequestHead property becomes a header named after the property; a value
            // that is null or has empty text is skipped.
            typeof(RequestHead).GetProperties().ToList().ForEach(p => {
                var val = p.GetValue(head);
                if (val != null && !string.IsNullOrEmpty(val.ToString()))
                {
                    content.Headers.Add(p.Name, val.ToString());
                }
            });
            return content;
        }
    }
}
