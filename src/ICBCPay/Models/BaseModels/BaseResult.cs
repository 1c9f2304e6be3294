using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace QuasaRio.Payment.ICBCPay.Models.BaseModels;

/// <summary>
/// API公用response返回数据类
/// </summary>
public class BaseResult<T>
{
    /// <summary>
    /// 验签数据，对<see cref="Content"/>的RSA2签名结果。
    /// </summary>
    private string verifySignValue;

    /// <summary>
    /// 构造返回的数据
    /// </summary>
    /// <param name="json"></param>
    public BaseResult(String json)
    {
        JToken json_parse = JToken.Parse(json);

        Sign = json_parse.Value<string>("sign");

        // The signature is checked against the raw response_biz_content text, from its opening
        // brace to the last closing brace before "sign". It throws if either is absent.
        int start = json.IndexOf('{', json.IndexOf("\"response_biz_content\""));
        verifySignValue = json[start..(json.LastIndexOf('}', json.LastIndexOf("\"sign\"")) + 1)];

        // Content is filled in even when the signature is wrong, so call VerifySign before relying
        // on it.
        Content = json_parse.Value<JToken>("response_biz_content").ToObject<T>();
    }

    /// <summary>
    /// 签名
    /// </summary>
    public String Sign { get; private set; }

    /// <summary>
    /// 响应内容，具体业务响应请参照具体响应类。
    /// </summary>
    public T Content { get; private set; }


    /// <summary>
    /// 验证签名数据是否正确。
    /// 如果签名验证不正确，那么，工行发送的信息可能存在安全隐患，应该认定该次数据不可靠，以防遭受攻击。
    /// </summary>
    /// <param name="iCBCPublicKey">工行公钥</param>
    /// <returns></returns>
    public Boolean VerifySign(String iCBCPublicKey)
    {
        return ICBCTools.VerifySign(verifySignValue, Sign, iCBCPublicKey);
    }
}
