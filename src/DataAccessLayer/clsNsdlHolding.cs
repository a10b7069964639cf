/*
 * Reads the NSDL holdings of beneficiary accounts from Trans_NsdlHolding through DBEngine. It
 * gives the value of one account's most recent holding and the list of all holding dates in the
 * table. ShowNsdlHoldingValueTotal also leaves the date it valued in HoldingDate, so callers read
 * that field after calling it.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DataAccessLayer
{
    /// <summary>NSDL holdings of a beneficiary account.</summary>
    public class clsNsdlHolding
    {
        /// <summary>The date of the holding that ShowNsdlHoldingValueTotal valued.</summary>
        public string HoldingDate = "";

        /// <summary>The value of the account's latest holding at the ISINs' prices of that date.</summary>
        public double ShowNsdlHoldingValueTotal(string BenAccountID)
        {
            // The subquery picks the account's own latest date. An ISIN with no price row on that
            // date drops out of the inner join and adds nothing to the sum; if no ISIN is priced,
            // no row comes back at all.
            SqlCommand cmd = new SqlCommand(@"select NsdlHolding_Date, sum(NsdlHolding_Quantity * ISINPrice_Price) as HoldingValue
                from Trans_NsdlHolding join Trans_ISINPrices on ISINPrice_ISIN=NsdlHolding_ISIN and ISINPrice_Date=NsdlHolding_Date
                where NsdlHolding_BenAccountID=@BenAccountID and NsdlHolding_Date=(select max(NsdlHolding_Date) from Trans_NsdlHolding where NsdlHolding_BenAccountID=@BenAccountID)
                group by NsdlHolding_Date");
            cmd.Parameters.AddWithValue("@BenAccountID", BenAccountID);
            DataTable dt = new DBEngine(string.Empty).GetDataTable(cmd);
            // The date is shown as day, abbreviated month and four-digit year, with month names
            // from the server's current culture.
            HoldingDate = dt.Rows.Count == 0 ? "" : Convert.ToDateTime(dt.Rows[0][0]).ToString("dd MMM yyyy");
            // No row gives 0 and leaves HoldingDate empty.
            return dt.Rows.Count == 0 ? 0 : Convert.ToDouble(dt.Rows[0][1]);
        }

        /// <summary>The holding dates, latest first, comma-separated.</summary>
        public string populateCmbDate()
        {
            // These are the dates of every account, not of one account; each distinct date appears
            // once.
            DataTable dt = new DBEngine(string.Empty).GetDataTable("select distinct NsdlHolding_Date from Trans_NsdlHolding order by NsdlHolding_Date desc");
            string[] Dates = new string[dt.Rows.Count];
            for (int i = 0; i < Dates.Length; i++)
            {
                Dates[i] = Convert.ToDateTime(dt.Rows[i][0]).ToString("dd MMM yyyy");
            }
            // An empty table gives an empty string, not one empty entry.
            return string.Join(",", Dates);
        }
    }
}
