public partial class management_Import_BSEScripsMap
{
    protected global::System.Web.UI.WebControls.FileUpload OFDSelectFile;
    protected global::DevExpress.Web.ASPxGridView.ASPxGridView GvMissingProducts;
}
