using System.Collections.Generic;
using QuasaRio.Payment.Gateway;

namespace QuasaRio.Payment.Gateway.Models.Payment
{
    /// <summary>
    /// 下单信息
    /// </summary>
    public class PlaceOrder
    {
        /// <summary>
        /// 订单标题
        /// </summary>
        public string OrderTitle { get; set; }
        /// <summary>
        /// 订单备注
        /// </summary>
        public string OrderRemark { get; set; }
        /// <summary>
        /// 订单来源
        /// </summary>
        public string OrderSource { get; set; }
        /// <summary>
        /// 商户订单号
        /// </summary>
        public string MerchantOrderNumber { get; set; }
        /// <summary>
        /// 订单金额
        /// </summary>
        public int OrderAmount { get; set; }
        /// <summary>
        /// 订单补贴金额
        /// </summary>
        public int SubsidyAmount { get; set; }
        /// <summary>
        /// 商户通知Url
        /// </summary>
        public string MerchantNotifyUrl { get; set; }
        /// <summary>
        /// 商户通知Type
        /// 默认1：http通知(post)
        /// 2:http通知（get），3:mns消息队列(未开通)
        /// </summary>
        public int MerchantNotifyType { get; set; }
        /// <summary>
        /// 商户通知队列
        /// </summary>
        public string MerchantNotifyQueue { get; set; }
        /// <summary>
        /// 商户返回Url
        /// </summary>
        public string MerchantBackUrl { get; set; }
        /// <summary>
        /// 下单用户唯一编号
        /// </summary>
        public string UserNumber { get; set; }
        /// <summary>
        /// 当前支付类型(网络&生活缴费)
        /// 1微信生活，2支付宝生活，3网络支付
        /// </summary>
        public int PayType { get; set; }
        /// <summary>
        /// 分账集合
        /// </summary>
        public List<SubAccount> SubAccountItem { get; set; }
    }
    /// <summary>
    /// 补贴分账对象
    /// </summary>
    public class SubAccount
    {
        /// <summary>
        /// 商户唯一编号
        /// </summary>
        public string MerchantNo { get; set; }
        /// <summary>
        /// 补贴分账金额
        /// </summary>
        public int SplitAmount { get; set; }
        /// <summary>
        /// 佣金
        /// </summary>
        public decimal CommissionAmount { get; set; }
    }
}
