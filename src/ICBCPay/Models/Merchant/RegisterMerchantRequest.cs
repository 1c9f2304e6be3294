using Newtonsoft.Json;
using QuasaRio.Payment.ICBCPay.Merchant;

namespace QuasaRio.Payment.ICBCPay.Models.Merchant;

/// <summary>
/// 商户进件接口 - 请求模型
/// </summary>
public class RegisterMerchantRequest
{
    /// <summary>
    /// 渠道系统三方应用标识
    /// </summary>
    [JsonProperty("appId")]
    public string AppID { get; internal set; }

    /// <summary>
    /// 外部机构号，机构在工行生成的开户机构(省总0放二级机构号)
    /// </summary>
    [JsonProperty("outUpperVendorId")]
    public string OutUpperVendorID { get; set; }

    /// <summary>
    /// 进件商户外部方编号，可以是微信号或渠道侧用户号
    /// </summary>
    [JsonProperty("outVendorId")]
    public string OutVendorID { get; set; }

    /// <summary>
    /// 与outVendorId一致
    /// </summary>
    [JsonProperty("outUserId")]
    public string OutUserID { get; set; }

    /// <summary>
    /// 进件商户名称，需与工行二级制度文件的商户名称一致
    /// </summary>
    [JsonProperty("vendorName")]
    public string VendorName { get; set; }

    /// <summary>
    /// 商户简称，经营场所名称
    /// </summary>
    [JsonProperty("vendorShortName")]
    public string VendorShortName { get; set; }

    /// <summary>
    /// 商户联系方式，其他平台对接可填
    /// </summary>
    [JsonProperty("vendorPhone")]
    public string VendorPhone { get; set; }

    /// <summary>
    /// 商户邮箱，其他平台对接可填
    /// </summary>
    [JsonProperty("vendorEmail")]
    public string VendorEmail { get; set; }

    /// <summary>
    /// 省份代码，必须为四位地市码
    /// </summary>
    [JsonProperty("province")]
    public string Province { get; set; }

    /// <summary>
    /// 城市代码，必须为四位地市码
    /// </summary>
    [JsonProperty("city")]
    public string City { get; set; }

    /// <summary>
    /// 县/区，注册地址所在地的区划代码，比如：东城区/海淀区
    /// </summary>
    [JsonProperty("county")]
    public string County { get; set; }

    /// <summary>
    /// 注册地址详细
    /// </summary>
    [JsonProperty("address")]
    public string Address { get; set; }

    /// <summary>
    /// 商户的营业的邮政编码
    /// </summary>
    [JsonProperty("postcode")]
    public string PostCode { get; set; }

    /// <summary>
    /// 法人姓名，汉字不能超过15位，不能有特殊符号，不能有英文
    /// </summary>
    [JsonProperty("operatorName")]
    public string OperatorName { get; set; }

    /// <summary>
    /// 手机号码，根据实际情况添加信息
    /// </summary>
    [JsonProperty("operatorMobile")]
    public string OperatorMobile { get; set; }

    /// <summary>
    /// 法人邮箱，根据实际情况添加信息
    /// </summary>
    [JsonProperty("operatorEmail")]
    public string OperatorEmail { get; set; }

    /// <summary>
    /// 法人身份证号，法人代表的身份证
    /// </summary>
    [JsonProperty("operatorIdNo")]
    public string OperatorIdNo { get; set; }

    /// <summary>
    /// 企业类型
    /// 1：个体工商户，2：小微企业，3：非经营性单位
    /// </summary>
    [JsonProperty("vendorType")]
    public string VendorType { get; set; }

    /// <summary>
    /// 负责人姓名
    /// </summary>
    [JsonProperty("corprateName")]
    public string CorprateName { get; set; }

    /// <summary>
    /// 负责人手机号码
    /// </summary>
    [JsonProperty("corprateMobile")]
    public string CorprateMobile { get; set; }

    /// <summary>
    /// 负责人证件类型
    /// 1：身份证，2：护照，3：海外居留证，4：港澳居民来往内地通行证，5：海外永久居留证
    /// </summary>
    [JsonProperty("corprateIdType")]
    public string CorprateIdType { get; set; }

    /// <summary>
    /// 负责人证件编号
    /// </summary>
    [JsonProperty("corprateIdNo")]
    public string CorprateIdNo { get; set; }

