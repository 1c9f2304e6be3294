using System.Threading.Tasks;
using QuasaRio.Payment.NingBoPay.Models;
using QuasaRio.Payment.NingBoPay.Models.Business;

namespace QuasaRio.Payment.NingBoPay.Authentication
{
    /// <summary>
    /// Shared NingBo transport. Requests derive from BaseParameter and results from
    /// ResultParameter, and callback replies are built and read through CommonEntity.
    /// </summary>
    public interface ICommonRequest
    {
        /// <summary>
        /// 发送请求
        /// </summary>
        /// <typeparam name="T">请求参数类型</typeparam>
        /// <typeparam name="R">返回结果参数类型</typeparam>
        /// <param name="data">请求参数</param>
        /// <returns></returns>
        Task<R> CommonSend<T, R>(T data)
            where T : BaseParameter
            where R : ResultParameter;

        /// <summary>
        /// 创建第三方回调结果
        /// </summary>
        /// <param name="isSucceed"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        CommonEntity CreateNoticeResult(bool isSucceed, string errMsg = "error");

        /// <summary>
        /// 获取交易回调内容
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        NoticeContent GetNoticeContent(CommonEntity entity);
    }
}
