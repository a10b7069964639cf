public partial class management_frm_NSEFOOrders
{
    protected global::System.Web.UI.WebControls.FileUpload MarketStatsSelectFile;
    protected global::System.Web.UI.WebControls.HiddenField hdfname;
    protected global::System.Web.UI.HtmlControls.HtmlTableRow trYesNo;
}
