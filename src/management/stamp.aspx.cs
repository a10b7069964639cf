/*
 * Edits a single Config_StampDuty row. On the first request, ShowForm either fills the controls
 * from the row named by the query-string id, or sets defaults for a new row. It then registers
 * client startup scripts that show or hide panels to match the loaded values. On save,
 * btnSave_Click reads Session["KeyVal"], which ShowForm stored. When it is non-zero, the method
 * copies the current row into Config_StampDuty_Log and then overwrites it. When it is zero,
 * processonkeyvalue checks for a row with the same date and inserts through the StampInsert stored
 * procedure. Client callbacks pass through RaiseCallbackEvent, which leaves its reply in the field
 * data for GetCallbackResult to return in the same request.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DevExpress.Web.ASPxEditors;
using System.Data.SqlClient;

public partial class management_stamp : System.Web.UI.Page, ICallbackEventHandler
{
    #region Variable
    

    /// <summary>
    /// Record key parsed from the query string in ShowForm. It stays 0 when the query has no id,
    /// and the row lookup then asks for StampDuty_ID=0.
    /// </summary>
    int ID;
    /// <summary>
    /// createdate is set only by processonkeyvalue. createuser, modifydate and lastmodifyuser are
    /// set at the top of btnSave_Click before it branches, so the insert path sees the same values;
    /// on insert, lastmodifyuser and modifydate are empty strings.
    /// </summary>
    string createdate, modifydate, createuser, lastmodifyuser;

    /// <summary>
    /// Charge group code taken from txtGroup_hidden. It is written as StampDuty_ChargeGroupID in
    /// the update path and left empty when the visible txtGroup box is empty.
    /// </summary>
    string group;
    /// <summary>
    /// Result of the charge-group lookup in ShowForm. Cell [0,0] holds the group name followed by
    /// its code in square brackets.
    /// </summary>
    string[,] chargeGroup;
    /// <summary>
    /// Name of the user's last segment, loaded on every request in Page_Load. Both save paths split
    /// [0,0] on '-' and read element 1, so the name must contain a hyphen; for example "X-CM"
    /// yields "CM", while a name without a hyphen makes that index throw.
    /// </summary>
    string[,] segmentName;
    /// <summary>
    /// Each decimal below holds one rate, minimum or maximum parsed from its textbox in the update
    /// path of btnSave_Click; an empty textbox gives 0. They are then appended to the SET list as
    /// plain numbers.
    /// </summary>
    decimal client, clientmin, clientmax;
    decimal soffclient, soffclientmin, soffclientmax;
    decimal pro, promin, promax;
    decimal soffpro, soffpromin, soffpromax;
    /// <summary>
    /// Slab multiple, amount per slab, and the minimum and maximum, read from txtmslab, txtamtslab,
    /// txtmincntr and txtmaxcntr.
    /// </summary>
    decimal mslab, amtslab, minslab, maxslab;
    /// <summary>
    /// The cf, pf, co, po, cfo and pfo groups each pair a rate with its minimum and maximum and map
    /// to the Fut, Opt and FS column families of Config_StampDuty.
    /// </summary>
    decimal cfrate, cfminrate, cfmaxrate;
    decimal pfrate, pfminrate, pfmaxrate;
    decimal corate, cominrate, comaxrate;
    decimal porate, pominrate, pomaxrate;
    decimal cforate, cfominrate, cfomaxrate;
    decimal pforate, pfominrate, pfomaxrate;

    /// <summary>
    /// Reply for the current client callback. It stays null when the command is not recognised, or
    /// when an account lookup finds no row.
    /// </summary>
    string data;
    /// <summary>
    /// Account code picked in ddltranchargemain for the update path; "0" when nothing is picked.
    /// </summary>
    string maincharge;
    /// <summary>
    /// Account code picked in ddltransclientmain for the update path; "0" when its text is "0" or
    /// empty.
    /// </summary>
    string mainaccclient;
    /// <summary>
    /// Sub-account code from ddltransclientsub; "0" when its text is empty or "0".
    /// </summary>
    string subaccclient;
    /// <summary>
    /// Value of ddlsegment, written as StampDuty_ExchangeSegmentID on update.
    /// </summary>
    string segment;
    /// <summary>
    /// Sub-account from ddltranchargesub; "0" when its text is null, "0" or empty.
    /// </summary>
    string subcharge;
    /// <summary>
    /// Applicable state for the update; "0" stands for no specific state, including the "All" item.
    /// </summary>
    string state;
    /// <summary>
    /// Scratch table overwritten by each callback command that queries the database.
    /// </summary>
    DataTable DT = new DataTable();
    /// <summary>
    /// Data access helper built from the DBConnectionDefault app setting; processonkeyvalue opens
    /// its own SqlConnection from the same setting.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(ConfigurationSettings.AppSettings["DBConnectionDefault"]);
    /// <summary>
    /// Supplies the date edit format applied in Page_Load.
    /// </summary>
    Converter objConverter = new Converter();
    #endregion
    #region Page_Load

    /// <summary>
    /// Runs on every request, postbacks included. It does the session check, the segment lookup and
    /// the callback script registration, while ShowForm runs only when the page is not a postback.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        // Without a userid in session, the page only emits the SignOff script and stops. No form
        // is filled and no callback function is registered.
        if (System.Web.HttpContext.Current.Session["userid"] == null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
            return;
        }

        // Reloaded each request because both save paths read segmentName during a postback. The
        // segment id comes from Session["userlastsegment"], which must be present or ToString
        // throws.
        segmentName = oDBEngine.GetFieldValue(@"tbl_master_segment", "seg_name", " seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString() + "'", 1);
        // The date editor's display format comes from the converter; the same format governs how
        // the value is shown after each postback.
        Dateedit.EditFormatString = objConverter.GetDateFormat("Date");

        // Only the first load fills the controls. On postback the user's edits, kept in view
        // state, must not be overwritten before btnSave_Click reads them.
        if (!IsPostBack)
        {
           
            ShowForm();
            // Each key press in the group box calls the client CallAjax helper with the
            // 'GroupHrchyCH' tag, which is how the group name is searched while typing.
            txtGroup.Attributes.Add("onkeyup", "CallAjax(this,'GroupHrchyCH',event)");
        }

        string cbReference;

        // Builds the client expression that sends "arg" to RaiseCallbackEvent and passes the reply
        // from GetCallbackResult to the client function ReceiveServerData.
        cbReference = Page.ClientScript.GetCallbackEventReference(this, "arg", "ReceiveServerData", "context");

        string callbackScript;

        // Wraps that expression in a CallServer(arg, context) function, so page script can start a
        // callback with a "command~value" string.
        callbackScript = "function CallServer(arg, context){ " + cbReference + ";}";

        // Registered on every request, postbacks included, so CallServer exists on every rendered
        // page.
        Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "CallServer", callbackScript, true);

        // The client textValidation() must return true for the save postback to go ahead; a false
        // result cancels the click.
        btnSave.Attributes.Add("Onclick", "Javascript:return textValidation();");
    }
    #endregion
    #region ShowForm

    /// <summary>
    /// Fills the form on first load. Any id other than "ADD" takes the edit branch, which reads 52
    /// columns of one Config_StampDuty row into the controls by index. It registers a startup
    /// script for each conditional panel so the client shows the matching sections. "ADD" takes the
    /// add branch, which sets defaults and stores 0 in Session["KeyVal"] so that btnSave_Click
    /// inserts.
    /// </summary>
    protected void ShowForm()
    {

        // A missing id also lands here, with ID left at 0.
        if (Request.QueryString["id"] != "ADD")
        {
            // Only a present id is parsed; int.Parse throws on non-numeric text, and that error is
            // not caught here.
            if (Request.QueryString["id"] != null)
            {
                ID = int.Parse(Request.QueryString["id"]);
                // Session["KeyVal"] is how btnSave_Click later knows which row to update; a
                // non-zero value selects the update path.
                HttpContext.Current.Session["KeyVal"] = ID;
            }

            // The start date cannot be changed for an existing row.
            this.Dateedit.Enabled = false;

            string[,] Bindata;
            // Both branches run the same query with the same StampDuty_ID=ID filter. The column
            // list fixes the indices used below: 0 is company, 1 is segment, 2 is DateFrom, 3 is
            // state, and so on to 51. The last four are wrapped in isNull so they come back as 0
            // rather than empty.
            if (ID != 0)
            {
                // The final argument, 52, is the number of columns requested, matching the list
                // above.
                Bindata = oDBEngine.GetFieldValue(@"Config_StampDuty",
                                      "StampDuty_CompanyID,StampDuty_ExchangeSegmentID,StampDuty_DateFrom,StampDuty_ApplicableState," +
                                      "StampDuty_CalBasis,StampDuty_RateCLDel,StampDuty_MinCLDel,StampDuty_MaxCLDel,StampDuty_RateCLSqr,StampDuty_MinCLSqr,StampDuty_MaxCLSqr, " +
                                      "StampDuty_RatePRODel,StampDuty_MinPRODel,StampDuty_MaxPRODel,StampDuty_RatePROSqr,StampDuty_MinPROSqr,StampDuty_MaxPROSqr," +
                                      "StampDuty_CntrSlabMultiple,StampDuty_SlabAmount,StampDuty_MinCntr,StampDuty_MaxCntr,StampDuty_RateCLFut,StampDuty_MinCLFut," +
                                      "StampDuty_MaxCLFut,StampDuty_RatePROFut,StampDuty_MinPROFut,StampDuty_MaxPROFut,StampDuty_OptBasis,StampDuty_RateCLOpt,StampDuty_MinCLOpt," +
                                      "StampDuty_MaxCLOpt,StampDuty_RatePROOpt,StampDuty_MinPROOpt,StampDuty_MaxPROOpt,StampDuty_FSBasis,StampDuty_RateCLFS,StampDuty_MinCLFS," +
                                      "StampDuty_MaxCLFS,StampDuty_RatePROFS,StampDuty_MinPROFS,StampDuty_MaxPROFS,StampDuty_STApplicable,StampDuty_ApplicableFor,StampDuty_GnAcCode," +
                                      "StampDuty_SbAcCode,StampDuty_GnAcCodeST,StampDuty_SbAcCodeST,StampDuty_ChargeGroupID,isNull(StampDuty_SQCntrSlabMultiple,0), " +
                                      "isNull(StampDuty_SQSlabAmount,0),isNull(StampDuty_SQMinCntr,0),isNull(StampDuty_SQMaxCntr,0)"
                                      , "StampDuty_ID=" + ID, 52);
            }
            else
            {
                // Same column list and filter as the branch above, so the index mapping below
                // holds in either case.
                Bindata = oDBEngine.GetFieldValue(@"Config_StampDuty",
                                     "StampDuty_CompanyID,StampDuty_ExchangeSegmentID,StampDuty_DateFrom,StampDuty_ApplicableState," +
                                     "StampDuty_CalBasis,StampDuty_RateCLDel,StampDuty_MinCLDel,StampDuty_MaxCLDel,StampDuty_RateCLSqr,StampDuty_MinCLSqr,StampDuty_MaxCLSqr, " +
                                     "StampDuty_RatePRODel,StampDuty_MinPRODel,StampDuty_MaxPRODel,StampDuty_RatePROSqr,StampDuty_MinPROSqr,StampDuty_MaxPROSqr," +
                                     "StampDuty_CntrSlabMultiple,StampDuty_SlabAmount,StampDuty_MinCntr,StampDuty_MaxCntr,StampDuty_RateCLFut,StampDuty_MinCLFut," +
                                     "StampDuty_MaxCLFut,StampDuty_RatePROFut,StampDuty_MinPROFut,StampDuty_MaxPROFut,StampDuty_OptBasis,StampDuty_RateCLOpt,StampDuty_MinCLOpt," +
                                     "StampDuty_MaxCLOpt,StampDuty_RatePROOpt,StampDuty_MinPROOpt,StampDuty_MaxPROOpt,StampDuty_FSBasis,StampDuty_RateCLFS,StampDuty_MinCLFS," +
                                     "StampDuty_MaxCLFS,StampDuty_RatePROFS,StampDuty_MinPROFS,StampDuty_MaxPROFS,StampDuty_STApplicable,StampDuty_ApplicableFor,StampDuty_GnAcCode," +
                                     "StampDuty_SbAcCode,StampDuty_GnAcCodeST,StampDuty_SbAcCodeST,StampDuty_ChargeGroupID,isNull(StampDuty_SQCntrSlabMultiple,0), " +
                                      "isNull(StampDuty_SQSlabAmount,0),isNull(StampDuty_SQMinCntr,0),isNull(StampDuty_SQMaxCntr,0)"
                                      , "StampDuty_ID=" + ID, 52);
            }
            // Company comes from Session["LastCompany"], not from the stored row, and the combo is
            // then locked.
            ddlcmpname.Value = Session["LastCompany"].ToString();
            // Segment text is looked up again from the session segment id; the combo keeps its
            // text unless the first cell is "n".
            string[,] data1 = oDBEngine.GetFieldValue("tbl_master_segment", "seg_name", " seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString() + "'", 1);
            if (data1[0, 0] != "n")
            {
                ddlsegment.Text = data1[0, 0];
            }

            // Both company and segment are disabled on the client, so the user cannot change them
            // while editing.
            ddlcmpname.ClientEnabled = false;
            ddlsegment.ClientEnabled = false;

            // Index 1 is the stored segment id; any value other than "0" runs the client display()
            // function.
            string segmentvalue = Bindata[0, 1].ToString();
            if (segmentvalue != "0")
            {
                this.Page.ClientScript.RegisterStartupScript(typeof(Page), "script", "<script>display();</script>");
            }
            // A segment text containing "FO", "CD" or "COMM" shows the basis panel through
            // displaybasis().
            if (ddlsegment.Text.Contains("FO") || ddlsegment.Text.Contains("CD") || ddlsegment.Text.Contains("COMM"))
            {
                this.Page.ClientScript.RegisterStartupScript(typeof(Page), "test", "<script>displaybasis();</script>");
            }
            // Index 2 is DateFrom. An empty value clears the editor; otherwise the text is parsed
            // with the current culture.
            if (Bindata[0, 2] != "")
            {
                Dateedit.Value = Convert.ToDateTime(Bindata[0, 2]);
            }
            else
            {
                Dateedit.Value = null;
            }
            // A stored state of "0" is not selected directly. Instead ViewState["Edit"] is set,
            // and ddlstate_DataBound then shows the inserted "All" item.
            if (Bindata[0, 3] == "0")
            {
                this.ViewState["Edit"] = Bindata[0, 3];
            }
            else
            {
                ddlstate.Value = Bindata[0, 3];
            }
            // Index 4 is the calculation basis. Its item text picks which of the two panel scripts
            // runs, and both are registered under the same key "aa".
            ddlcalbasis.Value = Bindata[0, 4];

            if (ddlcalbasis.Text == "Market Turnover")
            {
                this.Page.ClientScript.RegisterStartupScript(typeof(Page), "aa", "<script>displaycallbasis();</script>");         
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(typeof(Page), "aa", "<script>displaynotcallbasis();</script>");            
            }
            
            // Indices 5 to 16 fill the Del and Sqr rate, minimum and maximum boxes, in the same
            // order as the column list.
            txtceldel.Text = Bindata[0, 5];
            txtmincldel.Text = Bindata[0, 6];
            txtmaxcldel.Text = Bindata[0, 7];
            txtrateclsqr.Text = Bindata[0, 8];
            txtminclsqr.Text = Bindata[0, 9];
            txtmaxclsqr.Text = Bindata[0, 10];
            txtprodel.Text = Bindata[0, 11];
            txtminprodel.Text = Bindata[0, 12];
            txtmaxprodel.Text = Bindata[0, 13];

            txtprosqr.Text = Bindata[0, 14];
            txtminprosqr.Text = Bindata[0, 15];
            txtmaxprosqr.Text = Bindata[0, 16];
            // Indices 17 to 20 are the slab multiple, amount per slab, and the minimum and
            // maximum.
            txtmslab.Text = Bindata[0, 17];
            txtamtslab.Text = Bindata[0, 18];
            txtmincntr.Text = Bindata[0, 19];
            txtmaxcntr.Text = Bindata[0, 20];

            // Indices 21 to 26 are the future rate, minimum and maximum, first the c group, then
            // the p group.
            txtratecfuture.Text = Bindata[0, 21];
            txtmincfuture.Text = Bindata[0, 22];
            txtmaxcfuture.Text = Bindata[0, 23];
            txtratepfuture.Text = Bindata[0, 24];
            txtminpfuture.Text = Bindata[0, 25];
            txtmaxpfuture.Text = Bindata[0, 26];

            // Indices 28 to 33 are the option boxes; index 27 is skipped here because it is the
            // option basis, placed just below.
            txtratecoption.Text = Bindata[0, 28];
            txtmincoption.Text = Bindata[0, 29];
            txtmaxcoption.Text = Bindata[0, 30];
            txtratepoption.Text = Bindata[0, 31];
            txtminpoption.Text = Bindata[0, 32];
            txtmaxpoption.Text = Bindata[0, 33];

            // The option basis (27) and final basis (34) go into one of two dropdown pairs
            // depending on the calculation basis. The save paths read from the same pair under the
            // same test, so both sides must agree.
            if (Convert.ToString(ddlcalbasis.SelectedItem.Value) == "Market Turnover")
            {
                ddlbasis.Value = Bindata[0, 27];
                ddlfinalbasis.Value = Bindata[0, 34];
            }
            else
            {
                ddlbasismod1.Value = Bindata[0, 27];
                ddlfinalbasismod1.Value = Bindata[0, 34];
            }

            // Indices 35 to 40 fill the cfo and pfo rate, minimum and maximum boxes.
            txtratecfo.Text = Bindata[0, 35];
            txtmincfo.Text = Bindata[0, 36];
            txtmaxcfo.Text = Bindata[0, 37];
            txtratepfo.Text = Bindata[0, 38];
            txtminpfo.Text = Bindata[0, 39];
            txtmaxpfo.Text = Bindata[0, 40];

            // Index 41; the dropdown text "Yes" or anything else picks which tax panel script
            // runs.
            ddltaxapp.Value = Bindata[0, 41];

            if (ddltaxapp.Text == "Yes")
            {
                this.Page.ClientScript.RegisterStartupScript(typeof(Page), "js1", "<script>displaytax();</script>");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(typeof(Page), "js1", "<script>displaynottax();</script>");

            }

            // Index 42. "None" hides the account panels. Otherwise the panel chosen depends on the
            // tax dropdown being "Yes" or "No", and when the tax text is neither, no script is
            // registered under "js" here.
            ddlcharge.Value = Bindata[0, 42];
            if (ddlcharge.Text == "None")
            {
                this.Page.ClientScript.RegisterStartupScript(typeof(Page), "js", "<script>displaynotaccount();</script>");
            }
            else if (ddlcharge.Text != "None" && ddltaxapp.Text == "Yes")
            {
                this.Page.ClientScript.RegisterStartupScript(typeof(Page), "js", "<script>displayaccount();</script>");
            }
            else if (ddlcharge.Text != "None" && ddltaxapp.Text == "No")
            {
                this.Page.ClientScript.RegisterStartupScript(typeof(Page), "js", "<script>displayaccount1();</script>");

            }

            // Indices 43 and 44 are the main and sub account for the client side.
            ddltransclientmain.Value = Bindata[0, 43];
            ddltransclientsub.Value = Bindata[0, 44];
            // The sub combo is bound only when a non-zero sub account is stored and the combo
            // accepted the value. Binding uses the main account code as the data source parameter.
            if (Bindata[0, 44].ToString() != "0" && ddltransclientsub.Value != null)
            {
                this.Page.ClientScript.RegisterStartupScript(typeof(Page), "test2", "<script>displayclient();</script>");
                FillClientSubCombo(ddltransclientmain.Value.ToString());
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(typeof(Page), "test2", "<script>displaynotclient();</script>");
            }

            // Indices 45 and 46 are the main and sub account for the charge side, handled the same
            // way as the client pair.
            ddltranchargemain.Value = Bindata[0, 45];
            ddltranchargesub.Value = Bindata[0, 46];
            if (Bindata[0, 46].ToString() != "0" && ddltranchargesub.Value != null)
            {
                this.Page.ClientScript.RegisterStartupScript(typeof(Page), "ts", "<script>displaycharge();</script>");
                FillChargeCombo(ddltranchargemain.Value.ToString());
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(typeof(Page), "ts", "<script>displaynotcharge();</script>");
            }
            // Index 47 is the charge group code; a blank code clears the group box.
            if (Bindata[0, 47].ToString().Trim() == "")
            {
                txtGroup.Text = "";
            }
            else
            {

                // The name lookup passes the code as a SqlParameter and is limited to
                // ChargeGroup_Type '2'. The visible box shows "name[code]", while the hidden box
                // keeps the bare code that the save paths read.
                chargeGroup = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2'and ChargeGroup_Code=@ChargeGroupCode", 1, new SqlParameter("@ChargeGroupCode", Bindata[0, 47]));
                txtGroup.Text = chargeGroup[0, 0];
                txtGroup_hidden.Text = Bindata[0, 47];

            }
            // Passes the calculation basis text and the segment text to the client so it can
            // decide which sections to show for the segment.
            this.Page.ClientScript.RegisterStartupScript(typeof(Page), "js", "<script>ForCM_SegmentDisplayOrNo('" + ddlcalbasis.Text + "','" + ddlsegment.Text + "');</script>");

            // Indices 48 to 51 fill the four TxtSqrOff boxes; the query's isNull makes missing
            // values show as "0".
            TxtSqrOffSlab.Text = Bindata[0, 48];
            TxtAmtPerSqrOffSlab.Text = Bindata[0, 49];
            TxtMinSqrOffDuty.Text = Bindata[0, 50];
            TxtMaxSqrOffDuty.Text = Bindata[0, 51];
        }
        else
        {
            // Add branch; company and segment are filled and locked exactly as in the edit branch.
            ddlcmpname.Value = Session["LastCompany"].ToString();
            string[,] data1 = oDBEngine.GetFieldValue("tbl_master_segment", "seg_name", " seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString() + "'", 1);
            if (data1[0, 0] != "n")
            {
                ddlsegment.Text = data1[0, 0];
            }

            ddlcmpname.ClientEnabled = false;
            ddlsegment.ClientEnabled = false;

            // Each main-account combo gets a placeholder item at position 0 ahead of its bound
            // items.
            ddltranchargemain.Items.Insert(0, new ListEditItem("--Select --"));
            ddltranchargemain.Value = "--Select Account--";

            ddltransclientmain.Items.Insert(0, new ListEditItem("--Select --"));
            ddltransclientmain.Value = "--Select Account--";

            // Defaults for a new row: applicable for "All", tax "No", and Premium/Strike in both
            // basis pairs, which matches the fixed values the save paths use for CM and COMM
            // segments.
            ddlcharge.Value = "All";
            ddltaxapp.Value = "No";

            ddlbasis.Value = "Premium";
            ddlfinalbasis.Value = "Strike";

            ddlbasismod1.Value = "Premium";
            ddlfinalbasismod1.Value = "Strike";

            // Zero tells btnSave_Click to insert rather than update.
            HttpContext.Current.Session["KeyVal"] = 0;
            // A new row starts from today's date, and the editor stays enabled in this branch.
            Dateedit.Value = Convert.ToDateTime(System.DateTime.Today);

            // Selects the first calculation basis item.
            ddlcalbasis.SelectedIndex = 0;

            // The branch follows the text of the item chosen by the tax default just set.
            if (ddltaxapp.Text == "Yes")
            {
                this.Page.ClientScript.RegisterStartupScript(typeof(Page), "js1", "<script>displaytax();</script>");

            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(typeof(Page), "js1", "<script>displaynottax();</script>");

            }

        }

        // java script for Segment
        System.Web.UI.ClientScriptManager cs = Page.ClientScript;
        // Registered under this page's type and the key "JScript", so it does not collide with the
        // typeof(Page) keys used above.
        Type csname = this.GetType();
        string name = "JScript";
        // Runs for both the add and edit branches, passing the segment text and the calculation
        // basis text.
        cs.RegisterStartupScript(csname, name, "<script language='javascript'>OnSegmentChanged('" + ddlsegment.Text + "','" + ddlcalbasis.Text + "');</script>");

    }

    #endregion

    #region SAVE_Data

    /// <summary>
    /// Saves the form. A non-zero Session["KeyVal"] selects the update path. That path parses every
    /// box into the fields, builds one SET list, logs the current row, and then updates it. Zero
    /// delegates to processonkeyvalue for the insert. The final script closes the parent edit
    /// window in both cases, even after a failed or duplicate insert.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {

        string basis = "";
        string finalbasis = "";
        // Convert.ToInt32 requires the session userid to be numeric text; anything else throws
        // before any save.
        int createuser1 = Convert.ToInt32(HttpContext.Current.Session["userid"].ToString());
        createuser = HttpContext.Current.Session["userid"].ToString();
        // Session["KeyVal"] must have been set by ShowForm; a missing value makes ToString throw
        // and int.Parse rejects non-numeric text.
        if (int.Parse(HttpContext.Current.Session["KeyVal"].ToString()) != 0)
        {
            lastmodifyuser = HttpContext.Current.Session["userid"].ToString();
        }
        else
            lastmodifyuser = "";
        // Now.ToString uses the current culture, and that text is quoted into
        // StampDuty_ModifyDateTime by the update.
        if (int.Parse(HttpContext.Current.Session["KeyVal"].ToString()) != 0)
        {
            modifydate = System.DateTime.Now.ToString();
        }
        else
            modifydate = "";

        // Edit mode. Each value below is read from its control, and empty text is mapped to "0" or
        // 0 so the SET list never holds a blank number.
        if (int.Parse(HttpContext.Current.Session["KeyVal"].ToString()) != 0)
        {
            // Edit Mode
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
            // Same mapping for the charge-side main account.
            if (ddltranchargemain.Text == "0")
            {
                maincharge = "0";
            }
            else if (ddltranchargemain.Text == "")
            {
                maincharge = "0";
            }
            else
            {
                maincharge = ddltranchargemain.SelectedItem.Value.ToString();
            }
            // The pattern for every numeric box: empty text gives 0, and any other text goes
            // through Convert.ToDecimal with the current culture. "0.05" gives 0.05, while
            // non-numeric text throws a FormatException that this method does not catch.
            if (txtceldel.Text == "")
            {
                client = 0;
            }
            else
            {
                // This value is appended to the SET list as decimal text, so the culture's decimal
                // separator ends up in the SQL.
                client = Convert.ToDecimal(txtceldel.Text.ToString());
            }
            if (txtrateclsqr.Text == "")
            {
                soffclient = 0;
            }
            else
            {
                soffclient = Convert.ToDecimal(txtrateclsqr.Text.ToString());
            }
            if (txtmincldel.Text == "")
            {
                clientmin = 0;
            }
            else
            {
                clientmin = Convert.ToDecimal(txtmincldel.Text.ToString());
            }
            if (txtminclsqr.Text == "")
            {
                soffclientmin = 0;
            }
            else
            {
                soffclientmin = Convert.ToDecimal(txtminclsqr.Text.ToString());
            }
            if (txtmaxcldel.Text == "")
            {
                clientmax = 0;
            }
            else
            {
                clientmax = Convert.ToDecimal(txtmaxcldel.Text.ToString());
            }
            if (txtmaxclsqr.Text == "")
            {
                soffclientmax = 0;
            }
            else
            {
                soffclientmax = Convert.ToDecimal(txtmaxclsqr.Text.ToString());
            }
            if (txtprodel.Text == "")
            {
                pro = 0;
            }
            else
            {
                pro = Convert.ToDecimal(txtprodel.Text.ToString());
            }
            if (txtprosqr.Text == "")
            {
                soffpro = 0;
            }
            else
            {
                soffpro = Convert.ToDecimal(txtprosqr.Text.ToString());
            }
            if (txtminprodel.Text == "")
            {
                promin = 0;
            }
            else
            {
                promin = Convert.ToDecimal(txtminprodel.Text.ToString());
            }
            if (txtminprosqr.Text == "")
            {
                soffpromin = 0;
            }
            else
            {
                soffpromin = Convert.ToDecimal(txtminprosqr.Text.ToString());
            }
            if (txtmaxprodel.Text == "")
            {
                promax = 0;
            }
            else
            {
                promax = Convert.ToDecimal(txtmaxprodel.Text.ToString());
            }
            if (txtmaxprosqr.Text == "")
            {
                soffpromax = 0;
            }
            else
            {
                soffpromax = Convert.ToDecimal(txtmaxprosqr.Text.ToString());
            }
            // The slab boxes follow the same empty-to-zero rule as the rates.
            if (txtmslab.Text == "")
            {
                mslab = 0;
            }
            else
            {
                mslab = Convert.ToDecimal(txtmslab.Text.ToString());
            }
            if (txtamtslab.Text == "")
            {
                amtslab = 0;
            }
            else
            {
                amtslab = Convert.ToDecimal(txtamtslab.Text.ToString());
            }
            if (txtmincntr.Text == "")
            {
                minslab = 0;
            }
            else
            {
                minslab = Convert.ToDecimal(txtmincntr.Text.ToString());
            }
            if (txtmaxcntr.Text == "")
            {
                maxslab = 0;
            }
            else
            {
                maxslab = Convert.ToDecimal(txtmaxcntr.Text.ToString());
            }
            // The future, option and cfo rates for the c group come first; their minimums and
            // maximums follow in separate blocks.
            if (txtratecfuture.Text == "")
            {
                cfrate = 0;
            }
            else
            {
                cfrate = Convert.ToDecimal(txtratecfuture.Text.ToString());
            }
            if (txtratecoption.Text == "")
            {
                corate = 0;
            }
            else
            {
                corate = Convert.ToDecimal(txtratecoption.Text.ToString());
            }
            if (txtratecfo.Text == "")
            {
                cforate = 0;
            }
            else
            {
                cforate = Convert.ToDecimal(txtratecfo.Text.ToString());
            }
            if (txtmincfuture.Text == "")
            {
                cfminrate = 0;
            }
            else
            {
                cfminrate = Convert.ToDecimal(txtmincfuture.Text.ToString());
            }
            if (txtmincoption.Text == "")
            {
                cominrate = 0;
            }
            else
            {
                cominrate = Convert.ToDecimal(txtmincoption.Text.ToString());
            }
            if (txtmincfo.Text == "")
            {
                cfominrate = 0;
            }
            else
            {
                cfominrate = Convert.ToDecimal(txtmincfo.Text.ToString());
            }
            if (txtmaxcfuture.Text == "")
            {
                cfmaxrate = 0;
            }
            else
            {
                cfmaxrate = Convert.ToDecimal(txtmaxcfuture.Text.ToString());
            }
            if (txtmaxcoption.Text == "")
            {
                comaxrate = 0;
            }
            else
            {
                comaxrate = Convert.ToDecimal(txtmaxcoption.Text.ToString());
            }
            if (txtmaxcfo.Text == "")
            {
                cfomaxrate = 0;
            }
            else
            {
                cfomaxrate = Convert.ToDecimal(txtmaxcfo.Text.ToString());
            }
            // The p group rates start here; their minimums and maximums follow in the same order
            // as the c group.
            if (txtratepfuture.Text == "")
            {
                pfrate = 0;
            }
            else
            {
                pfrate = Convert.ToDecimal(txtratepfuture.Text.ToString());
            }
            if (txtratepoption.Text == "")
            {
                porate = 0;
            }
            else
            {
                porate = Convert.ToDecimal(txtratepoption.Text.ToString());
            }
            if (txtratepfo.Text == "")
            {
                pforate = 0;
            }
            else
            {
                pforate = Convert.ToDecimal(txtratepfo.Text.ToString());
            }
            if (txtratepfo.Text == "")
            {
                pforate = 0;
            }
            else
            {
                pforate = Convert.ToDecimal(txtratepfo.Text.ToString());
            }
            if (txtminpfuture.Text == "")
            {
                pfminrate = 0;
            }
            else
            {
                pfminrate = Convert.ToDecimal(txtminpfuture.Text.ToString());
            }
            if (txtminpoption.Text == "")
            {
                pominrate = 0;
            }
            else
            {
                pominrate = Convert.ToDecimal(txtminpoption.Text.ToString());
            }
            if (txtminpfo.Text == "")
            {
                pfominrate = 0;
            }
            else
            {
                pfominrate = Convert.ToDecimal(txtminpfo.Text.ToString());
            }
            if (txtmaxpfuture.Text == "")
            {
                pfmaxrate = 0;
            }
            else
            {
                pfmaxrate = Convert.ToDecimal(txtmaxpfuture.Text.ToString());
            }
            if (txtmaxpoption.Text == "")
            {
                pomaxrate = 0;
            }
            else
            {
                pomaxrate = Convert.ToDecimal(txtmaxpoption.Text.ToString());
            }
            if (txtmaxpfo.Text == "")
            {
                pfomaxrate = 0;
            }
            else
            {
                pfomaxrate = Convert.ToDecimal(txtmaxpfo.Text.ToString());
            }

            // The segment value must be set or ToString throws.
            segment = ddlsegment.Value.ToString();
            // Null, "0" and empty text all collapse to "0" for the charge sub account.
            if (ddltranchargesub.Text == null)
            {

                subcharge = "0";
            }
            else if (ddltranchargesub.Text == "0")
            {
                subcharge = "0";
            }
            else if (ddltranchargesub.Text == "")
            {
                subcharge = "0";
            }
            else
            {
                subcharge = ddltranchargesub.Value.ToString();
            }
            // For the client sub account, only empty text and "0" collapse to "0".
            if (ddltransclientsub.Text == "")
            {
                subaccclient = "0";
            }
            else if (ddltransclientsub.Text == "0")
            {
                subaccclient = "0";
            }
            else
            {
                subaccclient = ddltransclientsub.Value.ToString();
            }

            // Null, "0" and the "All" item all store state "0", the same code the insert path uses
            // for "All".
            if (ddlstate.Text == null)
            {
                state = "0";
            }

            else if (ddlstate.Text == "0")
            {
                state = "0";
            }
            else if (ddlstate.SelectedItem.Text == "All")
            {
                state = "0";
            }
            else
            {
                state = ddlstate.SelectedItem.Value.ToString();
            }

            // The visible text decides whether a group is set, but the stored code comes from the
            // hidden box filled by ShowForm or the client.
            if (txtGroup.Text == "")
            {
                group = "";
            }
            else
            {
                group = txtGroup_hidden.Text.ToString();
            }
            // Element 1 of the hyphen-split segment name picks the basis source. "X-FO" gives
            // "FO", which reads the dropdown pair matching the calculation basis, while "CM" and
            // "COMM" take fixed values.
            if (segmentName[0, 0].ToString().Split('-')[1] != "COMM" && segmentName[0, 0].ToString().Split('-')[1] != "CM")
            {
                if (Convert.ToString(ddlcalbasis.SelectedItem.Value) == "Market Turnover")
                {
                    basis = ddlbasis.SelectedItem.Value.ToString();
                    finalbasis = ddlfinalbasis.SelectedItem.Value.ToString();
                
                }
                else
                {
                    basis = ddlbasismod1.SelectedItem.Value.ToString();
                    finalbasis = ddlfinalbasismod1.SelectedItem.Value.ToString();
                
                }
                
              
            }
            else
            {
                // Fixed values for CM and COMM, matching the defaults ShowForm sets and the insert
                // path's choice.
                basis = "Premium";
                finalbasis = "Strike";
             
            }


            // The four square-off values for the row; empty boxes become 0.
            decimal SQCntrSlabMultiple;
            decimal SQSlabAmount;
            decimal SQMinCntr;
            decimal SQMaxCntr;


            // Convert.ToDecimal throws on non-numeric text, as with the other numeric boxes.
            if (TxtSqrOffSlab.Text != "")
                SQCntrSlabMultiple = Convert.ToDecimal(TxtSqrOffSlab.Text);
            else
                SQCntrSlabMultiple = Convert.ToDecimal("0");


            if (TxtAmtPerSqrOffSlab.Text != "")
                SQSlabAmount = Convert.ToDecimal(TxtAmtPerSqrOffSlab.Text);
            else
                SQSlabAmount = Convert.ToDecimal("0");

            if (TxtMinSqrOffDuty.Text != "")
                SQMinCntr = Convert.ToDecimal(TxtMinSqrOffDuty.Text);
            else
                SQMinCntr = Convert.ToDecimal("0");


            if (TxtMaxSqrOffDuty.Text != "")
                SQMaxCntr = Convert.ToDecimal(TxtMaxSqrOffDuty.Text);
            else
                SQMaxCntr = Convert.ToDecimal("0");


            // Builds the SET list. Text values are quoted after SqlText doubles their single
            // quotes, and decimals and user ids are appended unquoted. The date comes from
            // Convert.ToString of the editor value in the current culture. CreateUser is also set
            // to the current user here.
            string StrUpdateQuery = "StampDuty_CompanyID='" + SqlText(ddlcmpname.SelectedItem.Value) +
                     "', StampDuty_ExchangeSegmentID='" + SqlText(segment)
                         + "', StampDuty_ApplicableState='" + SqlText(state) +
                     "', StampDuty_DateFrom='" + SqlText(Dateedit.Value) + "',StampDuty_CalBasis='" + SqlText(ddlcalbasis.SelectedItem.Value) + "', " +

                     "StampDuty_RateCLDel=" + client +
                     ", StampDuty_MinCLDel=" + clientmin +
                     ", StampDuty_MaxCLDel="
                     + clientmax +
                     ", StampDuty_RateCLSqr=" + soffclient +
                     ", StampDuty_MinCLSqr=" + soffclientmin +          
                     ", StampDuty_OptBasis='" + SqlText(basis.ToString().Trim()) + "', " +
                     "StampDuty_MaxCLSqr=" + soffclientmax +

                     ",StampDuty_RatePRODel=" + pro +
                     ", StampDuty_MinPRODel=" + promin +
                     ", StampDuty_MaxPRODel=" + promax +
                     ",StampDuty_FSBasis='" + SqlText(finalbasis.ToString().Trim()) + "',StampDuty_RatePROSqr=" + soffpro +
                     ",StampDuty_MinPROSqr=" + soffpromin +
                     ",StampDuty_MaxPROSqr=" + soffpromax +

                     ",StampDuty_STApplicable='" + SqlText(ddltaxapp.SelectedItem.Value) +
                     "',StampDuty_ApplicableFor='" + SqlText(ddlcharge.SelectedItem.Value) +
                     "',StampDuty_GnAcCode='" + SqlText(mainaccclient) +
                     "',StampDuty_SbAcCode='" + SqlText(subaccclient) +
                     "',StampDuty_GnAcCodeST='" + SqlText(maincharge) +
                     "',StampDuty_SbAcCodeST='" + SqlText(subcharge) +
                     "',StampDuty_CreateUser=" + createuser +
                     ",StampDuty_ModifyUser=" + lastmodifyuser +
                     ",StampDuty_ModifyDateTime='" + modifydate +

                     "',StampDuty_CntrSlabMultiple=" + mslab +
                     ",StampDuty_SlabAmount=" + amtslab +
                     ",StampDuty_MinCntr=" + minslab +
                     ",StampDuty_MaxCntr=" + maxslab +

                     ",StampDuty_RateCLFut=" + cfrate +
                     ",StampDuty_MinCLFut=" + cfminrate +
                     ",StampDuty_MaxCLFut=" + cfmaxrate +

                     ",StampDuty_RatePROFut=" + pfrate +
                     ",StampDuty_MinPROFut=" + pfminrate +
                     ",StampDuty_MaxPROFut=" + pfmaxrate +

                     ",StampDuty_RateCLOpt=" + corate +
                     ",StampDuty_MinCLOpt=" + cominrate +
                     ",StampDuty_MaxCLOpt=" + comaxrate +

                     ",StampDuty_RatePROOpt=" + porate +
                     ",StampDuty_MinPROOpt=" + pominrate +
                     ",StampDuty_MaxPROOpt=" + pomaxrate +

                     ",StampDuty_RateCLFS=" + cforate +
                     ",StampDuty_MinCLFS=" + cfominrate +
                     ",StampDuty_MaxCLFS=" + cfomaxrate +

                     ",StampDuty_RatePROFS=" + pforate +
                     ",StampDuty_MinPROFS=" + pfominrate +
                     ",StampDuty_MaxPROFS=" + pfomaxrate +

                     ",StampDuty_ChargeGroupID='" + SqlText(group) + "'";
            // The four square-off columns are appended. Next, the row is copied into
            // Config_StampDuty_Log with status 'U' before SetFieldValue runs, so the log holds the
            // values as they were before this update.
            StrUpdateQuery += ",StampDuty_SQCntrSlabMultiple=" + SQCntrSlabMultiple +
                                                       ",StampDuty_SQSlabAmount=" + SQSlabAmount +
                                                       ",StampDuty_SQMinCntr=" + SQMinCntr +
                                                       ",StampDuty_SQMaxCntr=" + SQMaxCntr;

            //Audit Trailing
            /*Before Update*/


            oDBEngine.InsertDataFromAnotherTable("Config_StampDuty_Log(StampDuty_ID, StampDuty_CompanyID, StampDuty_ExchangeSegmentID, StampDuty_ChargeGroupID,  StampDuty_ApplicableState, StampDuty_DateFrom, StampDuty_DateTo, StampDuty_CalBasis, StampDuty_RateCLDel, StampDuty_MinCLDel,"
           + "StampDuty_MaxCLDel,StampDuty_RateCLSqr,StampDuty_MinCLSqr,StampDuty_MaxCLSqr,StampDuty_RatePRODel,StampDuty_MinPRODel,StampDuty_MaxPRODel,StampDuty_RatePROSqr,"
           + "StampDuty_MinPROSqr,StampDuty_MaxPROSqr,StampDuty_CntrSlabMultiple,StampDuty_SlabAmount,"
           + "StampDuty_MinCntr,StampDuty_MaxCntr,StampDuty_RateCLFut,StampDuty_MinCLFut,StampDuty_MaxCLFut,StampDuty_RatePROFut,StampDuty_MinPROFut,StampDuty_MaxPROFut,"
           + "StampDuty_OptBasis,StampDuty_RateCLOpt,StampDuty_MinCLOpt,StampDuty_MaxCLOpt,StampDuty_RatePROOpt,StampDuty_MinPROOpt,StampDuty_MaxPROOpt,StampDuty_FSBasis,"
           + "StampDuty_RateCLFS,StampDuty_MinCLFS,StampDuty_MaxCLFS,StampDuty_RatePROFS,StampDuty_MinPROFS,StampDuty_MaxPROFS,StampDuty_STApplicable,StampDuty_ApplicableFor,"
           + "StampDuty_GnAcCode,StampDuty_SbAcCode,StampDuty_GnAcCodeST,StampDuty_SbAcCodeST,StampDuty_CreateUser,StampDuty_CreateDateTime,"
           + "StampDuty_ModifyUser,StampDuty_ModifyDateTime,StampDuty_Status)",
           "Config_StampDuty",
            "StampDuty_ID, StampDuty_CompanyID, StampDuty_ExchangeSegmentID, StampDuty_ChargeGroupID,  StampDuty_ApplicableState, StampDuty_DateFrom, StampDuty_DateTo, StampDuty_CalBasis, StampDuty_RateCLDel, StampDuty_MinCLDel,"
               + "StampDuty_MaxCLDel,StampDuty_RateCLSqr,StampDuty_MinCLSqr,StampDuty_MaxCLSqr,StampDuty_RatePRODel,StampDuty_MinPRODel,StampDuty_MaxPRODel,StampDuty_RatePROSqr,"
               + "StampDuty_MinPROSqr,StampDuty_MaxPROSqr,StampDuty_CntrSlabMultiple,StampDuty_SlabAmount,"
               + "StampDuty_MinCntr,StampDuty_MaxCntr,StampDuty_RateCLFut,StampDuty_MinCLFut,StampDuty_MaxCLFut,StampDuty_RatePROFut,StampDuty_MinPROFut,StampDuty_MaxPROFut,"
               + "StampDuty_OptBasis,StampDuty_RateCLOpt,StampDuty_MinCLOpt,StampDuty_MaxCLOpt,StampDuty_RatePROOpt,StampDuty_MinPROOpt,StampDuty_MaxPROOpt,StampDuty_FSBasis,"
               + "StampDuty_RateCLFS,StampDuty_MinCLFS,StampDuty_MaxCLFS,StampDuty_RatePROFS,StampDuty_MinPROFS,StampDuty_MaxPROFS,StampDuty_STApplicable,StampDuty_ApplicableFor,"
               + "StampDuty_GnAcCode,StampDuty_SbAcCode,StampDuty_GnAcCodeST,StampDuty_SbAcCodeST,StampDuty_CreateUser,StampDuty_CreateDateTime,"
               + "StampDuty_ModifyUser,StampDuty_ModifyDateTime,'U'",
             " StampDuty_ID='" + HttpContext.Current.Session["KeyVal"].ToString() + "'");

            /*After Update*/
            oDBEngine.SetFieldValue("Config_StampDuty", StrUpdateQuery, " StampDuty_ID='" + HttpContext.Current.Session["KeyVal"].ToString() + "'");

        }
        else
        {
            //Add Mode
            processonkeyvalue();

        }

        // Registered after either path, so the edit window in the parent closes even when
        // processonkeyvalue has just queued a duplicate or error alert.
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript2", "<script>parent.editwin.close();</script>");

    }
    #endregion
    #region ddltransclientsub_Callback
    /// <summary>
    /// DevExpress callback raised when the client asks the client-side sub combo to reload; the
    /// parameter is the chosen main account code.
    /// </summary>
    public void ddltransclientsub_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        // The client passes the main account code, and the sub list is rebound for it.
        FillClientSubCombo(e.Parameter);
    }
    /// <summary>
    /// Rebinds ddltransclientsub for one main account. A null or empty code returns without
    /// rebinding, leaving the current items.
    /// </summary>
    protected void FillClientSubCombo(string acc)
    {
        if (string.IsNullOrEmpty(acc))
            return;
        // The first select parameter of AccessDataSourceSubAcc is shared with FillChargeCombo, so
        // each bind uses whichever code was set just before it.
        AccessDataSourceSubAcc.SelectParameters[0].DefaultValue = acc;
        ddltransclientsub.DataBind();
    }
    #endregion

    #region ddltranchargesub_Callback
    /// <summary>
    /// DevExpress callback for the charge-side sub combo, with the main account code as the
    /// parameter.
    /// </summary>
    public void ddltranchargesub_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        FillChargeCombo(e.Parameter);
    }
    /// <summary>
    /// Rebinds ddltranchargesub from the same shared data source; a null or empty code does
    /// nothing.
    /// </summary>
    protected void FillChargeCombo(string acc)
    {
        if (string.IsNullOrEmpty(acc))
            return;
        // Overwrites the same parameter that FillClientSubCombo sets, so both fills must bind
        // immediately after setting it.
        AccessDataSourceSubAcc.SelectParameters[0].DefaultValue = acc;
        ddltranchargesub.DataBind();
    }
    #endregion

    #region processonkeyvalue
    /// <summary>
    /// Insert path. It first looks for rows with the same segment, company, charge group and state,
    /// and stops with an alert if any has the same DateFrom. Otherwise it calls the StampInsert
    /// stored procedure with one parameter per column. Every failure inside, including conversion
    /// errors, is caught and shown as an alert instead of reaching the page.
    /// </summary>
    protected void processonkeyvalue()
    {

        string CheckValue = "";
        try
        {
            //checking record availability are start

            CheckValue = "";


            // The segment comes from Session["Usersegid"] and the company from
            // Session["LastCompany"]. The group comes from the hidden box and the state from the
            // dropdown's raw selected value.
            DataTable dt = oDBEngine.GetDataTable("select StampDuty_DateFrom from Config_StampDuty where StampDuty_ExchangeSegmentID='" + Session["Usersegid"].ToString() +
          "' and StampDuty_CompanyID='" + Session["LastCompany"].ToString() + "' and StampDuty_ChargeGroupID='" + SqlText(txtGroup_hidden.Text) + "'" + " and StampDuty_ApplicableState='" + SqlText(ddlstate.SelectedItem.Value) + "'");

            //this is for loop operation..for checking datecolumn values in same..
            for (int i = 0; i < dt.Rows.Count; i++)
            {

                // The match is on the string form of both dates, so only values that render to
                // identical text count as the same date.
                if (dt.Rows[i]["StampDuty_DateFrom"].ToString() == Convert.ToString(Dateedit.Value).ToString())
                {
                    CheckValue = "checked";
                    // Queues an alert with an empty message; the return below skips the insert.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript21", "<script>ALERT('');</script>");

                    // Leaving here still lets btnSave_Click queue the window-close script.
                    return;

                }

            }//checking record availability are end


            // The insert runs only when no row matched.
            if (CheckValue != "checked")
            {


                // Creation time in current-culture text, also kept in Session["cdate"].
                createdate = System.DateTime.Now.ToString();
                Session["cdate"] = createdate;

                // A separate connection from the same app setting is opened so StampInsert can be
                // called with typed parameters.
                string connectionString = ConfigurationSettings.AppSettings["DBConnectionDefault"];
                SqlConnection destinationConnection = new SqlConnection(connectionString);

                // The finally block closes the connection even when ExecuteNonQuery throws; the
                // exception then reaches the outer catch.
                try
                {
                    destinationConnection.Open();

                    // The using block disposes the command once the procedure has run.
                    using (SqlCommand destinationCommand = new SqlCommand("StampInsert", destinationConnection))
                    {

                        // The command text is treated as a procedure name, and the parameter names
                        // below must match the procedure's.
                        destinationCommand.CommandType = CommandType.StoredProcedure;
                        // No selected company sends an empty string.
                        if (ddlcmpname.SelectedItem != null)
                            destinationCommand.Parameters.AddWithValue("@StampDuty_CompanyID", ddlcmpname.SelectedItem.Value);
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_CompanyID", "");
                        // No selection or the "All" item sends "0", the same code the update path
                        // stores.
                        if (ddlstate.SelectedItem == null)
                            destinationCommand.Parameters.AddWithValue("@StampDuty_ApplicableState", "0");
                        else if (ddlstate.SelectedItem.Text == "All")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_ApplicableState", "0");
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_ApplicableState", ddlstate.SelectedItem.Value);

                        // An empty segment list sends an empty string; otherwise the selected
                        // item's value is read.
                        if (ddlsegment.Items.Count != 0)
                            destinationCommand.Parameters.AddWithValue("@StampDuty_ExchangeSegmentID", ddlsegment.SelectedItem.Value);
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_ExchangeSegmentID", "");

                        // A null date sends a single space, leaving its handling to the procedure.
                        if (Dateedit.Value != null)
                            destinationCommand.Parameters.AddWithValue("@StampDuty_DateFrom", Dateedit.Value);
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_DateFrom", " ");

                        // The calculation basis has no null check, so nothing selected throws and
                        // the outer catch reports it.
                        destinationCommand.Parameters.AddWithValue("@StampDuty_CalBasis", ddlcalbasis.SelectedItem.Value);
                        // Each numeric box sends its parsed decimal or 0 when empty; a non-numeric
                        // value throws and the insert is skipped.
                        if (txtceldel.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_RateCLDel", Convert.ToDecimal(txtceldel.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_RateCLDel", Convert.ToDecimal("0"));
                        if (txtmincldel.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MinCLDel", Convert.ToDecimal(txtmincldel.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MinCLDel", Convert.ToDecimal("0"));
                        if (txtmaxcldel.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MaxCLDel", Convert.ToDecimal(txtmaxcldel.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MaxCLDel", Convert.ToDecimal("0"));
                        if (txtrateclsqr.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_RateCLSqr", Convert.ToDecimal(txtrateclsqr.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_RateCLSqr", Convert.ToDecimal("0"));
                        if (txtminclsqr.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MinCLSqr", Convert.ToDecimal(txtminclsqr.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MinCLSqr", Convert.ToDecimal("0"));
                        if (txtmaxclsqr.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MaxCLSqr", Convert.ToDecimal(txtmaxclsqr.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MaxCLSqr", Convert.ToDecimal("0"));
                        if (txtprodel.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_RatePRODel", Convert.ToDecimal(txtprodel.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_RatePRODel", Convert.ToDecimal("0"));
                        if (txtminprodel.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MinPRODel", Convert.ToDecimal(txtminprodel.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MinPRODel", Convert.ToDecimal("0"));
                        if (txtmaxprodel.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MaxPRODel", Convert.ToDecimal(txtmaxprodel.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MaxPRODel", Convert.ToDecimal("0"));
                        if (txtprosqr.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_RatePROSqr", Convert.ToDecimal(txtprosqr.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_RatePROSqr", Convert.ToDecimal("0"));
                        if (txtminprosqr.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MinPROSqr", Convert.ToDecimal(txtminprosqr.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MinPROSqr", Convert.ToDecimal("0"));
                        if (txtmaxprosqr.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MaxPROSqr", Convert.ToDecimal(txtmaxprosqr.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MaxPROSqr", Convert.ToDecimal("0"));
                        // The slab values use the same empty-to-zero rule.
                        if (txtmslab.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_CntrSlabMultiple", Convert.ToDecimal(txtmslab.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_CntrSlabMultiple", Convert.ToDecimal("0"));
                        if (txtamtslab.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_SlabAmount", Convert.ToDecimal(txtamtslab.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_SlabAmount", Convert.ToDecimal("0"));
                        if (txtmincntr.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MinCntr", Convert.ToDecimal(txtmincntr.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MinCntr", Convert.ToDecimal("0"));
                        if (txtmaxcntr.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MaxCntr", Convert.ToDecimal(txtmaxcntr.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MaxCntr", Convert.ToDecimal("0"));

                        if (txtratecfuture.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_RateCLFut", Convert.ToDecimal(txtratecfuture.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_RateCLFut", Convert.ToDecimal("0"));
                        if (txtmincfuture.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MinCLFut", Convert.ToDecimal(txtmincfuture.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MinCLFut", Convert.ToDecimal("0"));
                        if (txtmaxcfuture.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MaxCLFut", Convert.ToDecimal(txtmaxcfuture.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MaxCLFut", Convert.ToDecimal("0"));
                        if (txtratepfuture.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_RatePROFut", Convert.ToDecimal(txtratepfuture.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_RatePROFut", Convert.ToDecimal("0"));
                        if (txtminpfuture.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MinPROFut", Convert.ToDecimal(txtminpfuture.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MinPROFut", Convert.ToDecimal("0"));
                        if (txtmaxpfuture.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MaxPROFut", Convert.ToDecimal(txtmaxpfuture.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MaxPROFut", Convert.ToDecimal("0"));

                        if (txtratecoption.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_RateCLOpt", Convert.ToDecimal(txtratecoption.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_RateCLOpt", Convert.ToDecimal("0"));
                        if (txtmincoption.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MinCLOpt", Convert.ToDecimal(txtmincoption.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MinCLOpt", Convert.ToDecimal("0"));
                        if (txtmaxcoption.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MaxCLOpt", Convert.ToDecimal(txtmaxcoption.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MaxCLOpt", Convert.ToDecimal("0"));
                        if (txtratepoption.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_RatePROOpt", Convert.ToDecimal(txtratepoption.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_RatePROOpt", Convert.ToDecimal("0"));
                        if (txtminpoption.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MinPROOpt", Convert.ToDecimal(txtminpoption.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MinPROOpt", Convert.ToDecimal("0"));
                        if (txtmaxpoption.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MaxPROOpt", Convert.ToDecimal(txtmaxpoption.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MaxPROOpt", Convert.ToDecimal("0"));


                        // Same segment test as the update path: segments other than CM and COMM
                        // take both bases from the dropdown pair chosen by the calculation basis.
                        if (segmentName[0, 0].ToString().Split('-')[1] != "COMM" && segmentName[0, 0].ToString().Split('-')[1] != "CM")
                        {
                            if (Convert.ToString(ddlcalbasis.SelectedItem.Value) == "Market Turnover")
                            {
                                destinationCommand.Parameters.AddWithValue("@StampDuty_FSBasis", ddlfinalbasis.SelectedItem.Value);
                            }
                            else
                            {
                                destinationCommand.Parameters.AddWithValue("@StampDuty_FSBasis", ddlfinalbasismod1.SelectedItem.Value);
                            }



                            if (Convert.ToString(ddlcalbasis.SelectedItem.Value) == "Market Turnover")
                            {
                                destinationCommand.Parameters.AddWithValue("@StampDuty_OptBasis", ddlbasis.SelectedItem.Value);
                            }
                            else
                            {
                                destinationCommand.Parameters.AddWithValue("@StampDuty_OptBasis", ddlbasismod1.SelectedItem.Value);
                            }



                        }
                        else
                        {
                            // CM and COMM always insert Strike and Premium, regardless of the
                            // dropdowns.
                            destinationCommand.Parameters.AddWithValue("@StampDuty_FSBasis", "Strike");
                            destinationCommand.Parameters.AddWithValue("@StampDuty_OptBasis", "Premium");
                        }


                        // The cfo and pfo boxes map to the FS columns.
                        if (txtratecfo.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_RateCLFS", Convert.ToDecimal(txtratecfo.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_RateCLFS", Convert.ToDecimal("0"));
                        if (txtmincfo.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MinCLFS", Convert.ToDecimal(txtmincfo.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MinCLFS", Convert.ToDecimal("0"));
                        if (txtmaxcfo.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MaxCLFS", Convert.ToDecimal(txtmaxcfo.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MaxCLFS", Convert.ToDecimal("0"));
                        if (txtratepfo.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_RatePROFS", Convert.ToDecimal(txtratepfo.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_RatePROFS", Convert.ToDecimal("0"));
                        if (txtminpfo.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MinPROFS", Convert.ToDecimal(txtminpfo.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MinPROFS", Convert.ToDecimal("0"));
                        if (txtmaxpfo.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MaxPROFS", Convert.ToDecimal(txtmaxpfo.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_MaxPROFS", Convert.ToDecimal("0"));



                        // Each dropdown with nothing selected sends an empty string instead of
                        // throwing.
                        if (ddltaxapp.SelectedItem != null)
                            destinationCommand.Parameters.AddWithValue("@StampDuty_STApplicable", ddltaxapp.SelectedItem.Value);
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_STApplicable", "");
                        if (ddlcharge.SelectedItem != null)
                            destinationCommand.Parameters.AddWithValue("@StampDuty_ApplicableFor", ddlcharge.SelectedItem.Value);
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_ApplicableFor", "");
                        // Unlike the update path, account selections with nothing selected are
                        // sent as empty strings, not "0".
                        if (ddltransclientmain.SelectedItem != null)
                            destinationCommand.Parameters.AddWithValue("@StampDuty_GnAcCode", ddltransclientmain.SelectedItem.Value);
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_GnAcCode", "");
                        if (ddltransclientsub.SelectedItem != null)
                            destinationCommand.Parameters.AddWithValue("@StampDuty_SbAcCode", ddltransclientsub.SelectedItem.Value);
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_SbAcCode", "");
                        if (ddltranchargemain.SelectedItem != null)
                            destinationCommand.Parameters.AddWithValue("@StampDuty_GnAcCodeST", ddltranchargemain.SelectedItem.Value);
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_GnAcCodeST", "");
                        if (ddltranchargesub.SelectedItem != null)
                            destinationCommand.Parameters.AddWithValue("@StampDuty_SbAcCodeST", ddltranchargesub.SelectedItem.Value);
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_SbAcCodeST", "");

                        // The creator is the session user id string set in btnSave_Click, and the
                        // time is the createdate stamped above.
                        destinationCommand.Parameters.AddWithValue("@StampDuty_CreateUser", createuser);
                        destinationCommand.Parameters.AddWithValue("@StampDuty_CreateDateTime", createdate);
                        // On insert this is the empty string that btnSave_Click sets when KeyVal
                        // is 0.
                        destinationCommand.Parameters.AddWithValue("@StampDuty_ModifyUser", lastmodifyuser);

                        // The group code comes only from the hidden box.
                        if (txtGroup_hidden.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_ChargeGroupID", txtGroup_hidden.Text.ToString());
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_ChargeGroupID", "");

                        // The four square-off values follow the same empty-to-zero rule.
                        if (TxtSqrOffSlab.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_SQCntrSlabMultiple", Convert.ToDecimal(TxtSqrOffSlab.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_SQCntrSlabMultiple", Convert.ToDecimal("0"));

                        if (TxtAmtPerSqrOffSlab.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_SQSlabAmount", Convert.ToDecimal(TxtAmtPerSqrOffSlab.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_SQSlabAmount", Convert.ToDecimal("0"));

                        if (TxtMinSqrOffDuty.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_SQMinCntr", Convert.ToDecimal(TxtMinSqrOffDuty.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_SQMinCntr", Convert.ToDecimal("0"));

                        if (TxtMaxSqrOffDuty.Text != "")
                            destinationCommand.Parameters.AddWithValue("@StampDuty_SQMaxCntr", Convert.ToDecimal(TxtMaxSqrOffDuty.Text));
                        else
                            destinationCommand.Parameters.AddWithValue("@StampDuty_SQMaxCntr", Convert.ToDecimal("0"));



                        // A single procedure call writes the whole row.
                        destinationCommand.ExecuteNonQuery();
                    }
                }
                finally
                {
                    // Runs whether or not the insert succeeded.
                    destinationConnection.Close();
                }



            }


        }

        catch (Exception ex)
        {
            // The exception message is encoded for a JavaScript string before it is placed in the
            // alert; btnSave_Click then still queues the window close.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript21", "<script>ALERT('Not saved: " + HttpUtility.JavaScriptStringEncode(ex.Message) + "');</script>");
        }


    }
    #endregion

    #region Client Callback


    /// <summary>
    /// Handles a client callback whose argument has the form "command~value". It sets data to
    /// "command~Y" or "command~N" and also stores the value in Session["Key"]. The argument must
    /// contain '~', or reading Data[1] throws.
    /// </summary>
    void ICallbackEventHandler.RaiseCallbackEvent(String eventArgument)
    {

        // For example, "AccRel~X" gives Data[0] "AccRel" and Data[1] "X".
        string[] Data = eventArgument.Split('~');
        // AccRel replies Y when the account's sub-ledger type is exactly "Custom".
        if (Data[0] == "AccRel")
        {
            // Each command keeps its value in Session["Key"] for later requests.
            Session["Key"] = Data[1].ToString();
            // The account code is quoted into the filter after SqlText doubles its single quotes.
            DT = oDBEngine.GetDataTable(" Master_MainAccount ", "MainAccount_SubLedgerType", " MainAccount_AccountCode='" + SqlText(Data[1]) + "'");


            // With no matching account, data stays unset and the client receives null.
            if (DT.Rows.Count > 0)
            {
                // Any type other than "Custom", including "None", replies N.
                if (DT.Rows[0]["MainAccount_SubLedgerType"].ToString() == "Custom")
                {
                    data = "AccRel" + '~' + "Y";

                }
                else
                {
                    data = "AccRel" + '~' + "N";
                }
            }

        }

        // AccUnRel applies the same "Custom" test but tags the reply with its own command name, so
        // the client can tell the two requests apart.
        if (Data[0] == "AccUnRel")
        {
            Session["Key"] = Data[1].ToString();
            DT = oDBEngine.GetDataTable(" Master_MainAccount ", "MainAccount_SubLedgerType", " MainAccount_AccountCode='" + SqlText(Data[1]) + "'");


            if (DT.Rows.Count > 0)
            {
                if (DT.Rows[0]["MainAccount_SubLedgerType"].ToString() == "Custom")
                {

                    data = "AccUnRel" + '~' + "Y";

                }
                else
                {
                    data = "AccUnRel" + '~' + "N";
                }
            }

        }





        // Trancharge differs from the two account commands: any sub-ledger type other than "None"
        // replies Y.
        if (Data[0] == "Trancharge")
        {
            Session["Key"] = Data[1].ToString();
            DT = oDBEngine.GetDataTable(" Master_MainAccount ", "MainAccount_SubLedgerType", " MainAccount_AccountCode='" + SqlText(Data[1]) + "'");


            if (DT.Rows.Count > 0)
            {
                // For example, "Custom" replies Y here but "None" replies N.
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

        // Segment replies Y when the company has at least one row in tbl_master_companyExchange,
        // and N otherwise, so it always sets data.
        if (Data[0] == "Segment")
        {
            Session["Key"] = Data[1].ToString();
            // Data[1] is treated as a company id here.
            DT = oDBEngine.GetDataTable("tbl_master_companyExchange", "exch_segmentId", " exch_compId='" + SqlText(Data[1]) + "'");


            // Only the presence of rows matters; the segment ids themselves are not returned.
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
    /// ASP.NET calls this after RaiseCallbackEvent in the same request, so it returns the reply set
    /// there, or null.
    /// </summary>
    String ICallbackEventHandler.GetCallbackResult()
    {
        // The text goes to the client's ReceiveServerData function.
        return data;
    }


    #endregion

    /// <summary>
    /// Prepares a value for a single-quoted SQL literal: null becomes "", and each single quote is
    /// doubled, so "a'b" becomes "a''b".
    /// </summary>
    private static string SqlText(object value)
    {
        // Convert.ToString formats dates and numbers with the current culture.
        return Convert.ToString(value).Replace("'", "''");
    }

    /// <summary>
    /// Runs after ddlstate is bound. It puts an "All" item with a null value at the top of the
    /// list, and the save paths turn that item into state "0".
    /// </summary>
    protected void ddlstate_DataBound(object sender, EventArgs e)
    {
        // A null value means the save paths recognise the item by its text "All", not by its
        // value.
        ListEditItem allItem = new ListEditItem("All", null);
        (sender as ASPxComboBox).Items.Insert(0, allItem);
        // ShowForm sets ViewState["Edit"] only when the stored state is "0", so an existing row
        // with no specific state shows "All".
        if (this.ViewState["Edit"] != null)
            ddlstate.Text = "All";
    }
}
