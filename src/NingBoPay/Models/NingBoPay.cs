using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace QuasaRio.Payment.NingBoPay.Models
{
    /// <summary>
    /// 标记业务参数需要调用的接口地址
    /// 前端标记的注解:ProductType对应product_Type ProductID对应service_ID ServiceID对应interface_ID
    /// </summary>
    class ProductAttribute : Attribute
    {
        public string ProductType { get; set; } = string.Empty;
        public string ProductID { get; set; } = string.Empty;
        public string ServiceID { get; set; } = string.Empty;
    }

    /// <summary>
    /// 宁波银行支付-请求实体
    /// </summary>
    class RequestHead
    {
        /// <summary>
        /// 开发者APPKey ，由宁行统一分配
        /// </summary>
        public string APP_Key { get; set; } = string.Empty;
        /// <summary>
        /// 随机数
        /// </summary>
        public string Rndm_Num { get; set; } = string.Empty;
        /// <summary>
        /// 软件令牌 由第一步获取得到，变换 见2.1
        /// </summary>
        public string APP_Token { get; set; } = string.Empty;
        /// <summary>
        /// 设备号
        /// </summary>
        public string Eqmt_ID_No { get; set; } = string.Empty;
        /// <summary>
        /// MAC
        /// </summary>
        public string MAC_Adr { get; set; } = string.Empty;
        /// <summary>
        /// IP
        /// </summary>
        public string IP_Adr { get; set; } = string.Empty;
        /// <summary>
        /// 应用版本号
        /// </summary>
        public string APP_VNo { get; set; } = string.Empty;
        /// <summary>
        /// 应用数字签名
        /// </summary>
        public string APP_Sgn { get; set; } = string.Empty;
        /// <summary>
        /// 方式描述(终端类型/操作系统)
        /// </summary>
        public string Txn_ModDsc { get; set; } = string.Empty;
        /// <summary>
        /// SDK版本号 设为 0001
        /// </summary>
        public string SDK_VNo { get; set; } = string.Empty;
        /// <summary>
        /// SDK签名 设为 00
        /// </summary>
        public string SDK_Sgn { get; set; } = string.Empty;
        /// <summary>
        /// API版本号
        /// </summary>
        public string API_VNo { get; set; } = string.Empty;
        /// <summary>
        /// 保留域版本号
        /// </summary>
        public string PD_VNo { get; set; } = string.Empty;
        /// <summary>
        /// 签名字段 见2.2
        /// </summary>
        public string Sgn { get; set; } = string.Empty;
        /// <summary>
        /// 请求流水号
        /// </summary>
        public string Rqs_Jrnl_No { get; set; } = string.Empty;
        /// <summary>
        /// 请求日期
        /// </summary>
        public string Rqs_Dt { get; set; } = string.Empty;
        /// <summary>
        /// 请求时间
        /// </summary>
        public string Rqs_Tm { get; set; } = string.Empty;
        /// <summary>
        /// 接收方账号
        /// </summary>
        public string RcvPrt_AccNo { get; set; } = string.Empty;
        /// <summary>
        /// 支付方账号
        /// </summary>
        public string Pyr_AccNo { get; set; } = string.Empty;
        /// <summary>
        /// 接收方金额
        /// </summary>
        public string RcvPy_Amt { get; set; } = string.Empty;
        /// <summary>
        /// 商户编号
        /// </summary>
        public string Mrch_ID { get; set; } = string.Empty;

        /// <summary>
        /// Builds the common request header. The signature covers the key, nonce, MAC and IP
        /// concatenated in exactly that order, so changing any of those four fields after
        /// construction invalidates Sgn.
        /// </summary>
        public RequestHead(string appKey,string privateKey, string appToken = "")
        {
            this.APP_Key = appKey;
            // Fixed placeholder network identity. It still feeds the signature, so the gateway
            // sees the same values on every request.
            this.IP_Adr = "127.0.0.1";
            this.MAC_Adr = "00-00-00-00-00-00";
            this.Txn_ModDsc = "csharp";
            // A 32-character hex nonce with no dashes, regenerated per header, so two headers
            // never share a signature input.
            this.Rndm_Num = Guid.NewGuid().ToString("N");
            // Date yyyyMMdd and time HHmmss, whatever the current culture.
            this.Rqs_Dt = DateTime.Now.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
            this.Rqs_Tm = DateTime.Now.ToString("HHmmss", System.Globalization.CultureInfo.InvariantCulture);
            this.APP_Token = appToken;
            // Signing runs last, after every signed field has been assigned. Moving it earlier
            // would sign empty strings.
            this.Sgn = SafetyTools.RSASign(this.APP_Key + this.Rndm_Num + this.MAC_Adr + this.IP_Adr,privateKey);
        }
    }
}
