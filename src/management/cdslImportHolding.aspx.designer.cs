public partial class management_cdslImportHolding
{
    protected global::System.Web.UI.WebControls.FileUpload OFDSelectFile;
    protected global::System.Web.UI.WebControls.Label importstatus;
}
