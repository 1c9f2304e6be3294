using System.Threading.Tasks;
using QuasaRio.Payment.ICBCPay.Models.Payment;

namespace QuasaRio.Payment.ICBCPay.Payment
{
    /// <summary>
    /// Direct ICBC payment calls that take bank-shaped request models.
    /// </summary>
    public interface IICBCPayment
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
