using System.Threading.Tasks;
using QuasaRio.Payment.ABCPay.Models.Payment;

namespace QuasaRio.Payment.ABCPay.Payment
{
    /// <summary>
    /// Direct ABC payment calls that take bank-shaped request models instead of gateway tokens.
    /// </summary>
    public interface IABCPayment
    {
        /// <summary>
        /// 支付下单
        /// </summary>
        /// <param name="placeOrderRequest"></param>
        /// <returns></returns>
        Task<PlaceOrderResult> PlaceOrder(PlaceOrderRequest placeOrderRequest);

        /// <summary>
        /// 订单详情查询
        /// </summary>
        /// <param name="queryOrderRequest"></param>
        /// <returns></returns>
        Task<QueryOrderResult> QueryOrder(QueryOrderRequest queryOrderRequest);
    }
}
