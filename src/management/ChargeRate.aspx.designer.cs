public partial class management_ChargeRate
{
    protected global::DevExpress.Web.ASPxEditors.ASPxDateEdit Dateedit;
    protected global::System.Web.UI.WebControls.TextBox txtrate;
    protected global::System.Web.UI.WebControls.TextBox txtGroup;
    protected global::System.Web.UI.WebControls.TextBox txtGroup_hidden;
    protected global::System.Web.UI.WebControls.Button btnSave;
    protected global::System.Web.UI.WebControls.DropDownList ddlslab;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlcmpname;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlsegment;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlchargemaster;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddltaxapp;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlcharge;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddltransclientmain;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlotherchargemain;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlotherchargesub;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlservtaxmain;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlservtaxsub;
    protected global::System.Web.UI.WebControls.SqlDataSource AccessDataSourceSubAcc;
}
