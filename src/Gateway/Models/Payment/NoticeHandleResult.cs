namespace QuasaRio.Payment.Gateway.Models.Payment
{
    /// <summary>
    /// 通知处理结果对象
    /// </summary>
    public class NoticeHandleResult
    {
        /// <summary>
        /// 业务结果
        /// 0 处理完成无需重复通知
        /// 1 无限次数重复通知
        /// 3自定义次数重复通知
        /// </summary>
        public int StatusCode { get; set; }

        /// <summary>
        /// 处理结果
        /// 成功时返回Success
        /// 失败时返回Fail 或其他自定义文本
        /// </summary>
        public string Result { get; set; }
    }
}
