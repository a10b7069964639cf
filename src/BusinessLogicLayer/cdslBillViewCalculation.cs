/*
 * Runs the Cdsl_HoldingChargeCalculation stored procedure with the month, company, DP, segment,
 * depository, holding time and bill-number financial year, all passed as strings.
 */
using System.Data;
using System.Data.SqlClient;

/// <summary>CDSL bill calculations.</summary>
public class cdslBillViewCalculation
{
    /// <summary>Recomputes the holding charges of the month of the holding time for the DP's clients.</summary>
    public void holdingCalculation(string MonthName, string CompanyID, string DPID, string SegmentID, string Depository, string HoldingTime, string BillNoFinYear)
    {
        SqlCommand cmd = new SqlCommand("Cdsl_HoldingChargeCalculation");
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@Month", MonthName);
        cmd.Parameters.AddWithValue("@CompanyID", CompanyID);
        cmd.Parameters.AddWithValue("@DPID", DPID);
        cmd.Parameters.AddWithValue("@SegmentID", SegmentID);
        cmd.Parameters.AddWithValue("@Depository", Depository);
        cmd.Parameters.AddWithValue("@HoldingTime", HoldingTime);
        cmd.Parameters.AddWithValue("@BillNoFinYear", BillNoFinYear);
        // The procedure's result sets are read and then discarded; because no timeout is set, the
        // default 30-second command timeout applies.
        new DBEngine(string.Empty).GetDataSet(cmd);
    }
}
