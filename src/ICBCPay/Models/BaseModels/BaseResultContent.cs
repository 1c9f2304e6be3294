using Newtonsoft.Json;

namespace QuasaRio.Payment.ICBCPay.Models.BaseModels;

/// <summary>
/// 响应内容
/// </summary>
public class BaseResultContent
{
    /// <summary>
    /// 返回信息
    /// </summary>
    [JsonProperty("return_msg")]
    public string ReturnMsg { get; set; }

    /// <summary>
    /// 返回码
    /// </summary>
    [JsonProperty("return_code")]
    public string ReturnCode { get; set; }

    /// <summary>
    /// 全局唯一，且每次请求均不能相同。
    /// </summary>
    [JsonProperty("msg_id")]
    public string MsgID { get; set; }


    /// <summary>
    /// 是否成功
    /// </summary>
    [JsonIgnore]
    public Boolean IsSucceed => ReturnCode == "0";
}
