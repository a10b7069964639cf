public partial class management_TradeEntry
{
    protected global::DevExpress.Web.ASPxGridView.ASPxGridView GvBindXml;
    protected global::DevExpress.Web.ASPxEditors.ASPxDateEdit TradeDt;
    protected global::DevExpress.Web.ASPxEditors.ASPxDateEdit EffectiveDt;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ComboBoughtFrom;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ComboSoldTo;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ComboBrokerage;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ComboMode;
    protected global::System.Web.UI.WebControls.TextBox TxtOrderNo;
    protected global::System.Web.UI.WebControls.TextBox TxtTradeNo;
    protected global::System.Web.UI.WebControls.TextBox TxtQuantity;
    protected global::System.Web.UI.WebControls.TextBox TxtMarketRate;
    protected global::System.Web.UI.WebControls.TextBox TxtTCodeFrom;
    protected global::System.Web.UI.WebControls.TextBox TxtTCodeTo;
    protected global::System.Web.UI.WebControls.TextBox TxtTradeCtg;
    protected global::System.Web.UI.WebControls.TextBox TxtInstrument;
    protected global::System.Web.UI.WebControls.TextBox TxtBoughtFrom;
    protected global::System.Web.UI.WebControls.TextBox TxtSoldTo;
    protected global::System.Web.UI.WebControls.HiddenField TxtBoughtFrom_hidden;
    protected global::System.Web.UI.WebControls.HiddenField TxtSoldTo_hidden;
    protected global::System.Web.UI.WebControls.HiddenField TxtInstrument_hidden;
}
