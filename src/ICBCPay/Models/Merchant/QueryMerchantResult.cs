using Newtonsoft.Json;
using QuasaRio.Payment.ICBCPay.Models.BaseModels;
namespace QuasaRio.Payment.ICBCPay.Models.Merchant
{
#pragma warning disable CS1591
    /// <summary>
    /// https://intf.icbc.com.cn/newepaypub/tran/eva/EBPVendorResult2.0.jsp
    /// </summary>
    public class QueryMerchantResult: BaseResultContent
	{
        /// <summary>
        /// 证件有效期
        /// </summary>
        [JsonProperty("corporateIdValidity")]
        public string CorporateIdValidity { get; set; }
        /// <summary>
        /// 红包验证账户开户行城市
        /// </summary>
        [JsonProperty("paymentVerificationAccountBankCity")]
        public string PaymentVerificationAccountBankCity { get; set; }
        /// <summary>
        /// 区县
        /// </summary>
        [JsonProperty("county")]
        public string County { get; set; }

        /// <summary>
        /// 省份
        /// </summary>
        [JsonProperty("province")]
        public string Province { get; set; }

        /// <summary>
        /// 微信扫码支付费率0-100(必填)
        /// </summary>
        [JsonProperty("wePayRate")]
        public string WePayRate { get; set; }

        /// <summary>
        /// 证件照片
        /// </summary>
        [JsonProperty("certPic")]
        public string CertPic { get; set; }

        /// <summary>
        /// 户省份
        /// </summary>
        [JsonProperty("accountBankProvince")]
        public string AccountBankProvince { get; set; }

        /// <summary>
        /// 契约人手机号
        /// </summary>
        [JsonProperty("corprateMobile")]
        public string CorprateMobile { get; set; }

        /// <summary>
        /// 户行行号
        /// </summary>
        [JsonProperty("accountBankCode")]
        public string AccountBankCode { get; set; }


        /// <summary>
        /// 附件
        /// </summary>
        [JsonProperty("otherCertPic3")]
        public string OtherCertPic3 { get; set; }

        /// <summary>
        /// 最低手续费
        /// </summary>
        [JsonProperty("feeLow")]
        public string FeeLow { get; set; }

        /// <summary>
        /// 附件
        /// </summary>
        [JsonProperty("otherCertPic2")]
        public string OtherCertPic2 { get; set; }

        /// <summary>
        /// 线上实时业务平台费率
        /// </summary>
        [JsonProperty("service_percent")]
        public string ServicePercent { get; set; }

        /// <summary>
        /// 附件
        /// </summary>
        [JsonProperty("otherCertPic1")]
        public string OtherCertPic1 { get; set; }

        /// <summary>
        /// 冻结资金户账号
        /// </summary>
        [JsonProperty("ensureFinAcctno")]
        public string EnsureFinAcctno { get; set; }

        /// <summary>
        /// 商户邮箱
        /// </summary>
        [JsonProperty("vendorEmail")]
        public string VendorEmail { get; set; }

        /// <summary>
        /// 红包验证账户户行网点名称
        /// </summary>
        [JsonProperty("paymentVerificationAccountBankName")]
        public string PaymentVerificationAccountBankName { get; set; }

        /// <summary>
        /// 聚付通银联云闪付渠道签约状态Y已签 N未签
        /// </summary>
        [JsonProperty("jftUPayFlag")]
        public string JftUPayFlag { get; set; }

        /// <summary>
        /// 红包验证账户户名
        /// </summary>
        [JsonProperty("paymentVerificationAccountName")]
        public string PaymentVerificationAccountName { get; set; }

        /// <summary>
        /// 计费方式0低对高1高对低
        /// </summary>
        [JsonProperty("feeType")]
        public string FeeType { get; set; }

        /// <summary>
        /// 解冻账户账号
        /// </summary>
        [JsonProperty("refundAccountNo")]
        public string RefundAccountNo { get; set; }

        /// <summary>
        /// 红包验证账户开户行城市编号
        /// </summary>
        [JsonProperty("paymentVerificationAccountBankZoneno")]
        public string PaymentVerificationAccountBankZoneno { get; set; }

        /// <summary>
        /// 附加防护联系电话
        /// </summary>
        [JsonProperty("ensurePhone")]
        public string EnsurePhone { get; set; }

        /// <summary>
        /// 证件号码
        /// </summary>
        [JsonProperty("corprateIdNo")]
        public string CorprateIdNo { get; set; }

        /// <summary>
        /// 银联扫码支付费率0-100(必填)
        /// </summary>
        [JsonProperty("uPayRate")]
        public string UPayRate { get; set; }

