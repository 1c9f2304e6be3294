namespace QuasaRio.Payment.ABCPay.Models.Merchant
{
    /// <summary>
    /// 商户附加信息补录申请 
    /// </summary>
    public class AppendSubmerchantInfoRequest
    {
        /// <summary>
        /// 交易类型 
        /// </summary>
        public string TrxType => "AppendSubmerchantInfo";
        /// <summary>
        /// 库电子商务子商户(已完成商户补录的) 
        /// </summary>
        public string OriSubMerNo { get; set; }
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
        /// 经营范围 
        /// </summary>
        public string BusinessRange { get; set; }
        /// <summary>
        ///  注册地址 
        /// </summary>
        public string Address { get; set; }
        /// <summary>
        ///  营业执照有效期(可选项 
        /// </summary>
        public string EndCertificateValidity { get; set; }
        /// <summary>
        ///  子商户类型
        /// </summary>
        public string SubMerClass { get; set; }
        /// <summary>
        ///  营业执照签发日期
        /// </summary>
        public string CertificateBegDate { get; set; }
        /// <summary>
        ///  法人证件有效期至
        /// </summary>
        public string FrCertEndDate { get; set; }
        /// <summary>
        /// 法人证件地址
        /// </summary>
        public string FrResidence { get; set; }
        /// <summary>
        /// 法人是否控制人 
        /// </summary>
        public string FrIsController { get; set; }
        /// <summary>
        /// 实际控制人姓名 -如果“法人是否控制人”为否，则必输 
        /// </summary>
        public string ControllerName { get; set; }
        /// <summary>
        /// 控制人证件类型 - 如果“法人是否控制人”为否，则必输 
        /// </summary>
        public string ControllerCertType { get; set; }
        /// <summary>
        /// 控制人证件号码 - 如果“法人是否控制人”为否，则必输 
        /// </summary>
        public string ControllerCertNo { get; set; }
        /// <summary>
        /// 控制人证件签发日期 - 如果“法人是否控制人”为否，则必输 
        /// </summary>
        public string ControllerCertBegDate { get; set; }
        /// <summary>
        /// 控制人证件有效期至 - 如果“法人是否控制人”为否，则必输 
        /// </summary>
        public string ControllerCertEndDate { get; set; }
        /// <summary>
        /// 实际控制人证件地址 - 如果“法人是否控制人”为否，则必输 
        /// </summary>
        public string ControllerResidence { get; set; }
        /// <summary>
        /// 法人是否经办人 
        /// </summary>
        public string FrIsAgent { get; set; }
        /// <summary>
        /// 商户负责人姓名 - 如果“法人是否经办人”为否，则必输 
        /// </summary>
        public string AgentName { get; set; }
        /// <summary>
        /// 负责人证件类型 - 如果“法人是否经办人”为否，则必输 
        /// </summary>
        public string AgentCertType { get; set; }
        /// <summary>
        /// 负责人证件号码 - 如果“法人是否经办人”为否，则必输 
        /// </summary>
        public string AgentCertNo { get; set; }
        /// <summary>
        /// 负责人证件签发日期 - 如果“法人是否经办人”为否，则必输 
        /// </summary>
        public string AgentCertBegDate { get; set; }
        /// <summary>
        ///  负责人证件有效期至 - 如果“法人是否经办人”为否，则必输 
        /// </summary>
        public string AgentCertEndDate { get; set; }
        /// <summary>
        ///  负责人证件地址 - 如果“法人是否经办人”为否，则必输 
        /// </summary>
        public string AgentResidence { get; set; }
        /// <summary>
        ///  签署网络服务合 
        ///  约联系人姓名 
        /// </summary>
        public string SubMerContactName { get; set; }
        /// <summary>
        ///  签署网络服务合 
        ///  约联系人证件号 
        /// </summary>
        public string SubMerContactCert { get; set; }
        /// <summary>
        ///  签署网络服务合 
        ///  约联系人电话号 
        /// </summary>
        public string MerMobilePhone { get; set; }
        /// <summary>
        ///  签署网络服务合 
        ///  约联系人电子邮 
        ///  箱 
        /// </summary>
        public string SubMerContactMail { get; set; }
        /// <summary>
        ///  签署网络服务合 
        ///  约联系人证件类 
        ///  型 
        /// </summary>
        public string SubMerContactType { get; set; }
        /// <summary>
        ///  申请开通业务类 
        ///  型 
        /// </summary>
        public string ApplyService { get; set; }
    }

}
