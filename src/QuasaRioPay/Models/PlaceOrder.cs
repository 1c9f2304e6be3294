/*
 * Order request that QuasaRioPay.PlaceOrder wraps with the merchant credentials through
 * PublicParameter.CreateResult; it carries title, amounts, notify target, pay type and a list of
 * split accounts.
 */
using System.Collections.Generic;
using QuasaRio.Payment.Gateway.Models.Payment;

namespace QuasaRio.Payment.QuasaRioPay.Models
{
    public class PlaceOrder
    {
        public string OrderTitle { get; set; }
        public string OrderRemark { get; set; }
        public string OrderSource { get; set; }
        public string MerchantOrderNumber { get; set; }
        public int OrderAmount { get; set; }
        public int SubsidyAmount { get; set; }
        public string MerchantNotifyUrl { get; set; }
        public MerchantNotifyType MerchantNotifyType { get; set; }
        public string MerchantNotifyQueue { get; set; }
        public string MerchantBackUrl { get; set; }
        public string UserNumber { get; set; }
        public PayType PayType { get; set; }        
        public List<SubAccount> SubAccountItem { get; set; }
    }
    /// <summary>
    /// One split entry: the receiving merchant number and its integer share.
    /// </summary>
    public class SubAccount {
        public string MerchantNo { get; set; }
        public int SplitAmount { get; set; }
    }
}
