/*
 * Shows the details of one product, chosen by the "id" query value, in one of three DevExpress
 * grids picked by the "Flag" query value. "Exc" shows exchange listings, "CA" shows a second
 * detail list and "SR" shows daily statistics filtered by date range, expiry date and strike
 * price. Every read goes through the stored procedure SP_EQTY_NEW, which takes its module name and
 * parameters from three parallel arrays that ClearArr resets before each call. Inserts and updates
 * from the exchange grid are written to Master_Equity as SQL text built by hand, and then the grid
 * is reloaded.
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

public partial class management_FOExch_Product_Details : System.Web.UI.Page
{
    /// <summary>
    /// Parameter names, type codes and values are passed to SelectProcedureArr in matching slots,
    /// so slot i of each array describes one parameter. The page's procedure calls share these
    /// arrays and fill at most seven slots.
    /// </summary>
    public String[] InputName = new String[20];
    public String[] InputType = new String[20];
    public String[] InputValue = new String[20];
    public string Id = string.Empty;
    public string Flag = string.Empty;
    /// <summary>
    /// Opens and closes text values in the insert value list built in grdExchDetails_RowInserting.
    /// </summary>
    private const string STR_Constant = "'";    
    DBEngine oDBEngine = new DBEngine(ConfigurationSettings.AppSettings["DBConnectionDefault"]);

    /// <summary>
    /// Distinct non-blank series and F&amp;O identifier values from Master_Equity.
    /// CellEditorInitialize uses them as the item lists of the matching combo-box editors.
    /// </summary>
    public DataTable dtSeries = new DataTable();
    public DataTable dtFoI = new DataTable();

    private string FRMDT;
    private string TODT;

    protected void Page_Load(object sender, EventArgs e)
    {        
        // Hidden again on every request, so the chart button only appears when BindGridDetails
        // finds rows during this request.
        imgBtnCharts.Style["display"] = "none";
        #region Variables

        if (Request.QueryString["Flag"] != null && Request.QueryString["Flag"].ToString() != "")
        {
            Flag = Request.QueryString["Flag"].ToString();
        }

        // Id falls back to "0" when the id value is missing, empty or not a whole number that fits
        // in a long. For example, "abc" and "12.5" both give "0", while "42" is kept as is.
        if (Request.QueryString["id"] != null)
        {
            long parsedId;
            if (Request.QueryString["id"].ToString() != "" && long.TryParse(Request.QueryString["id"].ToString(), out parsedId))
            {
                Id = Request.QueryString["id"].ToString();
            }
            else
            {
                Id = "0";
            }
        }
        else
        {
            Id = "0";
        }

        #endregion

        #region

        // On first load, the Flag value decides which grid is visible and how it is filled. Only
        // "SR" shows the date filter table and the expiry date list.
        if (!IsPostBack)
        {
            ddListStrickPrice.Enabled = false;
            imgBtnCharts.Style["display"] = "none";
            if (Request.QueryString["Flag"].ToString() == "SR")
            {
                tblShowDt.Style["display"] = "";
            }
            else
            {
                tblShowDt.Style["display"] = "none";
            }

            // The product name and type come from the query string and are HTML-encoded before
            // being placed into the cell markup.
            tdPN.InnerHtml = "<span style='font-size: 10pt; font-family: Arial'><B>Product Name:</B> " + HttpUtility.HtmlEncode(Request.QueryString["PD"].ToString()) + "(" + HttpUtility.HtmlEncode(Request.QueryString["Type"].ToString()) + ")" + "</span>";

            if (Request.QueryString["Flag"].ToString() == "Exc")
            {
                grdDailyStatDetails.Visible = false;
                grdCropActionDetails.Visible = false;
                grdExchDetails.Visible = true;

                ExchDetails(Id);
            }
            if (Request.QueryString["Flag"].ToString() == "CA")
            {
                grdDailyStatDetails.Visible = false;
                grdCropActionDetails.Visible = true;
                grdExchDetails.Visible = false;

                CropAction(Id);
            }
            if (Request.QueryString["Flag"].ToString() == "SR")
            {
                grdDailyStatDetails.Visible = true;
                grdCropActionDetails.Visible = false;
                grdExchDetails.Visible = false;

                FillExpDt();
            }

        }
        #endregion
        // Callbacks reload the grid that matches the Flag without changing which grids are
        // visible.
        if (IsCallback)
        {
            #region
            if (Request.QueryString["Flag"].ToString() == "SR")
            {
                BindGridDetails();
            }
            if (Request.QueryString["Flag"].ToString() == "Exc")
            {
                ExchDetails(Id);
            }
            if (Request.QueryString["Flag"].ToString() == "CA")
            {
                CropAction(Id);
            }
            #endregion
        }

        // These are loaded on every request, first load, postback or callback, so the combo-box
        // editors have their lists whenever a grid edit form is built.
        dtSeries = oDBEngine.GetDataTable("Master_Equity", " distinct Equity_Series", "Equity_Series is not null and Equity_Series <> ' '");
        dtFoI = oDBEngine.GetDataTable("Master_Equity", " distinct Equity_FOIdentifier", "Equity_FOIdentifier is not null and Equity_FOIdentifier <> ' '");
    }    

    /// <summary>
    /// Fills grdCropActionDetails from the "SelCropAction" module for the current product. If the
    /// procedure returns no rows, the grid is not rebound and keeps whatever it showed before.
    /// </summary>
    public void CropAction(string Id)
    {
        ClearArr();
        
        #region

        InputName[0] = "Module";
        InputName[1] = "ProductID";
        InputName[2] = "ExchSegmentID";

        InputType[0] = "V";
        InputType[1] = "I";
        InputType[2] = "I";

        InputValue[0] = "SelCropAction";
        InputValue[1] = Id.ToString();
        // Any non-empty userlastsegment value in the session sends segment "1". A missing or empty
        // value sends "0".
        if (Session["userlastsegment"] != null)
        {
            if (Session["userlastsegment"].ToString() != "")
            {
                InputValue[2] = "1";
            }
            else
            {
                InputValue[2] = "0";
            }
        }
        else
        {
            InputValue[2] = "0";
        }

        DataTable dt = SQLProcedures.SelectProcedureArr("SP_EQTY_NEW", InputName, InputType, InputValue);
        if (dt.Rows.Count > 0)
        {
            grdCropActionDetails.DataSource = dt;
            grdCropActionDetails.DataBind();
        }

        #endregion
    }

    /// <summary>
    /// Works the same way as CropAction, but uses the "SelExchange" module and fills
    /// grdExchDetails. The insert, update and custom-callback handlers call it to refresh the grid
    /// after their changes.
    /// </summary>
    public void ExchDetails(string Id)
    {
        ClearArr();
        
        #region
        InputName[0] = "Module";
        InputName[1] = "ProductID";
        InputName[2] = "ExchSegmentID";

        InputType[0] = "V";
        InputType[1] = "I";
        InputType[2] = "I";

        InputValue[0] = "SelExchange";
        InputValue[1] = Id.ToString();
        if (Session["userlastsegment"] != null)
        {
            if (Session["userlastsegment"].ToString() != "")
            {
                InputValue[2] = "1";
            }
            else
            {
                InputValue[2] = "0";
            }
        }
        else
        {
            InputValue[2] = "0";
        }

        DataTable dt = SQLProcedures.SelectProcedureArr("SP_EQTY_NEW", InputName, InputType, InputValue);
        if (dt.Rows.Count > 0)
        {
            grdExchDetails.DataSource = dt;
            grdExchDetails.DataBind();
        }

        #endregion
    }

    /// <summary>
    /// Array.Clear is given a count of Length - 1, so slots 0 to 18 of each array are reset. This
    /// matters because the calls fill different numbers of slots. Without it, a three-slot call
    /// made after BindGridDetails would still pass that method's slots 3 to 6.
    /// </summary>
    public void ClearArr()
    {
        #region
        Array.Clear(InputName, 0, InputName.Length - 1);
        Array.Clear(InputType, 0, InputType.Length - 1);
        Array.Clear(InputValue, 0, InputValue.Length - 1);
        #endregion
    }

    /// <summary>
    /// Doubles every single quote so the text can sit inside a quoted SQL literal. For example, A'B
    /// becomes A''B. A null value throws, so callers check for null first.
    /// </summary>
    private static string SqlText(object value)
    {
        return value.ToString().Replace("'", "''");
    }

    protected void btnShow_Click(object sender, EventArgs e)
    {
        BindGridDetails();
    }

    /// <summary>
    /// Runs the "SelDailyStatForFo" module with the date range, expiry date and strike price taken
    /// from the filter controls. It fills grdDailyStatDetails, and when rows come back it also
    /// shows the chart button.
    /// </summary>
    public void BindGridDetails()
    {
        string FromDt = "";
        string ToDt = "";
        // ToDt is read only when the from-date value is present. Otherwise both dates are sent as
        // empty strings.
        if (fromdate.Value != null)
        {
            FromDt = fromdate.Value.ToString();
            ToDt = Convert.ToString(ToDate.Value);
        }

        ClearArr();

        #region Input
        InputName[0] = "Module";
        InputName[1] = "ProductID";
        InputName[2] = "ExchSegmentID";
        InputName[3] = "FromDt";
        InputName[4] = "ToDt";
        InputName[5] = "ExpDt";
        InputName[6] = "ESP";
        

        InputType[0] = "V";
        InputType[1] = "I";
        InputType[2] = "I";
        InputType[3] = "V";
        InputType[4] = "V";
        InputType[5] = "V";
        InputType[6] = "V";
        

        InputValue[0] = "SelDailyStatForFo";
        InputValue[1] = Id.ToString();
        // In this method a non-empty session segment sends "2" rather than "1"; an absent or empty
        // one still sends "0".
        if (Session["userlastsegment"] != null)
        {
            if (Session["userlastsegment"].ToString() != "")
            {
                InputValue[2] = "2";
            }
            else
            {
                InputValue[2] = "0";
            }
        }
        else
        {
            InputValue[2] = "0";
        }
        InputValue[3] = FromDt.ToString();
        InputValue[4] = ToDt.ToString();
        // The placeholder item counts as no filter. The expiry date is then sent as an empty
        // string, while a missing strike price is sent as null.
        if (ddListExpDt.SelectedItem.Text != "--Select Exp Date--")
        {
            InputValue[5] = ddListExpDt.SelectedItem.Text;
        }
        else
        {
            InputValue[5] = "";
        }
        if (ddListStrickPrice.SelectedItem.Text != "--Select Strike Price--")
        {
            InputValue[6] = ddListStrickPrice.SelectedItem.Text.ToString();
        }
        else
        {
            InputValue[6] = null;
        }
        
        #endregion

        DataTable dt = SQLProcedures.SelectProcedureArr("SP_EQTY_NEW", InputName, InputType, InputValue);
        if (dt.Rows.Count > 0)
        {
            imgBtnCharts.Style["display"] = "";
            // The chart click passes the product id and the same date strings used for this query
            // into the client-side OnMoreInfoClick function.
            imgBtnCharts.Attributes.Add("OnClick", "OnMoreInfoClick('" + Id + "','" + FromDt.ToString() + "','" + ToDt.ToString() + "')");
            grdDailyStatDetails.DataSource = dt;
            grdDailyStatDetails.DataBind();
        }
    }

    /// <summary>
    /// Builds a comma-separated value list whose order must match the 14 columns named in the
    /// InsurtFieldValue call. For example, with Id 42, a session segment, ticker X and nothing
    /// else, the list is 42,1,'X',null,null,null,0,null,0,null,1,0,null,null.
    /// </summary>
    protected void grdExchDetails_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        #region
        string ExchSegmentId = "";
        if (Session["userlastsegment"] != null)
        {
            if (Session["userlastsegment"].ToString() != "")
            {
                ExchSegmentId = "1";
            }
            else
            {
                ExchSegmentId = "0";
            }
        }
        else
        {
            ExchSegmentId = "0";
        }

        string DataValue = "";
        DataValue = Id.ToString() + "," + ExchSegmentId.ToString();

        // Text fields are quoted with SqlText escaping and become null when missing. Numeric
        // fields are added unquoted. A missing strike price becomes null, while missing lot and
        // price-unit values become 0.
        if (e.NewValues["Equity_TickerSymbol"] != null)
        {
            DataValue = DataValue + "," + STR_Constant + SqlText(e.NewValues["Equity_TickerSymbol"]) + STR_Constant + "";
        }
        else
        {
            DataValue += "," + "null";
        }
        if (e.NewValues["Equity_FOIdentifier"] != null)
        {
            DataValue = DataValue + "," + STR_Constant + SqlText(e.NewValues["Equity_FOIdentifier"]) + STR_Constant + "";
        }
        else
        {
            DataValue += "," + "null";
        }
        if (e.NewValues["Equity_Series"] != null)
        {
            DataValue = DataValue + "," + STR_Constant + SqlText(e.NewValues["Equity_Series"]) + STR_Constant + "";
        }
        else
        {
            DataValue += "," + "null";
        }
        if (e.NewValues["Equity_StrikePrice"] != null)
        {
            DataValue = DataValue + "," + e.NewValues["Equity_StrikePrice"].ToString() + "";
        }
        else
        {
            DataValue += "," + "null";
        }
        if (e.NewValues["Equity_TradingLot"] != null)
        {
            DataValue = DataValue + "," + e.NewValues["Equity_TradingLot"].ToString() + "";
        }
        else
        {
            DataValue += "," + "0";
        }
        if (e.NewValues["Equity_TradingUOM"] != null)
        {
            DataValue = DataValue + "," + STR_Constant + SqlText(e.NewValues["Equity_TradingUOM"]) + STR_Constant + "";
        }
        else
        {
            DataValue += "," + "null";
        }
        if (e.NewValues["Equity_DeliveryLot"] != null)
        {
            DataValue = DataValue + "," + e.NewValues["Equity_DeliveryLot"].ToString() + "";
        }
        else
        {
            DataValue += "," + "0";
        }
        if (e.NewValues["Equity_DeliveryUOM"] != null)
        {
            DataValue = DataValue + "," + STR_Constant + SqlText(e.NewValues["Equity_DeliveryUOM"]) + STR_Constant + "";
        }
        else
        {
            DataValue += "," + "null";
        }
        // This fixed 1 fills the Equity_QuoteCurrencyID position, which is the eleventh column in
        // the list.
        DataValue += "," + "1";

        if (e.NewValues["Equity_PriceUnits"] != null)
        {
            DataValue = DataValue + "," + e.NewValues["Equity_PriceUnits"].ToString();
        }
        else
        {
            DataValue += "," + "0";
        }
        if (e.NewValues["Equity_PriceUOM"] != null)
        {
            DataValue = DataValue + "," + STR_Constant + SqlText(e.NewValues["Equity_PriceUOM"]) + STR_Constant + "";
        }
        else
        {
            DataValue += "," + "null";
        }
        if (e.NewValues["Equity_EffectUntil"] != null)
        {
            DataValue = DataValue + "," + STR_Constant + SqlText(e.NewValues["Equity_EffectUntil"]) + STR_Constant + "";
        }
        else
        {
            DataValue += "," + "null";
        }

        oDBEngine.InsurtFieldValue("Master_Equity"
                                    , "Equity_ProductID,Equity_ExchSegmentID,Equity_TickerSymbol,Equity_FOIdentifier,Equity_Series,Equity_StrikePrice,Equity_TradingLot,Equity_TradingUOM,Equity_DeliveryLot,Equity_DeliveryUOM,Equity_QuoteCurrencyID,Equity_PriceUnits,Equity_PriceUOM,Equity_EffectUntil"
                                    , DataValue);

        // The row has already been written through DBEngine, so the grid's own insert is cancelled
        // and its edit form closed. Without this the grid would try to save the row itself.
        // ExchDetails then reloads the rows so the new one shows up.
        e.Cancel = true;
        grdExchDetails.CancelEdit();
        ExchDetails(Id);

        #endregion
    }

    /// <summary>
    /// Builds a SET list for Master_Equity and limits the update to the row whose Equity_SeriesID
    /// is the grid key of the edited row. The product and segment columns are always rewritten from
    /// the page Id and the session.
    /// </summary>
    protected void grdExchDetails_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        #region
        string ExchSegmentId = "";
        if (Session["userlastsegment"] != null)
        {
            if (Session["userlastsegment"].ToString() != "")
            {
                ExchSegmentId = "1";
            }
            else
            {
                ExchSegmentId = "0";
            }
        }
        else
        {
            ExchSegmentId = "0";
        }

        string SeriesID = e.Keys["Equity_SeriesID"].ToString();

        string Condition = "";
        string Columndata = "";
        Columndata = "Equity_ProductID=" + Id + ",Equity_ExchSegmentID=" + ExchSegmentId.ToString();
        Condition = " Equity_SeriesID=" + SeriesID + "";
        if (e.NewValues["Equity_TickerSymbol"] != null)
        {
            Columndata = Columndata + ",Equity_TickerSymbol='" + SqlText(e.NewValues["Equity_TickerSymbol"]) + "'";
        }
        else
        {
            Columndata += ",Equity_TickerSymbol=null";
        }

        if (e.NewValues["Equity_FOIdentifier"] != null)
        {
            Columndata = Columndata + ",Equity_FOIdentifier='" + SqlText(e.NewValues["Equity_FOIdentifier"]) + "'";
        }
        else
        {
            Columndata += ",Equity_FOIdentifier=null";
        }
        if (e.NewValues["Equity_Series"] != null)
        {
            Columndata = Columndata + ",Equity_Series='" + SqlText(e.NewValues["Equity_Series"]) + "'";
        }
        else
        {
            Columndata += ",Equity_Series=null";
        }
        // Unlike the insert, a missing strike price is written as 0 here.
        if (e.NewValues["Equity_StrikePrice"] != null)
        {
            Columndata = Columndata + ",Equity_StrikePrice=" + e.NewValues["Equity_StrikePrice"].ToString() + "";
        }
        else
        {
            Columndata += ",Equity_StrikePrice=0";
        }
        if (e.NewValues["Equity_TradingLot"] != null)
        {
            Columndata = Columndata + ",Equity_TradingLot=" + e.NewValues["Equity_TradingLot"].ToString() + "";
        }
        else
        {
            Columndata += ",Equity_TradingLot=0";
        }
        if (e.NewValues["Equity_TradingUOM"] != null)
        {
            Columndata = Columndata + ",Equity_TradingUOM='" + SqlText(e.NewValues["Equity_TradingUOM"]) + "'";
        }
        else
        {
            Columndata += ",Equity_TradingUOM=null";
        }
        if (e.NewValues["Equity_DeliveryLot"] != null)
        {
            Columndata = Columndata + ",Equity_DeliveryLot=" + e.NewValues["Equity_DeliveryLot"].ToString() + "";
        }
        else
        {
            Columndata += ",Equity_DeliveryLot=0";
        }
        if (e.NewValues["Equity_DeliveryUOM"] != null)
        {
            Columndata = Columndata + ",Equity_DeliveryUOM='" + SqlText(e.NewValues["Equity_DeliveryUOM"]) + "'";
        }
        else
        {
            Columndata += ",Equity_DeliveryUOM=null";
        }
        if (e.NewValues["Equity_PriceUnits"] != null)
        {
            Columndata = Columndata + ",Equity_PriceUnits=" + e.NewValues["Equity_PriceUnits"].ToString() + "";
        }
        else
        {
            Columndata += ",Equity_PriceUnits=0";
        }
        if (e.NewValues["Equity_PriceUOM"] != null)
        {
            Columndata = Columndata + ",Equity_PriceUOM='" + SqlText(e.NewValues["Equity_PriceUOM"]) + "'";
        }
        else
        {
            Columndata += ",Equity_PriceUOM=null";
        }

        if (e.NewValues["Equity_EffectUntil"] != null)
        {
            Columndata = Columndata + ",Equity_EffectUntil='" + SqlText(e.NewValues["Equity_EffectUntil"]) + "'";
        }
        else
        {
            Columndata += ",Equity_EffectUntil=null";
        }

        oDBEngine.SetFieldValue("Master_Equity", Columndata, Condition);

        // As with inserting, the grid's own update is cancelled, the edit form is closed and the
        // rows are reloaded.
        e.Cancel = true;
        grdExchDetails.CancelEdit();
        ExchDetails(Id);

        #endregion
    }

    /// <summary>
    /// The strike price list stays disabled until a real expiry date is chosen, because
    /// FillStrPrice filters strike prices by that date.
    /// </summary>
    protected void ddListExpDt_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddListExpDt.SelectedItem.Text != "--Select Exp Date--")
        {
            ddListStrickPrice.Enabled = true;
            FillStrPrice();
        }
        else
        {
            ddListStrickPrice.Enabled = false;
        }
    }

    /// <summary>
    /// Loads the product's expiry dates from the "SelExpDateFrmEquity" module. Here the product id
    /// is sent with type code "V", not "I".
    /// </summary>
    public void FillExpDt()
    {
        ClearArr();

        #region Input

        InputName[0] = "Module";
        InputName[1] = "ProductID";

        InputType[0] = "V";
        InputType[1] = "V";

        InputValue[0] = "SelExpDateFrmEquity";
        InputValue[1] = Id.ToString();

        #endregion

        DataTable dt = SQLProcedures.SelectProcedureArr("SP_EQTY_NEW", InputName, InputType, InputValue);
        if (dt.Rows.Count > 0)
        {
            ddListExpDt.DataSource = dt;
            ddListExpDt.DataTextField = "Equity_EffectUntil";
            ddListExpDt.DataValueField = "Equity_EffectUntil";
            ddListExpDt.DataBind();
        }
        // The placeholder is inserted after binding, so it is the first item even when no dates
        // are returned. BindGridDetails and FillStrPrice check the selected text against this
        // exact string.
        ddListExpDt.Items.Insert(0, "--Select Exp Date--");
    }

    /// <summary>
    /// Items are cleared first so choosing another expiry date replaces the strike prices instead
    /// of adding to them.
    /// </summary>
    public void FillStrPrice()
    {
        ddListStrickPrice.Items.Clear();        
        ClearArr();

        #region Input

        InputName[0] = "Module";
        InputName[1] = "ExpDt";
        InputName[2] = "ProductID";

        InputType[0] = "V";
        InputType[1] = "V";
        InputType[2] = "V";

        InputValue[0] = "SelStrickPrFrmEquity";
        // Only a real expiry date is sent. The placeholder text is turned into an empty string.
        if (ddListExpDt.SelectedItem.Text != "--Select Exp Date--")
        {
            InputValue[1] = ddListExpDt.SelectedItem.Text;
        }
        else
        {
            InputValue[1] = "";
        }
        InputValue[2] = Id.ToString();

        #endregion

        DataTable dt = SQLProcedures.SelectProcedureArr("SP_EQTY_NEW", InputName, InputType, InputValue);
        if (dt.Rows.Count > 0)
        {
            ddListStrickPrice.DataSource = dt;
            ddListStrickPrice.DataTextField = "Equity_StrikePrice";
            ddListStrickPrice.DataValueField = "Equity_StrikePrice";
            ddListStrickPrice.DataBind();
        }
        // The strike price placeholder is put first in the same way, and BindGridDetails compares
        // against this exact text.
        ddListStrickPrice.Items.Insert(0, "--Select Strike Price--");
    }

    /// <summary>
    /// Any custom callback from the exchange grid simply reloads its rows.
    /// </summary>
    protected void grdExchDetails_CustomCallback(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewCustomCallbackEventArgs e)
    {
        ExchDetails(Id);
    }
    protected void grdExchDetails_CellEditorInitialize(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewEditorEventArgs e)
    {
        // Only the Equity_Series and Equity_FOIdentifier editors are bound. Each is cast to
        // ASPxComboBox, so those grid columns need combo-box editors or the cast throws.
        if (grdExchDetails.IsEditing || e.Column.FieldName == "Equity_Series" || e.Column.FieldName == "Equity_FOIdentifier")
        {
            if (e.Column.FieldName == "Equity_Series")
            {
                ((DevExpress.Web.ASPxEditors.ASPxComboBox)e.Editor).DataSource = dtSeries;
                ((DevExpress.Web.ASPxEditors.ASPxComboBox)e.Editor).TextField = "Equity_Series";
                ((DevExpress.Web.ASPxEditors.ASPxComboBox)e.Editor).ValueField = "Equity_Series";
                ((DevExpress.Web.ASPxEditors.ASPxComboBox)e.Editor).DataBind();
            }
            // Text and value are the same column, so the value saved through RowInserting or
            // RowUpdating is the identifier text itself.
            if (e.Column.FieldName == "Equity_FOIdentifier")
            {
                ((DevExpress.Web.ASPxEditors.ASPxComboBox)e.Editor).DataSource = dtFoI;
                ((DevExpress.Web.ASPxEditors.ASPxComboBox)e.Editor).TextField = "Equity_FOIdentifier";
                ((DevExpress.Web.ASPxEditors.ASPxComboBox)e.Editor).ValueField = "Equity_FOIdentifier";
                ((DevExpress.Web.ASPxEditors.ASPxComboBox)e.Editor).DataBind();
            }
        }
    }
}
