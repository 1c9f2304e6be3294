/*
 * Builds the JSON body for placing an order. Callers set typed values marked JsonIgnore: PayAmount
 * and PayExpire as ints, and PayType as an enum. Read-only lowercase twins turn these into wire
 * strings when Newtonsoft serializes. payAmount divides by 100 and keeps two decimals, so 1234
 * becomes "12.34" and 5 becomes "0.05". payExpire is the integer's text, "0" when unset. payType
 * maps the enum to "01" or "02". trxChannel is always "09". For combined orders, SubOrderList
 * carries PlaceSubOrder entries under short keys, and each entry converts its own amount the same
 * way.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace QuasaRio.Payment.ICBCPay.Models.Payment
{
#pragma warning disable CS1591
    /// <summary>
    /// Amounts convert without rounding because an int divided by 100 as a decimal is exact.
    /// ToString("0.00") uses the current thread culture, so the decimal separator follows that
    /// culture.
    /// </summary>
    public class PlaceOrderRequest
    {
        /// <summary>
        /// The setter is internal, so callers outside this assembly cannot supply appId; it stays
        /// unset unless assembly code assigns it.
        /// </summary>
        [JsonProperty("appId")]
        public string AppID { get; internal set; }

        [JsonProperty("outVendorId")]
        public string OutVendorID { get; set; }

        [JsonProperty("outUserId")]
        public string OutUserID { get; set; }

        /// <summary>
        /// 立即检测异步通知消息真实性URL
        /// </summary>
        [JsonProperty("notifyUrl")]
        public string NotifyUrl { get; set; }

        /// <summary>
        /// 商户唯一订单号
        /// </summary>
        [JsonProperty("outOrderId")]
        public string OutOrderID { get; set; }

        /// <summary>
        /// 商户商品ID
        /// </summary>
        [JsonProperty("goodsId")]
        public string GoodsID { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        [JsonProperty("goodsName")]
        public string GoodsName { get; set; }

        /// <summary>
        /// 消息认证码
        /// </summary>
        [JsonProperty("mac")]
        public string Mac { get; set; }

        [JsonProperty("trxIp")]
        public string TrxIP { get; set; }

        [JsonProperty("trxIpCity")]
        public string TrxIpCity { get; set; }

        /// <summary>
        /// 交易渠道
        /// </summary>
        [JsonProperty("trxChannel")]
        public string TrxChannel { get => "09"; }

        /// <summary>
        /// 支付金额
        /// </summary>
        [JsonProperty("payAmount")]
        public string payAmount { get => (((decimal)PayAmount) / 100).ToString("0.00"); }

        /// <summary>
        /// 支付金额
        /// </summary>
        [JsonIgnore]
        public int PayAmount { get; set; }

        /// <summary>
        /// 可传空，交易规定费率介于商户和工行之间
        /// </summary>
        [JsonProperty("subMerRateWx")]
        public string SubMerRateWx { get; set; }

        /// <summary>
        /// 可传空，交易规定费率介于商户和工行之间
        /// </summary>
        [JsonProperty("subMerRateZfb")]
        public string SubMerRateZfb { get; set; }

        /// <summary>
        /// 可传空，交易规定费率介于商户和工行之间
        /// </summary>
        [JsonProperty("subMerRateOwn")]
        public string SubMerRateOwn { get; set; }

        /// <summary>
        /// 可传空，交易规定费率介于商户和工行之间
        /// </summary>
        [JsonProperty("subMerRateOther")]
        public string SubMerRateOther { get; set; }

        /// <summary>
        /// 更新orderinfo的varNote字段
        /// </summary>
        [JsonProperty("varNote")]
        public string VarNote { get; set; }


        /// <summary>
        /// 订单过期时间
        /// </summary>
        [JsonProperty("payExpire")]
        public string payExpire { get => PayExpire.ToString(); }

        /// <summary>
        /// 订单过期时间
        /// </summary>
        [JsonIgnore]
        public int PayExpire { get; set; }

        /// <summary>
        /// 订单类型
        /// </summary>
        [JsonProperty("payType")]
        public string payType
        {
            // Computed on every read, so changing PayType at any point before serialization
            // changes the code that is sent.
            get
            {
                // Because this starts as "01", any PayType value not matched below still
                // serializes as the single-order code. That includes an integer cast to the enum
                // outside its defined members.
                string p = "01";
                switch (PayType)
                {
                    // 单订单 gives "01", the same value as the fallback.
                    case PayType.单订单:
                        p = "01";
                        break;
                    // 多订单合并 is the only value that yields "02".
                    case PayType.多订单合并:
                        p = "02";
                        break;
                }
                return p;
            }
        }

        /// <summary>
        /// Kept out of the JSON; only the payType string derived from it is sent.
        /// </summary>
        [JsonIgnore]
        public PayType PayType { get; set; }

        /// <summary>
        /// 商户交易流水号
        /// </summary>
        [JsonProperty("outBusinessCode")]
        public string OutBusinessCode { get; set; }

        /// <summary>
        /// 条码支付编码方式
        /// </summary>
        [JsonProperty("codeType")]
        public string CodeType { get; set; }

        /// <summary>
        /// 支付完成后自动确认参数
        /// </summary>
        [JsonProperty("autoConfirm")]
        public string AutoConfirm { get; set; }

        /// <summary>
        /// 单订单固定佣金交易备份商户额外信息字段
        /// </summary>
        [JsonProperty("multiFixedCommission")]
        public string MultiFixedCommission { get; set; }

        /// <summary>
        /// 多订单号
        /// </summary>
        [JsonProperty("subOrders")]
        public List<PlaceSubOrder> SubOrderList { get; set; }
    }

    /// <summary>
    /// One entry of subOrders, serialized with abbreviated keys such as oI, gI and pA instead of
    /// the parent's full names. pA is computed from SubPayAmount exactly as payAmount is, so 250
    /// becomes "2.50". Renaming a JsonProperty key here changes the wire format.
    /// </summary>
    public class PlaceSubOrder
    {
        /// <summary>
        /// 商户唯一订单号
        /// </summary>
        [JsonProperty("oI")]
        public string SubOutOrderID { get; set; }

        /// <summary>
        /// Vendor id for this one sub-order under key oV, set per entry and separate from the
        /// parent's outVendorId.
        /// </summary>
        [JsonProperty("oV")]
        public string SubOutVendorID { get; set; }

        /// <summary>
        /// 商品ID
        /// </summary>
        [JsonProperty("gI")]
        public string SubGoodsID { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        [JsonProperty("gN")]
        public string SubGoodsName { get; set; }

        /// <summary>
        /// 支付金额
        /// </summary>
        [JsonProperty("pA")]
        public string subPayAmount { get => (((decimal)SubPayAmount) / 100).ToString("0.00"); }

        /// <summary>
        /// 支付金额
        /// </summary>
        [JsonIgnore]
        public int SubPayAmount { get; set; }

        /// <summary>
        /// 可传空，交易规定费率介于商户和工行之间
        /// </summary>
        [JsonProperty("rW")]
        public string SubMerRateWx { get; set; }

        /// <summary>
        /// 可传空，交易规定费率介于商户和工行之间
        /// </summary>
        [JsonProperty("rZ")]
        public string SubMerRateZfb { get; set; }

        /// <summary>
        /// 可传空，交易规定费率介于商户和工行之间
        /// </summary>
        [JsonProperty("rOW")]
        public string SubMerRateOwn { get; set; }

        /// <summary>
        /// 可传空，交易规定费率介于商户和工行之间
        /// </summary>
        [JsonProperty("rOT")]
        public string SubMerRateOther { get; set; }

        /// <summary>
        /// 更新orderinfo的varNote字段
        /// </summary>
        [JsonProperty("vN")]
        public string SubVarNote { get; set; }
        /// <summary>
        /// 支付完成后自动确认参数
        /// </summary>
        [JsonProperty("iW")]
        public string SubAutoConfirm { get; set; }

        /// <summary>
        /// 单订单固定佣金交易备份商户额外信息字段
        /// </summary>
        [JsonProperty("mFC")]
        public string SubMultiFixedCommission { get; set; }
    }
#pragma warning restore CS1591
}
