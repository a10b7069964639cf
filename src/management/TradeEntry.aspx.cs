using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Globalization;
using BusinessLogicLayer;
using DevExpress.Web.ASPxEditors;
using System.IO;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.Data;
using System.Web.Script.Serialization;

public partial class management_TradeEntry : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Built per request from the DBConnectionDefault app setting; used below for company details,
    /// the server date and user-name lookups.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(System.Configuration.ConfigurationSettings.AppSettings["DBConnectionDefault"]);
    GenericXML GX = new GenericXML();
    /// <summary>
    /// Binds GvBindXml: with a data set and the arguments Desc and RowId when there are rows, or
    /// with the grid alone where there is nothing to show.
    /// </summary>
    AspxHelper oAx = new AspxHelper();
    /// <summary>
    /// Supplies the instrument lookup text via GetAssetsOrDerivative, used by ShowInstrumentList
    /// and by the edit form's instrument box.
    /// </summary>
    GenericMethod oGM = new GenericMethod();
    /// <summary>
    /// Both hold the first comma-separated part of Session StartdateFundsPayindate as yyyy-MM-dd,
    /// set in Page_Load on every request; the CM segment resets its date pickers from them.
    /// </summary>
    string TradeDateTime = String.Empty;
    string EffectiveDateTime = String.Empty;
    string CombinedGroupByQuery = String.Empty;
    /// <summary>
    /// Scratch slot written by showClient, showClientList and ShowInstrumentList; each call
    /// overwrites it, so callers copy it out into the fields below or into a JavaScript attribute
    /// before the next query is built.
    /// </summary>
    string CombinedQuery = String.Empty;
    /// <summary>
    /// Copies of CombinedQuery kept per lookup kind, so the buy and sell sides of one callback can
    /// each pick up their own text.
    /// </summary>
    string CombinedClientQuery = String.Empty;
    string CombinedBrokerQuery = String.Empty;
    string CombinedProductQuery = String.Empty;
    string CombinedBoughtFromSoldToQuery = String.Empty;
    string data;
    /// <summary>
    /// Parts of the cpdata reply built in GvBindXml_CustomCallback; a null buy or sell part is
    /// replaced by Bc or Sc, and a null product part adds nothing after its '#'.
    /// </summary>
    string BoughtFrmClientdata;
    string SoldToClientdata;
    string Productdata;
    /// <summary>
    /// dd-MM-yyyy form of the yyyy-MM-dd date sent with Edit, Refresh, Save and date callbacks;
    /// used as SettDate for non-CM saves and loads.
    /// </summary>
    string GivenBindDate;
    string AddShow;

    #region Properties

    /// <summary>
    /// Current user id from Session; compared with FileUsingUserId and with the first row's UserID
    /// to tell whether a staged file belongs to this user.
    /// </summary>
    public string UserID
    {
        get { return (string)Session["UserID"]; }
        set { Session["UserID"] = value; }
    }

    /// <summary>
    /// Segment code kept in Session; Page_Load overwrites it from column 5 of the company details
    /// on every request. The value CM switches dates to the session settlement date and drops the
    /// trade date from the instrument lookup.
    /// </summary>
    public string Seg
    {
        get { return (string)Session["Segment"]; }
        set { Session["Segment"] = value; }
    }

    /// <summary>
    /// Virtual path of the staged XML file, relative to the page and without extension, such as
    /// ../Documents/TD_ followed by segment id, user id and yyyyMMdd. Cleared on the first load and
    /// set by the AddBind, EditBind, date and mode-selection callbacks; the file methods here read
    /// and write whatever it names.
    /// </summary>
    public string XMLPath
    {
        get { return (string)Session["TradeEntry_XMLPATH"]; }
        set { Session["TradeEntry_XMLPATH"] = value; }
    }

    /// <summary>
    /// Holds Add or Edit; BtnOk callbacks set it from their ninth item, and the date and
    /// mode-selection branches choose the TD_ or TDE_ file by it.
    /// </summary>
    public string PModeType
    {
        get { return (string)Session["ModeType"]; }
        set { Session["ModeType"] = value; }
    }

    #endregion

    /// <summary>
    /// Builds the instrument lookup text for the session exchange segment into CombinedQuery and
    /// CombinedProductQuery. The CM segment ignores Tradedate; other segments also pass it.
    /// ExchangeSegmentID must hold an integer or Convert.ToInt32 throws.
    /// </summary>
    private void ShowInstrumentList(DateTime Tradedate)
    {
        string ExcgSegment = Session["ExchangeSegmentID"].ToString();

        if (Seg == "CM")
        {
            CombinedQuery = oGM.GetAssetsOrDerivative("D", Convert.ToInt32(ExcgSegment), 0, "NA");
            CombinedProductQuery = CombinedQuery;
        }
        else
        {
            CombinedQuery = oGM.GetAssetsOrDerivative("D", Convert.ToInt32(ExcgSegment), 0, "NA", Tradedate);
            CombinedProductQuery = CombinedQuery;
        }
    }
    /// <summary>
    /// Builds the client lookup text: the join and filter, the select list, then empty show, where
    /// and order-by parts. The filter keeps contacts of the exchange string 'exchange - Seg' whose
    /// internal id starts with cl and that have no suspension date, matching the token
    /// RequestLetter against first name or trade code.
    /// </summary>
    private void showClient()
    {
        string LastCompany = Session["LastCompany"].ToString();
        string UserSegment = Session["UserSegID"].ToString();
        DataTable dtSeg = oDBEngine.GetCompanyDetail(LastCompany, UserSegment);
        // Column 4 of the first company-detail row is the exchange part; no row makes Rows[0]
        // throw. For an exchange X and segment CM the compared value is 'X - CM'.
        string segExcg = dtSeg.Rows[0][4].ToString();
        string exchSegment = segExcg + " - " + Seg;

        string conditionalClient = "tbl_master_contact join tbl_master_contactExchange on cnt_internalId=crg_cntID and crg_exchange='" + exchSegment + "' and cnt_internalId like 'cl%' and crg_suspensionDate is null and (cnt_firstName Like '%RequestLetter%' or crg_tcode Like '%RequestLetter%')";
        // The second select column yields 'WhichCall~tcode~internalId'; callers replace WhichCall
        // with Bought or Sold. WriteIntoXML and the Update branch take index 2 after splitting
        // hidden values on '~', the position of internalId in this column.
        string FieldsClient = "top 10 ltrim(rtrim(isnull(cnt_firstName,'')))+' '+ltrim(rtrim(isnull(cnt_middleName,'')))+' '+ltrim(rtrim(isnull(cnt_lastName,'')))+' '+'['+Ltrim(Rtrim(crg_tcode))+']'as Client_details,'" + "WhichCall" + "~'+Ltrim(Rtrim(crg_tcode))+'~'+Ltrim(Rtrim(cnt_internalId)),cnt_firstName,cnt_middleName,cnt_lastName,cnt_UCC";
        string ShowField = "";
        string OrderbyField = "";
        string WhereClause = "";

        // Separators are ' $' after the first three parts and a bare '$' before the order-by part,
        // so with the empty parts the text ends in ' $ $$'.
        CombinedQuery = conditionalClient + " $" + FieldsClient + " $" + ShowField + " $" + WhereClause + "$" + OrderbyField;
        // Escapes every single quote as \' so the text can sit inside a single-quoted JavaScript
        // argument such as the onkeyup attributes of the edit form; the callback reverses this
        // before sending it through cpdata.
        CombinedQuery = CombinedQuery.Replace("'", "\\'");
    }
    /// <summary>
    /// Returns the client (Cl) or broker (Brk) lookup text and also leaves it in
    /// CombinedClientQuery or CombinedBrokerQuery. Any other value, null included, builds nothing
    /// and returns whatever CombinedQuery held before.
    /// </summary>
    private string showClientList(string WhichCallEvnt)
    {
        string LastCompany = Session["LastCompany"].ToString();
        string UserSegment = Session["UserSegID"].ToString();
        // Looked up here for the broker filter; the Cl branch repeats the same lookup inside
        // showClient.
        DataTable dtSeg = oDBEngine.GetCompanyDetail(LastCompany, UserSegment);
        string segExcg = dtSeg.Rows[0][4].ToString();
        string exchSegment = segExcg + " - " + Seg;

        if (WhichCallEvnt == "Cl")
        {
            showClient();
            CombinedClientQuery = CombinedQuery;
        }
        if (WhichCallEvnt == "Brk")
        {
            // Same shape as the client lookup, but internal ids start with bo and there is no
            // suspension-date test.
            string conditionalBroker = "tbl_master_contact join tbl_master_contactExchange on cnt_internalId=crg_cntID and crg_exchange='" + exchSegment + "' and cnt_internalId like 'bo%' and (cnt_firstName Like '%RequestLetter%' or crg_tcode Like '%RequestLetter%')";
            string FieldsBroker = "top 10 ltrim(rtrim(isnull(cnt_firstName,'')))+' '+ltrim(rtrim(isnull(cnt_middleName,'')))+' '+ltrim(rtrim(isnull(cnt_lastName,'')))+' '+'['+Ltrim(Rtrim(crg_tcode))+']' as Client_details,'" + "WhichCall" + "~'+Ltrim(Rtrim(crg_tcode))+'~'+Ltrim(Rtrim(cnt_internalId)),cnt_firstName,cnt_middleName,cnt_lastName,cnt_UCC";
            string ShowField = "";
            string OrderbyField = "";
            string WhereClause = "";

            CombinedQuery = conditionalBroker + " $" + FieldsBroker + " $" + ShowField + " $" + WhereClause + "$" + OrderbyField;
            CombinedQuery = CombinedQuery.Replace("'", "\\'");
            CombinedBrokerQuery = CombinedQuery;
        }

        return CombinedQuery;
    }

    #region Check User While Editing
    /// <summary>
    /// Sets cpFileAlreadyUsedBy from a 1-based row number: HimSelf~ when the row's FileUsingUserId
    /// is the current user and its mode is not A, Other~ when it belongs to someone else with mode
    /// F or E, otherwise null. Example: another user's row in mode E gives Other~; any mode-A row
    /// gives null. rowindex must be at least 1 and the file must exist for ReadXml.
    /// </summary>
    private void CheckngUserForEdit(string XMLPath, int rowindex)
    {
        // Cleared first so a row that matches neither case reports null.
        GvBindXml.JSProperties["cpFileAlreadyUsedBy"] = null;

        int ExId = 0;
        DataSet Ds_XMlTrades = new DataSet();
        Ds_XMlTrades.ReadXml(Server.MapPath(XMLPath));

        // rowindex counts from 1, hence the minus one; a number past the last row throws.
        string sUserId = Ds_XMlTrades.Tables[0].Rows[rowindex - 1]["FileUsingUserId"].ToString();
        string EntryMode = Ds_XMlTrades.Tables[0].Rows[rowindex - 1]["EntryMode"].ToString();

        if (sUserId == this.UserID && EntryMode != "A")
        {
            ExId = ExId + 1;
        }

        if (ExId > 0)
        {
            GvBindXml.JSProperties["cpFileAlreadyUsedBy"] = "HimSelf~";
        }
        else if (EntryMode == "F" || EntryMode == "E")
        {
            GvBindXml.JSProperties["cpFileAlreadyUsedBy"] = "Other~";
        }

    }
    #endregion Check User While Editing

    #region Export Data
    /// <summary>
    /// Click handler that starts the Excel export of the rows last bound by BindXmlWithGV.
    /// </summary>
    public void ex_click(object sender, EventArgs e)
    {
        ExportToExcel();
    }
    /// <summary>
    /// Exports the data set kept in ViewState dsExport as an Excel file under ~/Documents; when
    /// dsExport is null or its first table is empty the browser gets an alert instead.
    /// BindXMLwthGvForDate does not write dsExport, only BindXmlWithGV does.
    /// </summary>
    private void ExportToExcel()
    {
        DataSet dsleft = new DataSet();
        if (ViewState["dsExport"] != null)
        {
            dsleft = (DataSet)ViewState["dsExport"];

            if (dsleft.Tables.Count > 0 && dsleft.Tables[0].Rows.Count > 0)
            {
                ExcelFile objExcel = new ExcelFile();
                Converter objConverter = new Converter();
                GenericMethod oGenericMethod = new GenericMethod();

                DataView view = new DataView(dsleft.Tables[0]);
                DataTable dtProductorder;
                // Picks ten columns in this order, keeping duplicates; a missing column throws.
                // The alignment, width and number-format arrays further down must keep the same
                // ten entries in the same order.
                dtProductorder = view.ToTable(false, new string[] { "BoughtFromClient", "SoldToClient", "OrderNoD", "TradeNoD", "InstrumentD", "QuantityD", "MarketRateD", "Brokerage", "TradeCategoryD", "EffectiveDateD" });
                dtProductorder.AcceptChanges();
                // Seven columns get readable headers; BoughtFromClient, SoldToClient and Brokerage
                // keep their names.
                dtProductorder.Columns["OrderNoD"].ColumnName = "Order No";
                dtProductorder.Columns["TradeNoD"].ColumnName = "Trade No";
                dtProductorder.Columns["InstrumentD"].ColumnName = "Instrument";
                dtProductorder.Columns["QuantityD"].ColumnName = "Quantity";
                dtProductorder.Columns["MarketRateD"].ColumnName = "Market Rate";
                dtProductorder.Columns["TradeCategoryD"].ColumnName = "Trade Category";
                dtProductorder.Columns["EffectiveDateD"].ColumnName = "Effective Date";

                GenericExcelExport exportToExcel = new GenericExcelExport();
                string[] replace;
                string strFileName = "";

                string DtTimeExport;

                string Datetime1 = oGenericMethod.GetDate(113).ToString();
                string Datetime = Datetime1.Replace(":", "");

                // Colons and slashes are removed from the trade date text so it can be part of a
                // file name.
                string FormDt1 = Convert.ToString(TradeDt.Value).Replace(":", "").Replace("/", "");
                string myDateString = Datetime.Replace(":", "");

                // The name joins TradeEntry_, company id, the stripped trade date and user id with
                // underscores, then appends the stripped current date with no separator after the
                // user id.
                DtTimeExport = "TradeEntry_" + Session["LastCompany"].ToString() + "_" + FormDt1 + "_" + Session["UserID"].ToString() + myDateString;


                strFileName = "~/Documents/";

                // Company name for the title row; a company id with no match makes Rows[0] throw.
                DataTable dtCompany = oGenericMethod.GetDataTable("select ltrim(rtrim(cmp_Name)) as company from tbl_master_company where cmp_internalid ='" + Session["LastCompany"].ToString() + "'");

                replace = new string[] { "Interest Details Report of " + dtCompany.Rows[0]["company"] + " as on " + Convert.ToString(TradeDt.Value) + "" };
                string StylePath = "2007";
                // One entry per exported column, in the order chosen above.
                string[] Alignment = { "V", "V", "V", "V", "V", "V", "V", "V", "V", "V" };
                string[] ColumnWidth = { "140", "140", "90", "170", "150", "170", "150", "150", "170", "150" };
                string[] NumberFormat = { "30", "25", "30", "15", "15", "15", "20", "20", "20", "20" };
                // The title in replace, the style value 2007 and the mapped Documents folder go to
                // GenericExcelExport together with the renamed table and the file name.
                exportToExcel.ExportToExcel(Alignment, ColumnWidth, NumberFormat, dtProductorder, Server.MapPath(strFileName), StylePath, DtTimeExport, replace);

            }

            else
            {
                // Both empty cases show the same alert text; the different keys let each register
                // its own script.
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert1", "alert('No record found to export');", true);

            }
        }
        else
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "alert2", "alert('No record found to export');", true);
        }
    }

    #endregion

    #region Write Inside XML


    /// <summary>
    /// Turns the add form into one staged row passed to Add_XML, with EntryMode A, empty exchange
    /// trade ids and the text NULL for both availability flags. Its EntryType is CC, EC or CE,
    /// chosen by the two counterparty combos.
    /// </summary>
    private void WriteIntoXML()
    {
        // Blank order and trade numbers become 0 in the text boxes as well, so the form shows what
        // was staged.
        if (TxtOrderNo.Text.Trim() == "")
        {
            TxtOrderNo.Text = "0";
        }
        if (TxtTradeNo.Text.Trim() == "")
        {
            TxtTradeNo.Text = "0";
        }

        #region C<->C

        // CC covers client to client, broker to client and client to broker; broker to broker
        // matches no block and stages nothing. Exchange on both sides runs the EC and the CE block
        // in turn and stages two rows.
        if (ComboBoughtFrom.Text == "Client" && ComboSoldTo.Text == "Client" || ComboBoughtFrom.Text == "Broker" && ComboSoldTo.Text == "Client" || ComboBoughtFrom.Text == "Client" && ComboSoldTo.Text == "Broker")
        {

            // Node names, type codes and values are parallel arrays of 41 entries; adding or
            // moving a column means changing all three in the same position, here, in BindDataPage
            // and in the Update branch. Names without the D suffix hold bracketed display text, D
            // names the raw values.
            string[] strNodes = { "FileUsingUserId", "UserID", "OrderNo", "TradeNo", "Instrument", "Quantity", "MarketRate", "BoughtFrom", "BoughtFromClient", "BoughtFromClientTCode", "SoldTo", "SoldToClient", "SoldToClientTCode", "Brokerage", "TradeCategory", "EffectiveDate", 
                                    "OrderNoD", "TradeNoD", "InstrumentD", "QuantityD", "MarketRateD", "BoughtFromD", "BoughtFromClientD", "BoughtFromClientTCodeD", "SoldToD", "SoldToClientD", "SoldToClientTCodeD", "BrokerageD", "TradeCategoryD", "EffectiveDateD", "BoughtFromClientHiddenValue", "SoldToClientHiddenValue", "InstrumentHiddenValue","BoughtFromClientHiddenValueD", "SoldToClientHiddenValueD",
                                    "EntryType","EntryMode","TransExchangeTradesID1","TransExchangeTradesID2","EditAvailability","DeleteAvailability"                                  
                                   };

            string[] strTypechk = { "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", 
                                    "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S",
                                    "S","S","S","S","S","S"
                                  };

            // For a client-to-client trade with quantity 100, Quantity holds [100] and QuantityD
            // holds 100, while BoughtFrom, SoldTo and both TCode display columns stay empty. The D
            // hidden values take index 2 of the '~'-split hidden field, so a hidden value with
            // fewer than three parts throws IndexOutOfRangeException. EffectiveDt.Date is written
            // as DateTime's default culture-dependent text.
            string[] strNameValue = { UserID, UserID, "[" + TxtOrderNo.Text + "]", "[" + TxtTradeNo.Text + "]", "[" + TxtInstrument.Text + "]", "[" + TxtQuantity.Text.ToString() + "]", "[" + TxtMarketRate.Text.ToString() + "]", "", "[" + TxtBoughtFrom.Text + "]", "", "", "[" + TxtSoldTo.Text + "]", "", "[" + ComboBrokerage.Text + "]", "[" + TxtTradeCtg.Text + "]", "" + EffectiveDt.Date + "",
                                      "" + TxtOrderNo.Text + "",""+ TxtTradeNo.Text + "",""+ TxtInstrument.Text + "",""+ TxtQuantity.Text + ""
                                      ,""+ TxtMarketRate.Text + "",
                                      ""+ComboBoughtFrom.Text+"",""+TxtBoughtFrom.Text+"",""+TxtTCodeFrom.Text+"",
                                      ""+ComboSoldTo.Text+"",""+TxtSoldTo.Text+"",""+TxtTCodeTo.Text+"",""+ComboBrokerage.Text+"",
                                      ""+TxtTradeCtg.Text+"","" + EffectiveDt.Date + "",
                                      ""+TxtBoughtFrom_hidden.Value+"",""+TxtSoldTo_hidden.Value+"",""+TxtInstrument_hidden.Value+"",
                                      ""+TxtBoughtFrom_hidden.Value.ToString().Split('~')[2]+"",""+TxtSoldTo_hidden.Value.ToString().Split('~')[2]+"",
                                      "CC","A","","","NULL","NULL"                                   
                                    };
                
            GX.Add_XML(XMLPath, strNodes, strTypechk, strNameValue, "person");
        }

        #endregion C<->C

        #region E<->C

        // Exchange on the source side: BoughtFrom shows [Exchange], BoughtFromClient and its TCode
        // carry the raw text boxes, and BoughtFromClientHiddenValueD keeps the whole hidden value
        // since there is no client id to split out.
        if (ComboBoughtFrom.Text == "Exchange")
        {
            string[] strNodes = { "FileUsingUserId", "UserID", "OrderNo", "TradeNo", "Instrument", "Quantity", "MarketRate", "BoughtFrom", "BoughtFromClient", "BoughtFromClientTCode", "SoldTo", "SoldToClient", "SoldToClientTCode", "Brokerage", "TradeCategory", "EffectiveDate", 
                                    "OrderNoD", "TradeNoD", "InstrumentD", "QuantityD", "MarketRateD", "BoughtFromD", "BoughtFromClientD", "BoughtFromClientTCodeD", "SoldToD", "SoldToClientD", "SoldToClientTCodeD", "BrokerageD", "TradeCategoryD", "EffectiveDateD", "BoughtFromClientHiddenValue", "SoldToClientHiddenValue", "InstrumentHiddenValue","BoughtFromClientHiddenValueD", "SoldToClientHiddenValueD",
                                    "EntryType","EntryMode","TransExchangeTradesID1","TransExchangeTradesID2","EditAvailability","DeleteAvailability"                                  
                                   };

            string[] strTypechk = { "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", 
                                    "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S",
                                    "S","S","S","S","S","S"
                                  };

            string[] strNameValue = { UserID, UserID, "[" + TxtOrderNo.Text + "]", "[" + TxtTradeNo.Text + "]", "[" + TxtInstrument.Text + "]", "[" + TxtQuantity.Text.ToString() + "]", "[" + TxtMarketRate.Text.ToString() + "]", "[" + ComboBoughtFrom.Text + "]", TxtBoughtFrom.Text, TxtTCodeFrom.Text, "", "[" + TxtSoldTo.Text + "]", "", "[" + ComboBrokerage.Text + "]", "[" + TxtTradeCtg.Text + "]", "" + EffectiveDt.Date + "",
                                      "" + TxtOrderNo.Text + "",""+ TxtTradeNo.Text + "",""+ TxtInstrument.Text + "",""+ TxtQuantity.Text + ""
                                      ,""+ TxtMarketRate.Text + "",
                                      ""+ComboBoughtFrom.Text+"",""+TxtBoughtFrom.Text+"",""+TxtTCodeFrom.Text+"",
                                      ""+ComboSoldTo.Text+"",""+TxtSoldTo.Text+"",""+TxtTCodeTo.Text+"",""+ComboBrokerage.Text+"",
                                      ""+TxtTradeCtg.Text+"","" + EffectiveDt.Date + "",
                                      ""+TxtBoughtFrom_hidden.Value+"",""+TxtSoldTo_hidden.Value+"",""+TxtInstrument_hidden.Value+"",
                                      ""+TxtBoughtFrom_hidden.Value+"",""+TxtSoldTo_hidden.Value.ToString().Split('~')[2]+"",
                                      "EC","A","","","NULL","NULL"
                                    };

            GX.Add_XML(XMLPath, strNodes, strTypechk, strNameValue, "person");
        }

        #endregion E<->C

        #region C <-> E

        // Mirror of the EC case for exchange on the sold-to side: SoldTo shows [Exchange],
        // SoldToClient and its TCode hold the raw text, and SoldToClientHiddenValueD keeps the
        // whole hidden value.
        if (ComboSoldTo.Text == "Exchange")
        {
            string[] strNodes = { "FileUsingUserId", "UserID", "OrderNo", "TradeNo", "Instrument", "Quantity", "MarketRate", "BoughtFrom", "BoughtFromClient", "BoughtFromClientTCode", "SoldTo", "SoldToClient", "SoldToClientTCode", "Brokerage", "TradeCategory", "EffectiveDate", 
                                    "OrderNoD", "TradeNoD", "InstrumentD", "QuantityD", "MarketRateD", "BoughtFromD", "BoughtFromClientD", "BoughtFromClientTCodeD", "SoldToD", "SoldToClientD", "SoldToClientTCodeD", "BrokerageD", "TradeCategoryD", "EffectiveDateD", "BoughtFromClientHiddenValue", "SoldToClientHiddenValue", "InstrumentHiddenValue","BoughtFromClientHiddenValueD", "SoldToClientHiddenValueD",
                                    "EntryType","EntryMode","TransExchangeTradesID1","TransExchangeTradesID2","EditAvailability","DeleteAvailability"                                  
                                   };

            string[] strTypechk = { "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", 
                                    "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S",
                                    "S","S","S","S","S","S"
                                  };

            string[] strNameValue = { UserID, UserID, "[" + TxtOrderNo.Text + "]", "[" + TxtTradeNo.Text + "]", "[" + TxtInstrument.Text + "]", "[" + TxtQuantity.Text.ToString() + "]", "[" + TxtMarketRate.Text.ToString() + "]", "", "[" + TxtBoughtFrom.Text + "]", "", "[" + ComboSoldTo.Text + "]", TxtSoldTo.Text, TxtTCodeTo.Text, "[" + ComboBrokerage.Text + "]", "[" + TxtTradeCtg.Text + "]", "" + EffectiveDt.Date + "",
                                      "" + TxtOrderNo.Text + "",""+ TxtTradeNo.Text + "",""+ TxtInstrument.Text + "",""+ TxtQuantity.Text + ""
                                      ,""+ TxtMarketRate.Text + "",
                                      ""+ComboBoughtFrom.Text+"",""+TxtBoughtFrom.Text+"",""+TxtTCodeFrom.Text+"",
                                       ""+ComboSoldTo.Text+"",""+TxtSoldTo.Text+"",""+TxtTCodeTo.Text+"",""+ComboBrokerage.Text+"",
                                      ""+TxtTradeCtg.Text+"","" + EffectiveDt.Date + "",
                                      ""+TxtBoughtFrom_hidden.Value+"",""+TxtSoldTo_hidden.Value+"",""+TxtInstrument_hidden.Value+"",
                                       ""+TxtBoughtFrom_hidden.Value.ToString().Split('~')[2]+"",""+TxtSoldTo_hidden.Value+"",
                                       "CE","A","","","NULL","NULL"
                                   };
            
            GX.Add_XML(XMLPath, strNodes, strTypechk, strNameValue, "person");
        }

        #endregion C <-> E

    }
    /// <summary>
    /// Rebinds the grid from the file at XMLPath and keeps the data set in ViewState dsExport for
    /// ExportToExcel; a missing file, or one whose first table has no rows, leaves the grid without
    /// data and clears dsExport.
    /// </summary>
    private void BindXmlWithGV()
    {
        DataSet Ds_XMlTrades = new DataSet();

        if (File.Exists(HttpContext.Current.Server.MapPath(XMLPath)) == true)
        {
            Ds_XMlTrades.ReadXml(Server.MapPath(XMLPath));
            if (Ds_XMlTrades.Tables[0].Rows.Count > 0)
            {
                oAx.BindGrid(GvBindXml, Ds_XMlTrades, "Desc", "RowId");
                ViewState["dsExport"] = Ds_XMlTrades;
            }
            else
            {
                oAx.BindGrid(GvBindXml);
                ViewState["dsExport"] = null;
            }
            
           

        }
        else
        {
            oAx.BindGrid(GvBindXml);
            ViewState["dsExport"] = null;
        }
    }
    /// <summary>
    /// Counts the staged rows in mode D and all other rows and returns them inside a fixed message
    /// sent with cpFreshBinding. Deleted rows are removed only from the in-memory copy; the file is
    /// not written. With five rows of which two are D, the counts are 2 and 3; with no file both
    /// are 0.
    /// </summary>
    private string EntryDetailInsideFile()
    {
     
        int i_MarkDeleted = 0;
        int i_OthersRows = 0;

        DataSet Ds_Excel = new DataSet();

        if (File.Exists(HttpContext.Current.Server.MapPath(XMLPath)) == true)
        {
            Ds_Excel.ReadXml(Server.MapPath(XMLPath));

            // The index moves on only for kept rows: Delete followed by AcceptChanges takes the
            // row out of the collection, so the next row slides into position i.
            for (int i = 0; i < Ds_Excel.Tables[0].Rows.Count; )
            {
                if (Ds_Excel.Tables[0].Rows[i]["EntryMode"].ToString().Trim() == "D")
                {
                    Ds_Excel.Tables[0].Rows[i].Delete();
                    Ds_Excel.AcceptChanges();
                    i_MarkDeleted = i_MarkDeleted + 1;
                }
                else
                {
                    i = i + 1;
                    i_OthersRows = i_OthersRows + 1;
                }
            }
        }

        return "   .........................................................................................   " + "Total Number Of Deleted Entry : " + i_MarkDeleted + "" + "   , And Other Edited Or Non Edited Entry(ies) : " + i_OthersRows + ". ";

    }
    #endregion

    #region Any Discard

    /// <summary>
    /// Passes XMLPath to Discard_XML and then shows the grid with no rows; Refresh and Save both
    /// call it.
    /// </summary>
    private void DiscardDataXML()
    {
        GX.Discard_XML(XMLPath);
        oAx.BindGrid(GvBindXml);
    }

    #endregion

    #region Save This Content Into Database

   
    /// <summary>
    /// Passes the staged file at XMLPath to Save_Records with the name Insert_TradeEntry and eight
    /// named parameters. CM uses the session settlement date as SettDate, other segments the
    /// dd-MM-yyyy GivenBindDate from the Save callback; the two branches are otherwise the same.
    /// </summary>
    private void SaveDataOfXML(string GivenDate)
    {
        // LastSettNo must be at least eight characters: the first seven are the settlement number
        // and the eighth its type, so 12345678 gives 1234567 and 8; shorter text makes Substring
        // throw.
        string LastSettNo = Session["LastSettNo"].ToString().Substring(0, 7);
        string LastSettType = Session["LastSettNo"].ToString().Substring(7, 1);

   

        if (Seg == "CM")
        {
            string[] strSplitCommaParam = new string[9];
            string[] strSplitEqualsParam = new string[9];
            string[] strFinalSplit = new string[9];

            strSplitCommaParam[1] = "Company";
            strSplitEqualsParam[1] = Session["LastCompany"].ToString();
            strFinalSplit[1] = "V";

            strSplitCommaParam[2] = "SegmentID";
            strSplitEqualsParam[2] = Session["UserSegID"].ToString();
            strFinalSplit[2] = "I";

            strSplitCommaParam[3] = "ExchangeSegment";
            strSplitEqualsParam[3] = Session["ExchangeSegmentID"].ToString();
            strFinalSplit[3] = "V";

            strSplitCommaParam[4] = "FinYear";
            strSplitEqualsParam[4] = Session["LastFinYear"].ToString();
            strFinalSplit[4] = "V";

            strSplitCommaParam[5] = "SettNo";
            strSplitEqualsParam[5] = LastSettNo;
            strFinalSplit[5] = "V";

            strSplitCommaParam[6] = "SettType";
            strSplitEqualsParam[6] = LastSettType;
            strFinalSplit[6] = "V";

            strSplitCommaParam[7] = "SettDate";
            // First comma-separated part of StartdateFundsPayindate, the same value Page_Load uses
            // for the CM date pickers.
            strSplitEqualsParam[7] = Session["StartdateFundsPayindate"].ToString().Split(',')[0];
            strFinalSplit[7] = "D";

            strSplitCommaParam[8] = "User";
            strSplitEqualsParam[8] = Session["UserID"].ToString();
            strFinalSplit[8] = "I";

            GX.Save_Records(XMLPath, "Insert_TradeEntry", strSplitCommaParam, strSplitEqualsParam, strFinalSplit, "PersonXML", "V");
        }
        else
        {
            string[] strSplitCommaParamFNO = new string[9];
            string[] strSplitEqualsParamFNO = new string[9];
            string[] strFinalSplitFNO = new string[9];

            strSplitCommaParamFNO[1] = "Company";
            strSplitEqualsParamFNO[1] = Session["LastCompany"].ToString();
            strFinalSplitFNO[1] = "V";

            strSplitCommaParamFNO[2] = "SegmentID";
            strSplitEqualsParamFNO[2] = Session["UserSegID"].ToString();
            strFinalSplitFNO[2] = "I";

            strSplitCommaParamFNO[3] = "ExchangeSegment";
            strSplitEqualsParamFNO[3] = Session["ExchangeSegmentID"].ToString();
            strFinalSplitFNO[3] = "V";

            strSplitCommaParamFNO[4] = "FinYear";
            strSplitEqualsParamFNO[4] = Session["LastFinYear"].ToString();
            strFinalSplitFNO[4] = "V";

            strSplitCommaParamFNO[5] = "SettNo";
            strSplitEqualsParamFNO[5] = LastSettNo;
            strFinalSplitFNO[5] = "V";

            strSplitCommaParamFNO[6] = "SettType";
            strSplitEqualsParamFNO[6] = LastSettType;
            strFinalSplitFNO[6] = "V";

            strSplitCommaParamFNO[7] = "SettDate";
            strSplitEqualsParamFNO[7] = GivenDate;
            strFinalSplitFNO[7] = "D";

            strSplitCommaParamFNO[8] = "User";
            strSplitEqualsParamFNO[8] = Session["UserID"].ToString();
            strFinalSplitFNO[8] = "I";

            GX.Save_Records(XMLPath, "Insert_TradeEntry", strSplitCommaParamFNO, strSplitEqualsParamFNO, strFinalSplitFNO, "PersonXML", "V");
        }
    }


    #endregion

    #region Load Saved Trades Into XML

    /// <summary>
    /// Loads saved trades from Fetch_TradeEntry for the session company, segment, financial year,
    /// settlement and NewDate, and passes each row to Add_XML as a staged row with EntryMode F.
    /// Rows whose EntryType is not CC, EC or CE are skipped; an empty result stages nothing.
    /// </summary>
    private void BindDataPage(string NewDate)
    {
        string LastSettNo = Session["LastSettNo"].ToString().Substring(0, 7);
        string LastSettType = Session["LastSettNo"].ToString().Substring(7, 1);

        string LastCompany = Session["LastCompany"].ToString();
        string UserSegment = Session["UserSegID"].ToString();
        DataTable dtSeg = oDBEngine.GetCompanyDetail(LastCompany, UserSegment);
        string segExcg = dtSeg.Rows[0][4].ToString();
        string exchSegment = segExcg + " - " + Seg;

        string[] strParamNames = { "Company", "SegmentID", "ExchangeSegmentID", "ExchangeSegmentName", "FinYear", "SettNo", "SettType", "SettDate", "User" };
        string[] strParamTypes = { "V", "I", "V", "V", "V", "I", "V", "D", "I" };
        string[] strParamValues = { Session["LastCompany"].ToString(), Session["UserSegID"].ToString(), Session["ExchangeSegmentID"].ToString(), exchSegment,
                                    Session["LastFinYear"].ToString().Trim(), LastSettNo, LastSettType, NewDate, Session["UserID"].ToString() };

        DataSet DsTrades = SQLProcedures.SelectProcedureArrDS("Fetch_TradeEntry", strParamNames, strParamTypes, strParamValues);

        if (DsTrades.Tables.Count > 0 && DsTrades.Tables[0].Rows.Count > 0)
        {
            string[] strNodes = { "FileUsingUserId", "UserID", "OrderNo", "TradeNo", "Instrument", "Quantity", "MarketRate", "BoughtFrom", "BoughtFromClient", "BoughtFromClientTCode", "SoldTo", "SoldToClient", "SoldToClientTCode", "Brokerage", "TradeCategory", "EffectiveDate", 
                                    "OrderNoD", "TradeNoD", "InstrumentD", "QuantityD", "MarketRateD", "BoughtFromD", "BoughtFromClientD", "BoughtFromClientTCodeD", "SoldToD", "SoldToClientD", "SoldToClientTCodeD", "BrokerageD", "TradeCategoryD", "EffectiveDateD", "BoughtFromClientHiddenValue", "SoldToClientHiddenValue", "InstrumentHiddenValue","BoughtFromClientHiddenValueD", "SoldToClientHiddenValueD",
                                    "EntryType","EntryMode","TransExchangeTradesID1","TransExchangeTradesID2","EditAvailability","DeleteAvailability"                                  
                                   };

            string[] strTypechk = { "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", 
                                    "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S",
                                    "S","S","S","S","S","S"
                                  };

            for (int i = 0; i < DsTrades.Tables[0].Rows.Count; i++)
            {
                DataRow drTrade = DsTrades.Tables[0].Rows[i];

                // Result columns are read by position from 1 to 25, with column 0 not read, so the
                // column order of the result set must match these indexes.
                string FileUsingUserId = drTrade[1].ToString();
                string OrderNo = drTrade[2].ToString();
                string TradeNo = drTrade[3].ToString();
                string Instrument = drTrade[4].ToString();
                string Quantity = drTrade[5].ToString();
                string MarketRate = drTrade[6].ToString();
                string BoughtFrom = drTrade[7].ToString();
                string BoughtFromClient = drTrade[8].ToString();
                string BoughtFromClientTCode = drTrade[9].ToString();
                string SoldTo = drTrade[10].ToString();
                string SoldToClient = drTrade[11].ToString();
                string SoldToClientTCode = drTrade[12].ToString();
                string Brokerage = drTrade[13].ToString();
                string TradeCategory = drTrade[14].ToString();
                string EffectiveDate = drTrade[15].ToString();
                string BoughtFromHidden = drTrade[16].ToString();
                string SoldToHidden = drTrade[17].ToString();
                string InstrumentHidden = drTrade[18].ToString();
                string BoughtFromHiddenD = drTrade[19].ToString();
                string SoldToHiddenD = drTrade[20].ToString();
                // Decides which of the three blocks below builds the staged row.
                string EntryType = drTrade[21].ToString();
                string TransExchangeTradesID1 = drTrade[22].ToString();
                string TransExchangeTradesID2 = drTrade[23].ToString();
                string EditAvailability = drTrade[24].ToString();
                string DeleteAvailability = drTrade[25].ToString();

                #region C <-> C

                if (EntryType == "CC")
                {
                    // Empty dates stay empty; others are rewritten as MM/dd/yyyy HH:mm:ss, and the
                    // edit form later reads EffectiveDateD back with Convert.ToDateTime.
                    string EffDate = EffectiveDate == "" ? EffectiveDate : Convert.ToDateTime(EffectiveDate).ToString("MM/dd/yyyy HH:mm:ss");

                    // FileUsingUserId comes from the database while UserID is the current user.
                    // For CC the display columns bracket both client names and leave BoughtFrom,
                    // SoldTo and both TCodes empty, as WriteIntoXML does for new rows.
                    string[] strNameValue = { FileUsingUserId, UserID, "[" + OrderNo + "]", "[" + TradeNo + "]", "[" + Instrument + "]", "[" + Quantity + "]", "[" + MarketRate + "]", "", "[" + BoughtFromClient + "]", "", "", "[" + SoldToClient + "]", "", "[" + Brokerage + "]", "[" + TradeCategory + "]", EffDate,
                                              OrderNo, TradeNo, Instrument, Quantity, MarketRate,
                                              BoughtFrom, BoughtFromClient, BoughtFromClientTCode,
                                              SoldTo, SoldToClient, SoldToClientTCode, Brokerage,
                                              TradeCategory, EffDate,
                                              BoughtFromHidden, SoldToHidden, InstrumentHidden,
                                              BoughtFromHiddenD, SoldToHiddenD,
                                              EntryType, "F", TransExchangeTradesID1, TransExchangeTradesID2, EditAvailability, DeleteAvailability
                                            };

                    GX.Add_XML(XMLPath, strNodes, strTypechk, strNameValue, "person");
                }

                #endregion C <-> C

                #region E<->C

                if (EntryType == "EC")
                {
                    string EffDate = EffectiveDate == "" ? EffectiveDate : Convert.ToDateTime(EffectiveDate).ToString("MM/dd/yyyy HH:mm:ss");

                    // EC display: BoughtFrom is bracketed while BoughtFromClient, its TCode and
                    // SoldTo stay empty, whereas new EC rows from WriteIntoXML carry the raw
                    // bought-from text in BoughtFromClient.
                    string[] strNameValue = { FileUsingUserId, UserID, "[" + OrderNo + "]", "[" + TradeNo + "]", "[" + Instrument + "]", "[" + Quantity + "]", "[" + MarketRate + "]", "[" + BoughtFrom + "]", "", "", "", "[" + SoldToClient + "]", "", "[" + Brokerage + "]", "[" + TradeCategory + "]", EffDate,
                                              OrderNo, TradeNo, Instrument, Quantity, MarketRate,
                                              BoughtFrom, BoughtFromClient, BoughtFromClientTCode,
                                              SoldTo, SoldToClient, SoldToClientTCode, Brokerage,
                                              TradeCategory, EffDate,
                                              BoughtFromHidden, SoldToHidden, InstrumentHidden,
                                              BoughtFromHiddenD, SoldToHiddenD,
                                              EntryType, "F", TransExchangeTradesID1, TransExchangeTradesID2, EditAvailability, DeleteAvailability
                                            };

                    GX.Add_XML(XMLPath, strNodes, strTypechk, strNameValue, "person");
                }

                #endregion E<->C

                #region C <-> E

                if (EntryType == "CE")
                {
                    string EffDate = EffectiveDate == "" ? EffectiveDate : Convert.ToDateTime(EffectiveDate).ToString("MM/dd/yyyy HH:mm:ss");

                    // CE display: BoughtFromClient and SoldTo are bracketed, while BoughtFrom,
                    // SoldToClient and both TCodes stay empty.
                    string[] strNameValue = { FileUsingUserId, UserID, "[" + OrderNo + "]", "[" + TradeNo + "]", "[" + Instrument + "]", "[" + Quantity + "]", "[" + MarketRate + "]", "", "[" + BoughtFromClient + "]", "", "[" + SoldTo + "]", "", "", "[" + Brokerage + "]", "[" + TradeCategory + "]", EffDate,
                                              OrderNo, TradeNo, Instrument, Quantity, MarketRate,
                                              BoughtFrom, BoughtFromClient, BoughtFromClientTCode,
                                              SoldTo, SoldToClient, SoldToClientTCode, Brokerage,
                                              TradeCategory, EffDate,
                                              BoughtFromHidden, SoldToHidden, InstrumentHidden,
                                              BoughtFromHiddenD, SoldToHiddenD,
                                              EntryType, "F", TransExchangeTradesID1, TransExchangeTradesID2, EditAvailability, DeleteAvailability
                                            };

                    GX.Add_XML(XMLPath, strNodes, strTypechk, strNameValue, "person");
                }

                #endregion C <-> E
            }
        }
    }

    /// <summary>
    /// Parameterless form that loads trades for the session settlement date; for any segment other
    /// than CM it does nothing.
    /// </summary>
    private void BindDataPage()
    {
        if (Seg == "CM")
        {
            BindDataPage(Session["StartdateFundsPayindate"].ToString().Split(',')[0]);
        }
    }

    #endregion


    #region Page Load

    /// <summary>
    /// Runs before every postback and callback: signs off when there is no user, resets the date
    /// pickers and session file state on the first visit, and binds the grid when XMLPath already
    /// names a file.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        string UserId = Convert.ToString(Session["UserID"]);
        // A missing user in Session makes the page run the client SignOff script and stop before
        // any Session value below is read.
        if (System.Web.HttpContext.Current.Session["userid"] == null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
            return;
        }
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");

        // The session value must parse as a date, or Convert.ToDateTime throws before the page can
        // load.
        TradeDateTime = Convert.ToDateTime(Session["StartdateFundsPayindate"].ToString().Split(',')[0]).ToString("yyyy-MM-dd");
        EffectiveDateTime = Convert.ToDateTime(Session["StartdateFundsPayindate"].ToString().Split(',')[0]).ToString("yyyy-MM-dd");        

        string LastCompany = Session["LastCompany"].ToString();
        string UserSegment = Session["UserSegID"].ToString();
        DataTable dtSeg = oDBEngine.GetCompanyDetail(LastCompany, UserSegment);
        // Seg is refreshed from column 5 of the company details on every request, before any
        // callback handler reads it.
        Seg = dtSeg.Rows[0][5].ToString();

        if (!IsPostBack)
        {
            // A first visit forgets the file path and mode left by any earlier visit in the same
            // session.
            Page_RefreshAllSessionOrHiddenField();

            // CM opens on the session settlement date, other segments on the server date from
            // GetDate.
            if (Seg == "CM")
            {
                TradeDt.Date = Convert.ToDateTime(TradeDateTime);
                EffectiveDt.Date = Convert.ToDateTime(EffectiveDateTime);
            }
            else
            {
                TradeDt.Date = oDBEngine.GetDate();
                EffectiveDt.Date = oDBEngine.GetDate();
            }
        }

        #region Bind XML data


        // Lets postbacks and callbacks redraw the staged rows of the current file before the event
        // handlers run.
        if (File.Exists(HttpContext.Current.Server.MapPath(XMLPath)) == true)
        {
            BindXmlWithGV();
        }

        #endregion

    }

    #endregion

    #region Refresh all session when page reload

    /// <summary>
    /// Clears the Session keys behind XMLPath and PModeType.
    /// </summary>
    private void Page_RefreshAllSessionOrHiddenField()
    {
        Session["TradeEntry_XMLPATH"] = null;
        Session["ModeType"] = null;

    }

    #endregion

    #region XML specialized for date/Gv Bind

    /// <summary>
    /// Same binding as BindXmlWithGV for an explicit path, but ViewState dsExport is left as it
    /// was.
    /// </summary>
    private void BindXMLwthGvForDate(string XmlPathDate)
    {
        DataSet Ds_XMlTrades = new DataSet();

        if (File.Exists(HttpContext.Current.Server.MapPath(XmlPathDate)) == true)
        {
            Ds_XMlTrades.ReadXml(Server.MapPath(XmlPathDate));
            if (Ds_XMlTrades.Tables[0].Rows.Count > 0)
            {
                oAx.BindGrid(GvBindXml, Ds_XMlTrades, "Desc", "RowId");
            }
            else
            {
                oAx.BindGrid(GvBindXml);
            }

        }
        else
        {
            oAx.BindGrid(GvBindXml);
        }
    }

    #endregion



    #region GvBind Event

    /// <summary>
    /// Handles every grid callback. Items after the first depend on the mode: Edit, Refresh, Save
    /// and date send a yyyy-MM-dd date second; date adds an alert mode; ok and BtnOk send alert
    /// mode, date, buy item, buy type, sell item and sell type, and BtnOk adds a mode-selection
    /// flag and the Add or Edit mode. Each call that completes ends by setting cpdata.
    /// </summary>
    protected void GvBindXml_CustomCallback(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewCustomCallbackEventArgs e)
    {
        #region Update Message Remove

        // Reset so the client sees only the flags set by this callback.
        GvBindXml.JSProperties["cpUpdateAlrt"] = null;
        GvBindXml.JSProperties["cpComboModeChange"] = null;
        GvBindXml.JSProperties["cpGiveMsg"] = null;
        GvBindXml.JSProperties["cpDataSave"] = null;
        GvBindXml.JSProperties["cpCancelEdit"] = null;
        GvBindXml.JSProperties["cpdata"] = null;
        GvBindXml.JSProperties["cpEntryAdded"] = null;
        GvBindXml.JSProperties["cpExpiryDate"] = null;




        #endregion

        string UserSegment = Session["UserSegID"].ToString();
        string BindDay = string.Empty;
        string BindMonth = string.Empty;
        string BindYear = string.Empty;


        string Data = e.Parameters;

        // A parameter string without '~' fails on the next lines, since item 1 is read
        // unconditionally.
        string[] ParameterItems = Data.Split('~');

        string CallMode = ParameterItems[0];
        string GivenDate = ParameterItems[1].Trim();
        // The date arrives as yyyy-MM-dd: after splitting on '-', item 0 is the year and item 2
        // the day. GivenBindDate becomes dd-MM-yyyy, and the three parts stay in locals for the
        // yyyyMMdd file suffix built in the date branch.
        if (CallMode == "Edit" || CallMode == "Refresh" || CallMode == "Save" || CallMode == "date")
        {
            if (GivenDate != null && GivenDate != "")
            {
                string[] SplitGivenBindDate = GivenDate.Split('-');
                BindDay = SplitGivenBindDate[2].Trim();
                BindMonth = SplitGivenBindDate[1].Trim();
                BindYear = SplitGivenBindDate[0].Trim();

                GivenBindDate = BindDay + "-" + BindMonth + "-" + BindYear;

            }
        }
        // IsProductExpired on the trade date returns text split on '~'; when its first part is
        // true the second part is sent as cpExpiryDate and nothing is staged, otherwise the form
        // becomes a staged row and cpEntryAdded is T.
        if (CallMode == "Bind")
        {
            GenericMethod goGenericMethod = new GenericMethod();
            string isExpired = goGenericMethod.IsProductExpired(TradeDt.Date);
            string[] strSplit = isExpired.Split('~');
            if (strSplit[0] == "true")
            {
                GvBindXml.JSProperties["cpExpiryDate"] = strSplit[1];
            }
            else
            {
                WriteIntoXML();
                BindXmlWithGV();
                GvBindXml.JSProperties["cpEntryAdded"] = "T";
            }
          
        }
        else if (CallMode == "EditBind")
        {
            PModeType = "Add";
            if (Seg == "CM")
            {
                XMLPath = "../Documents/TDE_" + UserSegment + Convert.ToDateTime(Session["StartdateFundsPayindate"].ToString().Split(',')[0]).ToString("yyyyMMdd");
            }
            else
            {
                XMLPath = "../Documents/TDE_" + UserSegment + Convert.ToDateTime(TradeDt.Value).ToString("yyyyMMdd");
            }
            if (File.Exists(HttpContext.Current.Server.MapPath(XMLPath)) == true)
            {
                BindXMLwthGvForDate(XMLPath);

                DataSet GetSearchDateEntry = new DataSet();

                GetSearchDateEntry.ReadXml(Server.MapPath(XMLPath));

                if (GetSearchDateEntry.Tables.Count > 0 && GetSearchDateEntry.Tables[0].Rows.Count > 0)
                {
                    string xUser = GetSearchDateEntry.Tables[0].Rows[0]["UserID"].ToString();
                    string XMode = GetSearchDateEntry.Tables[0].Rows[0]["EntryMode"].ToString();

                    if (xUser == UserID)
                    {
                        string str = EntryDetailInsideFile();

                        GvBindXml.JSProperties["cpFreshBinding"] = "F~" + str;
                    }
                    else
                    {
                        // GetFieldValue returns a two-dimensional array; [0, 0] is its first cell,
                        // the trimmed user name with the login in brackets.
                        GvBindXml.JSProperties["cpFreshBinding"] = "T~" + oDBEngine.GetFieldValue("tbl_master_user", "Ltrim(Rtrim(USER_NAME))+' ['+user_loginId+']'", "User_ID=" + xUser, 1)[0, 0];
                    }

                   
                }
            }
        }
        else if (CallMode == "AddBind")
        {
            if (Seg == "CM")
            {
                XMLPath = "../Documents/TD_" + UserSegment + UserID + Convert.ToDateTime(Session["StartdateFundsPayindate"].ToString().Split(',')[0]).ToString("yyyyMMdd");
            }
            else
            {
                XMLPath = "../Documents/TD_" + UserSegment + UserID + Convert.ToDateTime(TradeDt.Value).ToString("yyyyMMdd");
            }

            BindXmlWithGV();
            GvBindXml.JSProperties["cpComboModeChange"] = "T";
            ComboMode.Text = "Add Entry";
            ComboMode.ValueField = "Add";
            AddShow = "Add";
        }
        else if (CallMode == "Discard")
        {
            DiscardDataXML();
        }
        else if (CallMode == "Refresh")
        {
            DiscardDataXML();
            if (Seg == "CM")
            {
                BindDataPage();
            }
            else
            {
                BindDataPage(GivenBindDate);
            }

            BindXmlWithGV();

        }
        else if (CallMode == "Save")
        {
            SaveDataOfXML(GivenBindDate);
            GvBindXml.JSProperties["cpDataSave"] = "S";
            DiscardDataXML();
        }
        else if (CallMode == "Update")
        {

            GvBindXml.JSProperties["cpUpdate"] = "T";
            GvBindXml.JSProperties["cpEdit"] = null;

            GvBindXml.JSProperties["cpEditAvl"] = null;
            string checkforUPdate = "F";


            // Index is the 1-based visible position of the edited row, sent to Update_XML as text
            // together with the row's RowID.
            int EditingRowNumber = GvBindXml.EditingRowVisibleIndex + 1;
            var Index = EditingRowNumber.ToString();

            String rowID = GvBindXml.GetRowValues(GvBindXml.EditingRowVisibleIndex, "RowID").ToString();

            ASPxTextBox TxtOrderNoUpdate = (ASPxTextBox)GvBindXml.FindEditFormTemplateControl("TxtOrderNoE");
            ASPxTextBox TxtTradeNoUpdate = (ASPxTextBox)GvBindXml.FindEditFormTemplateControl("TxtTradeNoE");

            TextBox TxtInstrumentUpdate = (TextBox)GvBindXml.FindEditFormTemplateControl("TxtInstrumentE");

            ASPxTextBox TxtQuantityUpdate = (ASPxTextBox)GvBindXml.FindEditFormTemplateControl("TxtQuantityE");
            ASPxTextBox TxtMarketRateUpdate = (ASPxTextBox)GvBindXml.FindEditFormTemplateControl("TxtMarketRateE");

            TextBox TxtBoughtFromUpdate = (TextBox)GvBindXml.FindEditFormTemplateControl("TxtBoughtFromE");
            TextBox TxtSoldToUpdate = (TextBox)GvBindXml.FindEditFormTemplateControl("TxtSoldToE");

            ASPxTextBox TxtTCodeFromUpdate = (ASPxTextBox)GvBindXml.FindEditFormTemplateControl("TxtTCodeFromE");
            ASPxTextBox TxtTCodeToUpdate = (ASPxTextBox)GvBindXml.FindEditFormTemplateControl("TxtTCodeToE");
            ASPxTextBox TxtTradeCtgUpdate = (ASPxTextBox)GvBindXml.FindEditFormTemplateControl("TxtTradeCtgE");

            ASPxDateEdit EffectiveDtUpdate = (ASPxDateEdit)GvBindXml.FindEditFormTemplateControl("EffectiveDtE");

            HiddenField TxtBoughtFromHiddenDialogUpdate = (HiddenField)GvBindXml.FindEditFormTemplateControl("TxtBoughtFromE_hidden");
            HiddenField TxtSoldToHiddenDialogUpdate = (HiddenField)GvBindXml.FindEditFormTemplateControl("TxtSoldToE_hidden");
            HiddenField TxtInstrumentHiddenDialogUpdate = (HiddenField)GvBindXml.FindEditFormTemplateControl("TxtInstrumentE_hidden");

            ASPxComboBox ComboBoughtFromUpdate = (ASPxComboBox)GvBindXml.FindEditFormTemplateControl("ComboBoughtFromE");
            ASPxComboBox ComboSoldToUpdate = (ASPxComboBox)GvBindXml.FindEditFormTemplateControl("ComboSoldToE");
            ASPxComboBox ComboBrokerageUpdate = (ASPxComboBox)GvBindXml.FindEditFormTemplateControl("ComboBrokerageE");

            ASPxTextBox EntryModeTxt = (ASPxTextBox)GvBindXml.FindEditFormTemplateControl("EntryModeTxt");
            ASPxTextBox TransExchangeTradesID1Txt = (ASPxTextBox)GvBindXml.FindEditFormTemplateControl("TransExchangeTradesID1Txt");
            ASPxTextBox TransExchangeTradesID2Txt = (ASPxTextBox)GvBindXml.FindEditFormTemplateControl("TransExchangeTradesID2Txt");

            ASPxTextBox EditAvailability = (ASPxTextBox)GvBindXml.FindEditFormTemplateControl("EditAvailability");
            string MyEntryMode = EntryModeTxt.Text;
            string MyEditAvail = EditAvailability.Text;

            

            if (MyEditAvail == "NoEdit")
            {
                GvBindXml.JSProperties["cpEditAvl"] = "NE";
                GvBindXml.CancelEdit();
            }
            else
            {
                // The outer test only decides whether to look closer; the inner checks then set
                // cpGiveMsg per field. Each failing check overwrites the message, so the client
                // sees the last one in the order Bt, St, It, Qt, Mr, and any failure sets
                // checkforUPdate to T, which blocks the write.
                if (TxtBoughtFromUpdate.Text == "" || TxtBoughtFromUpdate.Text == "Enter Client Detail" || TxtBoughtFromUpdate.Text == "" || TxtBoughtFromHiddenDialogUpdate.Value == "" || TxtBoughtFromUpdate.Text == "No Record Found" || TxtSoldToUpdate.Text == "" || TxtSoldToUpdate.Text == "" || TxtSoldToUpdate.Text == "Enter Client Detail" || TxtSoldToHiddenDialogUpdate.Value == "" || TxtSoldToUpdate.Text == "No Record Found" || TxtInstrumentUpdate.Text == "" || TxtInstrumentHiddenDialogUpdate.Value == "" || TxtInstrumentUpdate.Text == "No Record Found" || TxtQuantityUpdate.Text == "0.00" || TxtMarketRateUpdate.Text == "0.00")
                {
                    // Bought-from text is checked when Client or Broker is chosen, sold-to text
                    // only when Client is chosen.
                    if (ComboBoughtFromUpdate.Text == "Client" || ComboBoughtFromUpdate.Text == "Broker")
                    {
                        if (TxtBoughtFromUpdate.Text == "" || TxtBoughtFromUpdate.Text == "Enter Client Detail" || TxtBoughtFromHiddenDialogUpdate.Value == "" || TxtBoughtFromUpdate.Text == "No Record Found")
                        {
                            GvBindXml.JSProperties["cpGiveMsg"] = "Bt";
                            TxtBoughtFromUpdate.Text = "";
                            TxtBoughtFromUpdate.Focus();
                            checkforUPdate = "T";
                        }
                    }
                    if (ComboSoldToUpdate.Text == "Client")
                    {
                        if (TxtSoldToUpdate.Text == "" || TxtSoldToUpdate.Text == "Enter Client Detail" || TxtSoldToHiddenDialogUpdate.Value == "" || TxtSoldToUpdate.Text == "No Record Found")
                        {
                            GvBindXml.JSProperties["cpGiveMsg"] = "St";
                            TxtSoldToUpdate.Text = "";
                            TxtSoldToUpdate.Focus();
                            checkforUPdate = "T";
                        }
                    }

                    if (TxtInstrumentUpdate.Text == "" || TxtInstrumentHiddenDialogUpdate.Value == "" || TxtInstrumentUpdate.Text == "No Record Found")
                    {
                        GvBindXml.JSProperties["cpGiveMsg"] = "It";
                        TxtInstrumentUpdate.Text = "";
                        TxtInstrumentUpdate.Focus();
                        checkforUPdate = "T";
                    }

                    // Quantity and market rate count as missing only when their text is exactly
                    // 0.00.
                    if (TxtQuantityUpdate.Text == "0.00")
                    {
                        GvBindXml.JSProperties["cpGiveMsg"] = "Qt";
                        TxtQuantityUpdate.Focus();
                        checkforUPdate = "T";
                    }
                    if (TxtMarketRateUpdate.Text == "0.00")
                    {
                        GvBindXml.JSProperties["cpGiveMsg"] = "Mr";
                        TxtMarketRateUpdate.Focus();
                        checkforUPdate = "T";
                    }
                }


                #region C <-> C

                // Only a form with no failed checks is written; blank order and trade numbers
                // become 0 as in WriteIntoXML.
                if (checkforUPdate == "F")
                {
                    if (TxtOrderNoUpdate.Text.Trim() == "")
                    {
                        TxtOrderNoUpdate.Text = "0";
                    }
                    if (TxtTradeNoUpdate.Text.Trim() == "")
                    {
                        TxtTradeNoUpdate.Text = "0";
                    }
                    
                    // Rows that came from the database (F) or were already edited (E) are written
                    // with mode E; new rows keep A. The arrays in this branch have 39 entries,
                    // leaving out EditAvailability and DeleteAvailability.
                    if (MyEntryMode == "F" || MyEntryMode == "E")
                    {
                        // Same counterparty split as WriteIntoXML; with Exchange on both sides the
                        // EC and CE blocks both write the same row in turn.
                        if (ComboBoughtFromUpdate.Text == "Client" && ComboSoldToUpdate.Text == "Client" || ComboBoughtFromUpdate.Text == "Broker" && ComboSoldToUpdate.Text == "Client" || ComboBoughtFromUpdate.Text == "Client" && ComboSoldToUpdate.Text == "Broker")
                        {
                            string[] strNodes = { "FileUsingUserId", "UserID", "OrderNo", "TradeNo", "Instrument", "Quantity", "MarketRate", "BoughtFrom", "BoughtFromClient", "BoughtFromClientTCode", "SoldTo", "SoldToClient", "SoldToClientTCode", "Brokerage", "TradeCategory", "EffectiveDate",
                                                    "OrderNoD", "TradeNoD", "InstrumentD", "QuantityD", "MarketRateD", "BoughtFromD", "BoughtFromClientD", "BoughtFromClientTCodeD", "SoldToD", "SoldToClientD", "SoldToClientTCodeD", "BrokerageD", "TradeCategoryD", "EffectiveDateD", "BoughtFromClientHiddenValue", "SoldToClientHiddenValue", "InstrumentHiddenValue","BoughtFromClientHiddenValueD", "SoldToClientHiddenValueD",
                                                    "EntryType","EntryMode","TransExchangeTradesID1","TransExchangeTradesID2"                          
                                            };

                            string[] strTypechk = { "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", 
                                                    "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S",
                                                    "S","S","S","S"
                                                  };



                            string[] strNameValue = { UserID, UserID, "[" + TxtOrderNoUpdate.Text + "]", "[" + TxtTradeNoUpdate.Text + "]", "[" + TxtInstrumentUpdate.Text + "]", "[" + TxtQuantityUpdate.Text.ToString() + "]", "[" + TxtMarketRateUpdate.Text.ToString() + "]", "", "[" + TxtBoughtFromUpdate.Text + "]", "","","[" + TxtSoldToUpdate.Text + "]","","[" + ComboBrokerageUpdate.Text + "]", "[" + TxtTradeCtgUpdate.Text + "]", "" + EffectiveDtUpdate.Date + "",
                                      "" + TxtOrderNoUpdate.Text + "",""+TxtTradeNoUpdate.Text + "",""+TxtInstrumentUpdate.Text + "",""+TxtQuantityUpdate.Text + ""
                                      ,""+TxtMarketRateUpdate.Text + "",
                                      ""+ComboBoughtFromUpdate.Text+"",""+TxtBoughtFromUpdate.Text+"",""+TxtTCodeFromUpdate.Text+"",
                                      ""+ComboSoldToUpdate.Text+"",""+TxtSoldToUpdate.Text+"",""+TxtTCodeToUpdate.Text+"",
                                       ""+ComboBrokerageUpdate.Text+"",""+TxtTradeCtgUpdate.Text+"","" + EffectiveDtUpdate.Date + "",
                                      ""+TxtBoughtFromHiddenDialogUpdate.Value+"",""+TxtSoldToHiddenDialogUpdate.Value+"",""+TxtInstrumentHiddenDialogUpdate.Value+"",
                                      ""+TxtBoughtFromHiddenDialogUpdate.Value.ToString().Split('~')[2]+"",""+TxtSoldToHiddenDialogUpdate.Value.ToString().Split('~')[2]+"",
                                      "CC","E",""+TransExchangeTradesID1Txt.Text+"",""+TransExchangeTradesID2Txt.Text+""                          
                                    };


                            GX.Update_XML(XMLPath, strNodes, strTypechk, strNameValue, "person", Index, rowID);
                            // Closes the edit form after the write; the grid is then rebound from
                            // the file.
                            GvBindXml.CancelEdit();
                            GvBindXml.JSProperties["cpUpdateAlrt"] = "U";//alert to be shown on update


                            BindXmlWithGV();
                        }
                        #endregion C <-> C

                        #region E<->C

                        if (ComboBoughtFromUpdate.Text == "Exchange")
                        {
                            string[] strNodes = { "FileUsingUserId", "UserID", "OrderNo", "TradeNo", "Instrument", "Quantity", "MarketRate", "BoughtFrom", "BoughtFromClient", "BoughtFromClientTCode", "SoldTo", "SoldToClient", "SoldToClientTCode", "Brokerage", "TradeCategory", "EffectiveDate", 
                                    "OrderNoD", "TradeNoD", "InstrumentD", "QuantityD", "MarketRateD", "BoughtFromD", "BoughtFromClientD", "BoughtFromClientTCodeD", "SoldToD", "SoldToClientD", "SoldToClientTCodeD", "BrokerageD", "TradeCategoryD", "EffectiveDateD", "BoughtFromClientHiddenValue", "SoldToClientHiddenValue", "InstrumentHiddenValue","BoughtFromClientHiddenValueD", "SoldToClientHiddenValueD",
                                    "EntryType","EntryMode","TransExchangeTradesID1","TransExchangeTradesID2"                          
                                   };

                            string[] strTypechk = { "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", 
                                                    "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S",
                                                    "S","S","S","S"
                                                  };



                            // For EC the bought-from client text, its TCode and
                            // BoughtFromClientHiddenValue are cleared, while
                            // BoughtFromClientHiddenValueD keeps the whole hidden value.
                            string[] strNameValue = { UserID, UserID, "[" + TxtOrderNoUpdate.Text + "]", "[" + TxtTradeNoUpdate.Text + "]", "[" + TxtInstrumentUpdate.Text + "]", "[" + TxtQuantityUpdate.Text.ToString() + "]", "[" + TxtMarketRateUpdate.Text.ToString() + "]", "["+ComboBoughtFromUpdate.Text+"]", "", "", "", "[" + TxtSoldToUpdate.Text + "]", "", "[" + ComboBrokerageUpdate.Text + "]", "[" + TxtTradeCtgUpdate.Text + "]", "" + EffectiveDtUpdate.Date + "",
                                      "" + TxtOrderNoUpdate.Text + "",""+TxtTradeNoUpdate.Text + "",""+TxtInstrumentUpdate.Text + "",""+TxtQuantityUpdate.Text + ""
                                      ,""+TxtMarketRateUpdate.Text + "",
                                      ""+ComboBoughtFromUpdate.Text+"","","",
                                      ""+ComboSoldToUpdate.Text+"",""+TxtSoldToUpdate.Text+"",""+TxtTCodeToUpdate.Text+"",
                                      ""+ComboBrokerageUpdate.Text+"",""+TxtTradeCtgUpdate.Text+"","" + EffectiveDtUpdate.Date + "",
                                      "",""+TxtSoldToHiddenDialogUpdate.Value+"",""+TxtInstrumentHiddenDialogUpdate.Value+"",
                                      ""+TxtBoughtFromHiddenDialogUpdate.Value+"",""+TxtSoldToHiddenDialogUpdate.Value.ToString().Split('~')[2]+"",
                                      "EC","E",""+TransExchangeTradesID1Txt.Text+"",""+TransExchangeTradesID2Txt.Text+""
                                         };


                            GX.Update_XML(XMLPath, strNodes, strTypechk, strNameValue, "person", Index, rowID);

                            GvBindXml.CancelEdit();
                            GvBindXml.JSProperties["cpUpdateAlrt"] = "U";//alert to be shown on update


                            BindXmlWithGV();


                        }

                        #endregion E<->C

                        #region C <-> E

                        if (ComboSoldToUpdate.Text == "Exchange")
                        {
                            string[] strNodes = { "FileUsingUserId", "UserID", "OrderNo", "TradeNo", "Instrument", "Quantity", "MarketRate", "BoughtFrom", "BoughtFromClient", "BoughtFromClientTCode", "SoldTo", "SoldToClient", "SoldToClientTCode", "Brokerage", "TradeCategory", "EffectiveDate", 
                                    "OrderNoD", "TradeNoD", "InstrumentD", "QuantityD", "MarketRateD", "BoughtFromD", "BoughtFromClientD", "BoughtFromClientTCodeD", "SoldToD", "SoldToClientD", "SoldToClientTCodeD", "BrokerageD", "TradeCategoryD", "EffectiveDateD", "BoughtFromClientHiddenValue", "SoldToClientHiddenValue", "InstrumentHiddenValue","BoughtFromClientHiddenValueD", "SoldToClientHiddenValueD",
                                    "EntryType","EntryMode","TransExchangeTradesID1","TransExchangeTradesID2"                          
                                   };

                            string[] strTypechk = { "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", 
                                                    "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S",
                                                    "S","S","S","S"
                                                  };



                            // For CE the sold-to client text, its TCode and
                            // SoldToClientHiddenValue are cleared, while SoldToClientHiddenValueD
                            // keeps the whole hidden value.
                            string[] strNameValue = { UserID, UserID, "[" + TxtOrderNoUpdate.Text + "]", "[" + TxtTradeNoUpdate.Text + "]", "[" + TxtInstrumentUpdate.Text + "]", "[" + TxtQuantityUpdate.Text.ToString() + "]", "[" + TxtMarketRateUpdate.Text.ToString() + "]", "", "[" + TxtBoughtFromUpdate.Text + "]", "", "["+ComboSoldToUpdate.Text+"]", "", "", "[" + ComboBrokerageUpdate.Text + "]", "[" + TxtTradeCtgUpdate.Text + "]", "" + EffectiveDtUpdate.Date + "",
                                      "" + TxtOrderNoUpdate.Text + "",""+TxtTradeNoUpdate.Text + "",""+TxtInstrumentUpdate.Text + "",""+TxtQuantityUpdate.Text + ""
                                      ,""+TxtMarketRateUpdate.Text + "",
                                      ""+ComboBoughtFromUpdate.Text+"",""+TxtBoughtFromUpdate.Text+"",""+TxtTCodeFromUpdate.Text+"",
                                      ""+ComboSoldToUpdate.Text+"","","",
                                       ""+ComboBrokerageUpdate.Text+"",""+TxtTradeCtgUpdate.Text+"","" + EffectiveDtUpdate.Date + "",
                                      ""+TxtBoughtFromHiddenDialogUpdate.Value+"","",""+TxtInstrumentHiddenDialogUpdate.Value+"",
                                      ""+TxtBoughtFromHiddenDialogUpdate.Value.ToString().Split('~')[2]+"",""+TxtSoldToHiddenDialogUpdate.Value+"",
                                      "CE","E",""+TransExchangeTradesID1Txt.Text+"",""+TransExchangeTradesID2Txt.Text+""
                                   };


                            GX.Update_XML(XMLPath, strNodes, strTypechk, strNameValue, "person", Index, rowID);
                            GvBindXml.CancelEdit();
                            GvBindXml.JSProperties["cpUpdateAlrt"] = "U";//alert to be shown on update


                            BindXmlWithGV();
                        }

                        #endregion C <-> E
                    }
                    else
                    {
                        // New rows go through the same three blocks but keep EntryMode A, so they
                        // still show and count as unsaved.
                        if (ComboBoughtFromUpdate.Text == "Client" && ComboSoldToUpdate.Text == "Client" || ComboBoughtFromUpdate.Text == "Broker" && ComboSoldToUpdate.Text == "Client" || ComboBoughtFromUpdate.Text == "Client" && ComboSoldToUpdate.Text == "Broker")
                        {
                            string[] strNodes = { "FileUsingUserId", "UserID", "OrderNo", "TradeNo", "Instrument", "Quantity", "MarketRate", "BoughtFrom", "BoughtFromClient", "BoughtFromClientTCode", "SoldTo", "SoldToClient", "SoldToClientTCode", "Brokerage", "TradeCategory", "EffectiveDate",
                                                    "OrderNoD", "TradeNoD", "InstrumentD", "QuantityD", "MarketRateD", "BoughtFromD", "BoughtFromClientD", "BoughtFromClientTCodeD", "SoldToD", "SoldToClientD", "SoldToClientTCodeD", "BrokerageD", "TradeCategoryD", "EffectiveDateD", "BoughtFromClientHiddenValue", "SoldToClientHiddenValue", "InstrumentHiddenValue","BoughtFromClientHiddenValueD", "SoldToClientHiddenValueD",
                                                    "EntryType","EntryMode","TransExchangeTradesID1","TransExchangeTradesID2"                          
                                            };

                            string[] strTypechk = { "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", 
                                                    "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S",
                                                    "S","S","S","S"
                                                  };

                            string[] strNameValue = { UserID, UserID, "[" + TxtOrderNoUpdate.Text + "]", "[" + TxtTradeNoUpdate.Text + "]", "[" + TxtInstrumentUpdate.Text + "]", "[" + TxtQuantityUpdate.Text.ToString() + "]", "[" + TxtMarketRateUpdate.Text.ToString() + "]", "", "[" + TxtBoughtFromUpdate.Text + "]", "","","[" + TxtSoldToUpdate.Text + "]","","[" + ComboBrokerageUpdate.Text + "]", "[" + TxtTradeCtgUpdate.Text + "]", "" + EffectiveDtUpdate.Date + "",
                                      "" + TxtOrderNoUpdate.Text + "",""+TxtTradeNoUpdate.Text + "",""+TxtInstrumentUpdate.Text + "",""+TxtQuantityUpdate.Text + ""
                                      ,""+TxtMarketRateUpdate.Text + "",
                                      ""+ComboBoughtFromUpdate.Text+"",""+TxtBoughtFromUpdate.Text+"",""+TxtTCodeFromUpdate.Text+"",
                                      ""+ComboSoldToUpdate.Text+"",""+TxtSoldToUpdate.Text+"",""+TxtTCodeToUpdate.Text+"",
                                       ""+ComboBrokerageUpdate.Text+"",""+TxtTradeCtgUpdate.Text+"","" + EffectiveDtUpdate.Date + "",
                                      ""+TxtBoughtFromHiddenDialogUpdate.Value+"",""+TxtSoldToHiddenDialogUpdate.Value+"",""+TxtInstrumentHiddenDialogUpdate.Value+"",
                                      ""+TxtBoughtFromHiddenDialogUpdate.Value.ToString().Split('~')[2]+"",""+TxtSoldToHiddenDialogUpdate.Value.ToString().Split('~')[2]+"",
                                      "CC","A",""+TransExchangeTradesID1Txt.Text+"",""+TransExchangeTradesID2Txt.Text+""                          
                                    };

                            GX.Update_XML(XMLPath, strNodes, strTypechk, strNameValue, "person", Index, rowID);
                            GvBindXml.CancelEdit();
                            GvBindXml.JSProperties["cpUpdateAlrt"] = "U";//alert to be shown on update

                            BindXmlWithGV();
                        }

                        if (ComboBoughtFromUpdate.Text == "Exchange")
                        {
                            string[] strNodes = { "FileUsingUserId", "UserID", "OrderNo", "TradeNo", "Instrument", "Quantity", "MarketRate", "BoughtFrom", "BoughtFromClient", "BoughtFromClientTCode", "SoldTo", "SoldToClient", "SoldToClientTCode", "Brokerage", "TradeCategory", "EffectiveDate", 
                                    "OrderNoD", "TradeNoD", "InstrumentD", "QuantityD", "MarketRateD", "BoughtFromD", "BoughtFromClientD", "BoughtFromClientTCodeD", "SoldToD", "SoldToClientD", "SoldToClientTCodeD", "BrokerageD", "TradeCategoryD", "EffectiveDateD", "BoughtFromClientHiddenValue", "SoldToClientHiddenValue", "InstrumentHiddenValue","BoughtFromClientHiddenValueD", "SoldToClientHiddenValueD",
                                    "EntryType","EntryMode","TransExchangeTradesID1","TransExchangeTradesID2"                          
                                   };

                            string[] strTypechk = { "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", 
                                                    "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S",
                                                    "S","S","S","S"
                                                  };

                            string[] strNameValue = { UserID, UserID, "[" + TxtOrderNoUpdate.Text + "]", "[" + TxtTradeNoUpdate.Text + "]", "[" + TxtInstrumentUpdate.Text + "]", "[" + TxtQuantityUpdate.Text.ToString() + "]", "[" + TxtMarketRateUpdate.Text.ToString() + "]", "["+ComboBoughtFromUpdate.Text+"]", "", "", "", "[" + TxtSoldToUpdate.Text + "]", "", "[" + ComboBrokerageUpdate.Text + "]", "[" + TxtTradeCtgUpdate.Text + "]", "" + EffectiveDtUpdate.Date + "",
                                      "" + TxtOrderNoUpdate.Text + "",""+TxtTradeNoUpdate.Text + "",""+TxtInstrumentUpdate.Text + "",""+TxtQuantityUpdate.Text + ""
                                      ,""+TxtMarketRateUpdate.Text + "",
                                      ""+ComboBoughtFromUpdate.Text+"","","",
                                      ""+ComboSoldToUpdate.Text+"",""+TxtSoldToUpdate.Text+"",""+TxtTCodeToUpdate.Text+"",
                                      ""+ComboBrokerageUpdate.Text+"",""+TxtTradeCtgUpdate.Text+"","" + EffectiveDtUpdate.Date + "",
                                      "",""+TxtSoldToHiddenDialogUpdate.Value+"",""+TxtInstrumentHiddenDialogUpdate.Value+"",
                                      ""+TxtBoughtFromHiddenDialogUpdate.Value+"",""+TxtSoldToHiddenDialogUpdate.Value.ToString().Split('~')[2]+"",
                                      "EC","A",""+TransExchangeTradesID1Txt.Text+"",""+TransExchangeTradesID2Txt.Text+""
                                         };

                            GX.Update_XML(XMLPath, strNodes, strTypechk, strNameValue, "person", Index, rowID);
                            GvBindXml.CancelEdit();
                            GvBindXml.JSProperties["cpUpdateAlrt"] = "U";//alert to be shown on update

                            BindXmlWithGV();
                        }

                        if (ComboSoldToUpdate.Text == "Exchange")
                        {
                            string[] strNodes = { "FileUsingUserId", "UserID", "OrderNo", "TradeNo", "Instrument", "Quantity", "MarketRate", "BoughtFrom", "BoughtFromClient", "BoughtFromClientTCode", "SoldTo", "SoldToClient", "SoldToClientTCode", "Brokerage", "TradeCategory", "EffectiveDate", 
                                    "OrderNoD", "TradeNoD", "InstrumentD", "QuantityD", "MarketRateD", "BoughtFromD", "BoughtFromClientD", "BoughtFromClientTCodeD", "SoldToD", "SoldToClientD", "SoldToClientTCodeD", "BrokerageD", "TradeCategoryD", "EffectiveDateD", "BoughtFromClientHiddenValue", "SoldToClientHiddenValue", "InstrumentHiddenValue","BoughtFromClientHiddenValueD", "SoldToClientHiddenValueD",
                                    "EntryType","EntryMode","TransExchangeTradesID1","TransExchangeTradesID2"                          
                                   };

                            string[] strTypechk = { "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", 
                                                    "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S", "S",
                                                    "S","S","S","S"
                                                  };

                            string[] strNameValue = { UserID, UserID, "[" + TxtOrderNoUpdate.Text + "]", "[" + TxtTradeNoUpdate.Text + "]", "[" + TxtInstrumentUpdate.Text + "]", "[" + TxtQuantityUpdate.Text.ToString() + "]", "[" + TxtMarketRateUpdate.Text.ToString() + "]", "", "[" + TxtBoughtFromUpdate.Text + "]", "", "["+ComboSoldToUpdate.Text+"]", "", "", "[" + ComboBrokerageUpdate.Text + "]", "[" + TxtTradeCtgUpdate.Text + "]", "" + EffectiveDtUpdate.Date + "",
                                      "" + TxtOrderNoUpdate.Text + "",""+TxtTradeNoUpdate.Text + "",""+TxtInstrumentUpdate.Text + "",""+TxtQuantityUpdate.Text + ""
                                      ,""+TxtMarketRateUpdate.Text + "",
                                      ""+ComboBoughtFromUpdate.Text+"",""+TxtBoughtFromUpdate.Text+"",""+TxtTCodeFromUpdate.Text+"",
                                      ""+ComboSoldToUpdate.Text+"","","",
                                       ""+ComboBrokerageUpdate.Text+"",""+TxtTradeCtgUpdate.Text+"","" + EffectiveDtUpdate.Date + "",
                                      ""+TxtBoughtFromHiddenDialogUpdate.Value+"","",""+TxtInstrumentHiddenDialogUpdate.Value+"",
                                      ""+TxtBoughtFromHiddenDialogUpdate.Value.ToString().Split('~')[2]+"",""+TxtSoldToHiddenDialogUpdate.Value+"",
                                      "CE","A",""+TransExchangeTradesID1Txt.Text+"",""+TransExchangeTradesID2Txt.Text+""
                                   };

                            GX.Update_XML(XMLPath, strNodes, strTypechk, strNameValue, "person", Index, rowID);
                            GvBindXml.CancelEdit();
                            GvBindXml.JSProperties["cpUpdateAlrt"] = "U";//alert to be shown on update

                            BindXmlWithGV();
                        }
                    }
                    
                }

            }
        }

        // ContinueEdit only redraws the grid; CancelEdit clears the file-in-use flag.
        if (CallMode == "ContinueEdit")
        {
            BindXmlWithGV();
        }
        else if (CallMode == "CancelEdit")
        {
            GvBindXml.JSProperties["cpFileAlreadyUsedBy"] = null;
        }

        // Filled only for date, BtnOk and ok; for any other mode they stay null and the lookup,
        // product and mode-selection steps below are skipped.
        String AlertCallMode = null; string GivenTradeDate = null; string QuoteItem = null; string AjaxType = null; string SellClient = null; string SellAjaxType = null; string ModeChoose = null;
        if (CallMode == "date")
        {
            //this triggers if date is changed in tradedate
            GivenTradeDate = ParameterItems[1];
            AlertCallMode = ParameterItems[2];
        }
        else if (CallMode == "BtnOk")
        {
            // BtnOk needs at least nine items and ok at least seven; fewer makes an index read
            // throw. BtnOk also stores the Add or Edit mode in Session through PModeType.
            AlertCallMode = ParameterItems[1];
            GivenTradeDate = ParameterItems[2];
            QuoteItem = ParameterItems[3];
            AjaxType = ParameterItems[4];
            SellClient = ParameterItems[5];
            SellAjaxType = ParameterItems[6];
            ModeChoose = ParameterItems[7];
            PModeType = ParameterItems[8];
        }
        else if (CallMode == "ok")
        {

            AlertCallMode = ParameterItems[1];
            GivenTradeDate = ParameterItems[2];
            QuoteItem = ParameterItems[3];
            AjaxType = ParameterItems[4];
            SellClient = ParameterItems[5];
            SellAjaxType = ParameterItems[6];
        }


        // Builds the lookup text for whichever side needs a client or broker list. The buy side is
        // composed before the second showClientList call, since that call overwrites
        // CombinedClientQuery or CombinedBrokerQuery.
        if (QuoteItem == "Cl" || QuoteItem == "Brk" || SellClient == "Cl" || SellClient == "Brk")
        {
            //this is for buy & sell textbox
            showClientList(QuoteItem);
            if (AjaxType == "BoughtFrom")
            {
                if (QuoteItem == "Cl")
                {
                    // The quote escaping meant for JavaScript attributes is undone because this
                    // text travels in cpdata; WhichCall becomes Bought, so each entry reads
                    // 'Bought~tcode~internalId'.
                    CombinedClientQuery = CombinedClientQuery.Replace(@"\'", "'");
                    CombinedClientQuery = CombinedClientQuery.Replace("WhichCall", "Bought");
                    // The result is AjaxQuery@BoughtFrom@ followed by the lookup text.
                    BoughtFrmClientdata = "AjaxQuery@" + AjaxType + '@' + CombinedClientQuery;
                }
                if (QuoteItem == "Brk")
                {
                    CombinedBrokerQuery = CombinedBrokerQuery.Replace(@"\'", "'");
                    CombinedBrokerQuery = CombinedBrokerQuery.Replace("WhichCall", "Bought");
                    BoughtFrmClientdata = "AjaxQuery@" + AjaxType + '@' + CombinedBrokerQuery;
                }

            }

            showClientList(SellClient);
            if (SellAjaxType == "SoldTo")
            {
                if (SellClient == "Cl")
                {
                    // Same steps for the sell side with Sold and the AjaxQuerySold prefix; they
                    // work on the copy freshly written by the showClientList call just above.
                    CombinedClientQuery = CombinedClientQuery.Replace(@"\'", "'");
                    CombinedClientQuery = CombinedClientQuery.Replace("WhichCall", "Sold");
                    SoldToClientdata = "AjaxQuerySold@" + SellAjaxType + '@' + CombinedClientQuery;
                }
                if (SellClient == "Brk")
                {
                    CombinedBrokerQuery = CombinedBrokerQuery.Replace(@"\'", "'");
                    CombinedBrokerQuery = CombinedBrokerQuery.Replace("WhichCall", "Sold");
                    SoldToClientdata = "AjaxQuerySold@" + SellAjaxType + '@' + CombinedBrokerQuery;

                }
            }
        }

        // Pro asks for the instrument lookup for the trade date sent by the client. The date is
        // parsed with a day-month-year pattern and '-' as separator, text that does not parse
        // throws FormatException, and the lookup goes into Productdata as
        // AjaxQueryProduct@Product@ plus the query.
        if (AlertCallMode == "Pro")
        {
            System.Globalization.DateTimeFormatInfo dateInfo = new System.Globalization.DateTimeFormatInfo();
            dateInfo.ShortDatePattern = "dd/MM/yyyy";
            dateInfo.DateSeparator = "-";
            DateTime TradeDate = Convert.ToDateTime(GivenTradeDate, dateInfo);
            ShowInstrumentList(TradeDate);

            CombinedProductQuery = CombinedProductQuery.Replace(@"\'", "'");
            Productdata = "AjaxQueryProduct@" + "Product" + '@' + CombinedProductQuery;

            // A date change also rebinds the grid for the new date, depending on segment and Add
            // or Edit mode.
            if (CallMode == "date")
            {
                if (Seg == "CM")
                {
                 
                    if (PModeType == "Add")
                    {
                        //Its not changed for On Fly Loading Exchange Segment Data in Capital market
                    }
                    else if (PModeType == "Edit")
                    {
                        // CM Edit keeps the current XMLPath: an existing file is redrawn and its
                        // counts sent, otherwise saved trades for the session date are staged into
                        // it first and then bound.
                        if (File.Exists(HttpContext.Current.Server.MapPath(XMLPath)) == true)
                        {
                            BindXMLwthGvForDate(XMLPath);

                            string str = EntryDetailInsideFile();

                            GvBindXml.JSProperties["cpFreshBinding"] = "F~" + str;
                        }

                        if (File.Exists(HttpContext.Current.Server.MapPath(XMLPath)) == false)
                        {
                            BindDataPage();
                            BindXMLwthGvForDate(XMLPath);
                        }
                    }
                }

                else
                {
                    string ConvDT;

                    // yyyyMMdd built from the parts split out at the top; when no date was sent
                    // the parts are empty and the path ends at the user or segment id.
                    ConvDT = BindYear + BindMonth + BindDay;
                    if (PModeType == "Add")
                    {

                        // Add mode switches to this user's TD_ file for the new date, or shows no
                        // rows when that file does not exist yet.
                        XMLPath = "../Documents/TD_" + UserSegment + UserID + ConvDT;
                        if (File.Exists(HttpContext.Current.Server.MapPath(XMLPath)) == true)
                        {
                            BindXMLwthGvForDate(XMLPath);
                        }
                        if (File.Exists(HttpContext.Current.Server.MapPath(XMLPath)) == false)
                        {
                            oAx.BindGrid(GvBindXml);
                        }

                    }
                    else if (PModeType == "Edit")
                    {
                        // Edit mode switches to the shared TDE_ file for the new date and applies
                        // the same first-row ownership check as EditBind; when no file exists it
                        // stages the saved trades for GivenBindDate before binding.
                        XMLPath = "../Documents/TDE_" + UserSegment + ConvDT;

                        if (File.Exists(HttpContext.Current.Server.MapPath(XMLPath)) == true)
                        {
                            BindXMLwthGvForDate(XMLPath);

                            DataSet GetSearchDateEntry = new DataSet();

                            GetSearchDateEntry.ReadXml(Server.MapPath(XMLPath));

                            if (GetSearchDateEntry.Tables.Count > 0 && GetSearchDateEntry.Tables[0].Rows.Count > 0)
                            {
                                string xUser = GetSearchDateEntry.Tables[0].Rows[0]["UserID"].ToString();
                                string XMode = GetSearchDateEntry.Tables[0].Rows[0]["EntryMode"].ToString();

                                if (xUser == UserID)
                                {
                                    string str = EntryDetailInsideFile();

                                    GvBindXml.JSProperties["cpFreshBinding"] = "F~" + str;
                                }
                                else
                                {
                                    GvBindXml.JSProperties["cpFreshBinding"] = "T~" + oDBEngine.GetFieldValue("tbl_master_user", "Ltrim(Rtrim(USER_NAME))+' ['+user_loginId+']'", "User_ID=" + xUser, 1)[0, 0];
                                }

                            }
                        }
                        if (File.Exists(HttpContext.Current.Server.MapPath(XMLPath)) == false)
                        {
                            BindDataPage(GivenBindDate);
                            BindXMLwthGvForDate(XMLPath);

                        }

                    }
                }

            }
        }

        // Mode selection from BtnOk resets both pickers (session date for CM, server date
        // otherwise) and switches XMLPath to the chosen mode's file for that date.
        if (ModeChoose == "ModeSelection")
        {
            if (PModeType == "Add")
            {
                if (Seg == "CM")
                {
                    TradeDt.Date = Convert.ToDateTime(TradeDateTime);
                    EffectiveDt.Date = Convert.ToDateTime(EffectiveDateTime);
                    XMLPath = "../Documents/TD_" + UserSegment + UserID + Convert.ToDateTime(Session["StartdateFundsPayindate"].ToString().Split(',')[0]).ToString("yyyyMMdd");
                }
                else
                {
                    TradeDt.Date = oDBEngine.GetDate();
                    EffectiveDt.Date = oDBEngine.GetDate();
                    XMLPath = "../Documents/TD_" + UserSegment + UserID + Convert.ToDateTime(TradeDt.Value).ToString("yyyyMMdd");
                }

                BindXmlWithGV();
            }
            else if (PModeType == "Edit")
            {
                if (Seg == "CM")
                {
                    TradeDt.Date = Convert.ToDateTime(TradeDateTime);
                    EffectiveDt.Date = Convert.ToDateTime(EffectiveDateTime);
                    XMLPath = "../Documents/TDE_" + UserSegment + Convert.ToDateTime(Session["StartdateFundsPayindate"].ToString().Split(',')[0]).ToString("yyyyMMdd");
                }
                else
                {
                    TradeDt.Date = oDBEngine.GetDate();
                    EffectiveDt.Date = oDBEngine.GetDate();
                    XMLPath = "../Documents/TDE_" + UserSegment + Convert.ToDateTime(TradeDt.Value).ToString("yyyyMMdd");
                }

                // Same ownership check as EditBind, sent through cpFreshBinding.
                if (File.Exists(HttpContext.Current.Server.MapPath(XMLPath)) == true)
                {
                    BindXMLwthGvForDate(XMLPath);

                    DataSet GetSearchDateEntry = new DataSet();

                    GetSearchDateEntry.ReadXml(Server.MapPath(XMLPath));

                    if (GetSearchDateEntry.Tables.Count > 0 && GetSearchDateEntry.Tables[0].Rows.Count > 0)
                    {
                        string xUser = GetSearchDateEntry.Tables[0].Rows[0]["UserID"].ToString();
                        string XMode = GetSearchDateEntry.Tables[0].Rows[0]["EntryMode"].ToString();

                        if (xUser == UserID)
                        {
                            string str = EntryDetailInsideFile();

                            GvBindXml.JSProperties["cpFreshBinding"] = "F~" + str;
                        }
                        else
                        {
                            GvBindXml.JSProperties["cpFreshBinding"] = "T~" + oDBEngine.GetFieldValue("tbl_master_user", "Ltrim(Rtrim(USER_NAME))+' ['+user_loginId+']'", "User_ID=" + xUser, 1)[0, 0];
                        }


                    }
                }
                // Only CM stages saved trades into a missing edit file here; other segments bind
                // nothing further when the file is missing.
                if (Seg == "CM")
                {
                    if (File.Exists(HttpContext.Current.Server.MapPath(XMLPath)) == false)
                    {
                        BindDataPage();
                        BindXMLwthGvForDate(XMLPath);
                    }
                }

            }
        }
        // cpdata always has three '#'-separated parts; Bc and Sc fill a side with no lookup, and a
        // null Productdata leaves the third part empty, giving Bc#Sc# when nothing was asked for.
        if (BoughtFrmClientdata == null && SoldToClientdata == null)//while no value return (for initial case only occures)
        {
            GvBindXml.JSProperties["cpdata"] = "Bc" + '#' + "Sc" + '#' + Productdata;

        }
        else if (BoughtFrmClientdata == null)
        {
            GvBindXml.JSProperties["cpdata"] = "Bc" + '#' + SoldToClientdata + '#' + Productdata;
        }
        else if (SoldToClientdata == null)
        {
            GvBindXml.JSProperties["cpdata"] = BoughtFrmClientdata + '#' + "Sc" + '#' + Productdata;
        }
        else
        {
            GvBindXml.JSProperties["cpdata"] = BoughtFrmClientdata + '#' + SoldToClientdata + '#' + Productdata;
        }


    }
    /// <summary>
    /// Clears the file-in-use and edit flags when the grid's edit is cancelled.
    /// </summary>
    protected void GvBindXml_CancelRowEditing(object sender, ASPxStartRowEditingEventArgs e)
    {
        GvBindXml.JSProperties["cpFileAlreadyUsedBy"] = null;
        GvBindXml.JSProperties["cpEdit"] = null;
        GvBindXml.JSProperties["cpEditAvl"] = null;
    }
    /// <summary>
    /// New rows (A) are removed from the file through Delete_Row_XML; rows known to the database
    /// (F, E, or already D) are kept and marked D. Both paths cancel the grid's own delete and
    /// rebind from the file data. Without a file nothing happens and the event is not cancelled.
    /// </summary>
    protected void GvBindXml_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        string RowId = e.Keys["RowID"].ToString();
        if (File.Exists(Server.MapPath(XMLPath)) == true)
        {
            GvBindXml.JSProperties["cpAfterRowDeleted"] = null;
            DataSet DsDeletingRow = new DataSet();
            DsDeletingRow.ReadXml(Server.MapPath(XMLPath));

            DataTable dt = DsDeletingRow.Tables[0];
            // RowID becomes the primary key so Rows.Find can look the row up; a key that is not
            // found leaves dtDR null and the next line throws.
            dt.PrimaryKey = new DataColumn[] { DsDeletingRow.Tables[0].Columns["RowID"] };

            DataRow dtDR = DsDeletingRow.Tables[0].Rows.Find(e.Keys["RowID"]);
            string EntryMode = dtDR["EntryMode"].ToString();

            if (EntryMode == "A")
            {
                GX.Delete_Row_XML(XMLPath, RowId);
                e.Cancel = true;
                if (DsDeletingRow.Tables[0].Rows.Count > 0)
                {
                    BindXmlWithGV();

                }
                else
                {
                    oAx.BindGrid(GvBindXml);

                }
               

            }
            else if (EntryMode == "F" || EntryMode == "E" || EntryMode=="D")
            {
                // Marking rather than removing keeps the row in the file, so EntryDetailInsideFile
                // counts it and HtmlRowCreated colours it red.
                dtDR["EntryMode"] = "D";
                DsDeletingRow.AcceptChanges();
                // The table is renamed person, the name passed to Add_XML and Update_XML, before
                // the file is written.
                DsDeletingRow.Tables[0].TableName = "person";

                // The file is deleted and written again from the data set; with no rows it is not
                // recreated.
                File.Delete(HttpContext.Current.Server.MapPath(XMLPath));

                //This save data of Grid if it has rows
                if (DsDeletingRow.Tables.Count > 0 && DsDeletingRow.Tables[0].Rows.Count > 0)
                {
                    DsDeletingRow.WriteXml(HttpContext.Current.Server.MapPath(XMLPath));
                }


                if (File.Exists(Server.MapPath(XMLPath)) == true && DsDeletingRow.Tables.Count > 0 && DsDeletingRow.Tables[0].Rows.Count > 0)
                {
                    oAx.BindGrid(GvBindXml, DsDeletingRow, "Desc", "RowId");
                    e.Cancel = true;
                }

                GvBindXml.JSProperties["cpAfterRowDeleted"] = "D";
            }
        }
    }

    #endregion GvBind Event

    /// <summary>
    /// Prepares the edit form: NoEdit rows get cpEdit F and cpEditAvl NE and nothing else,
    /// otherwise cpEdit is T, the row's effective date and brokerage are loaded from the file,
    /// cpBindDivEX and cpBindDivCL report each side's counterparty kind, and onkeyup lookups are
    /// attached to the bought-from, sold-to and instrument boxes.
    /// </summary>
    protected void GvBindXml_HtmlEditFormCreated(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewEditFormEventArgs e)
    {
        GvBindXml.JSProperties["cpEdit"] = null;
        GvBindXml.JSProperties["cpBindDivEX"] = null;
        GvBindXml.JSProperties["cpBindDivCL"] = null;
        GvBindXml.JSProperties["cpUpdate"] = null;
        GvBindXml.JSProperties["cpEditAvl"] = null;

        int GridEditIndex = GvBindXml.EditingRowVisibleIndex;


        ASPxComboBox ComboBoughtFromFocus = (ASPxComboBox)GvBindXml.FindEditFormTemplateControl("ComboBoughtFromE");
        ComboBoughtFromFocus.Focus();

        ASPxTextBox EditAvailability = (ASPxTextBox)GvBindXml.FindEditFormTemplateControl("EditAvailability");
        string MyEditAvail = EditAvailability.Text;

        if (MyEditAvail.Trim() == "NoEdit")
        {
            GvBindXml.JSProperties["cpEdit"] = "F";
            GvBindXml.JSProperties["cpEditAvl"] = "NE";
            return;
        }
        else
        {
            GvBindXml.JSProperties["cpEdit"] = "T";

            #region Declare Controls
            ASPxTextBox TxtOrderNo = (ASPxTextBox)GvBindXml.FindEditFormTemplateControl("TxtOrderNoE");
            ASPxTextBox TxtTradeNo = (ASPxTextBox)GvBindXml.FindEditFormTemplateControl("TxtTradeNoE");
            TextBox TxtInstrument = (TextBox)GvBindXml.FindEditFormTemplateControl("TxtInstrumentE");
            ASPxTextBox TxtQuantity = (ASPxTextBox)GvBindXml.FindEditFormTemplateControl("TxtQuantityE");

            ASPxTextBox TxtMarketRate = (ASPxTextBox)GvBindXml.FindEditFormTemplateControl("TxtMarketRateE");

            TextBox TxtBoughtFrom = (TextBox)GvBindXml.FindEditFormTemplateControl("TxtBoughtFromE");
            TextBox TxtSoldTo = (TextBox)GvBindXml.FindEditFormTemplateControl("TxtSoldToE");

            ASPxTextBox TxtTCodeFrom = (ASPxTextBox)GvBindXml.FindEditFormTemplateControl("TxtTCodeFromE");
            ASPxTextBox TxtTCodeTo = (ASPxTextBox)GvBindXml.FindEditFormTemplateControl("TxtTCodeToE");

            ASPxTextBox TxtTradeCtg = (ASPxTextBox)GvBindXml.FindEditFormTemplateControl("TxtTradeCtgE");

            ASPxDateEdit EffectiveDt = (ASPxDateEdit)GvBindXml.FindEditFormTemplateControl("EffectiveDtE");

            HiddenField TxtBoughtFromHiddenDialog = (HiddenField)GvBindXml.FindEditFormTemplateControl("TxtBoughtFrom_hiddenE");
            HiddenField TxtSoldToHiddenDialog = (HiddenField)GvBindXml.FindEditFormTemplateControl("TxtSoldTo_hiddenE");
            HiddenField TxtInstrumentHiddenDialog = (HiddenField)GvBindXml.FindEditFormTemplateControl("TxtInstrument_hiddenE");

            ASPxComboBox ComboBoughtFrom = (ASPxComboBox)GvBindXml.FindEditFormTemplateControl("ComboBoughtFromE");
            ASPxComboBox ComboSoldTo = (ASPxComboBox)GvBindXml.FindEditFormTemplateControl("ComboSoldToE");

            ASPxComboBox ComboBrokerage = (ASPxComboBox)GvBindXml.FindEditFormTemplateControl("ComboBrokerageE");

            #endregion Declare Controls

            int EditRowIndex = 0;

            string EditRowRowID;

            EditRowRowID = GvBindXml.GetRowValues(GvBindXml.EditingRowVisibleIndex, "RowID").ToString();

            DataSet DsGotXml = new DataSet();

            // Reads the staged rows through ReadXml from the same XMLPath the grid shows.
            DsGotXml = GX.ReadXml(XMLPath);

            // Keeps the last row whose RowID matches; with no match EditRowIndex stays 0 and the
            // first row's values are used.
            for (int i = 0; i < DsGotXml.Tables[0].Rows.Count; i++)
            {

                if (DsGotXml.Tables[0].Rows[i]["RowID"].ToString() == EditRowRowID)
                {
                    EditRowIndex = i;
                }
            }

            // EffectiveDateD must parse as a date; an empty value makes Convert.ToDateTime throw
            // FormatException.
            EffectiveDt.Date = Convert.ToDateTime(DsGotXml.Tables[0].Rows[EditRowIndex]["EffectiveDateD"].ToString());

            string Brokerage = DsGotXml.Tables[0].Rows[EditRowIndex]["BrokerageD"].ToString();
            ComboBrokerage.Text = Brokerage;
            
            #region Control & Query Selection
            ASPxButton btnUpdate = (ASPxButton)GvBindXml.FindControl("btnUpdate");

            int EditingIndex = GvBindXml.EditingRowVisibleIndex;
            var Index = Convert.ToInt16(GvBindXml.GetRowValues(EditingIndex, GvBindXml.KeyFieldName).ToString());

            // Flags use B for the bought side and S for the sold side; when both sides set the
            // same flag, the sold side's S overwrites B.
            if (ComboBoughtFrom.Text == "Exchange")
            {
                GvBindXml.JSProperties["cpBindDivEX"] = "B";
            }
            else if (ComboBoughtFrom.Text == "Client")
            {
                GvBindXml.JSProperties["cpBindDivCL"] = "B";
                // Here the lookup keeps its \' escaping, which the single-quoted JavaScript
                // argument inside the attribute needs; WhichCall becomes Bought.
                showClientList("Cl");

                TxtBoughtFrom.Attributes.Add("onkeyup", "CallAjax(this,'GenericAjaxList',event,'" + CombinedQuery.Replace("WhichCall", "Bought") + "')");
            }
            else if (ComboBoughtFrom.Text == "Broker")
            {
                GvBindXml.JSProperties["cpBindDivCL"] = "B";
                showClientList("Brk");

                TxtBoughtFrom.Attributes.Add("onkeyup", "CallAjax(this,'GenericAjaxList',event,'" + CombinedQuery.Replace("WhichCall", "Bought") + "')");
            }

            if (ComboSoldTo.Text == "Exchange")
            {
                GvBindXml.JSProperties["cpBindDivEX"] = "S";
            }
            else if (ComboSoldTo.Text == "Client")
            {
                GvBindXml.JSProperties["cpBindDivCL"] = "S";
                // The sold side calls showClient directly, and the Broker case below sets no
                // cpBindDivCL flag.
                showClient();

                TxtSoldTo.Attributes.Add("onkeyup", "CallAjax(this,'GenericAjaxList',event,'" + CombinedQuery.Replace("WhichCall", "Sold") + "')");
            }
            else if (ComboSoldTo.Text == "Broker")
            {
                showClientList("Brk");

                TxtSoldTo.Attributes.Add("onkeyup", "CallAjax(this,'GenericAjaxList',event,'" + CombinedQuery.Replace("WhichCall", "Sold") + "')");
            }

            string LastCompany = Session["LastCompany"].ToString();
            string UserSegment = Session["UserSegID"].ToString();
            DataTable dtSeg = oDBEngine.GetCompanyDetail(LastCompany, UserSegment);
            string segExcg = dtSeg.Rows[0][4].ToString();
            string exchSegment = segExcg + " - " + Seg;

            string ExcgSegment = Session["ExchangeSegmentID"].ToString();

            DateTime Tradedate = TradeDt.Date;

            // Instrument lookup as in ShowInstrumentList: CM without a date, other segments with
            // the trade picker's date.
            if (Seg == "CM")
            {
                TxtInstrument.Attributes.Add("onkeyup", "CallAjax(this,'GenericAjaxList',event,'" + oGM.GetAssetsOrDerivative("D", Convert.ToInt32(ExcgSegment), 0, "NA") + "')");
            }
            else
            {
                TxtInstrument.Attributes.Add("onkeyup", "CallAjax(this,'GenericAjaxList',event,'" + oGM.GetAssetsOrDerivative("D", Convert.ToInt32(ExcgSegment), 0, "NA", Tradedate) + "')");
            }
        }

        #endregion
    }
    /// <summary>
    /// Colours data rows by EntryMode and gives every cell a tooltip: A and E in blue as unsaved, D
    /// in red as deleted, any other mode, such as F from the database, the saved tooltip with
    /// default colour.
    /// </summary>
    protected void GvBindXml_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
    {
        if (e.RowType != GridViewRowType.Data) return;
        int index = e.VisibleIndex;
        var mode = GvBindXml.GetRowValues(index, "EntryMode");

        String UnSaveNew = "This is a Unsaved New Entry.";
        String Saved = "This is a Already Saved Entry.";
        String Deleted = "This is a Deleted Entry.";

        for (int i = 0; i < e.Row.Cells.Count; i++)
        {
            if (mode.ToString() == "A" || mode.ToString() == "E")
            {
                e.Row.Cells[i].Style.Add("color", "blue");
                e.Row.Cells[i].ToolTip = UnSaveNew;
            }
            else if (mode.ToString() == "D")
            {
                e.Row.Cells[i].Style.Add("color", "red");
                e.Row.Cells[i].ToolTip = Deleted;
            }
            else
            {
                e.Row.Cells[i].ToolTip = Saved;
            }

        }
    }
    /// <summary>
    /// Hides the command buttons of a row whose EntryMode is D or whose DeleteAvailability is
    /// NoDelete. The event fires for each command button and the button type is not checked, so
    /// every command button of such a row is hidden.
    /// </summary>
    protected void GvBindXml_CommandButtonInitialize(object sender, ASPxGridViewCommandButtonEventArgs e)
    {
        string Delete = GvBindXml.GetRowValues(e.VisibleIndex, "EntryMode").ToString();
        if (Delete != null &&  Delete == "D")
        {
            e.Visible = false;
        }

        string NoDelete = GvBindXml.GetRowValues(e.VisibleIndex, "DeleteAvailability").ToString();
        if (NoDelete != null && NoDelete == "NoDelete")
        {
            e.Visible = false;
        }
    }
}