        /// <summary>
        /// 设置费率类型
        /// </summary>
        [JsonProperty("payRateType")]
        public string PayRateType { get; set; }

        /// <summary>
        /// 市
        /// </summary>
        [JsonProperty("city")]
        public string City { get; set; }

        /// <summary>
        /// 经办人姓名
        /// </summary>
        [JsonProperty("operatorName")]
        public string OperatorName { get; set; }

        /// <summary>
        /// 附加防护审核状态0待完成1待审核-总行2待审核-分行3审核未通过4审核不通过5未通过待补偿6补偿待审核7补偿未通过9审核已完成
        /// </summary>
        [JsonProperty("eqfAuditStatus")]
        public string EqfAuditStatus { get; set; }

        /// <summary>
        /// 商户编号
        /// </summary>
        [JsonProperty("outVendorId")]
        public string OutVendorId { get; set; }

        /// <summary>
        /// 当日交易总额度
        /// </summary>
        [JsonProperty("dayPayLimit")]
        public string DayPayLimit { get; set; }

        /// <summary>
        /// 备用企业银行户给个人账户转账费用模板编号
        /// </summary>
        [JsonProperty("ePaymentB2BRateModel")]
        public string EPaymentB2BRateModel { get; set; }
        /// <summary>
        /// 红包验证账户账户
        /// </summary>
        [JsonProperty("paymentVerificationAccountNo")]
        public string PaymentVerificationAccountNo { get; set; }
        /// <summary>
        /// 征信审查授权影像1
        /// </summary>
        [JsonProperty("cbmsCreditQryAuthPic1")]
        public string CbmsCreditQryAuthPic1 { get; set; }
        /// <summary>
        /// 详细地址
        /// </summary>
        [JsonProperty("address")]
        public string Address { get; set; }
        /// <summary>
        /// 证件类型0：身份证1：港澳台2：营业执照3：海外企业注册文件
        /// </summary>
        [JsonProperty("corprateIdType")]
        public string CorprateIdType { get; set; }
        /// <summary>
        /// 企业银行账户对公转账显示方式
        /// </summary>
        [JsonProperty("b2bPaymentChannelBanks")]
        public string B2bPaymentChannelBanks { get; set; }
        /// <summary>
        /// 解冻账户户名
        /// </summary>
        [JsonProperty("refundAccountName")]
        public string RefundAccountName { get; set; }
        /// <summary>
        /// 企业银行账户对公转账
        /// </summary>
        [JsonProperty("b2bPaymentChannel")]
        public string B2bPaymentChannel { get; set; }
        /// <summary>
        /// 单笔交易限额
        /// </summary>
        [JsonProperty("singlePayLimit")]
        public string SinglePayLimit { get; set; }
        /// <summary>
        /// 审核状态01-待完成00-待审查10-审查通过（直接新增）11-审查中12-审查未通过（修改或者补充影像资料）13-审查通过（补充影像资料，不需要上传运营部时使用）20-上送运营部成功（无具体响应，合作方案变更申请上送运营部成功也是20）21-上送运营部失败22-运营部审查中23-运营部审查未通过30-运营部反馈结果成功31-运营部反馈结果失败
        /// </summary>
        [JsonProperty("auditStatus")]
        public string AuditStatus { get; set; }
        /// <summary>
        /// 商户简称
        /// </summary>
        [JsonProperty("vendorShortName")]
        public string VendorShortName { get; set; }
        /// <summary>
        /// 经办人手机号
        /// </summary>
        [JsonProperty("operatorMobile")]
        public string OperatorMobile { get; set; }
        /// <summary>
        /// 红包验证账户开户行编号
        /// </summary>
        [JsonProperty("paymentVerificationAccountBankCode")]
        public string PaymentVerificationAccountBankCode { get; set; }
        /// <summary>
        /// 企业法人证件类型
        /// </summary>
        [JsonProperty("certType")]
        public string CertType { get; set; }
        /// <summary>
        /// 手机号
        /// </summary>
        [JsonProperty("accountMobile")]
        public string AccountMobile { get; set; }
        /// <summary>
        /// 聚付通微信扫码交易签约状态Y已签 N未签
        /// </summary>
        [JsonProperty("jftWeixinFlag")]
        public string JftWeixinFlag { get; set; }
        /// <summary>
        /// 投资者审批函扫描件
        /// </summary>
        [JsonProperty("cbmsInvestApprPic1")]
        public string CbmsInvestApprPic1 { get; set; }
        /// <summary>
        /// 证件照片有效期
        /// </summary>
        [JsonProperty("certValidityl")]
        public string CertValidityl { get; set; }
        /// <summary>
        /// 验证账户账户类型0-账户类型如下：01企业会计核算户负债类投资积存金户资产类也可按零售编码维护现金账户
        /// </summary>
        [JsonProperty("paymentVerificationAccountType")]
        public string PaymentVerificationAccountType { get; set; }
        /// <summary>
        /// 开户申请表首页及签章页扫描件
        /// </summary>
        [JsonProperty("cbmsOpenAcctAuthPic1")]
        public string CbmsOpenAcctAuthPic1 { get; set; }
        /// <summary>
        /// 工银E支付扫码支付费率0-100(必填)
        /// </summary>
        [JsonProperty("ylPayRate")]
        public string YlPayRate { get; set; }
        /// <summary>
        /// 户名
        /// </summary>
        [JsonProperty("accountBankName")]
        public string AccountBankName { get; set; }


