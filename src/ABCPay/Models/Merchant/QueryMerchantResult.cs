using Newtonsoft.Json;
using System.Collections.Generic;
using QuasaRio.Payment.ABCPay.Models.BaseModels;

namespace QuasaRio.Payment.ABCPay.Models.Merchant
{
    /// <summary>
    /// Reply to QrySubMerchantInfo, read from the TrxResponse node; codes are kept as the bank's
    /// strings.
    /// </summary>
    public class QueryMerchantResult: BaseResultContent
    {
        /// <summary>
        /// 商户名称
        /// </summary>
        public string MerchantName { get; set; }
        /// <summary>
        /// 子商户号
        /// </summary>
        public string SubMerId { get; set; }
        /// <summary>
        /// 子商户名称
        /// </summary>
        public string SubMerName { get; set; }
        /// <summary>
        /// .子商户类型
        /// 10-个人；20-商户
        /// </summary>
        public string SubMerSort { get; set; }
        /// <summary>
        /// 子商户类型
        /// 10-特约商户
        /// 30-同名特约商户
        /// </summary>
        public string SubMerchantType { get; set; }
        /// <summary>
        /// 证件类型
        /// </summary>
        public string CertificateType { get; set; }
        /// <summary>
        /// 证件号
        /// </summary>
        public string CertificateNo { get; set; }
        /// <summary>
        /// 联系人
        /// </summary>
        public string ContactName { get; set; }
        /// <summary>
        /// 手机号码
        /// </summary>
        public string MerMobileNo { get; set; }
        /// <summary>
        /// 入网申请状态
        /// 00-未通过
        /// 20-已通过
        /// 40-待上传
        /// 30-待确认
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// 审核状态描述
        /// </summary>
        public string StatusMessage { get; set; }
        /// <summary>
        /// 法人证件类型
        /// </summary>
        public string CompanyCertType { get; set; }
        /// <summary>
        /// 法人证件号码
        /// </summary>
        public string CompanyCertNo { get; set; }
        /// <summary>
        /// 法人名称
        /// </summary>
        public string CompanyName { get; set; }
        /// <summary>
        /// 回调地址
        /// </summary>
        public string NotifyUrl { get; set; }
        /// <summary>
        /// 平台合同编号(子商户补录后的子商户号)
        /// 信息不完整时会返回上送的 oristermer，否则返回商户补录成功后的子商户号
        /// </summary>
        public string SubMerSignNo { get; set; }
        /// <summary>
        /// 审核状态
        /// 00-未通过，须修改重新 N 提交入网申请或补录申请
        /// 10-审核中
        /// 20-已通过，可开始交易
        /// 30-禁止交易，可补录资料后重试或重新提交入
        /// </summary>
        public string isPassed { get; set; }
        /// <summary>
        /// 账户信息
        /// </summary>
        public List<List<AccountRecordsItemItem>> AccountRecords { get; set; }
    }
    /// <summary>
    /// One account entry of AccountRecords, which the bank nests as a list of lists.
    /// </summary>
    public class AccountRecordsItemItem
    {
        /// <summary>
        /// 账号
        /// </summary>
        public string Account { get; set; }
        /// <summary>
        /// 户名
        /// </summary>
        public string AccountName { get; set; }
        /// <summary>
        /// 账户类型 
        /// 10-对公客户，卡结算时为他行结算业务账号，折结算时为他行结算一般账户
        /// 20-对私客户
        /// 21-对私客户本行行内账户
        /// 30-农行结算一般账户 31-农行结算业务
        /// </summary>
        public string AccountType { get; set; }
        /// <summary>
        /// AccountAbis
        /// No 客户号
        /// </summary>
        public string AccountAbisNo { get; set; }
        /// <summary>
        /// 银行代码
        /// </summary>
        public string BankNo { get; set; }
        /// <summary>
        /// 电话号码
        /// </summary>
        public string MobilePhone { get; set; }
        /// <summary>
        /// 账户状态
        /// 10-失效
        /// 20-验证通过
        /// 30-待验证 
        /// 40-验证中
        /// 50-验证失败
        /// </summary>
        public string AccStatus { get; set; }
        /// <summary>
        /// 该账户是否为农行账户 1 是 0 否
        /// </summary>
        public string IsABCAccount { get; set; }
    }

}
