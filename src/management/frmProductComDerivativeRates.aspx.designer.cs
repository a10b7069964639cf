public partial class management_frmProductComDerivativeRates
{
    protected global::System.Web.UI.WebControls.Label lblCaption;
    protected global::System.Web.UI.WebControls.HiddenField hdnProductID;
    protected global::System.Web.UI.WebControls.DropDownList ddExpDt;
    protected global::DevExpress.Web.ASPxEditors.ASPxDateEdit fromdate;
    protected global::DevExpress.Web.ASPxEditors.ASPxDateEdit ToDate;
    protected global::DevExpress.Web.ASPxGridView.ASPxGridView grdDailyStatDetails;
}
