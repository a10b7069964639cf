using System;
using System.Data;
using System.Data.SqlClient;

namespace DataAccessLayer
{
    /// <summary>CDSL holdings of a BO account.</summary>
    public class clsCdslHolding
    {
        /// <summary>The time of the holding that ShowCdslHoldingValueTotalNew valued.</summary>
        public string HoldingDate = "";

        /// <summary>The value of the account's latest holding at the prices the holding file gave.</summary>
        public double ShowCdslHoldingValueTotalNew(string BOID)
        {
            SqlCommand cmd = new SqlCommand(@"select CdslHolding_DateTime, sum(CdslHolding_Quantity * CdslHolding_Price) as HoldingValue from Trans_CdslHolding
                where CdslHolding_BOID=@BOID and CdslHolding_DateTime=(select max(CdslHolding_DateTime) from Trans_CdslHolding where CdslHolding_BOID=@BOID)
                group by CdslHolding_DateTime");
            cmd.Parameters.AddWithValue("@BOID", BOID);
            DataTable dt = new DBEngine(string.Empty).GetDataTable(cmd);
            HoldingDate = dt.Rows.Count == 0 ? DateTime.MinValue.ToString() : dt.Rows[0][0].ToString();
            return dt.Rows.Count == 0 ? 0 : Convert.ToDouble(dt.Rows[0][1]);
        }

        /// <summary>The holding times, latest first, comma-separated.</summary>
        public string populateCmbDate()
        {
            DataTable dt = new DBEngine(string.Empty).GetDataTable("select distinct CdslHolding_DateTime from Trans_CdslHolding order by CdslHolding_DateTime desc");
            string[] Dates = new string[dt.Rows.Count];
            for (int i = 0; i < Dates.Length; i++)
            {
                Dates[i] = dt.Rows[i][0].ToString();
            }
            return string.Join(",", Dates);
        }
    }
}
