/*
 * Creates and confirms WeChat Pay v3 JSAPI payments through the SKIT Tenpay client. Both methods
 * read the merchant settings from a JSON string stored at MerchantPaymentType.Configure and build
 * a client from them. PlaceOrder creates the transaction under the platform order number, with a
 * notify URL ending in that number, and returns the JSAPI invoke parameters; ParsePaymentNotice
 * decrypts the callback body and maps out_trade_no back to the platform number.
 */
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SKIT.FlurlHttpClient.Wechat.TenpayV3;
using SKIT.FlurlHttpClient.Wechat.TenpayV3.Models;
using SKIT.FlurlHttpClient.Wechat.TenpayV3.Settings;
using System;
using System.Threading.Tasks;
using QuasaRio.Payment.Gateway;
using QuasaRio.Payment.QuasaRioPay;

namespace QuasaRio.Payment.WeChat.Gateway
{
    public class GatewayPayment : IGatewayPayment
    {
        public async Task<QuasaRio.Payment.Gateway.Models.Payment.PlaceOrderResult> PlaceOrder(HttpContext context, GatewayOptions gatewayOptions, JToken order, QuasaRio.Payment.Gateway.Models.Payment.PlaceOrder placeOrder, JToken config)
        {
            // Configure holds JSON text, so it is selected as a string and parsed again.
            var cConfig = JToken.Parse(config.SelectToken("MerchantPaymentType.Configure").Value<string>());
            // The platform certificate manager is created empty; nothing is added to it in this
            // method.
            var certManager = new InMemoryCertificateManager();
             
            var options = new WechatTenpayClientOptions()
            {
                MerchantId = cConfig.Value<string>("MerchantNo"),
                MerchantV3Secret = cConfig.Value<string>("MerchantKey"),
                MerchantCertificateSerialNumber = cConfig.Value<string>("MerchantCertificateSerialNumber"),
                MerchantCertificatePrivateKey = cConfig.Value<string>("MerchantCertificatePrivateKey"),
                PlatformCertificateManager = certManager,
              
            };

            // Callback URL from the current request's scheme and host, the notice path and the
            // platform order number: path /notice and order P1 end in /notice/P1.
            var notifyUrl = context.Request.Scheme + "://" + context.Request.Host.ToString() + gatewayOptions.PaymentNoticePath.ToString() + "/" + order.Value<string>("PlatformOrderNumber");
            // Expand is itself a JSON string carrying the payer's OpenID, which JSAPI requires.
            var openId = JToken.Parse(order.Value<string>("Expand")).Value<string>("OpenID");
            var client = new WechatTenpayClient(options);
            // Total comes from OrderAmount in fen; OutTradeNumber is the platform order number,
            // and the description comes from the config's OrderTitle rather than the order.
            var req = new CreatePayTransactionJsapiRequest()
            {
                Amount = new CreatePayTransactionJsapiRequest.Types.Amount()
                {
                    Currency = "CNY",
                    Total = order.Value<int>("OrderAmount")
                },
                AppId = cConfig.Value<string>("AppID"),
                MerchantId = cConfig.Value<string>("MerchantNo"),
                OutTradeNumber = order.Value<string>("PlatformOrderNumber"),
                Description = cConfig.Value<string>("OrderTitle"),
                NotifyUrl = notifyUrl,
                Payer = new CreatePayTransactionJsapiRequest.Types.Payer()
                {
                    OpenId = openId
                }
            };
            var result = await client.ExecuteCreatePayTransactionJsapiAsync(req);
            // Starts as 成功 and switches to 失败 only when the call was not successful, so PrePay and
            // ResultMsg are filled either way.
            var placeResult = new QuasaRio.Payment.Gateway.Models.Payment.PlaceOrderResult();
            placeResult.ResultCode = QuasaRio.Payment.Gateway.Models.Payment.PlaceOrderResultResultCode.成功;
            placeResult.ChannelOrderNumber = order.Value<string>("ChannelOrderNumber");
            // Merchant number and amount come from the incoming request; the other fields come
            // from the stored order.
            placeResult.MerchantOrderNumber = placeOrder.MerchantOrderNumber;
            placeResult.OrderAmount = placeOrder.OrderAmount;
            placeResult.OrderStatus = order.Value<int>("OrderStatus");
            placeResult.PayType = order.Value<int>("PayType");
            placeResult.PlaceOrderTime = order.Value<DateTime>("PlaceOrderTime");
            placeResult.PlatformOrderNumber = order.Value<string>("PlatformOrderNumber");
            placeResult.CommissionAmount = order.Value<decimal>("CommissionAmount");
            placeResult.CommissionRatio = order.Value<decimal>("CommissionRatio");
            // Builds the parameters the front end passes to the JSAPI payment call, from the AppID
            // and the returned prepay id.
            var parameters = client.GenerateParametersForJsapiPayRequest(cConfig.Value<string>("AppID"), result.PrepayId);
            placeResult.PrePay = parameters;
            placeResult.PrePayType = QuasaRio.Payment.Gateway.Models.Payment.PlaceOrderResultPrePayType.原生代码;
            placeResult.ResultMsg = result.ErrorMessage;
            if (!result.IsSuccessful())
            {
                placeResult.ResultCode = QuasaRio.Payment.Gateway.Models.Payment.PlaceOrderResultResultCode.失败;
            }
            return placeResult;
        }


        public QuasaRio.Payment.Gateway.Models.Payment.PaymentNotice ParsePaymentNotice(JToken config, string content)
        {
            var cConfig = JToken.Parse(config.SelectToken("MerchantPaymentType.Configure").Value<string>());
            // Only the merchant id and the APIv3 secret are set, the secret being the key that
            // decrypts callback resources.
            var client = new WechatTenpayClient(new WechatTenpayClientOptions()
            {
                MerchantId = cConfig.Value<string>("MerchantNo"),
                MerchantV3Secret = cConfig.Value<string>("MerchantKey"),
            });
            // Parses the callback JSON and decrypts its resource into the transaction details.
            var transaction = client.DecryptEventResource<TransactionResource>(client.DeserializeEvent(content));
            // Merchant order number comes from the config's Order token, not the callback; status
            // is the constant 已支付; PaymentTime is null when SuccessTime is absent; OutTradeNumber
            // maps back to the platform order number sent by PlaceOrder.
            return new QuasaRio.Payment.Gateway.Models.Payment.PaymentNotice
            {
                ChannelOrderNumber = transaction.TransactionId,
                MerchantOrderNumber = config.SelectToken("Order.MerchantOrderNumber").Value<string>(),
                OrderAmount = transaction.Amount.Total,
                OrderStatus = (int)OrderStatus.已支付,
                PaymentTime = transaction.SuccessTime?.LocalDateTime,
                PlatformOrderNumber = transaction.OutTradeNumber,
            };
        }
    }
}
