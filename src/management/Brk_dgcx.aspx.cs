/*
 * Lists the brokerage configuration rows of one customer, group or broker for the chosen company
 * and segment, and lets the user delete open rows. On the first request it passes the URL to the
 * page access check, restores company and segment from session, and wires key-up lookups on three
 * text boxes. Every request registers a client CallServer function whose replies pass through the
 * shared data field, set in RaiseCallbackEvent and then returned by GetCallbackResult. The grid
 * callback and the delete handler both pick the first non-empty hidden id, set the data source
 * query and parameters, and rebind the grid.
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
using System.Data.SqlClient;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.Data;

public partial class management_Brk_dgcx : System.Web.UI.Page, System.Web.UI.ICallbackEventHandler
{
    /// <summary>
    /// Reassigned by the segment callback to hold the company's exchange rows; only its row count
    /// is read.
    /// </summary>
    DataTable DT = new DataTable();
    /// <summary>
    /// Built per page instance from the DBConnectionDefault app setting and used for the access
    /// check and the lookups; the delete handler opens its own SqlConnection instead.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(System.Configuration.ConfigurationSettings.AppSettings["DBConnectionDefault"]);
    protected void Page_PreInit(object sender, EventArgs e)
    {
        // Runs once per page visit, not again on postbacks or callbacks.
        if (!IsPostBack)
        {
            //Call The Page Acessibility Function and Pass the Current Page URL as parameter to it
            string url = HttpContext.Current.Request.Url.ToString();
            oDBEngine.Call_CheckPageaccessebility(url);
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        //===================checking signin pr not=============//

        if (HttpContext.Current.Session["userid"] == null)
        {
            // Only registers SignOff() for the browser; the server code below still runs for this
            // request.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
        // Registered on every request, postbacks included, so height() runs after each full page
        // load.
        Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");

        if (!IsPostBack)
        {
            cmbCompany.Value = Session["LastCompany"].ToString();
            // The code treats "n" in the first cell as no matching segment, so the dropdown then
            // keeps its default text.
            String[,] LastSegment = oDBEngine.GetFieldValue("tbl_master_segment", "seg_name", " seg_id='" + HttpContext.Current.Session["userlastsegment"].ToString() + "'", 1);
            if (LastSegment[0, 0] != "n")
            {
                ddlsegment.Text = LastSegment[0, 0];
            }
            // Each box calls CallAjax with its own lookup kind, which fills the matching _hidden
            // box read by the grid handlers.
            txtCustomer.Attributes.Add("onkeyup", "CallAjax(this,'CustomerHrchy',event)");
            txtGroup.Attributes.Add("onkeyup", "CallAjax(this,'GroupHrchy',event)");
            txtBroker.Attributes.Add("onkeyup", "CallAjax(this,'BrokerHrchy',event)");
        }
        String fname;
        fname = "CallServer";
        // Registered on every request so CallServer exists after postbacks too; the resulting
        // script is "function CallServer(arg, context){ <reference>;}", which sends arg to
        // RaiseCallbackEvent and hands the reply to ReceiveServerData.
        String cbReference = Page.ClientScript.GetCallbackEventReference(this, "arg", "ReceiveServerData", "context");
        String callbackScript;
        callbackScript = "function " + fname + "(arg, context)" +
            "{ " + cbReference + ";}";
        Page.ClientScript.RegisterClientScriptBlock(this.GetType(),
            fname, callbackScript, true);
    }

    /// <summary>
    /// Stays null for any argument whose first part is not "Segment", so GetCallbackResult then
    /// returns null.
    /// </summary>
    string data;
    void ICallbackEventHandler.RaiseCallbackEvent(String eventArgument)
    {
        string strData = eventArgument.ToString();
        // The argument has the form "kind~value"; for "Segment~12", Arrval is ["Segment","12"],
        // "12" goes to Session["Key"] and is matched against exch_compId, and the reply is
        // "Segment~Y" when that company has exchange rows, else "Segment~N".
        string[] Arrval = strData.Split('~');

        if (Arrval[0] == "Segment")
        {
            Session["Key"] = Arrval[1].ToString();
            DT = oDBEngine.GetDataTable("tbl_master_companyExchange", "exch_segmentId", " exch_compId='" + Arrval[1].Replace("'", "''") + "'");
            if (DT.Rows.Count > 0)
            {
                // Adding the chars '~' and 'Y' to a string concatenates them, giving "Segment~Y".
                data = "Segment" + '~' + 'Y';
            }
            else
            {
                data = "Segment" + '~' + 'N';
            }
        }

    }

    String ICallbackEventHandler.GetCallbackResult()
    {
        return data;
    }

    void SetBrokerageParameters(string customerId, string companyId, string segment)
    {
        // Clearing first keeps repeated calls in one request from adding a second parameter with
        // the same name; the three names match @CustomerID, @CompanyID and @SegmentID in the
        // select command.
        BrokerageDataSource.SelectParameters.Clear();
        BrokerageDataSource.SelectParameters.Add("CustomerID", customerId);
        BrokerageDataSource.SelectParameters.Add("CompanyID", companyId);
        BrokerageDataSource.SelectParameters.Add("SegmentID", segment);
    }

    protected void BrokerageMainGrid_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
        string strEval = e.Parameters.ToString();
        // An empty parameter means "use the segment dropdown"; any other parameter is taken as the
        // segment id itself. In both branches customer beats group, which beats broker, and if all
        // three hidden boxes are empty the data source keeps its existing command and parameters.
        if (strEval == "")
        {
            String strSegment = ddlsegment.Value.ToString();

            String strCompany = HttpContext.Current.Session["LastCompany"].ToString();
            DataTable DT_segment = new DataTable();
            if (txtCustomer_hidden.Text != "" && cmbCompany.SelectedItem.Value.ToString() != null && ddlsegment.Value.ToString() != null)
            {
                // Segment is the exchange short name joined by '-' to exch_segmentId, and SQL
                // Server style 106 formats both dates as "dd mon yyyy"; a NULL until date stays
                // NULL.
                BrokerageDataSource.SelectCommand = "Select (select exh_shortName from [tbl_master_exchange] where exh_cntId=exch_exchId)+'-'+exch_segmentId as Segment,BrokerageMain_ID,Convert(varchar(12),BrokerageMain_FromDate,106) as BrokerageMain_FromDate,Convert(varchar(12),BrokerageMain_UntilDate,106) as BrokerageMain_UntilDate from Config_BrokerageMain,tbl_master_companyExchange WHERE BrokerageMain_CustomerID=@CustomerID and BrokerageMain_CompanyID=@CompanyID and BrokerageMain_SegmentID=@SegmentID and exch_internalId=@SegmentID";
                SetBrokerageParameters(txtCustomer_hidden.Text, cmbCompany.Value.ToString(), strSegment);
            }
            else if (txtGroup_hidden.Text != "" && cmbCompany.SelectedItem.Value.ToString() != null && ddlsegment.Value.ToString() != null)
            {
                BrokerageDataSource.SelectCommand = "Select (select exh_shortName from [tbl_master_exchange] where exh_cntId=exch_exchId)+'-'+exch_segmentId as Segment,BrokerageMain_ID,Convert(varchar(12),BrokerageMain_FromDate,106) as BrokerageMain_FromDate,Convert(varchar(12),BrokerageMain_UntilDate,106) as BrokerageMain_UntilDate from Config_BrokerageMain,tbl_master_companyExchange WHERE BrokerageMain_CustomerID=@CustomerID and BrokerageMain_CompanyID=@CompanyID and BrokerageMain_SegmentID=@SegmentID and exch_internalId=@SegmentID";
                SetBrokerageParameters(txtGroup_hidden.Text, cmbCompany.Value.ToString(), strSegment);
            }
            else if (txtBroker_hidden.Text != "" && cmbCompany.SelectedItem.Value.ToString() != null && ddlsegment.Value.ToString() != null)
            {
                BrokerageDataSource.SelectCommand = "Select (select exh_shortName from [tbl_master_exchange] where exh_cntId=exch_exchId)+'-'+exch_segmentId as Segment,BrokerageMain_ID,Convert(varchar(12),BrokerageMain_FromDate,106) as BrokerageMain_FromDate,Convert(varchar(12),BrokerageMain_UntilDate,106) as BrokerageMain_UntilDate from Config_BrokerageMain,tbl_master_companyExchange WHERE BrokerageMain_CustomerID=@CustomerID and BrokerageMain_CompanyID=@CompanyID and BrokerageMain_SegmentID=@SegmentID and exch_internalId=@SegmentID";
                SetBrokerageParameters(txtBroker_hidden.Text, cmbCompany.Value.ToString(), strSegment);
            }

            BrokerageMainGrid.DataBind();
        }
        else
        {
            // The callback argument is passed straight through as the @SegmentID parameter value.
            String strSegment = e.Parameters.ToString();

            if (txtCustomer_hidden.Text != "" && cmbCompany.SelectedItem.Value.ToString() != null && strSegment != null)
            {
                BrokerageDataSource.SelectCommand = "Select (select exh_shortName from [tbl_master_exchange] where exh_cntId=exch_exchId)+'-'+exch_segmentId as Segment,BrokerageMain_ID,Convert(varchar(12),BrokerageMain_FromDate,106) as BrokerageMain_FromDate,Convert(varchar(12),BrokerageMain_UntilDate,106) as BrokerageMain_UntilDate from Config_BrokerageMain,tbl_master_companyExchange WHERE BrokerageMain_CustomerID=@CustomerID and BrokerageMain_CompanyID=@CompanyID and BrokerageMain_SegmentID=@SegmentID and exch_internalId=@SegmentID";
                SetBrokerageParameters(txtCustomer_hidden.Text, cmbCompany.Value.ToString(), strSegment);
            }
            else if (txtGroup_hidden.Text != "" && cmbCompany.SelectedItem.Value.ToString() != null && strSegment != null)
            {
                BrokerageDataSource.SelectCommand = "Select (select exh_shortName from [tbl_master_exchange] where exh_cntId=exch_exchId)+'-'+exch_segmentId as Segment,BrokerageMain_ID,Convert(varchar(12),BrokerageMain_FromDate,106) as BrokerageMain_FromDate,Convert(varchar(12),BrokerageMain_UntilDate,106) as BrokerageMain_UntilDate from Config_BrokerageMain,tbl_master_companyExchange WHERE BrokerageMain_CustomerID=@CustomerID and BrokerageMain_CompanyID=@CompanyID and BrokerageMain_SegmentID=@SegmentID and exch_internalId=@SegmentID";
                SetBrokerageParameters(txtGroup_hidden.Text, cmbCompany.Value.ToString(), strSegment);
            }
            else if (txtBroker_hidden.Text != "" && cmbCompany.SelectedItem.Value.ToString() != null && strSegment != null)
            {
                BrokerageDataSource.SelectCommand = "Select (select exh_shortName from [tbl_master_exchange] where exh_cntId=exch_exchId)+'-'+exch_segmentId as Segment,BrokerageMain_ID,Convert(varchar(12),BrokerageMain_FromDate,106) as BrokerageMain_FromDate,Convert(varchar(12),BrokerageMain_UntilDate,106) as BrokerageMain_UntilDate from Config_BrokerageMain,tbl_master_companyExchange WHERE BrokerageMain_CustomerID=@CustomerID and BrokerageMain_CompanyID=@CompanyID and BrokerageMain_SegmentID=@SegmentID and exch_internalId=@SegmentID";
                SetBrokerageParameters(txtBroker_hidden.Text, cmbCompany.Value.ToString(), strSegment);
            }

            // Clearing the sort makes the list for a newly chosen segment come back in the query's
            // own order.
            BrokerageMainGrid.ClearSort();
            BrokerageMainGrid.DataBind();
        }
        // Set after either branch, so every custom callback marks hd1 with "1" and registers
        // CallGroup().
        hd1.Value = "1";
        string strScript = "CallGroup();";
        Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript", strScript, true);
    }

    protected void BrokerageMainGrid_RowDeleting(object sender, ASPxDataDeletingEventArgs e)
    {
        // The grid's first key value is passed as the BrokerageMain_ID of the row to delete.
        String ID = e.Keys[0].ToString();
        String strSegment = ddlsegment.Value.ToString();
        String strCompany = HttpContext.Current.Session["LastCompany"].ToString();
        string BrokerId = "";
        // As in the grid callback, the first non-empty field wins: customer, then group, then
        // broker, so the delete goes to the id whose rows are listed.
        if (txtCustomer_hidden.Text != "")
        {
            BrokerId = txtCustomer_hidden.Text;
        }
        if (txtGroup_hidden.Text != "" && BrokerId == "")
        {
            BrokerId = txtGroup_hidden.Text;
        }
        if (txtBroker_hidden.Text != "" && BrokerId == "")
        {
            BrokerId = txtBroker_hidden.Text;
        }

        // Uses the same DBConnectionDefault setting as oDBEngine, read through
        // ConfigurationManager.
        String strcon = System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"];
        SqlConnection con = new SqlConnection(strcon);

        con.Open();
        SqlCommand cmd = new SqlCommand("BrokerageMain_Delete", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@BrokerageMain_ID", ID);
        // The company comes from Session["LastCompany"] here, while the rebind below takes it from
        // cmbCompany.
        cmd.Parameters.AddWithValue("@Company", strCompany.ToString().Trim());
        cmd.Parameters.AddWithValue("@Client", BrokerId.ToString().Trim());
        cmd.Parameters.AddWithValue("@Segment", strSegment);
        cmd.ExecuteNonQuery();
        cmd.Dispose();
        con.Close();

        // Rebinding with the same query and id makes the grid show the rows left after the delete.
        BrokerageDataSource.SelectCommand = "Select (select exh_shortName from [tbl_master_exchange] where exh_cntId=exch_exchId)+'-'+exch_segmentId as Segment,BrokerageMain_ID,Convert(varchar(12),BrokerageMain_FromDate,106) as BrokerageMain_FromDate,Convert(varchar(12),BrokerageMain_UntilDate,106) as BrokerageMain_UntilDate from Config_BrokerageMain,tbl_master_companyExchange WHERE BrokerageMain_CustomerID=@CustomerID and BrokerageMain_CompanyID=@CompanyID and BrokerageMain_SegmentID=@SegmentID and exch_internalId=@SegmentID";
        SetBrokerageParameters(BrokerId, cmbCompany.Value.ToString(), strSegment);

        BrokerageMainGrid.ClearSort();
        BrokerageMainGrid.DataBind();
        // The stored procedure has already removed the row, so cancelling keeps the grid from
        // running its own delete through the data source.
        e.Cancel = true;
    }
    protected void BrokerageMainGrid_CommandButtonInitialize(object sender, ASPxGridViewCommandButtonEventArgs e)
    {
        int visibleindex = e.VisibleIndex;
        // A NULL until date comes back empty, so only rows without an until date keep their
        // command buttons enabled; any row with an until date has them disabled.
        string untilDate = BrokerageMainGrid.GetRowValues(visibleindex, "BrokerageMain_UntilDate").ToString();
        if (untilDate != "")
        {
            e.Enabled = false;
        }
    }
}
