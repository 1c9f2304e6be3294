/*
 * Requests the balance of a bound account for one customer, with TransID fixed at CP01 and the URL
 * taken from the Product attribute. The result keeps each amount as a decimal and adds a cents
 * integer truncated from it. AcctOpenDate is parsed from yyyyMMdd, or gives null.
 */
using Newtonsoft.Json;

namespace QuasaRio.Payment.NingBoPay.Models.Business
{
    /// <summary>
    /// 查询绑定账户余额
    /// </summary>
    [Product(ProductID = "YFT", ServiceID = "balanceQuery")]
    public class QueryBalance:BaseParameter
    {
        /// <summary>
        /// 交易类型
        /// </summary>
        [JsonProperty("transId")]
        public string TransID => "CP01";
        /// <summary>
        /// 客户编号
        /// </summary>
        [JsonProperty("customerId")] 
        public string CustomerID {  get; set; } = string.Empty;
    }

    /// <summary>
    /// The bank's acctName is read into the property named CustomerID.
    /// </summary>
    public class QueryBalanceResult : ResultParameter
    {
        /// <summary>
        /// 客户名
        /// </summary>
        [JsonProperty("acctName")] 
        public string CustomerID {  get; set; } = string.Empty;
        /// <summary>
        /// 账户开立日期
        /// </summary>
        [JsonProperty("acctOpenDate")]
        public string AcctOpenDate { get; set; } = string.Empty;
        public DateTime? AcctOpenDateTime
        {
            get
            {
                // Returns null for anything but eight digits in yyyyMMdd.
                if (DateTime.TryParseExact(AcctOpenDate, "yyyyMMdd", new System.Globalization.CultureInfo("zh-CN", true), System.Globalization.DateTimeStyles.None, out var _date))
                {
                    return _date;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// 账号余额
        /// </summary>
        [JsonProperty("balance")]
        public decimal Balance { get; set; }
        /// <summary>
        /// Balance 1234.567 gives 123456; an amount over int.MaxValue cents makes the cast throw
        /// OverflowException.
        /// </summary>
        public int BalancePenny => (int)(Balance * 100);
        /// <summary>
        /// 总质押金额
        /// </summary>
        [JsonProperty("totalPledgeAmt")]
        public decimal TotalPledgeAmt { get; set; }
        public int TotalPledgeAmtPenny => (int)(TotalPledgeAmt * 100);
        /// <summary>
        /// 总账户授权额度
        /// </summary>
        [JsonProperty("totalAuthOd")]
        public decimal TotalAuthOd { get; set; }
        public int TotalAuthOdPenny => (int)(TotalAuthOd * 100);
        /// <summary>
        /// 账户可用余额
        /// </summary>
        [JsonProperty("availableBal")]
        public decimal AvailableBal { get; set; }
        /// <summary>
        /// Same truncating conversion as the other Penny properties, applied to the available
        /// balance.
        /// </summary>
        public int AvailableBalPenny => (int)(AvailableBal * 100);
    }
}
