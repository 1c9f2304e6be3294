/*
 * Declares merchant key and configuration lookups, calls around placing and querying orders, and
 * payment notice handling.
 */
using Newtonsoft.Json.Linq;
using QuasaRio.Payment.Gateway.Models.Payment;

namespace QuasaRio.Payment.Gateway
{
    public interface IGatewayService
    {
        string GetMerchantKey(string merchantNo);

        MerchantConfigure GetMerchantConfigure(string merchantNo, PlaceOrder placeOrder);

        MerchantConfigure OnPlaceOrderFront(string merchantNo, PlaceOrder placeOrder, JToken config);

        PlaceOrderResult OnPlaceOrderAfter(string merchantNo, PlaceOrder placeOrder, PlaceOrderResult placeOrderResult);

        MerchantConfigure OnQueryOrderFront(string merchantNo, QueryOrder queryOrder);

        QueryOrderResult OnQueryOrderAfter(string merchantNo, QueryOrder queryOrder, QueryOrderResult queryOrderResult);

        /// <summary>
        /// This overload finds the configuration by platform order number instead of merchant
        /// number.
        /// </summary>
        MerchantConfigure GetMerchantConfigure(string platformOrderNumber);

        NoticeHandleResult PaymentNoticeHandle(PaymentNotice paymentNotice);
    }
}
