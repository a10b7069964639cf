/*
 * Imports an orders CSV uploaded by the user. The file is saved under the SaveCSV folder, copied
 * to the SaveCSVsql folder, and the Import_NSEFO_Orders procedure runs with company, segment, user
 * and the copy's path. Page_PreInit runs a page-access check on the first request. Page_Load hides
 * the yes/no row on each request and, on first load, calls the parent frame's URL() when the
 * segment or company is unset. BtnSave_Click imports and then deletes both staged files.
 * btnYes_Click re-runs the import using the file name kept in hdfname, and btnNo_Click only hides
 * the row.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BusinessLogicLayer;
using System.IO;
public partial class management_frm_NSEFOOrders : System.Web.UI.Page
{
    FileInfo FIICXCSV;
    private string FilePath = "";
    DBEngine oDBEngine = new DBEngine(string.Empty);
    /// <summary>
    /// InputName, InputType and InputValue are parallel arrays: one slot holds a parameter's name,
    /// type code and value. Only slots 0 to 3 are filled, then passed to
    /// SQLProcedures.SelectProcedureArr.
    /// </summary>
    public string[] InputName = new string[20];
    public string[] InputType = new string[20];
    public string[] InputValue = new string[20];
    public string[] InputName1 = new string[20];
    public string[] InputType1 = new string[20];
    public string[] InputValue1 = new string[20];
    DataTable dt1 = new DataTable();
    string path;
    string path1;
    string FileName;
    string s;
    string time;
    string cannotParse;
    protected void Page_PreInit(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {

            string url = System.Web.HttpContext.Current.Request.Url.ToString();
            oDBEngine.Call_CheckPageaccessebility(url);
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (System.Web.HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
        Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");
     
        trYesNo.Visible = false;
        if (!IsPostBack)
        {
            // Because of short-circuit evaluation, LastCompany is read only when usersegid is set.
            if ((Session["usersegid"] == null) || (Session["LastCompany"].ToString().Trim() == ""))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>parent.URL();</script>");
            }
        }
    }
    protected void BtnSave_Click(object sender, EventArgs e)
    {
        try
        {
            // A zero-length upload skips the import and only shows the blank-file alert.
            if (MarketStatsSelectFile.FileContent.Length != 0)
            {
                path = string.Empty;
                path1 = string.Empty;
                FileName = string.Empty; ;
                s = string.Empty;
                time = string.Empty;
                cannotParse = string.Empty;
                TransctionDescription transactionDescription = new TransctionDescription();
                // Only the file-name part of the client path is kept. The upload is stored under
                // that name, so a later upload with the same name lands on the same paths.
                FilePath = System.IO.Path.GetFullPath(MarketStatsSelectFile.PostedFile.FileName);
                FileName = System.IO.Path.GetFileName(FilePath);
                hdfname.Value = FileName;
                string savepath = Server.MapPath(ConfigurationManager.AppSettings["SaveCSV"].ToString() + FileName);
                MarketStatsSelectFile.PostedFile.SaveAs(savepath);
                FileInfo fiNew = new FileInfo(savepath);
                // The copy in SaveCSVsql is the one whose path goes to the procedure as FilePath;
                // File.Copy overwrites an existing file there.
                path = System.IO.Path.Combine(ConfigurationManager.AppSettings["SaveCSVsql"], FileName);
                FIICXCSV = new FileInfo(savepath);
                System.IO.File.Copy(savepath, path, true);

                ClearArray();
                DBEngine oDBEngine = new DBEngine(ConfigurationSettings.AppSettings["DBConnectionDefault"]);
                InputName[0] = "COMPANY_ID";
                InputName[1] = "SegmentId";
                InputName[2] = "ModifyUser";
                InputName[3] = "FilePath";

                InputType[0] = "V";
                InputType[1] = "I";
                InputType[2] = "I";
                InputType[3] = "V";

                // Session values feed the parameters: LastCompany as COMPANY_ID, usersegid as
                // SegmentId and userid as ModifyUser.
                InputValue[0] = Session["LastCompany"].ToString().Trim();
                InputValue[1] = Session["usersegid"].ToString().Trim();
                InputValue[2] = Session["userid"].ToString();
                InputValue[3] = path.ToString().Trim();

                SQLProcedures.SelectProcedureArr("[Import_NSEFO_Orders]", InputName, InputType, InputValue);

                // Both staged files are deleted only after the procedure returns; an exception
                // jumps to the catch block and leaves them in place.
                if (System.IO.File.Exists(savepath))
                {
                    System.IO.File.Delete(savepath);
                }
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }
                Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>alert('Import Successfully!');</script>");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>alert('Selected File Cannot Be Blank!');</script>");
            }
        }
        catch (Exception ex)
        {
            // The exception message is JavaScript-encoded so quotes in it cannot end the alert's
            // string literal early.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>alert('Error importing: " + HttpUtility.JavaScriptStringEncode(ex.Message) + "');</script>");
        }
    }
    /// <summary>
    /// Called before the parameter arrays are refilled for each import call.
    /// </summary>
    public void ClearArray()
    {
        Array.Clear(InputName, 0, InputName.Length - 1);
        Array.Clear(InputType, 0, InputType.Length - 1);
        Array.Clear(InputValue, 0, InputValue.Length - 1);
    }
    protected void btnYes_Click(object sender, EventArgs e)
    {
        // hdfname carries the file name set by BtnSave_Click across the postback; GetFileName
        // strips any directory part.
        FileName = System.IO.Path.GetFileName(hdfname.Value);
        // BtnSave_Click deletes its copy after a successful import, so this branch runs only when
        // a file of that name is still in SaveCSV.
        if (System.IO.File.Exists(Server.MapPath(ConfigurationManager.AppSettings["SaveCSV"].ToString() + FileName)))
        {
            // With a new upload, the old file is replaced by the new one under the stored name;
            // otherwise the file already in SaveCSV is imported again.
            if (MarketStatsSelectFile.HasFile) System.IO.File.Delete(Server.MapPath(ConfigurationManager.AppSettings["SaveCSV"].ToString() + FileName));
            path = string.Empty;
            path1 = string.Empty;
            FileName = string.Empty; ;
            s = string.Empty;
            time = string.Empty;
            cannotParse = string.Empty;
            TransctionDescription transactionDescription = new TransctionDescription();
            FileName = System.IO.Path.GetFileName(hdfname.Value);
            string savepath = Server.MapPath(ConfigurationManager.AppSettings["SaveCSV"].ToString() + FileName);
            if (MarketStatsSelectFile.HasFile) MarketStatsSelectFile.PostedFile.SaveAs(savepath);
            FileInfo fiNew = new FileInfo(savepath);
            path = System.IO.Path.Combine(ConfigurationManager.AppSettings["SaveCSVsql"], FileName);
            FIICXCSV = new FileInfo(savepath);
            // Overwrites any earlier copy in SaveCSVsql before the procedure reads it.
            System.IO.File.Copy(savepath, path, true);
            ClearArray();
            DBEngine oDBEngine = new DBEngine(ConfigurationSettings.AppSettings["DBConnectionDefault"]);
            InputName[0] = "COMPANY_ID";
            InputName[1] = "SegmentId";
            InputName[2] = "ModifyUser";
            InputName[3] = "FilePath";
            InputType[0] = "V";
            InputType[1] = "I";
            InputType[2] = "I";
            InputType[3] = "V";


            InputValue[0] = Session["LastCompany"].ToString().Trim();
            InputValue[1] = Session["usersegid"].ToString().Trim();
            InputValue[2] = Session["userid"].ToString();
            InputValue[3] = path.ToString().Trim();
            SQLProcedures.SelectProcedureArr("[Import_NSEFO_Orders]", InputName, InputType, InputValue);
            // Unlike BtnSave_Click, this path leaves both staged files on disk after the import.
            trYesNo.Visible = false;
            Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>alert('Import Successfully!');</script>");
        }
    }
    protected void btnNo_Click(object sender, EventArgs e)
    {
        trYesNo.Visible = false;
    }
}
