/*
 * Turns base64 DER RSA keys, parsed with BouncyCastle, into the XML key string read by .NET's
 * RSA.FromXmlString. The private-key method expects PKCS#8 and writes all eight CRT fields; the
 * public-key method expects SubjectPublicKeyInfo and writes only the modulus and exponent.
 */
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
namespace QuasaRio.Payment
{
    /// <summary>
    /// RSA证书处理类
    /// </summary>
    public static class RSAHelper
    {
        /// <summary>
        /// PKCS8格式的RSA2私钥转换为.Net用的私钥
        /// </summary>
        /// <param name="privateKey"></param>
        /// <returns></returns>
        public static string RSAPrivateKeyToDotNet(this string privateKey)
        {
            // Input must be bare base64 without PEM header lines, or FromBase64String throws; the
            // cast throws for keys that are not RSA CRT keys. ToByteArrayUnsigned drops any
            // leading sign byte, so each field holds the big-endian magnitude the XML format
            // expects.
            var p = (RsaPrivateCrtKeyParameters)PrivateKeyFactory.CreateKey(Convert.FromBase64String(privateKey));
            return string.Format("<RSAKeyValue><Modulus>{0}</Modulus><Exponent>{1}</Exponent><P>{2}</P><Q>{3}</Q><DP>{4}</DP><DQ>{5}</DQ><InverseQ>{6}</InverseQ><D>{7}</D></RSAKeyValue>",
                Convert.ToBase64String(p.Modulus.ToByteArrayUnsigned()),
                Convert.ToBase64String(p.PublicExponent.ToByteArrayUnsigned()),
                Convert.ToBase64String(p.P.ToByteArrayUnsigned()),
                Convert.ToBase64String(p.Q.ToByteArrayUnsigned()),
                Convert.ToBase64String(p.DP.ToByteArrayUnsigned()),
                Convert.ToBase64String(p.DQ.ToByteArrayUnsigned()),
                Convert.ToBase64String(p.QInv.ToByteArrayUnsigned()),
                Convert.ToBase64String(p.Exponent.ToByteArrayUnsigned()
                ));
        }
        /// <summary>
        /// 公钥转换为.Net用的公钥
        /// </summary>
        /// <param name="publicKey"></param>
        /// <returns></returns>
        public static string RSAPublicKeyToDotNet(this string publicKey)
        {
            // Casts to RsaKeyParameters, so a non-RSA public key throws here.
            var p = (RsaKeyParameters)PublicKeyFactory.CreateKey(Convert.FromBase64String(publicKey));
            return string.Format("<RSAKeyValue><Modulus>{0}</Modulus><Exponent>{1}</Exponent></RSAKeyValue>",
                Convert.ToBase64String(p.Modulus.ToByteArrayUnsigned()),
                Convert.ToBase64String(p.Exponent.ToByteArrayUnsigned())
                );
        }
    }
}
