/*
 * Plain data models for the payment order call: Order carries the order header, with every amount,
 * date and code kept as a string, plus lists of product lines and split-account lines.
 * PlaceOrderResult adds the order number, QR URL and amount to the common BaseResultContent
 * fields. SplitAccInfoItemsItem is also used by the transfer confirmation request.
 */
using System.Collections.Generic;
using QuasaRio.Payment.ABCPay.Models.BaseModels;

namespace QuasaRio.Payment.ABCPay.Models.Payment
{
	public class SplitAccInfoItemsItem
	{
		public string SplitMerchantID { get; set; }
		
		public string SplitAmount { get; set; }
	}
	
	public class Order
	{
		public string PayTypeID { get; set; }
		
		public string OrderDate { get; set; }
		
		public string OrderTime { get; set; }
		
		public string orderTimeoutDate { get; set; }
		
		public string OrderNo { get; set; }
		
		public string CurrencyCode { get; set; }
		
		public string OrderAmount { get; set; }

		public string SubsidyAmount { get; set; }
		
		public string Fee { get; set; }
		
		public string AccountNo { get; set; }
		
		public string OrderDesc { get; set; }
		
		public string OrderURL { get; set; }
		
		public string ReceiverAddress { get; set; }
		
		public string InstallmentMark { get; set; }
		
		public string CommodityType { get; set; }
		
		public string BuyIP { get; set; }
		
		public string TerminalNo { get; set; }

		public List<OrderItemsItem> OrderItems { get; set; }
		
		/// <summary>
		/// Each entry names a split merchant and its share as a string amount.
		/// </summary>
		public List<SplitAccInfoItemsItem> SplitAccInfoItems { get; set; }
	}
	
	/// <summary>
	/// 订单商品明细
	/// </summary>
	public class OrderItemsItem
	{
		public string ProductName { get; set; }
	}
	
	public class PlaceOrderResult : BaseResultContent
	{
		public string OrderNo { get; set; }
		
		public string ScanPayQRURL { get; set; }
		
		public string OrderAmount { get; set; }
	}
	
}
