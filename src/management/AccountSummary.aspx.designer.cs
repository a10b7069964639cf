public partial class management_AccountSummary
{
    protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonSelect;
    protected global::System.Web.UI.WebControls.TextBox txtAccountName;
    protected global::System.Web.UI.WebControls.HiddenField txtAccountName_hidden;
    protected global::DevExpress.Web.ASPxGridView.ASPxGridView AccountGroup;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDsAccountGroup;
}
