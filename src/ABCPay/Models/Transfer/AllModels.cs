/*
 * Request and result models for transfers, settlement statements, account details and balances.
 * Most request classes fix TrxType through a read-only expression-bodied property, so every
 * instance sends the same transaction name and callers cannot change it. BankStatementRequest and
 * ReceiveMerchantFileRequest instead set a default in a constructor and keep a public setter.
 * Result classes derive from BaseResultContent and add the fields of their own reply, mostly as
 * strings. SubMerTransDetailResult is the only class here that derives data, rebuilding its item
 * list from a packed string on each read.
 */
using System;
using System.Collections.Generic;
using QuasaRio.Payment.ABCPay.Models.BaseModels;
using QuasaRio.Payment.ABCPay.Models.Payment;

namespace QuasaRio.Payment.ABCPay.Models.Transfer
{
	public class OrderSync
	{
		/// <summary>
		/// Fixed to BatchRegister with no setter; the same holds for every TrxType written as an
		/// expression body in this file.
		/// </summary>
		public string TrxType => "BatchRegister";
		
		public string RequestNo { get; set; }
		
		public string OrderNo { get; set; }
		
		public string OrderDate { get; set; }
		
		public string OrderAmount { get; set; }
		
		public string TrnxCode { get; set; }
		
		public string TrnxType { get; set; }
		
		public string CurrencyCode { get; set; }
		
		public string CustomId { get; set; }
		
		public string ProductName { get; set; }
		
		public string Remark { get; set; }
		
		/// <summary>
		/// One entry per sub-merchant share of the order, numbered by SeqNo with the amount in
		/// SubAmt.
		/// </summary>
		public List<OrderSyncOrderData> OrderData { get; set; }
	}

	public class OrderSyncOrderData
	{
		public string SeqNo { get; set; }
		
		public string SubMerchantNo { get; set; }
		
		public string SubMerchantName { get; set; }
		
		public string SubAmt { get; set; }
	}

	public class OrderSyncResult : BaseResultContent
	{
		public string TotalCount { get; set; }
		
		public string TotalAmount { get; set; }
		
		public string HostDate { get; set; }
		
		public string HostTime { get; set; }
		
		public string SerialNumber { get; set; }
	}

	public class OrderSyncOkRequest
	{
		public string TrxType => "ThirdConfirmTranslog";
		
		public string OrderNo { get; set; }
		
		public string BatchNo { get; set; }
		
		public string Remark { get; set; }
		
		/// <summary>
		/// Reuses the split line type from the payment models, so confirmation lines share the
		/// merchant-and-amount shape of an order's split lines.
		/// </summary>
		public List<SplitAccInfoItemsItem> SplitAccInfoItems { get; set; }
	}

	public class OrderSyncOkResult : BaseResultContent
	{
		
	}

	public class OutPayRequest
	{
		public string TrxType => "PayForAnother";
		
		public string SubMerId { get; set; }
		
		public string Account { get; set; }
		
		public string AccountName { get; set; }
		
		public string TrxAmount { get; set; }
		
		public string DrawingFlag { get; set; }
		
		public string OrderNo { get; set; }
		
		public string Remark { get; set; }
		
		public string RecBankNo { get; set; }
	}

	public class ABC
	{
		public string AccDate { get; set; }
		
		public string JrnNo { get; set; }
	}

	public class IBPS
	{
		public string TrnxNo { get; set; }
	}

	public class SVPS
	{
		public string AccDate { get; set; }
		
		public string JrnNo { get; set; }
	}

	public class OutPayResult : BaseResultContent
	{
		public string OrderNo { get; set; }
		
		/// <summary>
		/// ABC, IBPS and SVPS each hold their own reference fields from the reply; ABC and SVPS
		/// both carry AccDate and JrnNo.
		/// </summary>
		public ABC ABC { get; set; }
		
		public IBPS IBPS { get; set; }
		
		public SVPS SVPS { get; set; }
	}

	public class QueryOrderSyncRequest
	{
		public string TrxType => "QueryRealTimeRegister";
		
		public string RequestNo { get; set; }
		
		public string OrderNo { get; set; }
		
		public string SubMerchantNo { get; set; }
	}

	public class QueryOrderSyncResult : BaseResultContent
	{
		public string MerchantNo { get; set; }
		
		public string RequestNo { get; set; }
		
		public string OrderNo { get; set; }
		
		public string SubMerchantNo { get; set; }
		
		public string Status { get; set; }
		
		public string FailedReason { get; set; }
	}
	public class BankStatementRequest
	{
		/// <summary>
		/// Lets the caller choose the transaction name; the parameterless constructor below uses
		/// Settle, and the public setter can still change either choice afterwards.
		/// </summary>
		public BankStatementRequest(string trxType)
		{
			TrxType = trxType;
		}

		public BankStatementRequest()
		{
			TrxType = "Settle";
		}

		public string TrxType { get; set; }

		public string SettleDate { get; set; }

		public string ZIP { get; set; }
	}

	public class GuarantedFundAccDetailRequest
	{
		public string TrxType => "CheckGuarantedFundAccDetail";

		public string AccDate { get; set; }

		public string NumEntryRec { get; set; }

		public string NumSeqDtal { get; set; }

		public string JrnNo { get; set; }
	}

	public class ReceiveMerchantFileRequest
	{
		public string TrxType { get; set; }

		public string StatementDate { get; set; }

		public string StatementType { get; set; }

		public string ZIP { get; set; }
		
