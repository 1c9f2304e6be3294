/*
 * Holds five untyped configuration sections for a merchant's payment setup and exposes each one as
 * a JToken. Each Get method serializes the stored value to JSON and parses it back. Callers can
 * therefore navigate a section the same way whether it holds a JObject, a dictionary or a plain
 * object, and a null section comes back as a null-valued JToken.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace QuasaRio.Payment.Gateway.Models.Payment
{
    public class MerchantConfigure
    {
        /// <summary>
        /// 商户通道配置
        /// </summary>
        public object MerchantPaymentChannel { get; set; }
        /// <summary>
        /// 商户支付类型配置
        /// </summary>
        public object MerchantPaymentType { get; set; }
        /// <summary>
        /// 支付通道配置
        /// </summary>
        public object PaymentChannel { get; set; }
        /// <summary>
        /// 支付类型配置
        /// </summary>
        public object PaymentType { get; set; }
        /// <summary>
        /// 下单配置
        /// </summary>
        public object Order { get; set; }

        internal JToken GetOrder()
        {
            return JToken.Parse(JsonConvert.SerializeObject(Order));
        }
        internal JToken GetPaymentType()
        {
            return JToken.Parse(JsonConvert.SerializeObject(PaymentType));
        }
        internal JToken GetPaymentChannel()
        {
            return JToken.Parse(JsonConvert.SerializeObject(PaymentChannel));
        }
        internal JToken GetMerchantPaymentType()
        {
            return JToken.Parse(JsonConvert.SerializeObject(MerchantPaymentType));
        }
        internal JToken GetMerchantPaymentChannel()
        {
            return JToken.Parse(JsonConvert.SerializeObject(MerchantPaymentChannel));
        }
    }
}
