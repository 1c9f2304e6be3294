namespace QuasaRio.Payment.ABCPay.Models.Payment
{
    /// <summary>
    /// 订单查询请求
    /// </summary>
    public class QueryOrderRequest
    {
        /// <summary>
        /// 交易类型
        /// </summary>
        public string TrxType => "Query";
        /// <summary>
        /// 付款类型标识
        /// </summary>
        public string? PayTypeID { get; set; }
        /// <summary>
        /// 网站订单 （不能和第三方系统订单号相同）
        /// </summary>
        public string? OrderNo { get; set; }
        /// <summary>
        ///  明细展示方式
        /// </summary>
        public string? QueryDetail { get; set; }
    }
}
