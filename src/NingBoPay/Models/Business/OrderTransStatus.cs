using System.ComponentModel;

namespace QuasaRio.Payment.NingBoPay.Models.Business
{
    /// <summary>
    /// 交易订单状态码
    /// </summary>
    public enum OrderTransStatus
    {
        /// <summary>
        /// 交易成功
        /// </summary>
        [Description("交易成功")]
        交易成功 = 1,

        /// <summary>
        /// 交易失败
        /// </summary>
        [Description("交易失败")]
        交易失败 = 2,

        /// <summary>
        /// 交易已受理
        /// </summary>
        [Description("交易已受理")]
        交易已受理 = 3,

        /// <summary>
        /// 订单初始状态
        /// </summary>
        [Description("订单初始状态")]
        订单初始状态 = 4,

        /// <summary>
        /// 交易不存在
        /// </summary>
        [Description("交易不存在")]
        交易不存在 = 5,

        /// <summary>
        /// 交易超时
        /// </summary>
        [Description("交易超时")]
        交易超时 = 6,

        /// <summary>
        /// 交易状态未知
        /// </summary>
        [Description("交易状态未知")]
        交易状态未知 = 7
    }
}
