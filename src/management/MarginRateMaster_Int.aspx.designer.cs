public partial class Management_MarginRateMaster_Int
{
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox cmbExport;
    protected global::DevExpress.Web.ASPxGridView.ASPxGridView grid;
    protected global::DevExpress.Web.ASPxGridView.Export.ASPxGridViewExporter exporter;
}