    /// <summary>
    /// 负责人证件有效期
    /// </summary>
    [JsonProperty("corporateIdValidity")]
    public string CorporateIdValidity { get; set; }

    /// <summary>
    /// 图片二进制流转换成的Base64
    /// </summary>
    [JsonProperty("corprateIdPic1")]
    [UploadImage("CorprateIdPic1")]
    public string corprateIdPic1 { get; internal set; }

    /// <summary>
    /// 负责人证件正面照片
    /// </summary>
    [JsonIgnore]
    public Byte[] CorprateIdPic1 { get; set; }

    /// <summary>
    /// 图片二进制流转换成的Base64
    /// </summary>
    [JsonProperty("corprateIdPic2")]
    [UploadImage("CorprateIdPic2")]
    public string corprateIdPic2 { get; internal set; }

    /// <summary>
    /// 负责人证件背面照片
    /// </summary>
    [JsonIgnore]
    public Byte[] CorprateIdPic2 { get; set; }

    /// <summary>
    /// 业务证件类型
    /// </summary>
    [JsonProperty("certType")]
    public string CertType { get; set; }

    /// <summary>
    /// 业务证件号
    /// </summary>
    [JsonProperty("certNo")]
    public string CertNo { get; set; }

    /// <summary>
    /// 业务证件有效期
    /// </summary>
    [JsonProperty("certValidityl")]
    public string CertValidityl { get; set; }

    /// <summary>
    /// 图片二进制流转换成的Base64
    /// </summary>
    [JsonProperty("certPic")]
    [UploadImage("CertPic")]
    public string certPic { get; internal set; }

    /// <summary>
    /// 证件加密照片（身份证的正面照）
    /// </summary>
    [JsonIgnore]
    public Byte[] CertPic { get; set; }

    /// <summary>
    /// 图片二进制流转换成的Base64
    /// </summary>
    [JsonProperty("certPic2")]
    [UploadImage("CertPic2")]
    public string certPic2 { get; internal set; }

    /// <summary>
    /// 证件加密照片（身份证的反正面照）
    /// </summary>
    [JsonIgnore]
    public Byte[] CertPic2 { get; set; }

    /// <summary>
    /// 图片二进制流转换成的Base64
    /// </summary>
    [JsonProperty("otherCertPic1")]
    [UploadImage("OtherCertPic1")]
    public string otherCertPic1 { get; internal set; }

    /// <summary>
    /// 其他证件照片附件1
    /// </summary>
    [JsonIgnore]
    public Byte[] OtherCertPic1 { get; set; }

    /// <summary>
    /// 图片二进制流转换成的Base64
    /// </summary>
    [JsonProperty("otherCertPic2")]
    [UploadImage("OtherCertPic2")]
    public string otherCertPic2 { get; internal set; }

    /// <summary>
    /// 其他证件照片附件2
    /// </summary>
    [JsonIgnore]
    public Byte[] OtherCertPic2 { get; set; }

    /// <summary>
    /// 图片二进制流转换成的Base64
    /// </summary>
    [JsonProperty("otherCertPic3")]
    [UploadImage("OtherCertPic3")]
    public string otherCertPic3 { get; internal set; }

    /// <summary>
    /// 其他证件照片附件3
    /// </summary>
    [JsonIgnore]
    public Byte[] OtherCertPic3 { get; set; }

    /// <summary>
    /// 账户类型
    /// </summary>
    [JsonProperty("accountBizType")]
    public string AccountBizType { get; set; }

    /// <summary>
    /// 收款开户名
    /// </summary>
    [JsonProperty("accountName")]
    public string AccountName { get; set; }

    /// <summary>
    /// 开户行省份代码
    /// </summary>
    [JsonProperty("accountBankProvince")]
    public string AccountBankProvince { get; set; }

    /// <summary>
    /// 开户行地市代码
    /// </summary>
    [JsonProperty("accountBankCity")]
    public string AccountBankCity { get; set; }

    /// <summary>
    /// 开户行号（联行号）
    /// </summary>
    [JsonProperty("accountBankNm")]
    public string AccountBankNm { get; set; }

    /// <summary>
    /// 开户行支行
    /// </summary>
    [JsonProperty("accountBankName")]
    public string AccountBankName { get; set; }

