/*
 * Adapts the ABC bank channel to the shared payment gateway, turning gateway orders into bank
 * requests and bank replies into gateway results. Channel settings arrive in the config token as
 * JSON strings under PaymentChannel.Configure and MerchantPaymentChannel.Configure, and each call
 * parses them again. PlaceOrder and QueryOrder build a request model, send it through
 * ABCTools.RequestSend to the same servlet path, and read the TrxResponse part of the reply.
 * ParsePaymentNotice checks the notice signature with the configured public key before reading
 * anything from it, and ApplyRefund is not supported.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using QuasaRio.Payment.ABCPay.Models.BaseModels;
using QuasaRio.Payment.ABCPay.Models.Payment;
using QuasaRio.Payment.ABCPay.Models.Refund;
using QuasaRio.Payment.Gateway;
using QuasaRio.Payment.Gateway.Models.Payment;
using QuasaRio.Payment.QuasaRioPay;
using PlaceOrderResult = QuasaRio.Payment.Gateway.Models.Payment.PlaceOrderResult;
using QueryOrderResult = QuasaRio.Payment.Gateway.Models.Payment.QueryOrderResult;
using QueryOrder = QuasaRio.Payment.Gateway.Models.Payment.QueryOrder;

namespace QuasaRio.Payment.ABCPay.Gateway
{
    public class GatewayPayment : IGatewayPayment
    {
        private readonly IHttpClientFactory httpClientFactory;
        private readonly ILogger<GatewayPayment> logger;

        public GatewayPayment(IHttpClientFactory httpClientFactory, ILogger<GatewayPayment> logger)
        {
            this.httpClientFactory = httpClientFactory;
            this.logger = logger;
        }

        /// <summary>
        /// 申请退款
        /// </summary>
        /// <param name="jToken"></param>
        /// <returns></returns>
        public Task<ApplyRefundResult> ApplyRefund(JToken jToken)
        {
            // Refunds cannot go through this gateway path; every call throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// 请求通知解析
        /// </summary>
        /// <param name="config"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public PaymentNotice ParsePaymentNotice(JToken config, string content)
        {
            // The channel configure value is itself a JSON string, so it is parsed a second time
            // to reach the public key.
            var ABCFilePublicKey = JToken.Parse(config.SelectToken("PaymentChannel.Configure").Value<string>()).Value<string>("ABCFilePublicKey");
            var baseTradeNotice = new BaseNotice(content);
            baseTradeNotice.SignVerify = baseTradeNotice.VerifySign(ABCFilePublicKey);
            // A failed signature check throws before any notice field is read, so an unverified
            // notice never becomes a PaymentNotice.
            if (!baseTradeNotice.SignVerify)
                throw new InvalidOperationException("签名校验失败");
            var tradeNotice = baseTradeNotice.GetResult<TradeNotice>("TrxResponse");

            // Only the two order numbers come from the notice; the merchant order number and
            // amount come from the stored order in config, and the payment time is the local time
            // of parsing.
            return new PaymentNotice
            {
                ChannelOrderNumber = tradeNotice.ThirdOrderNo,
                MerchantOrderNumber = config.SelectToken("Order.MerchantOrderNumber").Value<string>(),
                OrderAmount = config.SelectToken("Order.OrderAmount").Value<int>(),
                OrderStatus = (int)OrderStatus.已支付,
                PaymentTime = DateTime.Now,
                PlatformOrderNumber = tradeNotice.OrderNo,
            };
        }
        /// <summary>
        /// 支付下单
        /// </summary>
        /// <param name="context"></param>
        /// <param name="gatewayOptions"></param>
        /// <param name="order"></param>
        /// <param name="placeOrder"></param>
        /// <param name="config"></param>
        /// <returns></returns>
        public async Task<PlaceOrderResult> PlaceOrder(HttpContext context, GatewayOptions gatewayOptions, JToken order, PlaceOrder placeOrder, JToken config)
        {
            // ABCPayOptions supplies the commission merchant and terminal number used below, and
            // is passed on to the request sender.
            var op = JsonConvert.DeserializeObject<ABCPayOptions>(config.SelectToken("PaymentChannel.Configure").Value<string>());

            //设置请求数据

            //分账
            var splitAccInfoItems = new System.Collections.Generic.List<SplitAccInfoItemsItem>();
            decimal commissionAmount = order.Value<decimal>("CommissionAmount");
            // Amounts arrive in fen and leave in yuan with two decimals, e.g. a commission of 300
            // becomes 3.00.
            commissionAmount = decimal.Parse((commissionAmount / 100).ToString("0.00"));
            decimal orderAmount = order.Value<int>("OrderAmount");
            orderAmount = decimal.Parse((orderAmount / 100).ToString("0.00"));
            // With sub-accounts, each gets its own split amount less its own commission, e.g. 5000
            // and 300 give 47.00.
            if (placeOrder.SubAccountItem != null && placeOrder.SubAccountItem.Count > 0)
            {
                foreach (var subAccount in placeOrder.SubAccountItem)
                {
                    splitAccInfoItems.Add(new SplitAccInfoItemsItem
                    {
                        SplitAmount = (decimal.Parse(((decimal)subAccount.SplitAmount / 100).ToString("0.00")) - decimal.Parse((subAccount.CommissionAmount / 100).ToString("0.00"))).ToString("0.00"),
                        SplitMerchantID = subAccount.MerchantNo,
                    });
                }
            }
            else
            {
                // Without sub-accounts, the whole order less the commission goes to the merchant
                // from the merchant channel config, e.g. 100.00 - 3.00 = 97.00.
                splitAccInfoItems.Add(new SplitAccInfoItemsItem
                {
                    SplitAmount = (orderAmount - commissionAmount).ToString("0.00"),
                    SplitMerchantID = JToken.Parse(config.SelectToken("MerchantPaymentChannel.Configure").Value<string>()).Value<string>("MerchantID")
                });
            }
            // A positive commission becomes its own split entry for the commission merchant; zero
            // adds no entry.
            if (commissionAmount > 0)
            {
                splitAccInfoItems.Add(new SplitAccInfoItemsItem
                {
                    SplitAmount = commissionAmount.ToString("0.00"),
                    SplitMerchantID = op.CommissionMerchantID
                });
            }

            // Entries for the same merchant are merged by summing, so if the commission merchant
            // is also a payee, 97.00 and 3.00 become one entry of 100.00.
            splitAccInfoItems = splitAccInfoItems.GroupBy(p => p.SplitMerchantID).Select(p => new SplitAccInfoItemsItem { SplitMerchantID = p.Key, SplitAmount = p.Sum(s => decimal.Parse(s.SplitAmount)).ToString("0.00") }).ToList();

            var placeOrderRequest = new PlaceOrderRequest();
            placeOrderRequest.PaymentType = "A";
            placeOrderRequest.PaymentLinkType = "2";
            placeOrderRequest.NotifyType = "1";

            // The notify URL defaults to the incoming request's scheme and host, and SiteBaseUrl
            // replaces it when it is set.
            var baseURL = $"{context.Request.Scheme}://{context.Request.Host.ToString()}";

            if (!string.IsNullOrEmpty(gatewayOptions.SiteBaseUrl))
                baseURL = gatewayOptions.SiteBaseUrl;

            // The bank posts the result to the notice path followed by the platform order number,
            // which identifies the order on return.
            placeOrderRequest.ResultNotifyURL = $"{baseURL}{gatewayOptions.PaymentNoticePath}/{order.Value<string>("PlatformOrderNumber")}";
            placeOrderRequest.IsBreakAccount = "1";
            placeOrderRequest.Order = new Order
            {
                PayTypeID = "ImmediatePay",
                OrderDate = order.Value<DateTime>("PlaceOrderTime").ToString("yyyy-MM-dd"),
                OrderTime = order.Value<DateTime>("PlaceOrderTime").ToString("HH:mm:ss"),
                OrderNo = order.Value<string>("PlatformOrderNumber"),
                OrderAmount = ((decimal)order.Value<int>("OrderAmount") / 100).ToString("0.00"),
                SubsidyAmount = placeOrder.SubsidyAmount > 0 ? ((decimal)placeOrder.SubsidyAmount / 100).ToString("0.00") : null,
                CurrencyCode = "156",
                CommodityType = "0202",
                BuyIP = context.Connection.RemoteIpAddress.ToString(),
                TerminalNo = op.TerminalNo ?? "D1960113090121000001",

                OrderDesc = placeOrder.OrderRemark ?? "",
                OrderItems = new System.Collections.Generic.List<OrderItemsItem>
                {
                    new OrderItemsItem{
                        ProductName=order.Value<string>("OrderTitle")
                    }
                },
                SplitAccInfoItems = splitAccInfoItems,
            };

            // Both PlaceOrder and QueryOrder send to this same servlet path; only the request
            // model differs.
            var baseResult = await ABCTools.RequestSend<PlaceOrderRequest, GatewayPayment>(MethodBase.GetCurrentMethod(), placeOrderRequest, op, httpClientFactory, this.logger, "ebus/trustpay/ReceiveMerchantTrxReqServlet");

            // The reply is read from the TrxResponse wrapper, as QueryOrder reads it.
            var placeOrderResult = baseResult.GetResult<ABCPay.Models.Payment.PlaceOrderResult>("TrxResponse");

            // The result starts as success and is switched to failure below when the bank reply is
            // not successful.
            var res = new PlaceOrderResult();
            res.ResultCode = PlaceOrderResultResultCode.成功;
            res.ChannelOrderNumber = placeOrderResult.OrderNo;
            res.MerchantOrderNumber = placeOrder.MerchantOrderNumber;
            // The amount echoes the incoming placeOrder, while status, times and commission come
            // from the stored order, which placing leaves unchanged.
            res.OrderAmount = placeOrder.OrderAmount;
            res.OrderStatus = order.Value<int>("OrderStatus");
            res.PlaceOrderTime = order.Value<DateTime>("PlaceOrderTime");
            res.PlatformOrderNumber = order.Value<string>("PlatformOrderNumber");
            // The bank's QR URL is returned as a link to follow, matching the PrePayType set
            // below.
            res.PrePay = placeOrderResult.ScanPayQRURL;
            res.PayType = order.Value<int>("PayType");
            res.CommissionAmount = order.Value<decimal>("CommissionAmount");
            res.CommissionRatio = order.Value<decimal>("CommissionRatio");
            res.PrePayType = PlaceOrderResultPrePayType.跳转链接;
            res.ResultMsg = placeOrderResult.ErrorMessage;

            if (!placeOrderResult.IsSucceed)
                res.ResultCode = PlaceOrderResultResultCode.失败;
            return res;
        }
        /// <summary>
        /// 查询订单
        /// </summary>
        /// <param name="context"></param>
        /// <param name="gatewayOptions"></param>
        /// <param name="order"></param>
        /// <param name="queryOrder"></param>
        /// <param name="config"></param>
        /// <returns></returns>
        public async Task<QueryOrderResult> QueryOrder(HttpContext context, GatewayOptions gatewayOptions, JToken order, QueryOrder queryOrder, JToken config)
        {
            // The channel options are read the same way as in PlaceOrder.
            var op = JsonConvert.DeserializeObject<ABCPayOptions>(config.SelectToken("PaymentChannel.Configure").Value<string>());
            var orderNumber = order.Value<string>("PlatformOrderNumber");
            var queryOrderRequest = new QueryOrderRequest
            {
                OrderNo = orderNumber,
                PayTypeID = "ImmediatePay",
                QueryDetail = "1"
            };

            var baseResult = await ABCTools.RequestSend<QueryOrderRequest, GatewayPayment>(MethodBase.GetCurrentMethod(), queryOrderRequest, op, httpClientFactory, this.logger, "ebus/trustpay/ReceiveMerchantTrxReqServlet");

            var queryOrderResult = baseResult.GetResult<ABCPay.Models.Payment.QueryOrderResult>("TrxResponse");
            // A failed query carries no order record, so its fields are read from an empty one.
            var bankOrder = queryOrderResult.IsSucceed ? queryOrderResult.QueryOrder : new ABCPay.Models.Payment.QueryOrder();
            // The payment time stays null unless the bank's date parses as a number with at least
            // 14 digits, read as yyyyMMddHHmmss.
            DateTime? paymentDateTime = null;

            long szAccDate;
            if (long.TryParse(bankOrder.szAccDate, out szAccDate))
            {
                if (szAccDate.ToString().Length >= 14)
                    paymentDateTime = DateTime.ParseExact(szAccDate.ToString(), "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture);
            }

            // Fields default to the stored order, so a failed query or an unlisted bank status
            // reports the order as it already was.
            var res = new QueryOrderResult
            {
                ResultCode = PlaceOrderResultResultCode.成功,
                ChannelOrderNumber = bankOrder.ThirdOrderNo,
                MerchantOrderNumber = order.Value<string>("MerchantOrderNumber"),
                OrderAmount = order.Value<int>("OrderAmount"),
                OrderStatus = order.Value<int>("OrderStatus"),
                PlatformOrderNumber = order.Value<string>("PlatformOrderNumber"),
                PaymentTime = paymentDateTime,
                ResultMsg = string.Empty
            };

            if (!queryOrderResult.IsSucceed)
            {
                res.ResultCode = PlaceOrderResultResultCode.失败;
            }
            else
            {
                // Only these three bank status codes mark the order paid; any other code keeps the
                // stored status.
                switch (bankOrder.Status)
                {
                    case "03":
                    case "04":
                    case "05":
                        res.OrderStatus = (int)OrderStatus.已支付;
                        break;
                }
            }

            return res;
        }
    }
}