		/// <summary>
		/// Defaults TrxType to DownloadStatement; because the property has a setter, an object
		/// initializer can still replace it.
		/// </summary>
		public ReceiveMerchantFileRequest()
		{
			TrxType = "DownloadStatement";
		}
	}

	public class GuarantedFundAccDetailResult : BaseResultContent
	{
		public string DetailTable { get; set; }

		public string NumEntryRec { get; set; }

		public string NumSeqDtal { get; set; }

		public string JrnNo { get; set; }
	}

	public class SettlePlatFormRequest
	{
		public string TrxType => "SettleAliWxDZH";

		public string SettleDate { get; set; }

		public string ZIP { get; set; }
	}

	public class SettlePlatFormResult : BaseResultContent
	{
		public string SettleDate { get; set; }

		public string SettleType { get; set; }

		public string ZIPDetailRecords { get; set; }

		public string DetailRecords { get; set; }
	}

	public class SubMerAccDetailRequest
	{
		public string TrxType => "CheckSubMerAccDetailNew";

		public string SubMerchantNo { get; set; }

		public string AccDate { get; set; }
		
		public string JrnNo { get; set; }

		public string NumEntryRec { get; set; }
	}
	
	public class SubMerAccDetailResult : BaseResultContent
	{
		/// <summary>
		/// NextPage, NumEntryRec and JrnNo come back alongside DetailTable, matching the
		/// NumEntryRec and JrnNo fields that SubMerAccDetailRequest sends.
		/// </summary>
		public string NextPage { get; set; }

		public string NumEntryRec { get; set; }

		public string JrnNo { get; set; }

		public string DetailTable { get; set; }
	}

	public class SubMerTransDetailRequest
	{
		public string TrxType => "QuerySubMerTransDetail";

		public string SubMerchantNo { get; set; }

		public string selType { get; set; }

		public string sDate { get; set; }

		public string eDate { get; set; }

		/// <summary>
		/// Status starts as 0000 and OrderNo as an empty string, so both are non-null unless the
		/// caller assigns null.
		/// </summary>
		public string Status { get; set; } = "0000";

		public string OrderNo { get; set; } = "";
	}

	public class SubMerTransDetailResult : BaseResultContent
	{
		public string TrxList { get; set; }

		/// <summary>
		/// Rebuilt on every read, so changes to a returned list are not kept. TrxList is split on
		/// || with empty pieces dropped, each record is split on ^, and fields 0 to 5 map in order
		/// to SubMerchantNo, OrderNo, TradeType, Status, Amount and Time; for example
		/// M1^O1^T^S^10.00^12:00||M2^O2^T^S^5.00^13:00 gives two items. A record with fewer than
		/// six fields throws IndexOutOfRangeException, and fields past the sixth are ignored.
		/// </summary>
		public List<SubMerTransDetailItem> OrderList
		{
			get
			{
				List<SubMerTransDetailItem> SubMerTransDetailResultList = new List<SubMerTransDetailItem>();
				// A null or empty TrxList yields an empty list rather than null.
				if (!string.IsNullOrEmpty(TrxList))
				{
					string[] OrderItem = TrxList.Split("||", StringSplitOptions.RemoveEmptyEntries);
					foreach (string OrderInfo in OrderItem)
					{
						// This split keeps empty fields, so ^^ inside a record leaves an empty
						// string at that position instead of shifting later fields.
						string[] fields = OrderInfo.Split("^");
						SubMerTransDetailResultList.Add(new SubMerTransDetailItem
						{
							SubMerchantNo = fields[0], OrderNo = fields[1], TradeType = fields[2], Status = fields[3],
							Amount = fields[4], Time = fields[5]
						});
					}
				}

				return SubMerTransDetailResultList;
			}
		}
	}

	public class SubMerTransDetailItem
	{
		public string SubMerchantNo { get; set; }

		public string OrderNo { get; set; }

		public string TradeType { get; set; }

		public string Status { get; set; }

		public string Amount { get; set; }

		public string Time { get; set; }
	}

	public class SubsidyTransferRequest
	{
		public string TrxType => "SubsidyTransfer";

		/// <summary>
		/// 商户订单号
		/// </summary>
		public string OrderNo { get; set; }

		/// <summary>
		/// 内部转账流水号
		/// </summary>
		public string InternalTransferNo { get; set; }

		/// <summary>
		/// 付款方二级商户号
		/// </summary>
		public string RemitterSubMerchantNo { get; set; }

		/// <summary>
		/// 收款方二级商户号
		/// </summary>
		public string RemitteeSubMerchantNo { get; set; }
		/// <summary>
		/// 补贴金额
		/// </summary>
		public string Amount { get; set; }
	}
	
	/// <summary>
	/// Unlike the request classes above, this deposit order declares no TrxType.
	/// </summary>
	public class DepositOrder
	{
		public string orderTimeoutDate { get; set; }
		public string OrderNo { get; set; }
		
		public string OrderAmount { get; set; }
		
		public string OrderDesc { get; set; }
	}
	
	public class DepositResult : BaseResultContent
	{
		public string PaymentURL { get; set; }
	}
	
	public class QueryBalanceRequest
	{
		public string TrxType => "QrySubMerAcctBlc";

		public string SubMerId { get; set; }
		
	}
	
	public class QueryBalanceResult : BaseResultContent
	{
		 public string MerchantName { get; set; }  
		 public string SubMerId { get; set; }  
		 /// <summary>
		 /// Balance is the one decimal amount in this file; the other amounts are strings.
		 /// </summary>
		 public decimal Balance { get; set; }  
		 public string SubMerchantAccNo { get; set; }  
	}
	
}
