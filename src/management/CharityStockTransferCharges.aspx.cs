/*
 * Shows the rows of Config_IPFTCharge for the user's current exchange segment in a DevExpress
 * grid, with filtering and export. Page_PreInit checks page access on the first request only.
 * Page_Load runs on every request: it signs off users without a session, works out the segment's
 * exchange internal ID, binds it as @SegmentID, shows column 4 only for FO or CDX segments and
 * rebinds the grid. The export combo writes the grid in one of four formats, the custom callback
 * drops sorting and rebinds, and rows that have an end date get their command buttons disabled.
 */
using System;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DevExpress.Web.ASPxClasses;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxGridView.Export;
using DevExpress.Data;
using System.Data.SqlClient;
using DevExpress.Web.ASPxEditors;


public partial class management_IPFTCharge : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected ASPxComboBox cmbExport;
    protected ASPxGridView IPFTGrid;
    protected SqlDataSource IPFTDataSource;
    protected ASPxGridViewExporter exporter;
    protected HtmlForm form1;

    /// <summary>
    /// Built with an empty connection string and used only for the access check in Page_PreInit.
    /// Page_Load declares a local of the same name with the configured connection string, which
    /// hides this field there.
    /// </summary>
    DBEngine oDBEngine = new DBEngine("");

    protected void Page_PreInit(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string Url = System.Web.HttpContext.Current.Request.Url.ToString();
            oDBEngine.Call_CheckPageaccessebility(Url);
        }

    }

    protected void Page_Load(object sender, EventArgs e)
    {

        // Without a userid the page registers the SignOff script and returns before the data
        // source gets its select command, so the grid is not bound.
        if (System.Web.HttpContext.Current.Session["userid"] == null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
            return;
        }
        DBEngine oDBEngine = new DBEngine(ConfigurationSettings.AppSettings["DBConnectionDefault"]);
        string exchangeInternalId = "";

        
            // Finds the exchange internal ID of the user's last segment within the last company. A
            // first cell of "n" means no match, and exchangeInternalId then stays empty but is still
            // passed as @SegmentID.
            string[,] strExchInternalId = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS exch_internalId ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS segment_name from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + Session["LastCompany"].ToString() + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as K", "exch_internalId", " ltrim(rtrim(segment_name)) in(select ltrim(rtrim(seg_name)) from tbl_master_segment where seg_id='" + System.Web.HttpContext.Current.Session["userlastsegment"].ToString() + "')", 1);
            if (strExchInternalId[0, 0] != "n")
            {
                exchangeInternalId = strExchInternalId[0, 0];
            }
            
        // Rates are cast to decimal(18,6) and dates are converted with style 106. Each row is
        // joined to its company name and to an exchange_segment label 'ddd', and rows are then
        // filtered by @SegmentID.
        string sqlqv = "SELECT b.*,c.ddd FROM(SELECT a.*,MC.cmp_Name  FROM (SELECT cast(SB.IPFTCharge_RateOPT as decimal(18,6)) as IPFTCharge_RateOPT,SB.IPFTCharge_CompanyID,SB.IPFTCharge_ExchangeSegmentID,SB.IPFTCharge_STApplicable,SB.IPFTCharge_ID,Convert(varchar(12),IPFTCharge_DateTo,106) as IPFTCharge_DateTo,Convert(varchar(12),IPFTCharge_DateFrom,106) as IPFTCharge_DateFrom,cast(SB.IPFTCharge_Rate as decimal(18,6))as IPFTCharge_Rate,SB.IPFTCharge_ApplicableFor,(select ChargeGroup_Name from Master_ChargeGroup as mcg where mcg.ChargeGroup_Code=SB.IPFTCharge_ChargeGroupID and  mcg.ChargeGroup_Type='2') as r FROM Config_IPFTCharge AS SB) AS a LEFT OUTER JOIN tbl_master_company as MC ON a.IPFTCharge_CompanyID=MC.cmp_internalid)as b LEFT OUTER JOIN(SELECT TMCE.exch_internalID,convert(varchar,TME.exh_shortName)+'_' +convert(varchar,TMCE.exch_segmentId) as 'ddd' FROM tbl_master_companyExchange AS TMCE LEFT OUTER JOIN tbl_master_exchange AS TME ON TME.exh_cntId=TMCE.exch_exchId) AS C ON b.IPFTCharge_ExchangeSegmentID=c.exch_internalID where IPFTCharge_ExchangeSegmentID=@SegmentID";
        IPFTDataSource.SelectCommand = sqlqv;
        // Page_Load runs on every postback, so the parameters are cleared first to keep a second
        // SegmentID parameter from piling up.
        IPFTDataSource.SelectParameters.Clear();
        IPFTDataSource.SelectParameters.Add("SegmentID", exchangeInternalId);

        // This reads the session key usersegid, not userlastsegment. If nothing matches, the first
        // cell holds "n", which is neither FO nor CDX, so column 4 is hidden.
        string[,] segmentId = oDBEngine.GetFieldValue("tbl_master_companyexchange", "exch_segmentid", " exch_internalid='" + HttpContext.Current.Session["usersegid"].ToString() + "'", 1);
        
       if (segmentId[0, 0] == "FO" || segmentId[0, 0] == "CDX")
        { 
            // The column is picked by its position, so reordering the grid's columns changes which
            // column this toggles.
            IPFTGrid.Columns[4].Visible = true;
        }
        else
        { 
            IPFTGrid.Columns[4].Visible = false;
        }

        IPFTGrid.DataBind();

        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");
    }


    protected void cmbExport_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The item value must parse as an integer, or int.Parse throws. Values outside 1 to 4 fall
        // through the switch and write nothing.
        int exportType = int.Parse(cmbExport.SelectedItem.Value.ToString());
        switch (exportType)
        {
            case 1:
                exporter.WritePdfToResponse();
                break;
            case 2:
                exporter.WriteXlsToResponse();
                break;
            case 3:
                exporter.WriteRtfToResponse();
                break;
            case 4:
                exporter.WriteCsvToResponse();
                break;
        }
    }
    protected void btnSearch(object sender, EventArgs e)
    {
        IPFTGrid.Settings.ShowFilterRow = true;
    }
    protected void IPFTGrid_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
        // Clearing the sort before rebinding returns the grid to the query's own row order on each
        // custom callback.
        IPFTGrid.ClearSort();
        IPFTGrid.DataBind();
    }
    protected void IPFTGrid_CustomJSProperties1(object sender, ASPxGridViewClientJSPropertiesEventArgs e)
    {
        // This property reaches the client-side grid object after each round trip, so page script
        // can read cpEND there.
        e.Properties["cpEND"] = "2";
    }
    protected void IPFTGrid_CommandButtonInitialize(object sender, ASPxGridViewCommandButtonEventArgs e)
    {
        int visibleIndex = e.VisibleIndex;
        // A NULL DateTo comes back as DBNull, whose ToString is empty. So only rows with no end
        // date keep their command buttons enabled.
        string dateTo = IPFTGrid.GetRowValues(visibleIndex, "IPFTCharge_DateTo").ToString();
        if (dateTo != "")
        {
            e.Enabled = false;

        }



    }
}
