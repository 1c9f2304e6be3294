namespace QuasaRio.Payment.ABCPay.Models.Merchant
{
    /// <summary>
    /// 商户留存待提交入网申请 
    /// </summary>
    public class RegisterMerchantRequest
    {
        /// <summary>
        /// 交易类型
        /// </summary>
        public string TrxType => "RegisterSubmerchantInfo";
        /// <summary>
        ///  子商户号 (新建子商户时不上送 
        /// </summary>
        public string? SubMerId { get; set; }
        /// <summary>
        /// 类标识（是否新建子商户） Y-是，N-否
        /// 对于 IsNewFlag≠ “Y”时，必须要上送 SubMerId。
        /// </summary>
        public string IsNewFlag { get; set; }
        /// <summary>
        ///  商户名称
        /// </summary>
        public string? SubMerName { get; set; }
        /// <summary>
        /// 商户展示名称
        /// </summary>
        public string SubMerchantShortName { get; set; }
        /// <summary>
        /// 商家客服电话
        /// </summary>
        public string ServicePhone { get; set; }
        /// <summary>
        /// 行业类别
        /// </summary>
        public string Industry { get; set; }
        /// <summary>
        ///  经营范围
        /// </summary>
        public string BusinessRange { get; set; }
        /// <summary>
        ///  注册地址
        /// </summary>
        public string Address { get; set; }
        /// <summary>
        /// 商户类型 10-个人；20-商户
        /// </summary>
        public string SubMerType { get; set; }
        /// <summary>
        ///  法人证件类型 个人：法人证件有效类型输 10-身份证；20-港澳居民来往内地通行证；30-护照；40-台湾居
        /// 民往来大陆通行证；50－港澳居民居住证；60－台湾居民居住证；70-外国人永久居留证。
        /// 商户：法人证件有效类型输 11-社会信用代码；10-身份证；21-军官证；22-警官证；23-律师执照；25-文
        /// 职教学人证；…； 备注：除法人证件类型为 10-身份证外，均需上传扫描件
        /// </summary>
        public string CompanyCertType { get; set; }
        /// <summary>
        /// 法人名称
        /// </summary>
        public string? CompanyName { get; set; }
        /// <summary>
        /// 法人证件号码
        /// </summary>
        public string CompanyCertNo { get; set; }
        /// <summary>
        /// 营业执照有效期(可选项，不填写和不详都为空)
        /// </summary>
        public string? EndCertificateValidity { get; set; }
        /// <summary>
        /// 子商户类型 10-特约商户，30-同名特约商户 备注：同名特约商户需要输 CompanyName，SubMerName 为空
        /// </summary>
        public string SubMerClass { get; set; }
        /// <summary>
        /// 联系人
        /// </summary>
        public string ContactName { get; set; }
        /// <summary>
        /// 证件类型
        ///  法人证件有效类型输 10-身份证；20-港澳居民来往内地通行证；30-护照；40 台湾居民往来大陆通行证；
        ///50？港澳居民居住证；60？台湾居民居住证；7174地北海永外住证本
        /// </summary>
        public string? CertificateType { get; set; }
        /// <summary>
        /// 证件号码
        /// </summary>
        public string CertificateNo { get; set; }
        /// <summary>
        /// 证证件签发日期
        /// </summary>
        public string? CertificateBegDate { get; set; }
        /// <summary>
        ///  法人证件有效期至
        /// </summary>
        public string? FrCertEndDate { get; set; }
        /// <summary>
        /// 法人证件地址
        /// </summary>
        public string FrResidence { get; set; }
        /// <summary>
        /// 法人是否控制人
        /// </summary>
        public string? FrIsController { get; set; }
        /// <summary>
        /// 实际控制人姓名 -如果“法人是否控制人”为否，则必输
        /// </summary>
        public string? ControllerName { get; set; }
        /// <summary>
        /// 控制人证件类型
        /// </summary>
        public string? ControllerCertType { get; set; }
        /// <summary>
        ///控制人证件号码 - 如果“法人是否控制人”为否，则必输
        /// </summary>
        public string? ControllerCertNo { get; set; }
        /// <summary>
        /// 控制人证件签发日期 - 如果“法人是否控制人”为否，则必输
        /// </summary>
        public string? ControllerCertBegDate { get; set; }
        /// <summary>
        /// 控制人证件有效期至 - 如果“法人是否控制人”为否，则必输
        /// </summary>
        public string? ControllerCertEndDate { get; set; }
        /// <summary>
        /// 实际控制人证件地址 - 如果“法人是否控制人”为否，则必输
        /// </summary>
        public string? ControllerResidence { get; set; }
        /// <summary>
        /// 法人是否经办人 
        /// </summary>
        public string? FrIsAgent { get; set; }
        /// <summary>
        /// 商户负责人姓名 - 如果“法人是否经办人”为否，则必输
        /// </summary>
        public string? AgentName { get; set; }
        /// <summary>
        /// 负责人证件类型 - 如果“法人是否经办人”为否，则必输
        /// </summary>
        public string? AgentCertType { get; set; }
        /// <summary>
        /// 负责人证件号码 - 如果“法人是否经办人”为否，则必输
        /// </summary>
        public string? AgentCertNo { get; set; }
        /// <summary>
        ///  负责人证件签发日期 - 如果“法人是否经办人”为否，则必输
        /// </summary>
        public string? AgentCertBegDate { get; set; }
        /// <summary>
        /// 负责人证件有效期至 - 如果“法人是否经办人”为否，则必输
        /// </summary>
        public string? AgentCertEndDate { get; set; }
        /// <summary>
        /// 负责人证件地址 - 如果“法人是否经办人”为否，则必输
        /// </summary>
        public string? AgentResidence { get; set; }
        /// <summary>
        ///  签署网络服务合约联系人姓名
        /// </summary>
        public string SubMerContactName { get; set; }
        /// <summary>
        ///  签署网络服务合约联系人证件号
        /// </summary>
        public string SubMerContactCert { get; set; }
        /// <summary>
        ///  签署网络服务合约联系人电话号
        /// </summary>
        public string MerMobilePhone { get; set; }
        /// <summary>
        /// 签署网络服务合约联系人电子邮箱
        /// </summary>
        public string SubMerContactMail { get; set; }
        /// <summary>
        /// 签署网络服务合约联系人证件类型
        /// </summary>
        public string SubMerContactType { get; set; }
        /// <summary>
        /// 账户信息（支持单条结算卡账户，也支持同时提交结算卡或折账户）
        /// </summary>
        public string Account { get; set; }
        /// <summary>
        /// 待替换账户（旧的结算账户）
        /// </summary>
        public string? ReplacedAccount { get; set; }
        /// <summary>
        /// 账户户名
        /// </summary>
        public string AccountName { get; set; }
        /// <summary>
        /// 开户行名称
        /// </summary>
        public string BankName { get; set; }
        /// <summary>
        /// 手机号码
        /// </summary>
        public string MobilePhone { get; set; }
        /// <summary>
        /// 账户类型
        /// 10-对公客户，卡结算时为他行结算业务账号，折结算时为他行结算一般账户
        /// 20-对私客户
        /// 21-对私客户本行行内账户
        /// 30-农行结算一般账户
        /// 31-农行结算业务账户
        /// </summary>
        public string AccountType { get; set; }
        /// <summary>
        ///  申请开通业务类型 7-微信精简H5 
        /// 8-微信公众号 
        /// 9-微信小程序 
        /// 10-微信刷脸 
        /// 11-支付宝生活号 
        /// 12-支付宝小程序 
        /// 13-APP 
        /// 14-WEB 
        /// 15-现场
        /// </summary>
        public string ApplyService { get; set; }
        /// <summary>
        /// 费率公告
        /// 微信：测试单元编号$交易类型$交易费率，例如 19501039$微信主扫$0.35
        /// 支付宝：支付方式$交易费率，例如： 微扫$0.35
        /// </summary>
        public string? Announce { get; set; }
        /// <summary>
        /// 申请开通原因 此风控字段可以通过接口自动化审核，
        /// 如果风控检测存在潜在风险，则转到人工审核
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 审核结果通知地址
        /// </summary>
        public string? NotifyUrl { get; set; }
    }
}
