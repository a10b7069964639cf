/*
 * Shows one depository client's account summary for either NSDL or CDSL, depending on whether the
 * hidden field hiddenSegment holds "n" or "c". Button1_Click calls bind when slip type "1" is
 * selected. bind calls getdata, which first runs getbalance to load the exchange segment id and
 * the opening balance, and then runs the segment's stored procedure into ds. bind copies the first
 * row of ds.Tables[0] into the labels, works out the next AMC date when none is stored, fetches
 * the holding total and binds ds.Tables[1] to gridSign. The instance fields ds, dtExchSegId and
 * dtBal carry data between these calls, so getbalance must run before anything reads dtExchSegId
 * or dtBal. ViewState passes the holder name and holding date to ASPxButton1's client property,
 * and the other slip types redirect to other pages.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DataAccessLayer;
using System.Web.Services;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxEditors;

public partial class management_frmNsdlQBR_ClientRelated : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Built from the same DBConnectionDefault setting that getdata uses for its own SqlConnection,
    /// so both read the same database.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(ConfigurationManager.AppSettings["DBConnectionDefault"]);
    DataTable dt = new DataTable();
    /// <summary>
    /// Static fields such as this one, dp and msg belong to the page type, so every request and
    /// every user of this page shares one value rather than one per session.
    /// </summary>
    public static string ServerVaraible1= null;
    DataSet ds = new DataSet();
    DataTable dtExchSegId = new DataTable();
    DataTable dtBal = new DataTable();
    /// <summary>
    /// Set on the first load from the session segment name, falling back to userlastsegment; also
    /// mirrored into Session["dp"].
    /// </summary>
    public static string dp;
    DataSet datatemp = new DataSet();
    public string sourceex = "";
    Converter oConverter = new Converter();
    clsNsdlHolding objclsNsdlHolding = new clsNsdlHolding();
    clsCdslHolding objclsCdslHolding = new clsCdslHolding();
    public static string msg = null;
    public string usedDate;
    public string cancelledDate;
    DataSet dsdormant = new DataSet();
    DataSet objDs = new DataSet();
    Converter oconverter = new Converter();
    private string MainAcId;
    ExcelFile objExcel = new ExcelFile();
    Converter objConverter = new Converter();
    public static int countforJsprop = 0;
    Converter OConvert = new Converter();
    private string[] InputName = new string[6];
    private string[] InputType = new string[6];
    private string[] InputValue = new string[6];
    static DataTable pdfdt = new DataTable();
    static DataTable pdfdt1 = new DataTable();
    private static string BenType = null;
    private static decimal VALUE_Sum;

    /// <summary>
    /// The session check comes before any other session read, because the later ToString calls on
    /// session values would throw when the user is signed out.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");

        if (Session["userid"] == null)
        {
            // Asks the browser to run SignOff and stops the load, so no data is bound for a
            // request without a user id.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
            return;
        }
        // Registers the client PageLoad call once per response under the key "Today";
        // Button1_Click registers the same key again after binding.
        if (!ClientScript.IsStartupScriptRegistered("Today"))
        {
            ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "Today", "<script>PageLoad();</script>");
        }
        
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");
        // Throws NullReferenceException if usersegid is missing from the session, since ToString
        // is called without a null check.
        hiddendpid.Value = Session["usersegid"].ToString();
        // Each key-up in the client box calls the client-side CallAjaxclient lookup with the
        // method name 'SearchClientIdbyDpId'.
        txtclient.Attributes.Add("onkeyup", "CallAjaxclient(this,'SearchClientIdbyDpId',event)");
        
        // The segment is resolved only on the first request; postbacks keep whatever dp and
        // Session["dp"] already hold.
        if (!IsPostBack)
        {

            if (HttpContext.Current.Session["Segmentname"] != null)
            {
                string segmentname = HttpContext.Current.Session["Segmentname"].ToString();

                dp = segmentname;
                Session["dp"] = segmentname;
            }
            else
            {
                // Fallback when no Segmentname is in the session; throws if userlastsegment is
                // also missing.
                dp = (HttpContext.Current.Session["userlastsegment"].ToString());
                Session["dp"] = HttpContext.Current.Session["userlastsegment"].ToString();
            }
                       
            dsdormant.Clear();
        }
        System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "hi", "height();", true);
    }

    /// <summary>
    /// Read through Convert.ToInt16, so an unset ViewState entry gives 0, and a stored value above
    /// 32767 throws OverflowException.
    /// </summary>
    public int PageNum
    {
        get { return Convert.ToInt16(ViewState["PageNum"]); }
        set
        {
            this.ViewState["PageNum"] = value;
        }
    }
    /// <summary>
    /// Same rules as PageNum: unset reads as 0, and values outside the Int16 range throw on read.
    /// </summary>
    public int PageSize
    {
        get { return Convert.ToInt16(ViewState["PageSize"]); }
        set
        {
            this.ViewState["PageSize"] = value;
        }
    }
    protected void gridSign_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
       
    }
    protected void gridSign_CustomJSProperties(object sender, ASPxGridViewClientJSPropertiesEventArgs e)
    {

    }
    /// <summary>
    /// Fills ds with the stored procedure for the current segment; ds keeps its old contents if
    /// hiddenSegment is neither "n" nor "c".
    /// </summary>
    public void getdata()
    {
      
        using (SqlConnection conn = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]))
        {
            if (hiddenSegment.Value == "n")
            {
                // Must run before the command is built, because @exchangesegmentid is taken from
                // dtExchSegId, which getbalance fills.
                getbalance();
                using (SqlCommand cmd = new SqlCommand("Sp_Fetch_slipsinwardregister_Data", conn))
                
                    {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // NSDL passes the whole hidden account number, unlike CDSL, which passes only
                    // a slice of it.
                    cmd.Parameters.AddWithValue("@BenAccountID", hiddenbenaccno.Value);
                    cmd.Parameters.AddWithValue("@exchangesegmentid", dtExchSegId.Rows[0][0].ToString());
                    // The branch restriction comes from the user's session branch hierarchy, so
                    // results are limited to what that string allows.
                    string userbranchID = HttpContext.Current.Session["userbranchHierarchy"].ToString();
                    cmd.Parameters.AddWithValue("@branchid", userbranchID);
                    using (SqlDataAdapter sda = new SqlDataAdapter(cmd))
                    {
                        
                        // Clearing first stops rows from an earlier fill on the same page instance
                        // from piling up with the new result sets.
                        ds.Clear();
                        sda.Fill(ds);
                    }
                }
            }
            if (hiddenSegment.Value == "c")
            {
                getbalance();
                using (SqlCommand cmd = new SqlCommand("Fetch_slipsinwardregister_Data_CDSL", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@CompID", Session["LastCompany"].ToString());
                    // Takes eight characters starting at index 5, so "1234567890123456" becomes
                    // "67890123"; a value shorter than 13 characters throws
                    // ArgumentOutOfRangeException.
                    cmd.Parameters.AddWithValue("@CdslClients_BOID", hiddenbenaccno.Value.Substring(5, 8));
                    cmd.Parameters.AddWithValue("@exchangesegmentid", dtExchSegId.Rows[0][0].ToString());
                     string userbranchID = HttpContext.Current.Session["userbranchHierarchy"].ToString();
                     cmd.Parameters.AddWithValue("@CdslClients_BranchID", userbranchID);
                     using (SqlDataAdapter sda = new SqlDataAdapter(cmd))
                     {
                        
                        ds.Clear();
                        sda.Fill(ds); 
                     }
                }
            }
            
            
        }

    }
    /// <summary>
    /// Copies the first row of the segment's first result set into the summary labels and binds the
    /// second result set to gridSign; nothing is shown when the first table has no rows.
    /// </summary>
    public void bind()
    {

        if (hiddenSegment.Value == "n")
        {
            getdata();
            // Only row 0 is ever read, so extra rows returned by the procedure are ignored.
            if (ds.Tables[0].Rows.Count  > 0)
            {
                // The procedure marks a missing closure date as "01 Jan 1900"; that value and an
                // empty value both show as N/A.
                if (ds.Tables[0].Rows[0]["NsdlClients_AccountClosureDate"].ToString() == "01 Jan 1900")
                {
                    lblaccclose.Text = "N/A";
                }
                else
                {
                    lblaccclose.Text = ds.Tables[0].Rows[0]["NsdlClients_AccountClosureDate"].ToString();
                }
                if (lblaccclose.Text.Trim() == "")
                {
                    setNA(lblaccclose);
                }
                lblaccclosereson.Text = "N/A";
                lblaccountsubtype.Text = ds.Tables[0].Rows[0]["NsdlClients_BenSubType"].ToString();
                lblaccstatus.Text = ds.Tables[0].Rows[0]["NsdlClients_BeneficiaryStatus"].ToString();
                lblacctype.Text = ds.Tables[0].Rows[0]["NsdlClients_BenType"].ToString(); 
                lbladd.Text = ds.Tables[0].Rows[0]["NsdlClients_FirstHolderAdd1"].ToString(); 
                string bal = ds.Tables[0].Rows[0]["BalanceSince"].ToString();
                if (!string.IsNullOrEmpty(bal))
                {
                    // Keeps the first nine characters to spot the 1900 placeholder: "1/1/1900
                    // 12:00:00 AM" gives "1/1/1900 ", which trims to "1/1/1900". A non-empty value
                    // shorter than nine characters throws.
                    bal = bal.Substring(0, 9);
                    if (bal.Trim() == "1/1/1900")
                    {
                        lblbalsince.Text = "N/A";
                    }
                    else
                    {
                        // Any other value is parsed again from the original column and shown as
                        // "dd MMM yyyy"; an empty value leaves the label as it was.
                        DateTime b1 = Convert.ToDateTime(ds.Tables[0].Rows[0]["BalanceSince"]);
                        lblbalsince.Text = b1.ToString("dd MMM yyyy");
                    }

                }
                
                
                
                lblbranchname.Text = ds.Tables[0].Rows[0]["NsdlClients_BranchName"].ToString();
                lblclientname.Text = ds.Tables[0].Rows[0]["NsdlClients_BenFirstHolderName"].ToString(); 
                // The sign of the closing balance picks the display. Zero or more is formatted and
                // marked Cr. in blue. A negative value is shown raw, so -250.5 appears as "Rs.
                // -250.5 Dr." in red.
                if (Convert.ToDouble(dtBal.Rows[0]["cl"].ToString()) >= 0)
                {
                    lblcurlegbal.Text = "Rs. " + (oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(dtBal.Rows[0]["cl"]))) + " Cr.";
                    lblcurlegbal.ForeColor = System.Drawing.Color.Blue;
                }
                else
                {
                    lblcurlegbal.Text = "Rs. " + dtBal.Rows[0]["cl"].ToString() + " Dr.";
                    lblcurlegbal.ForeColor = System.Drawing.Color.Red;
                }
                lblemail.Text = ds.Tables[0].Rows[0]["NsdlClients_FirstHolderEmail"].ToString(); 
                lblfirstholdname.Text = ds.Tables[0].Rows[0]["NsdlClients_BenAccountID"].ToString();
                lblfirstholdpan.Text = ds.Tables[0].Rows[0]["NsdlClients_FirstHolderPAN"].ToString();
                lblgroupname.Text = ds.Tables[0].Rows[0]["NsdlClients_GroupDescription"].ToString();

                // Convert.ToDecimal throws InvalidCastException if the column holds DBNull, so the
                // procedure must always return a value here.
                lbllaspayment.Text = "Rs. " + (oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(ds.Tables[0].Rows[0]["ACCOUNTSLEDGER_AMOUNTCR"])));
                lbllasttrans.Text = ds.Tables[0].Rows[0]["LastTransaction"].ToString();
                if (lbllasttrans.Text.Trim() == "")
                {
                    setNA(lbllasttrans);
                }
                lblopeningacc.Text = ds.Tables[0].Rows[0]["NsdlClients_AccountOpeningDate"].ToString(); 
                lblphone.Text = ds.Tables[0].Rows[0]["NsdlClients_FirstHolderPhone"].ToString();
                lblsecholdname.Text = ds.Tables[0].Rows[0]["NsdlClients_BenSecondHolderName"].ToString(); 
                if (lblsecholdname.Text.Trim() == "")
                {
                    setNA(lblsecholdname);
                }
                lblsecondhlpan.Text = ds.Tables[0].Rows[0]["NsdlClients_SecondHolderPAN"].ToString(); 
                lbladdd2.Text = ds.Tables[0].Rows[0]["NsdlClients_FirstHolderAdd2"].ToString();
                lbladd3.Text = ds.Tables[0].Rows[0]["NsdlClients_FirstHolderAdd3"].ToString();
                lbladd4.Text = ds.Tables[0].Rows[0]["NsdlClients_FristHolderAdd4"].ToString();
                lblmob.Text = ds.Tables[0].Rows[0]["NsdlClients_FirstHolderMobile"].ToString();
                lblpincode.Text = ds.Tables[0].Rows[0]["NsdlClients_FirstHolderPinCode"].ToString();
                // A stored next-AMC date is used as it is; it is computed only when the column
                // comes back empty.
                lblnxtamc.Text = ds.Tables[0].Rows[0]["NextAmcDue"].ToString();
                if (lblnxtamc.Text.Trim() == "")
                {
                    // The next AMC due date is the next anniversary of the opening date, comparing
                    // month first and then day against the database's current date.
                    DateTime NsdlClients_AccountOpeningDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["NsdlClients_AccountOpeningDate"].ToString());
                    int aoddate = NsdlClients_AccountOpeningDate.Day;
                    int aodmonth = NsdlClients_AccountOpeningDate.Month;
                    int today = oDBEngine.GetDate().Day;
                    int currentMonth = oDBEngine.GetDate().Month;
                    int currentyear = oDBEngine.GetDate().Year;

                    // An opening month already past this year puts the anniversary in the next
                    // year: day 15 of month 3 with today in month 6 gives day 15, month 3, next
                    // year.
                    if (aodmonth < currentMonth)
                    {
                        // The date is built as the first of the month plus (day - 1) days, so an
                        // opening on 29 February rolls to 1 March in a non-leap year instead of
                        // throwing.
                        DateTime amc = new DateTime(currentyear + 1, aodmonth, 1).AddDays(aoddate - 1);
                        lblnxtamc.Text = amc.ToString("dd MMM yyyy");

                    }
                    else if (aodmonth > currentMonth)
                    {
                        DateTime amc = new DateTime(currentyear, aodmonth, 1).AddDays(aoddate - 1);
                        lblnxtamc.Text = amc.ToString("dd MMM yyyy");
                    }
                    else if (aodmonth == currentMonth && aoddate < today)
                    {
                        DateTime amc = new DateTime(currentyear + 1, aodmonth, 1).AddDays(aoddate - 1);
                        lblnxtamc.Text = amc.ToString("dd MMM yyyy");
                    }
                    else
                    {
                        DateTime amc = new DateTime(currentyear, aodmonth, 1).AddDays(aoddate - 1);
                        lblnxtamc.Text = amc.ToString("dd MMM yyyy");
                    }
                }
                lbllastbill.Text = ds.Tables[0].Rows[0]["LastBill"] != null ? ds.Tables[0].Rows[0]["LastBill"].ToString() : string.Empty;
                if (lbllastbill.Text.Trim() == "")
                {
                    setNA(lbllastbill);
                }
                // Stores the client's branch id in ViewState so it survives postbacks.
                ViewState["branchid"] = ds.Tables[0].Rows[0]["NsdlClients_BranchID"].ToString();

                // Holding total for the account from the NSDL holding helper, formatted and shown
                // as ASPxButton1's text.
                double holdingvaluetotal = ds.Tables[0].Rows[0]["NsdlClients_BenAccountID"] != null ? objclsNsdlHolding.ShowNsdlHoldingValueTotal(ds.Tables[0].Rows[0]["NsdlClients_BenAccountID"].ToString()) : 0;
                ASPxButton1.Text = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal( holdingvaluetotal));
                
                this.ViewState["hiddenaccholder"] = ds.Tables[0].Rows[0]["NsdlClients_BenFirstHolderName"].ToString();
                // HoldingDate is read after the total has been fetched and goes into ViewState for
                // ASPxButton1_CustomJSProperties.
                ViewState["hiddenholdingdate"] = objclsNsdlHolding.HoldingDate;
                if (this.ViewState["hiddenaccholder"] != null)
                {
                    // The holder name is trimmed before it is copied to the hidden field, so the
                    // client sees no padding.
                    this.ViewState["hiddenaccholder"] = ((string)(this.ViewState["hiddenaccholder"])).Trim();
                    this.hiddenaccholder.Value = this.ViewState["hiddenaccholder"].ToString();
                }
                if (this.ViewState["hiddenholdingdate"] != null)
                {
                    this.hiddenholdingdate.Value = this.ViewState["hiddenholdingdate"].ToString();
                }
                // The procedure must return at least two result sets, because the grid binds to
                // the second one.
                gridSign.DataSource = ds.Tables[1];
                gridSign.DataBind();

                // The details panel is shown only when a client row was found.
                UpdatePanel2.Visible = true;

            }
        }
       if (hiddenSegment.Value == "c")
          {
             // The CDSL branch reads a different set of column names but follows the same row-0,
             // N/A and balance rules as the NSDL branch.
             getbalance();
              getdata();
              if (ds.Tables[0].Rows.Count > 0)
              {
                 if (ds.Tables[0].Rows[0]["AccountClosSuspDate"].ToString() == "01 Jan 1900")
                  {
                     lblaccclose.Text = "N/A";
                   }
                  else
                 {
                      lblaccclose.Text = ds.Tables[0].Rows[0]["AccountClosSuspDate"].ToString();
                  }
                  if (lblaccclose.Text.Trim() == "")
                  {
                      setNA(lblaccclose);
                  }
                  lblaccclosereson.Text = "N/A";
                  lblaccountsubtype.Text = ds.Tables[0].Rows[0]["CdslClients_BOSubStatus"].ToString();
                  lblaccstatus.Text = ds.Tables[0].Rows[0]["CdslClients_AccountStatus"].ToString();
                  lblacctype.Text = ds.Tables[0].Rows[0]["CdslClients_AccountCategory"].ToString();
                  lbladd.Text = ds.Tables[0].Rows[0]["CdslClients_BOAddress1"].ToString();
                  string bal = ds.Tables[0].Rows[0]["BalanceSince"].ToString();
                  if (bal != "")
                  {
                      // Same nine-character check for the 1900 placeholder as the NSDL branch;
                      // shorter non-empty values throw.
                      bal = bal.Substring(0, 9);
                      if (bal.Trim() == "1/1/1900")
                      {
                          lblbalsince.Text = "N/A";
                      }
                      else
                      {
                          DateTime b1 = Convert.ToDateTime(ds.Tables[0].Rows[0]["BalanceSince"]);
                          lblbalsince.Text = b1.ToString("dd MMM yyyy");
                      }

                  }
                  lblbranchname.Text = ds.Tables[0].Rows[0]["CdslClients_BranchName"].ToString();
                  lblclientname.Text = ds.Tables[0].Rows[0]["CdslClients_FirstHolderName"].ToString();
                  // The sign of the balance again picks Cr. in blue for zero or more, or the raw
                  // negative value as Dr. in red.
                  if (Convert.ToDouble(dtBal.Rows[0]["cl"].ToString()) >= 0)
                  {
                      lblcurlegbal.Text = "Rs. " + (oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(dtBal.Rows[0]["cl"]))) + " Cr.";
                      lblcurlegbal.ForeColor = System.Drawing.Color.Blue;
                  }
                  else
                  {
                      lblcurlegbal.Text = "Rs. " + dtBal.Rows[0]["cl"].ToString() + " Dr.";
                      lblcurlegbal.ForeColor = System.Drawing.Color.Red;
                  }
                  lblemail.Text = ds.Tables[0].Rows[0]["CdslClients_EmailID"].ToString();
                  // Shows the BOID column in this label; the same BOID is used for the holding
                  // total further down.
                  lblfirstholdname.Text = ds.Tables[0].Rows[0]["CdslClients_BOID"].ToString(); 
                  lblfirstholdpan.Text = ds.Tables[0].Rows[0]["CdslClients_FirstHolderPAN"].ToString();
                  lblgroupname.Text = ds.Tables[0].Rows[0]["CdslClients_GroupDescription"].ToString();

                  lbllaspayment.Text = "Rs. " + (oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(ds.Tables[0].Rows[0]["ACCOUNTSLEDGER_AMOUNTCR"])));
                  lbllasttrans.Text = ds.Tables[0].Rows[0]["LastTransaction"].ToString();
                  if (lbllasttrans.Text.Trim() == "")
                  {
                      setNA(lbllasttrans);
                  }
                  lblopeningacc.Text = ds.Tables[0].Rows[0]["AccountOpeningDate"].ToString();
                  lblphone.Text = ds.Tables[0].Rows[0]["CdslClients_BOPhone"].ToString(); 
                  lblsecholdname.Text = ds.Tables[0].Rows[0]["CdslClients_SecondHolderName"].ToString();
                  if (lblsecholdname.Text.Trim() == "")
                  {
                      setNA(lblsecholdname);
                  }
                  lblsecondhlpan.Text = ds.Tables[0].Rows[0]["CdslClients_SecondHolderPan"].ToString();
                  lbladdd2.Text = ds.Tables[0].Rows[0]["CdslClients_BOAddress2"].ToString();
                  lbladd3.Text = ds.Tables[0].Rows[0]["CdslClients_BOAddress3"].ToString();
                  // The fourth address line joins city, state and country with commas; empty parts
                  // still leave their commas.
                  lbladd4.Text = ds.Tables[0].Rows[0]["CdslClients_BOCity"].ToString() + "," + ds.Tables[0].Rows[0]["CdslClients_BOState"].ToString() + "," + ds.Tables[0].Rows[0]["CdslClients_BOCountry"].ToString();
                  lblmob.Text = ds.Tables[0].Rows[0]["CdslClients_BOPermanentPhone"].ToString();
                  lblpincode.Text = ds.Tables[0].Rows[0]["CdslClients_BOPinCode"].ToString();
                  lblnxtamc.Text = ds.Tables[0].Rows[0]["NextAmcDue"].ToString();
                  if (lblnxtamc.Text.Trim() == "")
                  {
                      // Next AMC is computed from AccountOpeningDate with the same four cases as
                      // the NSDL branch.
                      DateTime dateOfAccOpening = Convert.ToDateTime(ds.Tables[0].Rows[0]["AccountOpeningDate"].ToString());
                      int aoddate = dateOfAccOpening.Day;
                      int aodmonth = dateOfAccOpening.Month;
                      int today = oDBEngine.GetDate().Day;
                      int currentMonth = oDBEngine.GetDate().Month;
                      int currentyear = oDBEngine.GetDate().Year;

                      if (aodmonth < currentMonth)
                      {
                          DateTime amc = new DateTime(currentyear + 1, aodmonth, 1).AddDays(aoddate - 1);
                          lblnxtamc.Text = amc.ToString("dd MMM yyyy");

                      }
                      else if (aodmonth > currentMonth)
                      {
                          DateTime amc = new DateTime(currentyear, aodmonth, 1).AddDays(aoddate - 1);
                          lblnxtamc.Text = amc.ToString("dd MMM yyyy");
                      }
                      else if (aodmonth == currentMonth && aoddate < today)
                      {
                          DateTime amc = new DateTime(currentyear + 1, aodmonth, 1).AddDays(aoddate - 1);
                          lblnxtamc.Text = amc.ToString("dd MMM yyyy");
                      }
                      else
                      {
                          DateTime amc = new DateTime(currentyear, aodmonth, 1).AddDays(aoddate - 1);
                          lblnxtamc.Text = amc.ToString("dd MMM yyyy");
                      }
                  }

                  lbllastbill.Text = ds.Tables[0].Rows[0]["LastBill"].ToString();
                  if (lbllastbill.Text.Trim() == "")
                  {
                      setNA(lbllastbill);
                  }
                  ViewState["branchid"] = ds.Tables[0].Rows[0]["CdslClients_BranchID"].ToString();
                  // Holding total from the CDSL helper for this BOID.
                  double  holdingvaluetotal = objclsCdslHolding.ShowCdslHoldingValueTotalNew(ds.Tables[0].Rows[0]["CdslClients_BOID"].ToString());
                  ASPxButton1.Text =oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal( holdingvaluetotal));
                  this.ViewState["hiddenaccholder"] = ds.Tables[0].Rows[0]["CdslClients_FirstHolderName"].ToString();
                  string sessionDate = objclsCdslHolding.HoldingDate;
                  // The CDSL holding date is parsed and reformatted with the full month name ("dd
                  // MMMM yyyy"); an unparsable value throws FormatException here.
                  sessionDate = Convert.ToDateTime(sessionDate).ToString("dd MMMM yyyy");
                  ViewState["hiddenholdingdate"] = sessionDate;
                  if (this.ViewState["hiddenaccholder"] != null)
                  {
                      this.hiddenaccholder.Value = this.ViewState["hiddenaccholder"].ToString();
                  }
                  if (this.ViewState["hiddenholdingdate"] != null)
                  {
                      this.hiddenholdingdate.Value = this.ViewState["hiddenholdingdate"].ToString();
                  }
                  // Needs a second result set from the CDSL procedure, as in the NSDL branch.
                  gridSign.DataSource = ds.Tables[1];
                  gridSign.DataBind();
                  
                  UpdatePanel2.Visible = true;
              }
            
        }
    }

    /// <summary>
    /// Loads dtExchSegId and dtBal for the current segment; getdata and bind read both after this
    /// call.
    /// </summary>
    private void getbalance()
    {
        string exchangesegmentid = "";
        string ben_account_number = "";

        if (hiddenSegment.Value == "n")
        {
            // The main account code and segment name are fixed per segment and passed to the
            // lookup and to OpeningBalance below.
            MainAcId = "SYSTM00043";
            exchangesegmentid = "NSDL";
            ben_account_number = hiddenbenaccno.Value;

        }
        if (hiddenSegment.Value == "c")
        {
            MainAcId = "SYSTM00042";
            exchangesegmentid = "CDSL";
            // CDSL uses the same eight-character slice as getdata, so the balance and the client
            // query refer to the same account.
            ben_account_number = hiddenbenaccno.Value.Substring(5, 8);

        }

        // Looks up the company's exchange internal id for the segment; quotes in the company id
        // are doubled before being put into the condition.
        dtExchSegId =  oDBEngine.GetDataTable("tbl_master_companyexchange, tbl_master_segment", "exch_internalid", "exch_membershipType = seg_name and seg_id =(select seg_id from tbl_master_segment where seg_name='" + exchangesegmentid + "') and exch_compid='" + HttpContext.Current.Session["LastCompany"].ToString().Replace("'", "''") + "'");

        // Reads Rows[0] without a check, so a company with no matching exchange row throws here.
        // The balance is taken as of the database's current date.
        dtBal = oDBEngine.OpeningBalance(MainAcId, ben_account_number, oDBEngine.GetDate(), dtExchSegId.Rows[0][0].ToString(), (HttpContext.Current.Session["LastCompany"].ToString()));

    }
    private void setNA(Label lbl)
    {
        lbl.Text = "N/A";
    }
    protected void btncan_Click(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// Stores per-segment settings in ViewState. NSDL keeps its date list in strHoldingDate and
    /// leaves strEndDate empty, while CDSL does the reverse.
    /// </summary>
    private void initialize_viewstate()
    {
        if (hiddenSegment.Value == "n")
        {
             dtExchSegId = oDBEngine.GetDataTable("tbl_master_companyexchange, tbl_master_segment", "exch_internalid", "exch_membershipType = seg_name and seg_id =(select seg_id from tbl_master_segment where seg_name='NSDL') and exch_compid='" + HttpContext.Current.Session["LastCompany"].ToString().Replace("'", "''") + "'");

            ViewState["strMainAcId"] = null;
            ViewState["strdtExchSegId"] = null;
            ViewState["strHoldingDate"] = null;
            ViewState["strdp"] = null;
            ViewState["strEndDate"] = null;
            ViewState["strEndDate"] = "";
            ViewState["strdp"] = "NSDL";
            ViewState["strHoldingDate"] = objclsNsdlHolding.populateCmbDate();
            ViewState["strMainAcId"] = "SYSTM00043"; //NSDL
            ViewState["strdtExchSegId"] = dtExchSegId.Rows[0][0].ToString();
        }
        if (hiddenSegment.Value == "c")
        {
            dtExchSegId = oDBEngine.GetDataTable("tbl_master_companyexchange, tbl_master_segment", "exch_internalid", "exch_membershipType = seg_name and seg_id =(select seg_id from tbl_master_segment where seg_name='CDSL') and exch_compid='" + HttpContext.Current.Session["LastCompany"].ToString().Replace("'", "''") + "'");

            ViewState["strMainAcId"] = null;
            ViewState["strdtExchSegId"] = null;
            ViewState["strHoldingDate"] = null;
            ViewState["strdp"] = null;
            ViewState["strEndDate"] = null;
            ViewState["strdp"] = "CDSL";
            ViewState["strHoldingDate"] = "";
            ViewState["strEndDate"] = objclsCdslHolding.populateCmbDate();
            ViewState["strMainAcId"] = "SYSTM00042";
            ViewState["strdtExchSegId"] = dtExchSegId.Rows[0][0].ToString();
        }
    }
    /// <summary>
    /// Clears the text labels, empties gridSign and resets the hidden account number.
    /// </summary>
    private void refresh()
    {
        txtclient.Text = "";
        lblaccclose.Text = "";
        lblaccclosereson.Text = "";
        lblaccountsubtype.Text = "";
        lblaccstatus.Text = "";
        lblacctype.Text = "";
        lbladd.Text = "";
        lblbalsince.Text = "";
        lblbranchname.Text = "";
        lblclientname.Text = "";
        lblcurlegbal.Text = "";
        lblemail.Text = "";
        lblfirstholdname.Text = "";
        lblfirstholdpan.Text = "";
        lblgroupname.Text = "";
        lbllaspayment.Text = "";
        lbllasttrans.Text = "";
        lblopeningacc.Text = "";
        lblphone.Text = "";
        lblsecholdname.Text = "";
        lblsecondhlpan.Text = "";
        lblpincode.Text = "";

        lbladdd2.Text = "";
        lbladd3.Text = "";
        lbladd4.Text = "";
        lblmob.Text = "";

        gridSign.DataSource = null;
        gridSign.DataBind();
        hiddenbenaccno.Value = "";
    }
    /// <summary>
    /// Exposes "holder~holdingdate" to the client as cpretValue. Both parts are trimmed, and a
    /// fixed "UnKnown User~UnknownHoldingDate" string is sent when either ViewState entry is
    /// missing.
    /// </summary>
    protected void ASPxButton1_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        if (this.ViewState["hiddenaccholder"] != null && this.ViewState["hiddenholdingdate"] != null)
        {
            e.Properties["cpretValue"] = ((string)(this.ViewState["hiddenaccholder"])).Trim() + "~" + ((string)(this.ViewState["hiddenholdingdate"])).Trim();
        }
        else
        {
            e.Properties["cpretValue"] = "UnKnown User~UnknownHoldingDate";
        }
    }

    protected void ddlSlipType_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {

    }

    protected void dttran_DateChanged(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Value "1" shows the account panel here. Values "2" to "6" redirect, and Response.Redirect
    /// ends the response, so later checks do not run.
    /// </summary>
    protected void ddlSlipType_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlSlipType.SelectedItem.Value.ToString() == "1")
        {
            panelaccinfo.Visible = true; 
        }
        if (ddlSlipType.SelectedItem.Value.ToString() == "2")
        {
            Response.Redirect("frmNsdlQBR_ClientDormants.aspx");
        }
        if (ddlSlipType.SelectedItem.Value.ToString() == "3")
        {
            Response.Redirect("frmNsdlQBR_ClientNoHolding.aspx");
        }
        if (ddlSlipType.SelectedItem.Value.ToString() == "4")
        {
            Response.Redirect("frmNsdlQBR_AMCDueClients.aspx");
        }
        if (ddlSlipType.SelectedItem.Value.ToString() == "5")
        {
            Response.Redirect("frmClientsBannedCdslNsdl.aspx");
        }
        if (ddlSlipType.SelectedItem.Value.ToString() == "6")
        {
             Response.Redirect("ActiveClient_NSDL.aspx"); 
        }
    }
    protected void ddltran_SelectedIndexChanged(object sender, EventArgs e)
    {
        
    }
    protected void gridHolding_SelectionChanged(object sender, EventArgs e)
    {
     
    }
   
    /// <summary>
    /// Sets the segment label, binds the account summary only for slip type "1", and then registers
    /// the client PageLoad call.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        try
        {
            if (hiddenSegment.Value == "n")
            {
                lblClientSegment.Text = "(NSDL)";
                
            }
            else if (hiddenSegment.Value == "c")
            {
                lblClientSegment.Text = "(CDSL)";
            }
            // If PageLoad has not been registered under "Today" yet, it is also registered under
            // the key "validate".
            if (!ClientScript.IsStartupScriptRegistered("Today"))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "validate", "<script>PageLoad();</script>");
            }

            if (ddlSlipType.SelectedItem.Value.ToString() == "1")
            {
                bind();
            }
            // The key "Today" matches the check in Page_Load, so a later check in the same
            // response sees it as already registered.
            ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "Today", "<script>PageLoad();</script>");
        }
        catch (Exception ex)
        {
            throw ex;
        }

    }   
    
}
