public partial class management_OutsourcingComp_DPDetails
{
    protected global::System.Web.UI.WebControls.Label lblHeader;
    protected global::DevExpress.Web.ASPxGridView.ASPxGridView DpDetailsGrid;
}
