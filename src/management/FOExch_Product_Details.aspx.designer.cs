public partial class management_FOExch_Product_Details
{
    protected global::System.Web.UI.HtmlControls.HtmlTableCell tdPN;
    protected global::System.Web.UI.HtmlControls.HtmlTable tblShowDt;
    protected global::System.Web.UI.WebControls.DropDownList ddListExpDt;
    protected global::System.Web.UI.WebControls.DropDownList ddListStrickPrice;
    protected global::DevExpress.Web.ASPxEditors.ASPxDateEdit fromdate;
    protected global::DevExpress.Web.ASPxEditors.ASPxDateEdit ToDate;
    protected global::System.Web.UI.HtmlControls.HtmlInputButton imgBtnCharts;
    protected global::DevExpress.Web.ASPxGridView.ASPxGridView grdExchDetails;
    protected global::DevExpress.Web.ASPxGridView.ASPxGridView grdCropActionDetails;
    protected global::DevExpress.Web.ASPxGridView.ASPxGridView grdDailyStatDetails;
}
