/*
 * Lists daily margin-rate records for the session's exchange segment in a grid and rebuilds them
 * from the database on every load and callback. The export drop-down writes the bound grid out
 * through exporter in the chosen format. Deleting a record removes it by hand and then reopens the
 * newest remaining record for the same asset, segment and exchange by clearing its ExpiryTo. The
 * grid's own delete is cancelled. Rows whose ExpiryTo is set count as closed: their command
 * buttons and two action cells are disabled.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BusinessLogicLayer;
using DevExpress.Web.ASPxClasses.Internal;
public partial class Management_MarginRateMaster_Int : System.Web.UI.Page
{
    #region Internal Variable and Declaration

    GenericMethod OGM;
    DBEngine oDBEngine = new DBEngine(string.Empty);
     
     DataTable dt = new DataTable();
     DataSet ds = new DataSet();
        #endregion
    #region PageInitialize

        protected void Page_PreInit(object sender, EventArgs e)
        {
            string[] spName = { "null" };
            OGM = new GenericMethod();
            OGM.PageInitializer(GenericMethod.WhichCall.PageLoad, spName);
        }
    #endregion
    #region Page Load Event
        protected void Page_Load(object sender, EventArgs e)
        {
            if (System.Web.HttpContext.Current.Session["userid"] == null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
            }
            Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");
            // Binding on every request, postbacks included, keeps the grid populated before the
            // export, callback and delete handlers run.
            FillGridView();
        }
    #endregion
    #region Export Grid Event
        protected void cmbExport_SelectedIndexChanged(object sender, EventArgs e)
        {
            // int.Parse throws on a non-numeric value. Values 1 to 4 give PDF, XLS, RTF and CSV,
            // and any other number writes nothing.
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
                default:
                    break;
            }
        }

    #endregion    
    #region Data Grid Method
        public void FillGridView()
        {
            // Subqueries resolve asset, exchange and currency names, and dates use SQL style 106.
            // Basis codes M, L and U become labels, and any other code shows 'Error'. A NULL
            // ExpiryTo stays NULL, which later reads back as an empty string. The segment id is
            // quoted with single quotes doubled.
            dt = oDBEngine.GetDataTable(@"
        Select 
        ComDailyMarginRates_ID,
        (select (isnull(Products_Name,''))+' [ ' + ltrim(rtrim(Products_ShortName))+' ]' from Master_Products where Products_ID=ComDailyMarginRates_AssetID) AssetName,
        (select Exchange_ShortName from Master_Exchange where Exchange_ID=ComDailyMarginRates_ExchangeID) as ExchangeName,
        Convert(Varchar,ComDailyMarginRates_ExpiryFrom,106) ExpiryFrom,
        Convert(Varchar,ComDailyMarginRates_ExpiryTo,106) ExpiryTo,
        Case ComDailyMarginRates_Basis
            When 'M' Then '% Of Mkt Value'
            When 'L' Then 'Fixed Per Lot'
            When 'U' Then 'Fixed Per Unit'
            Else 'Error'
        End Basis,
        ComDailyMarginRates_InitialMargin InitialMargin,
        ComDailyMarginRates_ExposureMargin ExposureMargin,
        ComDailyMarginRates_AddLongMargin AddLongMargin,
        ComDailyMarginRates_AddShortMargin AddShortMargin,
        ComDailyMarginRates_ExpIntRate ExpIntRate,
        ComDailyMarginRates_isLibor Libor,
        (Select  Ltrim(Rtrim(Currency_Name))+' [ '+ Ltrim(RTrim(Currency_AlphaCode))+' ]' from Master_Currency Where Currency_ID=ComDailyMarginRates_CurrencyID) CurrencyName
        from Trans_ComDailyMarginRates
        Where ComDailyMarginRates_ExchangeSegmentID='" + Convert.ToString(Session["ExchangeSegmentID"]).Replace("'", "''") + @"'
        order by ExchangeName,AssetName,ExpiryFrom");
            grid.DataSource = dt.DefaultView;
            grid.DataBind();
        }
    protected void grid_CustomCallback(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewCustomCallbackEventArgs e)
     {
         // Clears sorting and rebinds. The parameter "s" then turns on the filter row, and "All"
         // removes any active filter.
         grid.ClearSort();
         FillGridView();
         if (e.Parameters == "s")
         {
             grid.Settings.ShowFilterRow = true;
         }
         if (e.Parameters == "All")
         {
             grid.FilterExpression = string.Empty;
         }
     
     }
    protected void grid_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        DBEngine objEngine = new DBEngine(string.Empty);
        string MarginID = e.Keys[0].ToString().Replace("'", "''");
        // Reads the record's asset, segment and exchange before the delete, because the row is
        // gone afterwards.
        DataTable M=objEngine.GetDataTable(@"
        Select 
        ComDailyMarginRates_AssetID,
        ComDailyMarginRates_ExchangeSegmentID,
        ComDailyMarginRates_ExchangeID
        From Trans_ComDailyMarginRates
        Where ComDailyMarginRates_id='" + MarginID + @"'");

        string MarginIDMax = "";
        objEngine.DeleteValue("Trans_ComDailyMarginRates", " ComDailyMarginRates_ID='" + MarginID + "'");
        string wheClause =
                @"ComDailyMarginRates_AssetID='"+Convert.ToString(M.Rows[0][0])+
                @"' 
                and ComDailyMarginRates_ExchangeSegmentID='"+Convert.ToString(M.Rows[0][1])+
                @"'
                and ComDailyMarginRates_ExchangeID='"+Convert.ToString(M.Rows[0][2])+"'";

        // Finds the highest remaining id in the same asset/segment/exchange group. For example,
        // with ids 10, 14 and 17, deleting 17 gives 14, whose ExpiryTo is then cleared.
        MarginIDMax =
            objEngine.GetFieldValue("Trans_ComDailyMarginRates", "Max(ComDailyMarginRates_ID)",
            wheClause, 1)[0, 0].ToString();

        objEngine.SetFieldValue(@"Trans_ComDailyMarginRates", "ComDailyMarginRates_ExpiryTo=null", @"ComDailyMarginRates_ID='" + MarginIDMax + @"'");
        // The delete has already been done by hand, so the grid's own delete is cancelled and the
        // grid is refilled instead.
        e.Cancel = true;
        FillGridView();
    }
    #endregion   
    protected void grid_HtmlRowCreated(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewTableRowEventArgs e)
    {
        if (e.RowType != DevExpress.Web.ASPxGridView.GridViewRowType.Data)
        {
            return;
        }

        int VisibleIndex = e.VisibleIndex;
        string strKeyvalue = e.GetValue("ComDailyMarginRates_ID").ToString();
        string strExpiryTo = e.GetValue("ExpiryTo").ToString();

        // Indexes 13 and 14 depend on the grid's column order; changing the columns shifts which
        // cells these rules affect.
        e.Row.Cells[13].Style.Add("cursor", "hand");
        e.Row.Cells[13].ToolTip = "Click here to Change !";

        // A non-empty ExpiryTo marks a closed record: its cells are disabled, and only open
        // records get the Changestatus click handler with their id.
        if (strExpiryTo.Length > 0)
        {
            e.Row.Cells[13].Enabled = false;
            e.Row.Cells[14].Enabled = false;
        }
        else
        {
            e.Row.Cells[13].Attributes.Add("onclick", "javascript:Changestatus('" + strKeyvalue + "');");
            e.Row.Cells[13].Style.Add("color", "Blue");
            e.Row.Cells[13].Enabled = true;
            e.Row.Cells[13].Style.Add("color", "Blue");

            e.Row.Cells[14].Enabled = true;
            e.Row.Cells[14].Style.Add("color", "Blue");
        }
    }
    protected void grid_CommandButtonInitialize(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewCommandButtonEventArgs e)
    {
        // Applies the same closed-record rule to command buttons: any non-empty ExpiryTo disables
        // them.
        if (grid.GetRowValues(e.VisibleIndex, "ExpiryTo").ToString().Length > 0)
        {
            e.Enabled = false;
        }

    }
}
