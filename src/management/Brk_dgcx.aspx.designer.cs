public partial class management_Brk_dgcx
{
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox cmbCompany;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlsegment;
    protected global::System.Web.UI.WebControls.TextBox txtCustomer;
    protected global::System.Web.UI.WebControls.TextBox txtCustomer_hidden;
    protected global::System.Web.UI.WebControls.TextBox txtGroup;
    protected global::System.Web.UI.WebControls.TextBox txtGroup_hidden;
    protected global::System.Web.UI.WebControls.TextBox txtBroker;
    protected global::System.Web.UI.WebControls.TextBox txtBroker_hidden;
    protected global::System.Web.UI.WebControls.HiddenField hd1;
    protected global::DevExpress.Web.ASPxGridView.ASPxGridView BrokerageMainGrid;
    protected global::System.Web.UI.WebControls.SqlDataSource BrokerageDataSource;
}
