using Newtonsoft.Json;

namespace QuasaRio.Payment.ICBCPay.Models.BaseModels;

/// <summary>
/// API公用request请求类
/// </summary>
public class BaseRequest<T>
{
    /// <summary>
    /// 应用 ID
    /// </summary>
    [JsonProperty("app_id")]
    public string AppID { get; set; }

    /// <summary>
    /// 全局唯一，且每次请求均不能相同。
    /// 可以使用业务系统订单号等，避免每次都由该SDK自动生成。
    /// </summary>
    [JsonProperty("msg_id")]
    public string MsgID { get; set; }

    /// <summary>
    /// json
    /// </summary>
    [JsonProperty("format")]
    public string Format => "json";

    /// <summary>
    /// UTF-8
    /// </summary>
    [JsonProperty("charset")]
    public string Charset => "UTF-8";

    /// <summary>
    /// 仅支持 RSA2、SM2。
    /// 当小于等于 2048 时，网关根据商户端所传值自动判断验签采用的算法。
    /// 当等于 4096 或 3072 时，网关将会以 RSA2 作为商户验签的加密算法。
    /// </summary>
    [JsonProperty("encrypt_type")]
    public string EncryptType { get; set; }

    /// <summary>
    /// 目前仅支持签名方式为 RSA2。
    /// </summary>
    [JsonProperty("sign_type")]
    public string SignType { get; set; }

    /// <summary>
    /// 发送请求的时间。
    /// 时间格式为：yyyyMMddHHmmssSSS （年月日时分秒毫秒）
    /// 例如：2018010612340000 。 精确到毫秒。
    /// </summary>
    [JsonProperty("timestamp")]
    public string Timestamp { get; set; }

    /// <summary>
    /// 网关开放平台公钥证书序列号
    /// （网关开放平台公私钥不使用 CA 证书的情况下，该字段值为空）
    /// </summary>
    [JsonProperty("ca")]
    public string CA { get; set; }

    /// <summary>
    /// 业务参数，JSON 字符串
    /// </summary>
    [JsonProperty("biz_content")]
    public T Content { get; set; }
}