        /// <summary>
        /// 驳回原因
        /// </summary>
        [JsonProperty("rejectReson")]
        public string RejectReson { get; set; }

        /// <summary>
        /// 账户开户行
        /// </summary>
        [JsonProperty("accountBankNm")]
        public string AccountBankNm { get; set; }


        /// <summary>
        /// 最高手续费
        /// </summary>
        [JsonProperty("feeHigh")]
        public string FeeHigh { get; set; }

        /// <summary>
        /// 聚付通该渠道产生的费率0-100
        /// </summary>
        [JsonProperty("icbcPayRate")]
        public string IcbcPayRate { get; set; }
        /// <summary>
        /// 经办人邮箱
        /// </summary>
        [JsonProperty("operatorEmail")]
        public string OperatorEmail { get; set; }
        /// <summary>
        /// 法人代表/负责人身份证影像-反面
        /// </summary>
        [JsonProperty("corporateIdPic2")]
        public string CorporateIdPic2 { get; set; }
        /// <summary>
        /// 附加防护签约状态6包含5
        /// </summary>
        [JsonProperty("eqfEnsurePayment")]
        public string EqfEnsurePayment { get; set; }
        /// <summary>
        /// 征信审查业务申请表
        /// </summary>
        [JsonProperty("cbmsVendorApplPic1")]
        public string CbmsVendorApplPic1 { get; set; }
        /// <summary>
        /// 商户状态FAIL未审核通过GENING未生效-待审核-未审核OPENG生效CLOSE关闭
        /// </summary>
        [JsonProperty("vendorStatus")]
        public string VendorStatus { get; set; }
        /// <summary>
        /// 缴存微信文件出账是否线上自管理0：线下银行管理in-out：文件出账（汇划）out-in：文件入账（汇划）3：文件出账（账户管理）5：文件入账（账户管理）1：线上商户管理
        /// </summary>
        [JsonProperty("isAutotxOnline")]
        public string IsAutotxOnline { get; set; }


        /// <summary>
        /// 契约人姓名
        /// </summary>
        [JsonProperty("corprateName")]
        public string CorprateName { get; set; }

        /// <summary>
        /// 法人代表/负责人身份证影像-正面
        /// </summary>
        [JsonProperty("corporateIdPic1")]
        public string CorporateIdPic1 { get; set; }


        /// <summary>
        /// 户县市
        /// </summary>
        [JsonProperty("accountBankCity")]
        public string AccountBankCity { get; set; }

        /// <summary>
        /// 附加防护主账户
        /// </summary>
        [JsonProperty("ensurePriAcctno")]
        public string EnsurePriAcctno { get; set; }

        /// <summary>
        /// 聚付通工银E支付渠道签约状态Y已签 N未签
        /// </summary>
        [JsonProperty("jftYlFlag")]
        public string JftYlFlag { get; set; }

        /// <summary>
        /// 邮编
        /// </summary>
        [JsonProperty("postcode")]
        public string Postcode { get; set; }

        /// <summary>
        /// 企业银行账户对公转账
        /// </summary>
        [JsonProperty("banksB2bRate")]
        public string BanksB2bRate { get; set; }

        /// <summary>
        /// 商户名称
        /// </summary>
        [JsonProperty("vendorName")]
        public string VendorName { get; set; }

        /// <summary>
        /// 红包验证账户开户行网点编号
        /// </summary>
        [JsonProperty("paymentVerificationAccountBankBrno")]
        public string PaymentVerificationAccountBankBrno { get; set; }

        /// <summary>
        /// 企业银行账户对公转账费率0-100
        /// </summary>
        [JsonProperty("ePaymentB2BRate")]
        public string EPaymentB2BRate { get; set; }

