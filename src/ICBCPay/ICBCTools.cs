/*
 * Turns a request object into signed form fields and checks response signatures with RSA and
 * PKCS#1 v1.5 padding. GetParameter flattens the envelope into key/value pairs and passes them to
 * the list overload of Sign. That overload builds the text to sign from the URL path and the
 * sorted, non-empty pairs, and the signature is then appended as "sign". The string overload of
 * Sign and VerifySign work on ready-made strings, and their default hashes differ: SHA-256 for
 * signing and SHA-1 for verifying.
 */
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;

namespace QuasaRio.Payment.ICBCPay;

public static class ICBCTools
{
    internal static List<KeyValuePair<string, string>> GetParameter(string apiUrl, object parameter, string privateKey)
    {
        // Serializing first applies the JsonProperty names and JsonIgnore rules. Only top-level
        // properties become pairs, so a nested object such as the envelope's content is sent as
        // the JSON text that JToken.ToString produces.
        var baseParameter = JObject.Parse(JsonConvert.SerializeObject(parameter)).Properties()
            .Select(p => new KeyValuePair<string, string>(p.Name, p.Value.ToString())).ToList();
        string sign = Sign(apiUrl, baseParameter, privateKey);
        // Added after signing, so the signature never covers itself.
        baseParameter.Add(new KeyValuePair<string, string>("sign", sign));
        return baseParameter;
    }

    internal static string Sign(string apiUrl, List<KeyValuePair<string, string>> parameter, string privateKey)
    {
        var signParameters = parameter.Where(p => !string.IsNullOrEmpty(p.Value)).OrderBy(s => s.Key);
        // Example: pairs b=2, a=1 and c="" for a URL whose path is /x/V1 give "/x/V1?a=1&b=2".
        // Values are not URL-encoded here, and empty ones are left out of the signed text even
        // though they are still sent.
        var signString = new Uri(apiUrl).LocalPath + "?" + string.Join("&", signParameters.Select(p => $"{p.Key}={p.Value}").ToList());
        using (RSA rsa = RSA.Create())
        {
            rsa.FromXmlString(RSAHelper.RSAPrivateKeyToDotNet(privateKey));
            var result = rsa.SignData(Encoding.UTF8.GetBytes(signString), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return Convert.ToBase64String(result);
        }
    }

    internal static string Sign(string strToSign, string privateKey, HashAlgorithmName hashAlgorithm = default)
    {
        // A default HashAlgorithmName has a null Name, which is how an omitted argument is
        // detected.
        if (string.IsNullOrEmpty(hashAlgorithm.Name))
        {
            hashAlgorithm = HashAlgorithmName.SHA256;
        }
        using (RSA rsa = RSA.Create())
        {
            rsa.FromXmlString(RSAHelper.RSAPrivateKeyToDotNet(privateKey));
            var result = rsa.SignData(Encoding.UTF8.GetBytes(strToSign), hashAlgorithm, RSASignaturePadding.Pkcs1);
            return Convert.ToBase64String(result);
        }
    }

    public static bool VerifySign(string content, string sign, string publicKey, HashAlgorithmName hashAlgorithm = default)
    {
        if (string.IsNullOrEmpty(hashAlgorithm.Name))
        {
            hashAlgorithm = HashAlgorithmName.SHA1;
        }
        using (RSA rsa = RSA.Create())
        {
            rsa.FromXmlString(RSAHelper.RSAPublicKeyToDotNet(publicKey));
            byte[] data = Encoding.UTF8.GetBytes(content);
            byte[] value = Convert.FromBase64String(sign);
            return rsa.VerifyData(data, value, hashAlgorithm, RSASignaturePadding.Pkcs1);
        }
    }
}
