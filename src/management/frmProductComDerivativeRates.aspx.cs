/*
 * Shows daily market statistics for one commodity product and one of its expiry dates. On first
 * load, the "id" query value "name,productId" sets the caption and the hidden product id, and
 * fills the expiry list with a "Select" placeholder at the top. btnShow_Click joins
 * master_Commodity with Trans_ComDailystat for the chosen expiry and the from/to date range and
 * binds the result to the grid. grdDailyStatDetails_HtmlRowCreated then rewrites the numeric cells
 * through Converter.
 */
using System;
using System.Configuration;
using System.Globalization;

public partial class management_frmProductComDerivativeRates : System.Web.UI.Page
{
    DBEngine oDBEngine = new DBEngine(ConfigurationManager.AppSettings["DBConnectionDefault"]);
    Converter objConverter = new Converter();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            String[] strURLData;
            // The value needs a comma, or strURLData[1] throws. For example, "Gold,42" gives the
            // caption "Product :Gold" and product id 42.
            string strURL = Request.QueryString["id"].ToString();                
            strURLData = strURL.Split(',');                
            lblCaption.Text = "Product :" + System.Web.HttpUtility.HtmlEncode(strURLData[0].ToString());
            hdnProductID.Value = strURLData[1];
            long productId;
            // A non-numeric id leaves productId at 0, so the query filters on product id 0.
            long.TryParse(strURLData[1], out productId);
            System.Data.DataTable dt = oDBEngine.GetDataTable("master_Commodity", "Commodity_ExpiryDate,Convert(varchar(20),Commodity_ExpiryDate,106) as ExpiryDate,Commodity_ProductSeriesID", "Commodity_ProductID=" + productId, "Commodity_ExpiryDate");
            System.Data.DataRow dr = dt.NewRow();
            // Convert.ToDateTime(null) yields DateTime.MinValue, so the placeholder's value is
            // MinValue's text. btnShow_Click compares against that text.
            dr["Commodity_ExpiryDate"] = Convert.ToDateTime(null);
            dr["ExpiryDate"] = "Select";
            dt.Rows.InsertAt(dr, 0);
            ddExpDt.DataSource = dt;
            ddExpDt.DataTextField = "ExpiryDate";
            ddExpDt.DataValueField = "Commodity_ExpiryDate";
            ddExpDt.DataBind();
        }
    }
    protected void btnShow_Click(object sender, EventArgs e)
    {
        // Both sides are turned to strings with the current culture, so the placeholder is
        // recognised only while that culture stays the same between requests.
        if (ddExpDt.SelectedValue.ToString() != DateTime.MinValue.ToString())
        {
            
            DateTime dt = Convert.ToDateTime(ddExpDt.SelectedValue);
            // Formatting to "yyyy-MM-dd" and parsing back drops the time of day. For example, 31
            // Mar 17:30 becomes 31 Mar 00:00, so the expiry comparison uses the date only.
            DateTime dtTemp =Convert.ToDateTime(dt.ToString("yyyy-MM-dd"));
            long productId;
            long.TryParse(hdnProductID.Value, out productId);
            // Blank or unparsable range inputs throw here, before any query runs.
            DateTime fromDt = Convert.ToDateTime(fromdate.Value);
            DateTime toDt = Convert.ToDateTime(ToDate.Value);
            // Dates are written in invariant ISO form so the SQL text does not depend on server
            // culture; BETWEEN includes both end points.
            System.Data.DataTable dtDailyStat = oDBEngine.GetDataTable("master_Commodity MC,Trans_ComDailystat TS",
                "MC.Commodity_ProductID,TS.ComDailyStat_DateTime as DailyStat_EffectiveDate," +
                "TS.ComDailyStat_SettlementPrice as DailyStat_SettlementPrice," +
                "TS.ComDailyStat_TradedQuantity as DailyStat_TradedQuantity," +
                "TS.ComDailyStat_Close as DailyStat_Close,TS.ComDailyStat_TradedValue As DailyStat_TradedValue," +
                "TS.ComDailyStat_Open as DailyStat_Open,TS.ComDailyStat_High as DailyStat_High," +
                "TS.ComDailyStat_Low as DailyStat_Low",
                "TS.ComDailyStat_DateTime Between '" + fromDt.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture) + "' AND '" + toDt.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture) +
                "'AND MC.Commodity_ProductSeriesID=TS.ComDailyStat_ProductSeriesID "+
                "AND MC.Commodity_ExpiryDate='" +dtTemp.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture)+"' "+
                "AND MC.Commodity_ProductID=" + productId + "");
            grdDailyStatDetails.DataSource = dtDailyStat;
            grdDailyStatDetails.DataBind();
        }
    }

    /// <summary>
    /// Cell indices are fixed: 1 Open, 2 High, 3 Low, 4 Close, 5 Settlement, 6 Traded Quantity, 7
    /// Traded Value. The grid's column order must match them, and a DBNull value leaves the cell's
    /// default text.
    /// </summary>
    protected void grdDailyStatDetails_HtmlRowCreated(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewTableRowEventArgs e)
    {
        if (e.RowType == DevExpress.Web.ASPxGridView.GridViewRowType.Data)
        {
            if ((e.GetValue("DailyStat_SettlementPrice") != DBNull.Value))
            {
                e.Row.Cells[5].Text = objConverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(e.GetValue("DailyStat_SettlementPrice")));
            }
            if ((e.GetValue("DailyStat_TradedQuantity") != DBNull.Value))
            {
                e.Row.Cells[6].Text = objConverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(e.GetValue("DailyStat_TradedQuantity")));
            }
            if ((e.GetValue("DailyStat_TradedValue") != DBNull.Value))
            {
                e.Row.Cells[7].Text = objConverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(e.GetValue("DailyStat_TradedValue")));
            }
            if ((e.GetValue("DailyStat_Open") != DBNull.Value))
            {
                e.Row.Cells[1].Text = objConverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(e.GetValue("DailyStat_Open")));
            }
            if ((e.GetValue("DailyStat_High") != DBNull.Value))
            {
                e.Row.Cells[2].Text = objConverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(e.GetValue("DailyStat_High")));
            }
            if ((e.GetValue("DailyStat_Low") != DBNull.Value))
            {
                e.Row.Cells[3].Text = objConverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(e.GetValue("DailyStat_Low")));
            }
            if ((e.GetValue("DailyStat_Close") != DBNull.Value))
            {
                e.Row.Cells[4].Text = objConverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(e.GetValue("DailyStat_Close")));
            }   
        }
    }
}
