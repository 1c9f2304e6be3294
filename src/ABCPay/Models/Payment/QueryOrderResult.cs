/*
 * Maps an order-query reply. Besides the shared return-code fields, the reply holds Order as a
 * Base64 string. QueryOrder decodes Order each time it is read: it turns the bytes into text with
 * the GB2312 code page and deserializes that JSON into QueryOrder. QueryOrder keeps amounts, dates
 * and status codes as plain strings, exactly as sent, and carries split-account and order-item
 * lists.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using QuasaRio.Payment.ABCPay.Models.BaseModels;

namespace QuasaRio.Payment.ABCPay.Models.Payment
{
    /// <summary>
    /// 订单查询返回抽象实体
    /// </summary>
    public class QueryOrderResult: BaseResultContent
    {
        /// <summary>
        /// Raw Base64 payload of the order details, kept encoded so the decoding happens only on
        /// demand.
        /// </summary>
        public string? Order { get; set; }

        /// <summary>
        /// Decodes again on each access and returns a new object, so read it once and keep the
        /// result. A null Order makes Convert.FromBase64String throw, and the gb2312 code page must
        /// be available to Encoding.GetEncoding.
        /// </summary>
        public QueryOrder? QueryOrder => JsonConvert.DeserializeObject<QueryOrder>(
            Encoding.GetEncoding("gb2312").GetString(Convert.FromBase64String(Order)));
    }
    /// <summary>
    /// Order details decoded from the Base64 Order field; property names match the JSON keys,
    /// including upper-case ones such as JRNNO.
    /// </summary>
    public class QueryOrder
    {
        public string PayTypeID { get; set; }
        public string OrderNo { get; set; }
        public string OrderDate { get; set; }
        public string OrderTime { get; set; }
        /// <summary>
        /// Kept as text, so callers must parse it themselves.
        /// </summary>
        public string OrderAmount { get; set; }
        public string Status { get; set; }
        public string OrderDesc { get; set; }
        public string OrderURL { get; set; }
        public string PaymentLinkType { get; set; }
        public string AcctNo { get; set; }
        public string CommodityType { get; set; }
        public string ReceiverAddress { get; set; }
        public string BuyIP { get; set; }
        public string iRspRef { get; set; }

        /// <summary>
        ///  入账账户
        /// </summary>
        public string ReceiveAccount { get; set; }

        /// <summary>
        ///  入账账户名称
        /// </summary>
        public string ReceiveAccName { get; set; }
        /// <summary>
        ///  备注
        /// </summary>
        public string MerchantRemarks { get; set; }
        /// <summary>
        ///  本行平台用户ID
        /// </summary>
        public string UserID { get; set; }
        /// <summary>
        ///  第三方平台订单号 — 微信单号
        /// </summary>
        public string ThirdOrderNo { get; set; }

        /// <summary>
        /// 第三方支付系统单号
        /// </summary>
        public string ThirdReOrderNo { get; set; }
        /// <summary>
        /// 清算日期
        /// </summary>
        public string szAccDate { get; set; }

        /// <summary>
        /// 清算日志流水号
        /// </summary>
        public string JRNNO { get; set; }

        /// <summary>
        /// 付款银行类型
        /// </summary>
        public string BankType { get; set; }

        /// <summary>
        /// 第三方支付账号id
        /// </summary>
        public string BUYER_USER_ID { get; set; }

        /// <summary>
        /// 第三方支付成功通知信息
        /// </summary>
        public string WXRetNotifyZippedPayload { get; set; }

        /// <summary>
        /// 优惠金额 单位：分
        /// </summary>
        public string COUPONAMOUNT { get; set; }

        /// <summary>
        /// 微信授权码
        /// </summary>
        public string PID { get; set; }

        /// <summary>
        /// 商户入账金额 (用于支持消费金额拆分的订单)
        /// </summary>
        public string MerchantReceiveAmt { get; set; }

        /// <summary>
        /// 边民是否参与优惠
        /// </summary>
        public string IsDiscount { get; set; }

        /// <summary>
        /// 优惠类型
        /// </summary>
        public string DiscountType { get; set; }

        /// <summary>
        /// 优惠标识或优惠券号
        /// </summary>
        public string DiscountID { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public string DiscountAmt { get; set; }

        /// <summary>
        /// Left null when the decoded JSON has no such key.
        /// </summary>
        public List<SplitAccInfoItemsItem> SplitAccInfoItems { get; set; }

        public List<OrderItemsItem> OrderItems { get; set; }
    }
}