    /// <summary>
    /// 开户行代码
    /// </summary>
    [JsonProperty("accountBankCode")]
    public string AccountBankCode { get; set; }

    /// <summary>
    /// 收款账号
    /// </summary>
    [JsonProperty("accountNo")]
    public string AccountNo { get; set; }

    /// <summary>
    /// 强制要求为结算人/法人手机号
    /// </summary>
    [JsonProperty("accountMobile")]
    public string AccountMobile { get; set; }

    /// <summary>
    /// 图片二进制流转换成的Base64
    /// </summary>
    [JsonProperty("cbmsVendorApplPic1")]
    [UploadImage("CbmsVendorApplPic1")]
    public string cbmsVendorApplPic1 { get; internal set; }

    /// <summary>
    /// 签购样章（纸质）
    /// </summary>
    [JsonIgnore]
    public Byte[] CbmsVendorApplPic1 { get; set; }

    /// <summary>
    /// 图片二进制流转换成的Base64
    /// </summary>
    [JsonProperty("cbmsVendorApplPic2")]
    [UploadImage("CbmsVendorApplPic2")]
    public string cbmsVendorApplPic2 { get; internal set; }

    /// <summary>
    /// 《工行个人信息保护政策》（纸质）
    /// </summary>
    [JsonIgnore]
    public Byte[] CbmsVendorApplPic2 { get; set; }

    /// <summary>
    /// 图片二进制流转换成的Base64
    /// </summary>
    [JsonProperty("cbmsVendorApplPic3")]
    [UploadImage("CbmsVendorApplPic3")]
    public string cbmsVendorApplPic3 { get; internal set; }

    /// <summary>
    /// 《工行个人信息授权使用书》（纸质）
    /// </summary>
    [JsonIgnore]
    public Byte[] CbmsVendorApplPic3 { get; set; }

    /// <summary>
    /// 图片二进制流转换成的Base64
    /// </summary>
    [JsonProperty("cbmsVendorApplPic4")]
    [UploadImage("CbmsVendorApplPic4")]
    public string cbmsVendorApplPic4 { get; internal set; }

    /// <summary>
    /// 《工行特约商户受理业务线下开户协议》（纸质）
    /// </summary>
    [JsonIgnore]
    public Byte[] CbmsVendorApplPic4 { get; set; }

    /// <summary>
    /// 图片二进制流转换成的Base64
    /// </summary>
    [JsonProperty("cbmsVendorApplPic5")]
    [UploadImage("CbmsVendorApplPic5")]
    public string cbmsVendorApplPic5 { get; internal set; }

    /// <summary>
    /// 《工行《中小微签约》（PC版）签约记录表》（纸质）
    /// </summary>
    [JsonIgnore]
    public Byte[] CbmsVendorApplPic5 { get; set; }

    /// <summary>
    /// 图片二进制流转换成的Base64
    /// </summary>
    [JsonProperty("cbmsCreditQryAuthPic1")]
    [UploadImage("CbmsCreditQryAuthPic1")]
    public string cbmsCreditQryAuthPic1 { get; internal set; }

    /// <summary>
    /// 《工行个人征信信息查询授权书》（纸质）
    /// </summary>
    [JsonIgnore]
    public Byte[] CbmsCreditQryAuthPic1 { get; set; }

    /// <summary>
    /// 图片二进制流转换成的Base64
    /// </summary>
    [JsonProperty("cbmsCreditQryAuthPic2")]
    [UploadImage("CbmsCreditQryAuthPic2")]
    public string cbmsCreditQryAuthPic2 { get; internal set; }

    /// <summary>
    /// 商户身份证（人像面）
    /// </summary>
    [JsonIgnore]
    public Byte[] CbmsCreditQryAuthPic2 { get; set; }

    /// <summary>
    /// 图片二进制流转换成的Base64
    /// </summary>
    [JsonProperty("cbmsCreditQryAuthPic3")]
    [UploadImage("CbmsCreditQryAuthPic3")]
    public string cbmsCreditQryAuthPic3 { get; internal set; }

    /// <summary>
    /// 商户身份证（国徽面）
    /// </summary>
    [JsonIgnore]
    public Byte[] CbmsCreditQryAuthPic3 { get; set; }

