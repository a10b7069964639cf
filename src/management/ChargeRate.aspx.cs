/*
 * Edits or adds one row of Config_OtherChargeRates through a form of DevExpress and ASP.NET
 * controls, and answers small client callbacks about accounts and segments. On the first request
 * Page_Load binds the slab list and calls ShowForm. ShowForm either loads the stored row into the
 * controls or presets defaults, and it records the mode in Session["KeyVal"]. On a later postback
 * btnSave_Click reads Session["KeyVal"]: a non-zero key copies the row into the log table and then
 * updates it with a built SQL string, and zero inserts through the OtherChargeInsert stored
 * procedure after a same-date check. Throughout, startup scripts registered on the page show or
 * hide client panels. The two combo callbacks rebind sub-account lists, and the
 * ICallbackEventHandler pair passes a "tag~Y/N" reply through the data field.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Caching;
using System.Web.Profile;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Data.OleDb;
using DevExpress.Web;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxGridView.Export;

using System.Linq;

public partial class management_ChargeRate : System.Web.UI.Page, System.Web.UI.ICallbackEventHandler
{
    /// <summary>
    /// Reply built by RaiseCallbackEvent and returned by GetCallbackResult. ASP.NET calls those two
    /// in that order within one callback request, so this field carries the value between them.
    /// </summary>
    string data;
    /// <summary>
    /// Zero unless ShowForm parses a numeric "id" from the query string; a new page instance is
    /// created per request.
    /// </summary>
    int ID;
    /// <summary>
    /// Table reused by the callback lookups; DDLBind declares a local of the same name that hides
    /// this field.
    /// </summary>
    DataTable DT = new DataTable();
    /// <summary>
    /// Built from the appSettings key DBConnectionDefault, the same key the insert path reads to
    /// open its own SqlConnection.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(System.Configuration.ConfigurationSettings.AppSettings["DBConnectionDefault"]);
    String[,] chargeGroup;
    /// <summary>
    /// These fields are filled by btnSave_Click, mostly in update mode, and concatenated into the
    /// SET clause. They hold values only for the current request.
    /// </summary>
    Decimal rate;
    String createdate;
    String modifydate;
    String createuser;
    String lastmodifyuser;
    String group;
    String mainaccclient ;
    String slab ;
    String servtaxmain;
    String otherchargemain;
    String segment ;
    String otherchargesub;
    String servtaxsub ;
    String transclientsub ;
    /// <summary>
    /// Supplies the date format string applied to the date editor on every request.
    /// </summary>
    Converter objConverter = new Converter();
    #region Page_Load
    protected void Page_Load(object sender, EventArgs e)
    {

        // Without a user id in session, the page registers the client SignOff script and returns
        // before any binding or callback registration.
        if (HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
            return;
        }
        Dateedit.EditFormatString = objConverter.GetDateFormat("Date");

        // Binding and form filling run only on the first GET; on postbacks the controls keep their
        // posted values.
        if (!IsPostBack)
        {

            DDLBind();
            ShowForm();
            // Typing in the rate box runs client disableslab(); typing in the group box runs
            // CallAjax with the 'GroupHrchyCH' tag.
            txtrate.Attributes.Add("onkeyup", "disableslab()");
            txtGroup.Attributes.Add("onkeyup", "CallAjax(this,'GroupHrchyCH',event)");
        }
        // GetCallbackEventReference produces client code that sends arg to RaiseCallbackEvent and
        // passes the reply to client ReceiveServerData. Wrapping it as CallServer(arg, context)
        // gives page script a single entry point, and it is registered on every request.
        String cbReference = Page.ClientScript.GetCallbackEventReference(this, "arg", "ReceiveServerData", "context");
        String callbackScript = "function CallServer(arg, context){ " + cbReference + ";}";
        Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "CallServer", callbackScript, true);
        // The client click returns textValidation(); a false result stops the postback, so
        // btnSave_Click does not run.
        btnSave.Attributes.Add("Onclick", "Javascript:return textValidation();");
    }
    #endregion

    #region Combobind
    /// <summary>
    /// Loads the distinct slab codes from Master_OtherChargeSlab, ordered by code, into ddlslab,
    /// with the code serving as both text and value.
    /// </summary>
    public void DDLBind()
    {

        DataTable DT = oDBEngine.GetDataTable("Master_OtherChargeSlab", "distinct OtherChargeSlab_Code as Code, OtherChargeSlab_Code", null, "OtherChargeSlab_Code");
        ddlslab.DataTextField = "OtherChargeSlab_Code";
        ddlslab.DataValueField = "Code";
        ddlslab.DataSource = DT.DefaultView;
        ddlslab.DataBind();
        // The placeholder sits at index 0, which is why both save paths test SelectedIndex > 0
        // before using a slab.
        ddlslab.Items.Insert(0, "- Select Slab -");
    }
    #endregion

    #region ShowFormMethod
    protected void ShowForm()
    {

        // Any id other than "ADD" takes the edit branch, and that includes a missing id; in that
        // case ID stays 0 and Session["KeyVal"] is not set in this request.
        if (Request.QueryString["id"] != "ADD")
        {
            if (Request.QueryString["id"] != null)
            {
                // Int32.Parse throws FormatException on a non-numeric id. The session copy tells
                // btnSave_Click on a later postback which row to update.
                ID = Int32.Parse(Request.QueryString["id"]);
                HttpContext.Current.Session["KeyVal"] = ID;
            }
            // The applicable-from date cannot be changed while editing.
            Dateedit.Enabled = false;
            String[,] Bindata;
            if (ID != 0)
            {
                // Cells of row 0 follow the field list: 0 company, 1 segment, 2 applicable from, 3
                // rate, 4 master, 5 slab, 6 ST applicable, 7 applicable for, 8 client account, 9
                // charge main account, 10 charge sub account, 11 ST main account, 12 ST sub
                // account, 13 charge group code.
                Bindata = oDBEngine.GetFieldValue("Config_OtherChargeRates", "OtherCharge_CompanyID,OtherCharge_ExchangeSegmentID,OtherCharge_ApplicableFrom,OtherCharge_Rate,OtherCharge_MasterID,OtherCharge_SlabID,OtherCharge_STApplicable,OtherCharge_ApplicableFor, OtherCharge_GnAcCodeClient,OtherCharge_GnAcCodeCharge,OtherCharge_SbAcCodeCharge,OtherCharge_GnAcCodeST,OtherCharge_SbAcCodeST,OtherCharge_ChargeGroupID", "OtherCharge_ID=" + ID, 14);
            }
            else
            {
                Bindata = oDBEngine.GetFieldValue("Config_OtherChargeRates", "OtherCharge_CompanyID, OtherCharge_ExchangeSegmentID,OtherCharge_ApplicableFrom,OtherCharge_Rate,OtherCharge_MasterID,OtherCharge_SlabID,OtherCharge_STApplicable,OtherCharge_ApplicableFor, OtherCharge_GnAcCodeClient,OtherCharge_GnAcCodeCharge,OtherCharge_SbAcCodeCharge,OtherCharge_GnAcCodeST,OtherCharge_SbAcCodeST,OtherCharge_ChargeGroupID", "OtherCharge_ID=" + ID, 14);
            }
            // Company and segment are shown but disabled on the client, so an edit cannot move a
            // rate to another company or segment.
            ddlcmpname.Value = Bindata[0, 0];
            ddlcmpname.ClientEnabled = false;
            ddlsegment.ClientEnabled = false;
            string seg= Bindata[0,1].ToString ();
            // A stored segment of "0" skips the client display() call.
            if (seg != "0")
            {
                Page.ClientScript.RegisterStartupScript(typeof(Page), "script", "<script>display();</script>");
            } 
            ddlsegment.Value = Bindata[0, 1];
            // An empty date string leaves the editor blank rather than passing "" to
            // Convert.ToDateTime, which would throw.
            if (Bindata[0, 2] != "")
            {
                Dateedit.Value = Convert.ToDateTime(Bindata[0, 2]);
            }
            else
            {
                Dateedit.Value = null;

            }
            txtrate.Text = Bindata[0, 3];
            ddlchargemaster.Value = Bindata[0, 4];
            
            // The test is on the stored text. A zero rate kept with six decimals ("0.000000")
            // enables the slab list and selects the stored slab, while any other text, such as
            // "1.500000", disables the list.
            if (Bindata[0, 3].Trim() == "0.000000")
            {
                ddlslab.Enabled = true;
                if (Bindata[0, 5].Trim() != "")
                {
                    // Setting SelectedValue on the already bound list throws
                    // ArgumentOutOfRangeException if the stored code is not among the items.
                    ddlslab.SelectedValue = Bindata[0, 5];
                }
            }
            else
            {
                ddlslab.Enabled = false;
            }
            ddltaxapp.Value = Bindata[0, 6];

            // Text is read after Value is set, so the display text of the matching item decides
            // which script runs. Both branches use key "js1", so only one is registered.
            if (ddltaxapp.Text == "Yes")
            {
                Page.ClientScript.RegisterStartupScript(typeof(Page), "js1", "<script>displaytax();</script>");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(typeof(Page), "js1", "<script>displaynottax();</script>");

            }
            ddlcharge.Value = Bindata[0, 7];

            // None hides the account panels, Yes shows displayaccount, and No shows
            // displayaccount1. If the tax text is neither Yes nor No and the charge is not None,
            // no script is registered under "js".
            if (ddlcharge.Text == "None")
            {

                Page.ClientScript.RegisterStartupScript(typeof(Page), "js", "<script>displaynotaccount();</script>");
            }
            else if ((ddlcharge.Text != "None") && (ddltaxapp.Text == "Yes"))
            {
                Page.ClientScript.RegisterStartupScript(typeof(Page), "js", "<script>displayaccount();</script>");
            }
            else if ((ddltaxapp.Text == "No") && (ddlcharge.Text != "None"))
            {
                Page.ClientScript.RegisterStartupScript(typeof(Page), "js", "<script>displayaccount1();</script>");

            }

            ddltransclientmain.Value = Bindata[0, 8];
            ddlotherchargemain.Value = Bindata[0, 9];

            ddlotherchargesub.Value = Bindata[0, 10];
            // A sub-account of "0" is treated as no sub-account. Otherwise the sub panel is shown
            // and the sub list is bound from the main account.
            if (Bindata[0, 10].ToString() != "0" && ddlotherchargesub.Value != null)
            {
                Page.ClientScript.RegisterStartupScript(typeof(Page), "test9", "<script>displaycharge();</script>");
                FillOtherChargeSubCombo(ddlotherchargemain.Value.ToString());

            }
            else
            {
                Page.ClientScript.RegisterStartupScript(typeof(Page), "test9", "<script>displaynotcharge();</script>");
            }
            // Binds the sub-account list from the main account whenever the main combo has a
            // value, regardless of the check above.
            if (ddlotherchargemain.Value != null)
            {
                FillOtherChargeSubCombo(ddlotherchargemain.Value.ToString());
            
            }

            ddlservtaxmain.Value = Bindata[0, 11];
            ddlservtaxsub.Value = Bindata[0, 12];
            // Same pattern for the service-tax sub-account: "0" hides its panel, and any other
            // value shows it and binds the list.
            if (Bindata[0, 12].ToString() != "0" && ddlservtaxsub.Value != null)
            {
                Page.ClientScript.RegisterStartupScript(typeof(Page), "test12", "<script>displayservtax();</script>");
                FillServTaxCombo(ddlservtaxmain.Value.ToString());
            
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(typeof(Page), "test12", "<script>displaynotservtax();</script>");
            }
            // Binds with the raw stored main code; FillServTaxCombo returns without binding when
            // that code is null or empty.
            FillServTaxCombo(Bindata[0, 11]);
            if (Bindata[0, 13].ToString().Trim() == "")
            {
                txtGroup.Text = "";
            }
            else
            {
                // The select expression joins the name (null becomes '') with the code in
                // brackets, so name "Equity" and code "EQ" show as "Equity[EQ]". The code goes in
                // as a SqlParameter, and only type '2' groups match.
                chargeGroup = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'['" + " + ChargeGroup_Code+']'" + "as d", "ChargeGroup_Type='2'and ChargeGroup_Code=@ChargeGroupCode", 1, new SqlParameter("@ChargeGroupCode", Bindata[0, 13]));
                txtGroup.Text = chargeGroup[0, 0];
                // The hidden box keeps the bare code, and both save paths read it instead of the
                // display text.
                txtGroup_hidden.Text = Bindata[0, 13].ToString();
            }
        }
        else
        {
            // Add mode needs Session["LastCompany"] and Session["userlastsegment"]; calling
            // ToString on a missing session value throws NullReferenceException.
            ddlcmpname.Value = Session["LastCompany"].ToString();
            String[,] c = oDBEngine.GetFieldValue("tbl_master_segment", "seg_name", " seg_id='" + HttpContext.Current.Session["userlastsegment"].ToString() + "'", 1);
            {
                // A first cell of "n" leaves the segment text unchanged.
                if (c[0, 0] != "n")
                {
                    ddlsegment.Text = c[0, 0];
                }
            }
            ddlcmpname.ClientEnabled = false;
            ddlsegment.ClientEnabled = false;
            // Placeholder entries are inserted at the top of the three main-account combos.
            ddlservtaxmain.Items.Insert(0, new DevExpress.Web.ASPxEditors.ListEditItem("--Select --"));
            ddlservtaxmain.Value = "--Select Account--";
            ddltransclientmain.Items.Insert(0, new DevExpress.Web.ASPxEditors.ListEditItem("--Select --"));
            ddltransclientmain.Value = "--Select Account--";
            ddlotherchargemain.Items.Insert(0, new DevExpress.Web.ASPxEditors.ListEditItem("--Select --"));
            ddlotherchargemain.Value = "--Select Account--";
            ddlcharge.Value = "All";
            ddltaxapp.Value = "No";
            if (ddltaxapp.Text == "Yes")
            {
                Page.ClientScript.RegisterStartupScript(typeof(Page), "js8", "<script>displaytax();</script>");

            }
            else
            {
                Page.ClientScript.RegisterStartupScript(typeof(Page), "js8", "<script>displaynottax();</script>");

            }
            // A key of 0 tells btnSave_Click to insert rather than update.
            HttpContext.Current.Session["KeyVal"] = 0;
            // New rates default to today's date.
            Dateedit.Value = Convert.ToDateTime(DateTime.Today);
        }
    }

    #endregion

    #region btnSave_Click

    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Without a session user the click does nothing and gives no message.
        if (HttpContext.Current.Session["userid"] == null)
        {
            return;
        }
        Convert.ToInt32(HttpContext.Current.Session["userid"].ToString());
        createuser = HttpContext.Current.Session["userid"].ToString();
        // Session["KeyVal"] must be present and numeric here; a non-zero key means update mode, so
        // only then are the modify user and the database date filled in.
        if (Int32.Parse(HttpContext.Current.Session["KeyVal"].ToString()) != 0)
        {
            lastmodifyuser = HttpContext.Current.Session["userid"].ToString();
        }
        else
        {
            lastmodifyuser = "";

        }
        if (Int32.Parse(HttpContext.Current.Session["KeyVal"].ToString()) != 0)
        {
            modifydate = oDBEngine.GetDate().ToString();
        }
        else
        {
            modifydate = "";

        }
        /*Update*/
        if (Int32.Parse(HttpContext.Current.Session["KeyVal"].ToString()) != 0)
        {
            // A blank rate counts as 0. Text that is not a number makes Convert.ToDecimal throw
            // FormatException.
            if (txtrate.Text == "")
            {
                rate = 0;
            }

            else
            {
                rate = Convert.ToDecimal(txtrate.Text.ToString());

            }

            // For each main-account combo, display text "0" or "" becomes "0"; otherwise the
            // selected item's value is used.
            if (ddltransclientmain.Text == "0")
            {
                mainaccclient = "0";
            }
            else if (ddltransclientmain.Text == "")
            {
                mainaccclient = "0";
            }
            else
            {
                mainaccclient = ddltransclientmain.SelectedItem.Value.ToString();
            }
            if (ddlservtaxmain.Text == "0")
            {
                servtaxmain = "0";
            }
            else if (ddlservtaxmain.Text == "")
            {
                servtaxmain = "0";
            }
            else
            {
                servtaxmain = ddlservtaxmain.SelectedItem.Value.ToString();
            }
            if (ddlotherchargemain.Text == "0")
            {
                otherchargemain = "0";
            }
            else if (ddlotherchargemain.Text == "")
            {
                otherchargemain = "0";
            }
            else
            {
                otherchargemain = ddlotherchargemain.SelectedItem.Value.ToString();
            }
            // Convert.ToInt64 turns a null segment value into 0, so the segment goes into the SET
            // clause as "0".
            segment = Convert.ToInt64(ddlsegment.Value).ToString();
            if (ddlotherchargesub.Text == "")
            {
                otherchargesub = "0";
            }
            else if (ddlotherchargesub.Text == "0")
            {
                otherchargesub = "0";
            }
            else
            {
                // Sub-account values are escaped here, so the SET clause inserts them without a
                // second QuoteSql.
                otherchargesub = QuoteSql(Convert.ToString(ddlotherchargesub.Value));
            }
            if (ddlservtaxsub.Text == "")
            {
                servtaxsub = "0";
            }
            else if (ddlservtaxsub.Text == "0")
            {
                servtaxsub = "0";
            }
            else
            {
                servtaxsub = QuoteSql(Convert.ToString(ddlservtaxsub.Value));
            }
            // Decimal keeps its scale: a blank or "0" rate prints as "0" and gets a blank slab.
            // Text "0.000000" parses to a zero that still prints as "0.000000", so it falls
            // through to the slab-selection check.
            if (rate.ToString() == "0")
            {
                slab = " ";

            }
            else if (ddlslab.SelectedIndex > 0)
            {
                slab = ddlslab.SelectedItem.Value.ToString();
            }
            else
            {
                slab = " ";
            }
            // The group stays empty when the visible box is empty; otherwise the escaped hidden
            // code is used.
            if (txtGroup.Text == "")
            {
                group = "";
            }
            else
            {
                group = QuoteSql(txtGroup_hidden.Text.ToString());
            }

            // Text columns are wrapped in quotes and escaped. Master id, segment, rate, create
            // user and modify user go in unquoted, and the date uses the editor value's ToString
            // form.
            string UId = "OtherCharge_MasterID=" + Convert.ToInt64(ddlchargemaster.SelectedItem.Value) + ", OtherCharge_CompanyID='" + QuoteSql(Convert.ToString(ddlcmpname.SelectedItem.Value)) +
                "',OtherCharge_ExchangeSegmentID=" + segment + ",  OtherCharge_ApplicableFrom='" + Dateedit.Value + "',OtherCharge_Rate=" + rate + ", OtherCharge_SlabID='" + QuoteSql(slab) +
                "', OtherCharge_STApplicable='" + QuoteSql(Convert.ToString(ddltaxapp.SelectedItem.Value)) + "', OtherCharge_ApplicableFor='" + QuoteSql(Convert.ToString(ddlcharge.SelectedItem.Value)) +
                "', OtherCharge_GnAcCodeClient='" + QuoteSql(mainaccclient) +"',OtherCharge_GnAcCodeCharge='" + QuoteSql(otherchargemain) + "', OtherCharge_SbAcCodeCharge='" + otherchargesub + "',  OtherCharge_GnAcCodeST='" + QuoteSql(servtaxmain) +
                "', OtherCharge_SbAcCodeST='" + servtaxsub + "',OtherCharge_CreateUser=" + createuser + ",OtherCharge_ModifyUser=" + lastmodifyuser + ",OtherCharge_ModifyDateTime='" + modifydate + "',OtherCharge_ChargeGroupID='" + group + "'";
            // Copies the current row into the log before it changes, so the log keeps the old
            // values with status 'U'. INSERT…SELECT matches by position, so the live table's
            // columns, in table order, must line up with the first twenty listed log columns.
            oDBEngine.InsertDataFromAnotherTable("Config_OtherChargeRates_Log(OtherCharge_ID, OtherCharge_MasterID, OtherCharge_CompanyID, OtherCharge_ExchangeSegmentID, OtherCharge_ChargeGroupID, OtherCharge_ApplicableFrom, OtherCharge_ApplicableUntil, OtherCharge_Rate, OtherCharge_SlabID, OtherCharge_STApplicable,OtherCharge_ApplicableFor,OtherCharge_GnAcCodeClient,OtherCharge_GnAcCodeCharge,OtherCharge_SbAcCodeCharge,OtherCharge_GnAcCodeST,OtherCharge_SbAcCodeST,OtherCharge_CreateUser,OtherCharge_CreateDateTime,OtherCharge_ModifyUser,OtherCharge_ModifyDateTime,OtherCharge_Status)", "Config_OtherChargeRates", "*,'U'", " OtherCharge_ID='" + HttpContext.Current.Session["KeyVal"].ToString() + "'");
            oDBEngine.SetFieldValue("Config_OtherChargeRates", UId, " OtherCharge_ID='" + HttpContext.Current.Session["KeyVal"].ToString() + "'");
            // Closes the parent page's edit window after the update.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript2", "<script>parent.editwin.close();</script>");

        }
            /*Insert*/
        else
        {
            // Declared outside the try so the finally block can close it.
            SqlConnection sqlConnection = null;
            try
            {
                string CheckValue = "";

                DataTable dt;
                // Existing start dates are read for the session segment (Usersegid), the session
                // company (LastCompany) and the group code, not for the values in the combos.
                dt = oDBEngine.GetDataTable("select OtherCharge_ApplicableFrom from Config_OtherChargeRates where OtherCharge_ExchangeSegmentID='" + Session["Usersegid"].ToString() + "' and OtherCharge_CompanyID='" + Session["LastCompany"].ToString() + "' and OtherCharge_ChargeGroupID='" + QuoteSql(txtGroup_hidden.Text.ToString()) + "' ");

                for (int i = 0; i <= dt.Rows.Count - 1; i++)
                {

                    // The match is textual: the stored value's ToString is compared with
                    // Convert.ToString of the editor value. A match shows the alert, skips the
                    // insert and leaves the window open.
                    if (dt.Rows[i]["OtherCharge_ApplicableFrom"].ToString() == Convert.ToString(Dateedit.Value).ToString())
                    {
                        CheckValue = "checked";
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript21", "<script>ALERT('');</script>");
                        break;
                    }
                }
                if (CheckValue != "checked")
                {

                    // The database date becomes the creation time and is also kept in
                    // Session["cdate"].
                    createdate = oDBEngine.GetDate().ToString();
                    Session["cdate"] = createdate;
                    string connectionString = ConfigurationSettings.AppSettings["DBConnectionDefault"];
                    sqlConnection = new SqlConnection(connectionString);
                    sqlConnection.Open();
                    // The stored procedure receives every column as a named parameter; @ResultId
                    // is declared as an output BigInt and added last.
                    SqlCommand sqlCommand = new SqlCommand("OtherChargeInsert", sqlConnection);
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    SqlParameter ResultId = new SqlParameter("@ResultId", SqlDbType.BigInt);
                    ResultId.Direction = ParameterDirection.Output;


                    // Each parameter below falls back to "" when its control has no selection or
                    // no items.
                    if (ddlsegment.Items.Count != 0)
                    {

                        sqlCommand.Parameters.AddWithValue("@OtherCharge_ExchangeSegmentID", ddlsegment.SelectedItem.Value);
                    }
                    else
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_ExchangeSegmentID", "");
                    }
                    if (ddlcmpname.SelectedItem != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_CompanyID", ddlcmpname.SelectedItem.Value);
                    }
                    else
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_CompanyID", "");
                    }
                    // Unlike the update path, this compares the raw text, so only exactly
                    // "0.000000" forces a blank slab; "0" still goes through the slab-selection
                    // check.
                    if (txtrate.Text.ToString().Trim() == "0.000000")
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_SlabID", " ");

                    }
                    else if (ddlslab.SelectedIndex > 0)
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_SlabID", ddlslab.SelectedItem.Value);
                    }
                    else
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_SlabID", " ");
                    }
                    if (ddlchargemaster.SelectedItem != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_MasterID", ddlchargemaster.SelectedItem.Value);
                    }
                    else
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_MasterID", "");

                    }

                    if (Dateedit.Value != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_ApplicableFrom", Dateedit.Value);
                    }
                    else
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_ApplicableFrom", "");

                    }
                    // A rate that is not a number throws FormatException inside the try, and the
                    // catch below shows it as an alert.
                    if (txtrate.Text != "")
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_Rate", Convert.ToDecimal(txtrate.Text));

                    }
                    else
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_Rate", Convert.ToDecimal("0"));

                    }
                    if (ddltaxapp.SelectedItem != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_STApplicable", ddltaxapp.SelectedItem.Value);

                    }
                    else
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_STApplicable", "");
                    }
                    if (ddlcharge.SelectedItem != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_ApplicableFor", ddlcharge.SelectedItem.Value);
                    }
                    else
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_ApplicableFor", "");
                    }
                    if (ddltransclientmain.SelectedItem != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_GnAcCodeClient", ddltransclientmain.SelectedItem.Value);
                    }
                    else
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_GnAcCodeClient", "");
                    }
                    if (ddlotherchargemain.SelectedItem != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_GnAcCodeCharge", ddlotherchargemain.SelectedItem.Value);

                    }
                    else
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_GnAcCodeCharge", "");

                    }
                    if (ddlotherchargesub.SelectedItem != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_SbAcCodeCharge", ddlotherchargesub.SelectedItem.Value);

                    }
                    else
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_SbAcCodeCharge", "");

                    }
                    if (ddlservtaxmain.SelectedItem != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_GnAcCodeST", ddlservtaxmain.SelectedItem.Value);
                    }
                    else
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_GnAcCodeST", "");
                    }
                    if (ddlservtaxsub.SelectedItem != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_SbAcCodeST", ddlservtaxsub.SelectedItem.Value);
                    }
                    else
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_SbAcCodeST", "");
                    }

                    // In insert mode lastmodifyuser is "" because Session["KeyVal"] is 0.
                    sqlCommand.Parameters.AddWithValue("@OtherCharge_CreateUser", createuser);
                    sqlCommand.Parameters.AddWithValue("@OtherCharge_CreateDateTime", createdate);
                    sqlCommand.Parameters.AddWithValue("@OtherCharge_ModifyUser", lastmodifyuser);
                    if (txtGroup_hidden.Text != "")
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_ChargeGroupID", txtGroup_hidden.Text.ToString());

                    }
                    else
                    {
                        sqlCommand.Parameters.AddWithValue("@OtherCharge_ChargeGroupID", "");
                    }
                    sqlCommand.Parameters.Add(ResultId);
                    // The dialog closes only after the procedure runs without an exception.
                    sqlCommand.ExecuteNonQuery();
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript2", "<script>parent.editwin.close();</script>");
                }

            }
            catch (Exception ex)
            {
                // JavaScriptStringEncode escapes quotes and line breaks in the message so they
                // cannot end the script string early.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript21", "<script>ALERT('Not saved: " + HttpUtility.JavaScriptStringEncode(ex.Message) + "');</script>");
            }
            finally
            {
                // Runs on success, on failure and when the same-date check skipped opening; a null
                // connection is left alone.
                if (sqlConnection != null) sqlConnection.Close();
            }
        }
    }

    /// <summary>
    /// Doubles each single quote so a value can sit inside a '…' SQL literal, so O'Neil becomes
    /// O''Neil. Null is returned as null.
    /// </summary>
    private static string QuoteSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    #endregion


    #region ddlotherchargesubCallback
    /// <summary>
    /// The client sends the chosen main account code as the callback parameter.
    /// </summary>
    public void ddlotherchargesub_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        FillOtherChargeSubCombo(e.Parameter);
    }
    /// <summary>
    /// Both fill methods set the first select parameter of the same AccessDataSourceSubAcc and bind
    /// right away, so each list binds with the account it was given just before.
    /// </summary>
    protected void FillOtherChargeSubCombo(string acc)
    {
        // A null or empty account leaves the list unbound and its items unchanged.
        if (string.IsNullOrEmpty(acc)) return;
        AccessDataSourceSubAcc.SelectParameters[0].DefaultValue = acc;
        ddlotherchargesub.DataBind();
    }
    #endregion
    #region ddlservtaxsubCallback
    public void ddlservtaxsub_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        FillServTaxCombo(e.Parameter);
    }

    /// <summary>
    /// Same as FillOtherChargeSubCombo, but binds the service-tax sub-account list.
    /// </summary>
    protected void FillServTaxCombo(string acc)
    {
        if (string.IsNullOrEmpty(acc)) return;
        AccessDataSourceSubAcc.SelectParameters[0].DefaultValue = acc;
        ddlservtaxsub.DataBind();
    }

    #endregion

    #region CallBackMethod
    /// <summary>
    /// The argument has the form "tag~value", and an argument without '~' makes Data[1] throw
    /// IndexOutOfRangeException. For AccRel, AccUnRel and Trancharge the reply is Y when the
    /// account's sub-ledger type is anything but "None"; "AccRel~A100" with type "Customers" gives
    /// "AccRel~Y". When no row or tag matches, data stays null.
    /// </summary>
    void ICallbackEventHandler.RaiseCallbackEvent(String eventArgument)
    {
        string[] Data = eventArgument.Split('~');
        if (Data[0] == "AccRel")
        {
            Session["Key"] = Data[1].ToString();
            DT = oDBEngine.GetDataTable("Master_MainAccount", "MainAccount_SubLedgerType", " MainAccount_AccountCode='" + QuoteSql(Data[1]) + "'");
            if (DT.Rows.Count > 0)
            {
                if (DT.Rows[0]["MainAccount_SubLedgerType"].ToString() != "None")
                {
                    data = "AccRel" + '~' + "Y";
                }
                else
                {
                    data = "AccRel" + '~' + "N";
                }

            }
        }
        if (Data[0] == "AccUnRel")
        {
            Session["Key"] = Data[1].ToString();
            DT = oDBEngine.GetDataTable(" Master_MainAccount ", "MainAccount_SubLedgerType", " MainAccount_AccountCode='" + QuoteSql(Data[1]) + "'");
            if (DT.Rows.Count > 0)
            {
                if (DT.Rows[0]["MainAccount_SubLedgerType"].ToString() != "None")
                {
                    data = "AccUnRel" + '~' + "Y";
                }
                else
                {
                    data = "AccUnRel" + '~' + "N";
                }

            }
        }
        if (Data[0] == "Trancharge")
        {
            Session["Key"] = Data[1].ToString();
            DT = oDBEngine.GetDataTable(" Master_MainAccount ", "MainAccount_SubLedgerType", " MainAccount_AccountCode='" + QuoteSql(Data[1]) + "'");
            if (DT.Rows.Count > 0)
            {
                if (DT.Rows[0]["MainAccount_SubLedgerType"].ToString() != "None")
                {
                    data = "Trancharge" + '~' + "Y";
                }
                else
                {
                    data = "Trancharge" + '~' + "N";
                }

            }
        }

        // Y when the company has at least one exchange-segment row, otherwise N.
        if (Data[0] == "Segment")
        {
            Session["Key"] = Data[1].ToString();
            DT = oDBEngine.GetDataTable("tbl_master_companyExchange", "exch_segmentId", " exch_compId='" + QuoteSql(Data[1]) + "'");
            if (DT.Rows.Count > 0)
            {
                data = "Segment" + '~' + "Y";
            }
            else
            {
                data = "Segment" + '~' + "N";
            }
        }
    }
    /// <summary>
    /// Returns the reply set by RaiseCallbackEvent in the same request, or null if no branch set
    /// it.
    /// </summary>
    String ICallbackEventHandler.GetCallbackResult()
    {
        return data;
    }
    #endregion
}
