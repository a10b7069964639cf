/*
 * Builds an Excel or PDF export of matched DP instruction-slip records for the verification date
 * and DP passed on the query string. Page_Load copies those values into ViewState and calls
 * export() at once. Fetch_DataSet_For_Export runs the matching procedure with "MatchedRecord".
 * export() takes a fixed set of columns, adds a two-row header and a one-row footer, and hands
 * everything to ExcelFile. ExportTo "E" gives Excel, "P" gives PDF, and any other value produces
 * no output.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BusinessLogicLayer;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
public partial class management_frm_DoubleCapture_MatchedRecord_ExportIframe : System.Web.UI.Page
{
    ExcelFile objExcel = new ExcelFile();
    Converter oconverter = new Converter();
    DBEngine oDBEngine = new DBEngine(ConfigurationManager.AppSettings["DBConnectionDefault"]);
    SqlConnection con = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]);
    protected void Page_Load(object sender, EventArgs e)
    {
        this.ViewState["VerificationDate"] = Convert.ToString(Request.QueryString["VerificationDate"]);
        this.ViewState["dp"] = Convert.ToString(Request.QueryString["dp"]);
        this.ViewState["ExportTo"] = Convert.ToString(Request.QueryString["ExportTo"]);
        export();

    }
    private void export()
    {
        DataTable dt = new DataTable();
        string HeaderText = null;
        DataSet ds = new DataSet();
        ds = Fetch_DataSet_For_Export();
        DataView dv = ds.Tables[0].DefaultView;
        // Copies 17 columns in exactly this order with duplicates kept; ToTable throws if the
        // procedure's result lacks any named column.
        dt = dv.ToTable(false, "AcceptReject", "SlipNumber", "BenIDName", "TransactionType", "MarketType", "SettlementNumber", "OtherDPID", "OtherBenIDName", "OtherCMBPID", "CCCMID", "OtherMarketType", "OtherSettlementNumber", "ISIN", "Quantity", "TransactionDate", "ExecutionDate", "EntryUserRole");
        dt.Columns["AcceptReject"].ColumnName = "AcceptReject";
        // This is the only assignment in the block that changes a name: SlipNumber gets a trailing
        // period, and the others are assigned the name they already have.
        dt.Columns["SlipNumber"].ColumnName = "SlipNumber.";
        dt.Columns["BenIDName"].ColumnName = "BenIDName";
        dt.Columns["TransactionType"].ColumnName = "TransactionType";
        dt.Columns["MarketType"].ColumnName = "MarketType";
        dt.Columns["SettlementNumber"].ColumnName = "SettlementNumber";
        dt.Columns["OtherDPID"].ColumnName = "OtherDPID";
        dt.Columns["OtherBenIDName"].ColumnName = "OtherBenIDName";
        dt.Columns["OtherCMBPID"].ColumnName = "OtherCMBPID";
        dt.Columns["CCCMID"].ColumnName = "CCCMID";
        dt.Columns["OtherMarketType"].ColumnName = "OtherMarketType";
        dt.Columns["OtherSettlementNumber"].ColumnName = "OtherSettlementNumber";
        dt.Columns["ISIN"].ColumnName = "ISIN";
        dt.Columns["Quantity"].ColumnName = "Quantity";
        dt.Columns["TransactionDate"].ColumnName = "TransactionDate";
        dt.Columns["ExecutionDate"].ColumnName = "ExecutionDate";
        dt.Columns["EntryUserRole"].ColumnName = "EntryUserRole";
        // Looks up the name of the company in Session["LastCompany"]; the code then reads Rows[0],
        // so a matching row is required.
        DataTable Company = oDBEngine.GetDataTable("tbl_master_company", "cmp_Name", " cmp_internalId='" + Session["LastCompany"].ToString().Replace("'", "''") + "'");
        DataTable HeaderDuplicate = new DataTable();
        HeaderDuplicate.Columns.Add(new DataColumn("Header", typeof(string)));
        DataRow HeaderRow;
        HeaderRow = HeaderDuplicate.NewRow();
        // The first header line is the company name followed by the session segment in brackets,
        // such as "Name[segid]".
        HeaderRow[0] = Company.Rows[0][0].ToString() + "[" + Session["usersegid"] + "]";
        HeaderDuplicate.Rows.Add(HeaderRow);
        HeaderRow = HeaderDuplicate.NewRow();
        HeaderRow[0] = "DP Instruction Matched Slip Entry Detail";
        HeaderText = "INSTRUCTION SLIP Report";
        HeaderDuplicate.Rows.Add(HeaderRow);
        DataTable FooterDuplicate = new DataTable();
        FooterDuplicate.Columns.Add(new DataColumn("Footer", typeof(string)));
        DataRow FooterRow;
        FooterRow = FooterDuplicate.NewRow();
        FooterRow[0] = "* * *  End Of Report * * *   ";
        FooterDuplicate.Rows.Add(FooterRow);

        if (this.ViewState["ExportTo"].ToString() == "E")
        {
            objExcel.ExportToExcelforExcel(dt, HeaderText, "INSTRUCTION SLIP", HeaderDuplicate, FooterDuplicate);
            dt.Dispose();
        }
        else if (this.ViewState["ExportTo"].ToString() == "P")
        {
            objExcel.ExportToPDF(dt, HeaderText, "INSTRUCTION SLIP", HeaderDuplicate, FooterDuplicate);
            dt.Dispose();
        }

    }
    private DataSet Fetch_DataSet_For_Export()
    {
        DataSet dtData = new DataSet();

        using (SqlConnection conn = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]))
        {
            using (SqlCommand cmd = new SqlCommand("Sp_Fetch_Matched_UnMatchedRecord_Verification", conn))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // The date string from the query is parsed with the server's current culture.
                cmd.Parameters.AddWithValue("@date", Convert.ToDateTime(this.ViewState["VerificationDate"].ToString()));
                cmd.Parameters.AddWithValue("@WhichRecord", "MatchedRecord");
                cmd.Parameters.AddWithValue("@WhichDp", this.ViewState["dp"].ToString());
                using (SqlDataAdapter sda = new SqlDataAdapter(cmd))
                {
                    dtData.Clear();
                    sda.Fill(dtData);
                }
            }
        }

        return dtData;
    }
}
