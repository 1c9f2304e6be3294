/*
 * Result of a statement file download; Table parses Statement on each read with ^^ between rows, |
 * between fields and the first row as column names.
 */
using System;
using System.Data;
using System.Linq;
using QuasaRio.Payment.ABCPay.Models.BaseModels;

namespace QuasaRio.Payment.ABCPay.Models.Transfer.Result;

public class ReceiveMerchantFileStatementResult : BaseResultContent
{
    public string Statement { get; set; }

    public DataTable Table
    {
        get
        {
            var table = new DataTable();
            if (!string.IsNullOrEmpty(Statement))
            {
                string[] rows = Statement.Split(new string[] { "^^" }, StringSplitOptions.RemoveEmptyEntries);
                // A header-only or empty Statement returns an empty table without columns;
                // duplicate header names or a row with more fields than columns make DataTable
                // throw.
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
