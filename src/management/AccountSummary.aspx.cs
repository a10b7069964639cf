/*
 * Lets a user pick one account, or choose the other mode, and maintain that account's opening
 * debit and credit balances in a DevExpress grid. Page_PreInit runs a page-access check on the
 * first request, and Page_Load resets the search box and hides the grid on every request. The Go
 * button redirects to frm_AccountSummary.aspx with the selected id and the mode. Grid edits first
 * go through ParseValue, which turns input into decimals. RowValidating then checks the
 * debit/credit pair, and RowInserting or RowUpdating writes it through stored procedures.
 * StartRowEditing chooses between editing the existing summary row and adding a new one.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BusinessLogicLayer;
using System.Data.SqlClient;
public partial class management_AccountSummary : System.Web.UI.Page
{
    DataTable DT = new DataTable();
    /// <summary>
    /// Uses the DBConnectionDefault setting and serves the existence lookup in
    /// AccountGroup_StartRowEditing.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(ConfigurationManager.AppSettings["DBConnectionDefault"]);
    /// <summary>
    /// Built with an empty connection string and used here only for the page-access check.
    /// </summary>
    DBEngine aDBEngine = new DBEngine(string.Empty);
  

    protected void Page_PreInit(object sender, EventArgs e)
     {
      // The access check runs only on the initial GET, so postbacks from this page skip it.
      if (!IsPostBack)
      {
          string url = System.Web.HttpContext.Current.Request.Url.ToString();
          aDBEngine.Call_CheckPageaccessebility(url);
      }
     }
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing userid only registers the client SignOff script; the rest of Page_Load still
        // runs on the server.
        if (System.Web.HttpContext.Current.Session["userid"]==null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
          Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");   
          // Each keystroke calls the client CallList helper with 'SearchAccount'; btnGo and the
          // grid handlers read the chosen id from txtAccountName_hidden, not from this box.
          txtAccountName.Attributes.Add("onkeyup", "CallList(this,'SearchAccount',event)");
          // These resets run on postbacks too, but Page_Load runs before change events, so
          // OnSelectedIndexChanged_RadioButtonSelect can still make the box visible again on the
          // same request.
          txtAccountName.Text = "";
          AccountGroup.Visible = false;
          txtAccountName.Style["Display"] = "None";
    }
    protected void OnSelectedIndexChanged_RadioButtonSelect(object sender, EventArgs e)
    {
        // Only the "S" value shows the search box; every other selection hides it.
        if (RadioButtonSelect.SelectedItem.Value.ToString() == "S")
        {
            txtAccountName.Style["Display"] = "Inline";
        }
        else
        {
            txtAccountName.Style["Display"] = "None";
        }
    }
    protected void btnGo_Click(object sender, EventArgs e)
    {
        if (RadioButtonSelect.SelectedItem.Value.ToString() == "S")
        {
            // The name parameter carries the mode ("S" or "A"); id is whatever the hidden field
            // holds, which may be empty.
            Response.Redirect("frm_AccountSummary.aspx?id=" + txtAccountName_hidden.Value.ToString() + "&name=S");
        }
        else
        {
            Response.Redirect("frm_AccountSummary.aspx?id=" + txtAccountName_hidden.Value.ToString() + "&name=A");
        }
    }
    protected void AccountGroup_OnHtmlFooterCellPrepared(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewTableFooterCellEventArgs e)
    {

    }
    protected void AccountGroup_HtmlEditFormCreated(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewEditFormEventArgs e)
    {
    }
    protected void AccountGroup_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        // A new row must carry both values, and they may not both be nonzero.
        if (AccountGroup.IsNewRowEditing)
         {
            if (e.NewValues["openingCR"] != null && e.NewValues["openingDR"]!=null)
            {
                // For example, CR=100 with DR=0 passes, CR=100 with DR=50 is rejected, and both 0
                // passes.
                if (Convert.ToDecimal(e.NewValues["openingCR"]) != 0 && Convert.ToDecimal(e.NewValues["openingDR"]) != 0)
                {
                    e.RowError = "Please Enter only one field value";
                }
            }
            else
            {

                e.RowError = "Please Enter at least  one field value";
            }
                        
        }
        else
        {
            // An existing row needs only one of the two values to be non-null; the error is set
            // only when both are null.
            if (e.NewValues["openingCR"] != null)
            {
                if (e.NewValues["openingCR"] != null)
                {
                    string openingCR = e.NewValues["openingCR"].ToString();
                }
                else
                {

                    e.RowError = "You have to enter at least one Value ";
                }

            }
            else if (e.NewValues["openingDR"] != null)
            {
                if (e.NewValues["openingDR"] != null)
                {
                    string openingDR = e.NewValues["openingDR"].ToString();
                }
            }
            else
            {

                e.RowError = "You have to enter at least one Value ";
            }

        }
    }
    protected void AccountGroup_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
     {

         SqlConnection conn = new SqlConnection(ConfigurationSettings.AppSettings["DBConnectionDefault"]);
         conn.Open();
         SqlCommand cmd = new SqlCommand("UpdateTransMainAccountSummary", conn);
         cmd.CommandType = System.Data.CommandType.StoredProcedure;
         // The row key comes from the grid, not from the hidden field. Convert.ToDecimal returns 0
         // for a null value, so a missing side is stored as zero.
         cmd.Parameters.Add("@MainAccount_ReferenceID", SqlDbType.BigInt).Value = Convert.ToInt64(e.Keys[0].ToString());
         cmd.Parameters.Add("@openingDR", SqlDbType.Decimal).Value = Convert.ToDecimal(e.NewValues["openingDR"]);
         cmd.Parameters.Add("@openingCR", SqlDbType.Decimal).Value = Convert.ToDecimal(e.NewValues["openingCR"]);
         cmd.ExecuteNonQuery();
         cmd.Dispose();

         conn.Close();
         conn.Dispose();
         // Rebinds the data source to the single account held in the hidden field, with single
         // quotes doubled inside the literal.
         SqlDsAccountGroup.SelectCommand = "select a.mainAccount_Name as AccountName,a.MainAccount_ReferenceID,a.MainAccount_accountCode as AccountCode,b.MainAccountSummary_MainAccountID,b.MainAccountSummary_OpeningDr as openingDR,b.MainAccountSummary_OpeningCr as openingCR from Master_MainAccount as a, Trans_MainAccountSummary as b where b.MainAccountSummary_MainAccountID=a.MainAccount_ReferenceID and a.MainAccount_ReferenceID='" + txtAccountName_hidden.Value.ToString().Replace("'", "''") + "'";

     }
    /// <summary>
    /// Runs before validation. It maps blank debit or credit input to 0 and converts other input to
    /// decimal. For example, "12.5" becomes 12.5, while "abc" throws "Opening DR Value must be a
    /// number" (or the CR message).
    /// </summary>
    protected void AccountGroup_ParseValue(object sender, DevExpress.Web.Data.ASPxParseValueEventArgs e)
    {
       
        
        if (e.FieldName == "openingDR")
        {
            if (e.Value != null)
            {
                if (e.Value == "")
                {
                    try
                    {
                        e.Value = Convert.ToDecimal("0");
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Opening DR Value must be a number");
                    }
                }
                else
                {
                    try
                    {
                        e.Value = Convert.ToDecimal(e.Value);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Opening DR Value must be a number");
                    }
                }
            }        
        }

        if (e.FieldName == "openingCR")
        {
            if (e.Value != null)
            {
                if (e.Value == "")
                {
                    try
                    {
                        e.Value = Convert.ToDecimal("0");
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Opening CR Value must be a number");
                    }
                }
                else
                {
                    try
                    {
                        e.Value = Convert.ToDecimal(e.Value);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Opening CR Value must be a number");
                    }
                }
            }
        }
    }
    protected void AccountGroup_StartRowEditing(object sender, DevExpress.Web.Data.ASPxStartRowEditingEventArgs e)
    {
        // Checks whether a summary row already exists for the selected account; the result decides
        // which editing path the grid takes.
        DataTable dt = oDBEngine.GetDataTable("Trans_MainAccountSummary", "MainAccountSummary_MainAccountID", "MainAccountSummary_MainAccountID='" +txtAccountName_hidden.Value.ToString().Replace("'", "''")+"' ");

        if (dt.Rows.Count != 0)
        {

            // With an existing row, only validation runs and the save goes through
            // AccountGroup_RowUpdating.
            AccountGroup.DoRowValidation();

        }
        else
        {

            // Without a row, the grid switches to new-row mode, so the save goes through
            // AccountGroup_RowInserting instead.
            AccountGroup.AddNewRow();
        }

    }
    protected void AccountGroup_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        SqlConnection conn = new SqlConnection(ConfigurationSettings.AppSettings["DBConnectionDefault"]);
        conn.Open();
        SqlCommand cmd = new SqlCommand("InsertTransMainAccountSummary", conn);
        cmd.CommandType = System.Data.CommandType.StoredProcedure;
        // The financial year is taken from Session["LastFinYear"], and ToString throws if that
        // entry is missing.
        cmd.Parameters.Add("@FinancialYear", SqlDbType.VarChar).Value = Session["LastFinYear"].ToString();
        // A new row has no grid key, so the account id comes from the hidden field and must parse
        // as Int64.
        cmd.Parameters.Add("@MainAccount_ReferenceID", SqlDbType.BigInt).Value = Convert.ToInt64(txtAccountName_hidden.Value.ToString());
        // Both values reach here non-null, because new-row validation sets an error when either is
        // null. They are passed as strings.
        cmd.Parameters.Add("@openingDR", SqlDbType.VarChar).Value = e.NewValues["openingDR"].ToString();
        cmd.Parameters.Add("@openingCR", SqlDbType.VarChar).Value = e.NewValues["openingCR"].ToString();
        cmd.ExecuteNonQuery();
        cmd.Dispose();

        conn.Close();
        conn.Dispose();
    }
}
