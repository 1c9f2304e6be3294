/*
 * Declares the pay service's two synchronous calls, placing and querying an order; each takes an
 * optional merchant number and key that default to empty strings.
 */
using QuasaRio.Payment.QuasaRioPay.Models;

namespace QuasaRio.Payment.QuasaRioPay
{
    public interface IQuasaRioPay
    {
        /// <summary>
        /// 下单
        /// </summary>
        PlaceOrderResult PlaceOrder(PlaceOrder placeOrder, string merchantNo = "", string merchantKey = "");

        /// <summary>
        /// 查询订单
        /// </summary>
        QueryOrderResult QueryOrder(QueryOrder queryOrder, string merchantNo = "", string merchantKey = "");
    }
}
