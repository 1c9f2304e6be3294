using QuasaRio.Payment.ABCPay.Models.Merchant;

using System.Threading.Tasks;

namespace QuasaRio.Payment.ABCPay.Merchant
{
    /// <summary>
    /// Merchant onboarding calls for the ABC channel. Registration is followed by the SMS code
    /// steps: resend and confirm.
    /// </summary>
    public interface IABCMerchant
    {
        /// <summary>
        /// 商户注册
        /// </summary>
        /// <param name="registerMerchant"></param>
        /// <returns></returns>
        Task<RegisterMerchantResult> RegisterMerchant(RegisterMerchantRequest registerMerchant);

        /// <summary>
        /// 商户注册重新发送短信验证码
        /// </summary>
        /// <param name="registerMerchantReSend"></param>
        /// <returns></returns>
        Task<RegisterMerchantReSendResult> RegisterMerchantReSend(RegisterMerchantReSendRequest registerMerchantReSend);

        /// <summary>
        /// 商户注册确认接口
        /// </summary>
        /// <param name="registerMerchantConfirm"></param>
        /// <returns></returns>
        Task<RegisterMerchantConfirmResult> RegisterMerchantConfirm(RegisterMerchantConfirmRequest registerMerchantConfirm);

        /// <summary>
        /// 商户进件文件上传
        /// </summary>
        /// <param name="registerMerchantUploadFileRequest"></param>
        /// <returns></returns>
        Task<RegisterMerchantUploadFileResult> RegisterMerchantUploadFile(RegisterMerchantUploadFileRequest registerMerchantUploadFileRequest);

        /// <summary>
        /// 补充协议号接口
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<AppendSubmerchantInfoResult> AppendSubmerchantInfo(AppendSubmerchantInfoRequest request);

        /// <summary>
        /// 商户信息变更&商户信息查询
        /// </summary>
        /// <param name="queryMerchant"></param>
        /// <returns></returns>
        Task<QueryMerchantResult> QueryMerchant(QueryMerchantRequest queryMerchant);

        /// <summary>
        /// 商户信息修改状态查询接口
        /// </summary>
        /// <param name="queryMerchantStatus"></param>
        /// <returns></returns>
        Task<QueryMerchantStatusResult> QueryMerchantStatus(QueryMerchantStatusRequest queryMerchantStatus);
    }
}