        /// <summary>
        /// 证件编号
        /// </summary>
        [JsonProperty("certNo")]
        public string CertNo { get; set; }

        /// <summary>
        /// 聚付通工行跨行签约状态Y已签 N未签
        /// </summary>
        [JsonProperty("jftIcbcPayFlag")]
        public string JftIcbcPayFlag { get; set; }

        /// <summary>
        /// 商户固定电话
        /// </summary>
        [JsonProperty("vendorPhone")]
        public string VendorPhone { get; set; }

        /// <summary>
        /// 交易支持类型扫码01-微信02-支付宝03-银联小程序（不支持）短信（不支持）
        /// </summary>
        [JsonProperty("payTypeSupport")]
        public string PayTypeSupport { get; set; }

        /// <summary>
        /// 验证账户用途0-业务用途如下：1.0基础分账接口已上线：001-验证账户一般账户（只做转账功能，不能做商户提现、市场分账和缴存微信查账）002-缴存微信账户（缴存微信账户不可用于收单支付、红包资金账户）2.0基础分账接口已上线：101-验证账户一般账户（只做转账功能，不能做商户提现、市场分账和缴存微信查账）102-缴存微信账户（缴存微信账户不可用于收单支付、红包资金账户）201-提现账户3.0基础分账接口已上线：301-营销专用汇划户（缴存微信账户一般用于营销专用，不可用于收单支付、红包资金账户）302-红包资金账户
        /// </summary>
        [JsonProperty("paymentVerificationAccountBizType")]
        public string PaymentVerificationAccountBizType { get; set; }

        /// <summary>
        /// 是否结算服务费
        /// </summary>
        [JsonProperty("isStlPay")]
        public string IsStlPay { get; set; }
        /// <summary>
        /// 契约人身份证-反面
        /// </summary>
        [JsonProperty("corprateIdPic2")]
        public string CorprateIdPic2 { get; set; }

        /// <summary>
        /// 契约人身份证-正面
        /// </summary>
        [JsonProperty("corprateIdPic1")]
        public string CorprateIdPic1 { get; set; }


        /// <summary>
        /// 征信审查审批状态
        /// </summary>
        [JsonProperty("cbmsAuditStatus")]
        public string CbmsAuditStatus { get; set; }


        /// <summary>
        /// 商户类型(必填)1-企业法人0-企业非法人2-个人3-政府4-其他
        /// </summary>
        [JsonProperty("vendorType")]
        public string VendorType { get; set; }

        /// <summary>
        /// 单笔转出限额
        /// </summary>
        [JsonProperty("singleWithdrawLimit")]
        public string SingleWithdrawLimit { get; set; }


        /// <summary>
        /// 开户行支行
        /// </summary>
        [JsonProperty("paymentVerificationAccountBankSubBranch")]
        public string PaymentVerificationAccountBankSubBranch { get; set; }


        /// <summary>
        /// 附加防护审核状态
        /// </summary>
        [JsonProperty("ensureAuditStatus")]
        public string EnsureAuditStatus { get; set; }


        /// <summary>
        /// 企业银行账户名称
        /// </summary>
        [JsonProperty("accountName")]
        public string AccountName { get; set; }
        /// <summary>
        /// 担保交易类型
        /// </summary>
        [JsonProperty("eqfGuaranteePayment")]
        public string EqfGuaranteePayment { get; set; }

        /// <summary>
        /// 单日转出次数
        /// </summary>
        [JsonProperty("dayWithdrawTimes")]
        public string DayWithdrawTimes { get; set; }

        /// <summary>
        /// 企业银行账户账号
        /// </summary>
        [JsonProperty("accountNo")]
        public string AccountNo { get; set; }

        /// <summary>
        /// 单日转出限额
        /// </summary>
        [JsonProperty("dayWithdrawLimit")]
        public string DayWithdrawLimit { get; set; }

        /// <summary>
        /// 开户行行省
        /// </summary>
        [JsonProperty("paymentVerificationAccountBankProvince")]
        public string PaymentVerificationAccountBankProvince { get; set; }

        /// <summary>
        /// 红包验证账户影像文件
        /// </summary>
        [JsonProperty("paymentVerificationPic")]
        public string PaymentVerificationPic { get; set; }

        /// <summary>
        /// 经办人身份证
        /// </summary>
        [JsonProperty("operatorIdNo")]
        public string OperatorIdNo { get; set; }

        /// <summary>
        /// 当月交易总额度
        /// </summary>
        [JsonProperty("mothPayLimit")]
        public string MothPayLimit { get; set; }
    }
}
#pragma warning restore CS1591
