/*
 * Result of a settlement statement request whose Table property rebuilds a DataTable from the
 * DetailRecords text each time it is read.
 */
using System;
using System.Data;
using System.Linq;
using QuasaRio.Payment.ABCPay.Models.BaseModels;

namespace QuasaRio.Payment.ABCPay.Models.Transfer.Result;

public class BankStatementResult : BaseResultContent
{
    public string SettleDate { get; set; }

    public string SettleType { get; set; }

    public string ZIPDetailRecords { get; set; }

    public string DetailRecords { get; set; }

    public DataTable Table
    {
        get
        {
            var table = new DataTable();
            if (!string.IsNullOrEmpty(DetailRecords))
            {
                // Rows are separated by ^^ with empty rows dropped; the first row gives column
                // names split on |, so A|B^^1|2^^3|4 yields columns A and B with two rows.
                string[] rows = DetailRecords.Split(new string[] { "^^" }, StringSplitOptions.RemoveEmptyEntries);
                // With only a header row, or none, the table comes back with no columns.
                if (rows.Length > 1)
                {
                    table.Columns.AddRange(rows[0].Split(new string[] { "|" }, StringSplitOptions.None).Select(p =>
                        new DataColumn()
                        {
                            ColumnName = p
                        }).ToArray());
                    for (int i = 1; i < rows.Length; i++)
                    {
                        table.Rows.Add(rows[i].Split(new string[] { "|" }, StringSplitOptions.None));
                    }
                }
            }

            return table;
        }
    }
}