    /// <summary>
    /// 图片二进制流转换成的Base64
    /// </summary>
    [JsonProperty("cbmsCreditQryAuthPic4")]
    [UploadImage("CbmsCreditQryAuthPic4")]
    public string cbmsCreditQryAuthPic4 { get; internal set; }

    /// <summary>
    /// 其他附件（当非自然人申请开立账户时，上传营业执照照片）
    /// </summary>
    [JsonIgnore]
    public Byte[] CbmsCreditQryAuthPic4 { get; set; }

    /// <summary>
    /// 图片二进制流转换成的Base64
    /// </summary>
    [JsonProperty("cbmsCreditQryAuthPic5")]
    [UploadImage("CbmsCreditQryAuthPic5")]
    public string cbmsCreditQryAuthPic5 { get; internal set; }

    /// <summary>
    /// 其他附件（当非自然人申请开立账户时，上传组织机构代码证或统一社会信用代码证照片）
    /// </summary>
    [JsonIgnore]
    public Byte[] CbmsCreditQryAuthPic5 { get; set; }

    /// <summary>
    /// 图片二进制流转换成的Base64
    /// </summary>
    [JsonProperty("cbmsOpenAcctAuthPic1")]
    [UploadImage("CbmsOpenAcctAuthPic1")]
    public string cbmsOpenAcctAuthPic1 { get; internal set; }

    /// <summary>
    /// 结算账户信息图像件
    /// </summary>
    [JsonIgnore]
    public Byte[] CbmsOpenAcctAuthPic1 { get; set; }

    /// <summary>
    /// 图片二进制流转换成的Base64
    /// </summary>
    [JsonProperty("cbmsOpenAcctAuthPic2")]
    [UploadImage("CbmsOpenAcctAuthPic2")]
    public string cbmsOpenAcctAuthPic2 { get; internal set; }

    /// <summary>
    /// 商户身份证（人像面）
    /// </summary>
    [JsonIgnore]
    public Byte[] CbmsOpenAcctAuthPic2 { get; set; }

    /// <summary>
    /// 图片二进制流转换成的Base64
    /// </summary>
    [JsonProperty("cbmsOpenAcctAuthPic3")]
    [UploadImage("CbmsOpenAcctAuthPic3")]
    public string cbmsOpenAcctAuthPic3 { get; internal set; }

    /// <summary>
    /// 商户身份证（国徽面）
    /// </summary>
    [JsonIgnore]
    public Byte[] CbmsOpenAcctAuthPic3 { get; set; }

    /// <summary>
    /// 图片二进制流转换成的Base64
    /// </summary>
    [JsonProperty("cbmsOpenAcctAuthPic4")]
    [UploadImage("CbmsOpenAcctAuthPic4")]
    public string cbmsOpenAcctAuthPic4 { get; internal set; }

    /// <summary>
    /// 授权书照片-1（股东会决议/公司董事会决议/合伙人会议决议/负责人授权书&amp;被授权人身份证照片）
    /// </summary>
    [JsonIgnore]
    public Byte[] CbmsOpenAcctAuthPic4 { get; set; }

    /// <summary>
    /// 图片二进制流转换成的Base64
    /// </summary>
    [JsonProperty("cbmsOpenAcctAuthPic5")]
    [UploadImage("CbmsOpenAcctAuthPic5")]
    public string cbmsOpenAcctAuthPic5 { get; internal set; }

    /// <summary>
    /// 授权书照片-2（股东会决议/公司董事会决议/合伙人会议决议/负责人授权书&amp;被授权人身份证照片）
    /// </summary>
    [JsonIgnore]
    public Byte[] CbmsOpenAcctAuthPic5 { get; set; }

    /// <summary>
    /// 退款账号（原路退回退款账号）
    /// </summary>
    [JsonProperty("refundAccountNo")]
    public string RefundAccountNo { get; set; }

    /// <summary>
    /// 退款户名
    /// </summary>
    [JsonProperty("refundAccountName")]
    public string RefundAccountName { get; set; }

    /// <summary>
    /// 跨境开通申报：
    /// Y-表示开通，N表示不开通。
    /// 如果该参数如果不存存在该参数，则原先是否开通则维持不变
    /// </summary>
    [JsonProperty("crossBoundaryDeclarationSwitch")]
    public string CrossBoundaryDeclarationSwitch { get; set; }
}
