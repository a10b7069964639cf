/*
 * Imports an uploaded trade file into the database through one of eleven stored procedures and
 * shows the outcome on the page. The click handler saves the upload under a web folder, copies it
 * to a second configured folder, and passes the copy's path to the procedure. The finally block
 * deletes both files whether the import succeeded or failed. Two drop-downs pick the procedure and
 * the mode (plain import, re-import or delete), and session values supply the user, segment,
 * company, lock date and expiry date. The returned DataSet drives either an alert or up to three
 * grids, and a debug text file of the call is written when a global setting is on.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BusinessLogicLayer;
using System.IO;
public partial class management_Frm_ARBETRADES : System.Web.UI.Page
{
    /// <summary>
    /// Set to the saved upload location in BtnSave_Click; nothing else in this class reads it
    /// afterwards.
    /// </summary>
    FileInfo FFIXCSV;
    FileInfo scriptxt;
    string OutPut;
    /// <summary>
    /// A field rather than a local so the finally block in BtnSave_Click can still see it. It stays
    /// null if an exception occurs before the assignment, and File.Exists then returns false, so no
    /// delete is attempted.
    /// </summary>
    string UploadPath;
    /// <summary>
    /// Created fresh on each save click. The same instance runs the import procedure and, in debug
    /// mode, builds the text of that call, so both describe identical parameters.
    /// </summary>
    GenericStoreProcedure oGenericStoreProcedure;
    /// <summary>
    /// Created on each save click to read the debug setting and to write the debug file.
    /// </summary>
    GenericMethod oGenericMethod;
    Converter oconverter = new Converter();
    public string[] InputName = new string[8];
    public string[] InputType = new string[8];
    public string[] InputValue = new string[8];
    string path = "";
    string[] arrobj = new string[2];
    string[] farr = new string[2];
    string[] srrd = new string[4];
    string[] yy1 = new string[4];
    DataTable dt1 = new DataTable();
    string stringdate = "";
    DataTable dt = new DataTable();
    /// <summary>
    /// Built with an empty connection string. Inside BtnSave_Click a local of the same name, built
    /// from DBConnectionDefault, hides this field, so the date lookup there goes through the local
    /// instance.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(string.Empty);
    /// <summary>
    /// Runs on every request, including postbacks, so both scripts below are registered again each
    /// time the page is served.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing userid only adds a client-side SignOff call. Server processing continues, and
        // BtnSave_Click makes its own session check before touching any file.
        if (HttpContext.Current.Session["userid"] == null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
        // Registered unconditionally, so it also runs after a save postback, next to whatever
        // alert or grid script the click handler adds.
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "PageLoad", "<script>PageLoad();</script>");
    }

    /// <summary>
    /// Flow: build the paths, save and copy the upload, choose mode and procedure, build eight
    /// parameter strings, run the procedure, optionally dump a debug file, then render the result.
    /// Any exception becomes an alert, and the finally block always tries to delete both file
    /// copies.
    /// </summary>
    protected void BtnSave_Click(object sender, EventArgs e)
    {
        // Declared outside the try so the finally block can use it. It starts empty, and
        // File.Exists returns false for an empty path, so nothing is deleted if the failure comes
        // before Path.Combine.
        string Sqltempfilepath = "";
        try
        {
            String FileExt = Path.GetExtension(OFDSelectFile.FileName);
            string SourceUrlPath = Path.GetFullPath(OFDSelectFile.PostedFile.FileName);
            string SourceFileName = Path.GetFileName(OFDSelectFile.PostedFile.FileName);
            // Only the bare file name is kept from the client's posted name. It is appended to the
            // SaveCSV setting and mapped to a physical path, so uploads with the same name land on
            // the same file.
            UploadPath = Server.MapPath(System.Configuration.ConfigurationManager.AppSettings["SaveCSV"].ToString() + SourceFileName);
            FileInfo CheckUploadFile = new FileInfo(UploadPath);
            // Path.Combine puts the same file name under the SaveCSVsql folder. This second
            // location is the one handed to the procedure as FilePath, not the web upload path.
            Sqltempfilepath = Path.Combine(System.Configuration.ConfigurationManager.AppSettings["SaveCSVsql"], SourceFileName);
            FFIXCSV = new FileInfo(UploadPath);

            // Exactly eight slots. Every branch below fills indexes 0 to 7 in the same order, so
            // all eleven procedures receive the same parameter names and positions.
            string[] UploadFilesInput = new string[8];
            string SPUploadFiles = string.Empty;

            // The paths above are computed before this check. If no file was posted, nothing is
            // saved or imported and no alert is shown, but the finally block still runs.
            if (OFDSelectFile.HasFile)
            {
                ExportCSV.Classes.ClsSQLCSV oLi = new ExportCSV.Classes.ClsSQLCSV(); 
                // Uses the DBConnectionDefault connection and hides the field of the same name for
                // the rest of this block, including the date lookup used for the debug file name.
                DBEngine oDBEngine = new DBEngine(ConfigurationManager.AppSettings["DBConnectionDefault"]);
                // With no userid in session the handler does nothing visible. The earlier file
                // checks and the cleanup in finally still run.
                if (Session["userid"] != null)
                {
                    // SaveAs writes the web copy first. File.Copy then overwrites any existing
                    // file of that name in the second folder, because its third argument is true.
                    OFDSelectFile.PostedFile.SaveAs(UploadPath);
                    File.Copy(UploadPath, Sqltempfilepath, true);
                    string strTradeDate = "";
                    string ReImport = string.Empty;
                    string Delete = string.Empty;
                    // Maps the mode drop-down to two Y/N flags. "0" gives N/N (plain import) and
                    // "1" gives Y/N (re-import). Any other value gives N/Y, and that Delete flag
                    // later changes how the result is shown.
                    if (ComboReImpOrDel.SelectedItem.Value.ToString() == "0")
                    {
                        ReImport = "N";
                        Delete = "N";
                    }
                    else if (ComboReImpOrDel.SelectedItem.Value.ToString() == "1")
                    {
                        ReImport = "Y";
                        Delete = "N";
                    }
                    else
                    {
                        ReImport = "N";
                        Delete = "Y";
                    }
                    // A session lock date is sent in yyyy-MM-dd form. For example, a session value
                    // for the fifth of March of some year becomes "YYYY-03-05". Convert.ToDateTime
                    // throws if the session value cannot be parsed, and the catch block reports
                    // that.
                    if (Session["LCKTRADE"] != null)
                    {
                        DateTime LCKTRADEDate = Convert.ToDateTime(Session["LCKTRADE"]);
                        strTradeDate = LCKTRADEDate.ToString("yyyy-MM-dd");
                    }
                    else
                    {
                        // Without a session lock date, a fixed early date is sent instead so the
                        // LckTradeDate parameter is never empty.
                        strTradeDate = "1900-01-01";
                    }
                    // Each value "0" to "9" chooses one procedure name, and any other value falls
                    // to the final else. Every branch builds the same eight parameters, so only
                    // the name assignment differs between them.
                    if (ComboChooseFile.SelectedItem.Value.ToString() == "0")
                    {
                        SPUploadFiles="Import_CYNONEX_ATIN";
                        // Each entry has the form Name|DbTypeCode|Size|Value|DirectionCode, with
                        // the two codes taken from the GenericStoreProcedure enums cast to int.
                        // For example, index 0 becomes "FilePath|<NVarchar code>|250|<copied
                        // path>|<IN code>". The path is trimmed, and the pipe is the separator.
                        UploadFilesInput[0] = "FilePath|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|250|" + Sqltempfilepath.ToString().Trim() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        // Session["userid"] was checked just above, so ToString here cannot fail
                        // on a missing user.
                        UploadFilesInput[1] = "ModifyUser|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|50|" + Session["userid"].ToString() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        // usersegid and LastCompany are read from session without a null check. If
                        // either is missing, ToString throws, the catch shows the message, and the
                        // finally deletes both copies before any procedure runs.
                        UploadFilesInput[2] = "ExcSegmt|" + (int)GenericStoreProcedure.ParamDBType.Int + "|250|" + HttpContext.Current.Session["usersegid"].ToString() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[3] = "CompanyID|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|15|" + HttpContext.Current.Session["LastCompany"].ToString().Trim() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[4] = "LckTradeDate|" + (int)GenericStoreProcedure.ParamDBType.Date + "|20|" + strTradeDate + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        // The expiry date goes through ToString and then Convert.ToDateTime and is
                        // sent as yyyy-MM-dd. A missing ExpireDate session entry throws before the
                        // procedure call.
                        UploadFilesInput[5] = "ExpireDate|" + (int)GenericStoreProcedure.ParamDBType.Date + "|50|" + Convert.ToDateTime(Session["ExpireDate"].ToString()).ToString("yyyy-MM-dd") + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[6] = "ReImport|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|1|" + ReImport + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        // The two flags from the mode drop-down travel as one-character values, so
                        // the procedure receives the import, re-import or delete choice here.
                        UploadFilesInput[7] = "Delete|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|1|" + Delete + "|" + (int)GenericStoreProcedure.ParamType.IN;
                    }
                    else if (ComboChooseFile.SelectedItem.Value.ToString() == "1")
                    {
                        // Same eight parameters as the branch above; only the procedure name
                        // changes.
                        SPUploadFiles = "Import_CYNONEX_Aarna";
                        UploadFilesInput[0] = "FilePath|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|250|" + Sqltempfilepath.ToString().Trim() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[1] = "ModifyUser|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|50|" + Session["userid"].ToString() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[2] = "ExcSegmt|" + (int)GenericStoreProcedure.ParamDBType.Int + "|250|" + HttpContext.Current.Session["usersegid"].ToString() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[3] = "CompanyID|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|15|" + HttpContext.Current.Session["LastCompany"].ToString().Trim() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[4] = "LckTradeDate|" + (int)GenericStoreProcedure.ParamDBType.Date + "|20|" + strTradeDate + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[5] = "ExpireDate|" + (int)GenericStoreProcedure.ParamDBType.Date + "|50|" + Convert.ToDateTime(Session["ExpireDate"].ToString()).ToString("yyyy-MM-dd") + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[6] = "ReImport|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|1|" + ReImport + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[7] = "Delete|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|1|" + Delete + "|" + (int)GenericStoreProcedure.ParamType.IN;
                    }
                    else if (ComboChooseFile.SelectedItem.Value.ToString() == "2")
                    {
                        SPUploadFiles = "Import_CYNONEX_INBX";
                        UploadFilesInput[0] = "FilePath|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|250|" + Sqltempfilepath.ToString().Trim() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[1] = "ModifyUser|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|50|" + Session["userid"].ToString() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[2] = "ExcSegmt|" + (int)GenericStoreProcedure.ParamDBType.Int + "|250|" + HttpContext.Current.Session["usersegid"].ToString() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[3] = "CompanyID|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|15|" + HttpContext.Current.Session["LastCompany"].ToString().Trim() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[4] = "LckTradeDate|" + (int)GenericStoreProcedure.ParamDBType.Date + "|20|" + strTradeDate + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[5] = "ExpireDate|" + (int)GenericStoreProcedure.ParamDBType.Date + "|50|" + Convert.ToDateTime(Session["ExpireDate"].ToString()).ToString("yyyy-MM-dd") + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[6] = "ReImport|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|1|" + ReImport + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[7] = "Delete|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|1|" + Delete + "|" + (int)GenericStoreProcedure.ParamType.IN;
                    }
                    else if (ComboChooseFile.SelectedItem.Value.ToString() == "3")
                    {
                        SPUploadFiles = "Import_CYNONEX_DGCX";
                        UploadFilesInput[0] = "FilePath|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|250|" + Sqltempfilepath.ToString().Trim() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[1] = "ModifyUser|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|50|" + Session["userid"].ToString() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[2] = "ExcSegmt|" + (int)GenericStoreProcedure.ParamDBType.Int + "|250|" + HttpContext.Current.Session["usersegid"].ToString() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[3] = "CompanyID|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|15|" + HttpContext.Current.Session["LastCompany"].ToString().Trim() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[4] = "LckTradeDate|" + (int)GenericStoreProcedure.ParamDBType.Date + "|20|" + strTradeDate + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[5] = "ExpireDate|" + (int)GenericStoreProcedure.ParamDBType.Date + "|50|" + Convert.ToDateTime(Session["ExpireDate"].ToString()).ToString("yyyy-MM-dd") + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[6] = "ReImport|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|1|" + ReImport + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[7] = "Delete|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|1|" + Delete + "|" + (int)GenericStoreProcedure.ParamType.IN;
                    }
                    else if (ComboChooseFile.SelectedItem.Value.ToString() == "4")
                    {
                        SPUploadFiles = "Import_Orient_Trades_CYNONEX";
                        UploadFilesInput[0] = "FilePath|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|250|" + Sqltempfilepath.ToString().Trim() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[1] = "ModifyUser|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|50|" + Session["userid"].ToString() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[2] = "ExcSegmt|" + (int)GenericStoreProcedure.ParamDBType.Int + "|250|" + HttpContext.Current.Session["usersegid"].ToString() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[3] = "CompanyID|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|15|" + HttpContext.Current.Session["LastCompany"].ToString().Trim() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[4] = "LckTradeDate|" + (int)GenericStoreProcedure.ParamDBType.Date + "|20|" + strTradeDate + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[5] = "ExpireDate|" + (int)GenericStoreProcedure.ParamDBType.Date + "|50|" + Convert.ToDateTime(Session["ExpireDate"].ToString()).ToString("yyyy-MM-dd") + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[6] = "ReImport|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|1|" + ReImport + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[7] = "Delete|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|1|" + Delete + "|" + (int)GenericStoreProcedure.ParamType.IN;
                    }
                    else if (ComboChooseFile.SelectedItem.Value.ToString() == "5")
                    {
                        SPUploadFiles = "Import_CYNONEX_EDF40";
                        UploadFilesInput[0] = "FilePath|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|250|" + Sqltempfilepath.ToString().Trim() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[1] = "ModifyUser|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|50|" + Session["userid"].ToString() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[2] = "ExcSegmt|" + (int)GenericStoreProcedure.ParamDBType.Int + "|250|" + HttpContext.Current.Session["usersegid"].ToString() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[3] = "CompanyID|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|15|" + HttpContext.Current.Session["LastCompany"].ToString().Trim() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[4] = "LckTradeDate|" + (int)GenericStoreProcedure.ParamDBType.Date + "|20|" + strTradeDate + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[5] = "ExpireDate|" + (int)GenericStoreProcedure.ParamDBType.Date + "|50|" + Convert.ToDateTime(Session["ExpireDate"].ToString()).ToString("yyyy-MM-dd") + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[6] = "ReImport|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|1|" + ReImport + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[7] = "Delete|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|1|" + Delete + "|" + (int)GenericStoreProcedure.ParamType.IN;
                    }
                    else if (ComboChooseFile.SelectedItem.Value.ToString() == "6")
                    {
                        SPUploadFiles = "Import_MCX_Trades_CYNONEX";
                        UploadFilesInput[0] = "FilePath|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|250|" + Sqltempfilepath.ToString().Trim() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[1] = "ModifyUser|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|50|" + Session["userid"].ToString() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[2] = "ExcSegmt|" + (int)GenericStoreProcedure.ParamDBType.Int + "|250|" + HttpContext.Current.Session["usersegid"].ToString() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[3] = "CompanyID|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|15|" + HttpContext.Current.Session["LastCompany"].ToString().Trim() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[4] = "LckTradeDate|" + (int)GenericStoreProcedure.ParamDBType.Date + "|20|" + strTradeDate + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[5] = "ExpireDate|" + (int)GenericStoreProcedure.ParamDBType.Date + "|50|" + Convert.ToDateTime(Session["ExpireDate"].ToString()).ToString("yyyy-MM-dd") + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[6] = "ReImport|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|1|" + ReImport + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[7] = "Delete|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|1|" + Delete + "|" + (int)GenericStoreProcedure.ParamType.IN;
                    }
                    else if (ComboChooseFile.SelectedItem.Value.ToString() == "7")
                    {
                        SPUploadFiles = "Import_CYNONEX_CQG";
                        UploadFilesInput[0] = "FilePath|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|250|" + Sqltempfilepath.ToString().Trim() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[1] = "ModifyUser|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|50|" + Session["userid"].ToString() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[2] = "ExcSegmt|" + (int)GenericStoreProcedure.ParamDBType.Int + "|250|" + HttpContext.Current.Session["usersegid"].ToString() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[3] = "CompanyID|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|15|" + HttpContext.Current.Session["LastCompany"].ToString().Trim() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[4] = "LckTradeDate|" + (int)GenericStoreProcedure.ParamDBType.Date + "|20|" + strTradeDate + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[5] = "ExpireDate|" + (int)GenericStoreProcedure.ParamDBType.Date + "|50|" + Convert.ToDateTime(Session["ExpireDate"].ToString()).ToString("yyyy-MM-dd") + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[6] = "ReImport|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|1|" + ReImport + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[7] = "Delete|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|1|" + Delete + "|" + (int)GenericStoreProcedure.ParamType.IN;
                    }
                    else if (ComboChooseFile.SelectedItem.Value.ToString() == "8")
                    {
                        SPUploadFiles = "Import_CYNONEX_Stonex";
                        UploadFilesInput[0] = "FilePath|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|250|" + Sqltempfilepath.ToString().Trim() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[1] = "ModifyUser|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|50|" + Session["userid"].ToString() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[2] = "ExcSegmt|" + (int)GenericStoreProcedure.ParamDBType.Int + "|250|" + HttpContext.Current.Session["usersegid"].ToString() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[3] = "CompanyID|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|15|" + HttpContext.Current.Session["LastCompany"].ToString().Trim() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[4] = "LckTradeDate|" + (int)GenericStoreProcedure.ParamDBType.Date + "|20|" + strTradeDate + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[5] = "ExpireDate|" + (int)GenericStoreProcedure.ParamDBType.Date + "|50|" + Convert.ToDateTime(Session["ExpireDate"].ToString()).ToString("yyyy-MM-dd") + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[6] = "ReImport|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|1|" + ReImport + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[7] = "Delete|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|1|" + Delete + "|" + (int)GenericStoreProcedure.ParamType.IN;
                    }
                    else if (ComboChooseFile.SelectedItem.Value.ToString() == "9")
                    {
                        SPUploadFiles = "Import_CYNONEX_Iress";
                        UploadFilesInput[0] = "FilePath|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|250|" + Sqltempfilepath.ToString().Trim() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[1] = "ModifyUser|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|50|" + Session["userid"].ToString() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[2] = "ExcSegmt|" + (int)GenericStoreProcedure.ParamDBType.Int + "|250|" + HttpContext.Current.Session["usersegid"].ToString() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[3] = "CompanyID|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|15|" + HttpContext.Current.Session["LastCompany"].ToString().Trim() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[4] = "LckTradeDate|" + (int)GenericStoreProcedure.ParamDBType.Date + "|20|" + strTradeDate + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[5] = "ExpireDate|" + (int)GenericStoreProcedure.ParamDBType.Date + "|50|" + Convert.ToDateTime(Session["ExpireDate"].ToString()).ToString("yyyy-MM-dd") + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[6] = "ReImport|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|1|" + ReImport + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[7] = "Delete|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|1|" + Delete + "|" + (int)GenericStoreProcedure.ParamType.IN;
                    }
                    else
                    {
                        // Reached for any selection other than "0" to "9", including values added
                        // to the drop-down later. Adding a new file type therefore needs its own
                        // branch above this else.
                        SPUploadFiles = "Import_CYNONEX_OpenTrades";
                        UploadFilesInput[0] = "FilePath|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|250|" + Sqltempfilepath.ToString().Trim() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[1] = "ModifyUser|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|50|" + Session["userid"].ToString() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[2] = "ExcSegmt|" + (int)GenericStoreProcedure.ParamDBType.Int + "|250|" + HttpContext.Current.Session["usersegid"].ToString() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[3] = "CompanyID|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|15|" + HttpContext.Current.Session["LastCompany"].ToString().Trim() + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[4] = "LckTradeDate|" + (int)GenericStoreProcedure.ParamDBType.Date + "|20|" + strTradeDate + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[5] = "ExpireDate|" + (int)GenericStoreProcedure.ParamDBType.Date + "|50|" + Convert.ToDateTime(Session["ExpireDate"].ToString()).ToString("yyyy-MM-dd") + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[6] = "ReImport|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|1|" + ReImport + "|" + (int)GenericStoreProcedure.ParamType.IN;
                        UploadFilesInput[7] = "Delete|" + (int)GenericStoreProcedure.ParamDBType.NVarchar + "|1|" + Delete + "|" + (int)GenericStoreProcedure.ParamType.IN;
                    }
                    // The parameter array and procedure name chosen above are passed together. The
                    // returned DataSet is the only source for everything shown afterwards.
                    oGenericStoreProcedure = new GenericStoreProcedure();
                    DataSet dsUploadFile = oGenericStoreProcedure.Procedure_DataSet(UploadFilesInput, SPUploadFiles);
                    oGenericMethod = new GenericMethod();
                    // The scalar function receives the segment id and the setting key joined by a
                    // tilde, for example "<segid>~GS_DEBUGSTATE". Only a result of exactly 1 turns
                    // on the debug dump below.
                    int intCreateFileStatus = oGenericMethod.CallGeneric_ScalerFunction_Int("GetGlobalSettingsValue", Session["UserSegID"].ToString() + "~GS_DEBUGSTATE");
                    if (intCreateFileStatus == 1)
                    {
                        // The timestamp comes from the database engine's date, not the web server
                        // clock. It is formatted as fourteen digits (year, month, day, hour,
                        // minute, second), so two saves with the same procedure in the same second
                        // reuse one name.
                        DateTime dtCurrent = oDBEngine.GetDate();
                        string dateTR = dtCurrent.ToString("yyyyMMddHHmmss");
                        // A relative path made of the procedure name followed by the timestamp.
                        // For example, a run of the final else branch produces
                        // "Import_CYNONEX_OpenTrades" plus fourteen digits plus ".txt".
                        string FileFullPath = "../ExportFiles/ServerDebugging/" + SPUploadFiles + dateTR + ".txt";
                        // The dump happens after the procedure has already run. It records the
                        // call text built from the same parameter array, and the false flag is
                        // passed to WriteFile as given.
                        oGenericMethod.WriteFile(oGenericStoreProcedure.PrepareExecuteSpContent(UploadFilesInput, SPUploadFiles), FileFullPath, false);
                    }
                    // Import and re-import runs show detailed results, while delete runs only
                    // alert the first returned cell.
                    if (Delete == "N")
                    {
                        // Once any table exists, indexes 1 and 2 are read as well. The procedure
                        // must return at least three result sets on this path, or the indexing
                        // throws and the catch block shows the error.
                        if (dsUploadFile.Tables.Count > 0)
                        {
                            if (dsUploadFile.Tables[0].Rows.Count > 0)
                            {
                                // The first cell of table 0 is upper-cased and searched for
                                // LOCKED, EXPIRED or ERROR. Any match is treated as a message and
                                // alerted; otherwise table 0 is taken as the import summary.
                                if (dsUploadFile.Tables[0].Rows[0][0].ToString().ToUpper().Contains("LOCKED") || dsUploadFile.Tables[0].Rows[0][0].ToString().ToUpper().Contains("EXPIRED") || dsUploadFile.Tables[0].Rows[0][0].ToString().ToUpper().Contains("ERROR"))
                                {
                                    // The cell text is placed inside a quoted alert as-is.
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript14", "<script language='javascript'>alert('" + dsUploadFile.Tables[0].Rows[0][0].ToString() + "');</script>");
                                }
                                else
                                {
                                    // Binds table 0 to the summary grid and asks the client to
                                    // show grid '0'. Each grid uses its own script key, so several
                                    // can be shown in one response.
                                    DataTable dtImportSummary = new DataTable();
                                    dtImportSummary = dsUploadFile.Tables[0];
                                    GvImportSummary.DataSource = dtImportSummary;
                                    GvImportSummary.DataBind();
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript15", "<script language='javascript'>HideShowGrid('0');</script>");
                                }
                            }
                            // Checked separately from the outcome above, so missing-client rows
                            // are still bound and shown even when table 0 produced an alert.
                            if (dsUploadFile.Tables[1].Rows.Count > 0)
                            {
                                DataTable dtMissingClients = new DataTable();
                                dtMissingClients = dsUploadFile.Tables[1];
                                GvMissingClients.DataSource = dtMissingClients;
                                GvMissingClients.DataBind();
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript16", "<script language='javascript'>HideShowGrid('1');</script>");
                            }
                            // Table 2 is treated like table 1, feeding the missing-products grid
                            // and showing grid '2' when it has rows.
                            if (dsUploadFile.Tables[2].Rows.Count > 0)
                            {
                                DataTable dtMissingProducts = new DataTable();
                                dtMissingProducts = dsUploadFile.Tables[2];
                                GvMissingProducts.DataSource = dtMissingProducts;
                                GvMissingProducts.DataBind();
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript17", "<script language='javascript'>HideShowGrid('2');</script>");
                            }
                        }
                    }
                    else
                    {
                        // Delete runs read only table 0. If it has rows, the first cell is alerted
                        // as the result message, and the grids are left unbound.
                        if (dsUploadFile.Tables.Count > 0)
                        {
                            if (dsUploadFile.Tables[0].Rows.Count > 0)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript18", "<script language='javascript'>alert('" + dsUploadFile.Tables[0].Rows[0][0].ToString() + "');</script>");
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // JavaScriptStringEncode escapes quotes and line breaks in the message, so it cannot
            // end the alert's string literal early. Missing session values, a missing result table
            // and file errors all end up here.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript19", "<script language='javascript'>alert('Error importing: " + HttpUtility.JavaScriptStringEncode(ex.Message) + "');</script>");
        }
        finally
        {
            // Runs after success, a handled exception or an early exit. It removes the web copy so
            // uploads do not pile up under the SaveCSV folder.
            if (System.IO.File.Exists(UploadPath))
            {
                System.IO.File.Delete(UploadPath);
            }
            // Removes the copy the procedure read. By this point the procedure call has already
            // finished or failed, so the file is no longer needed.
            if (System.IO.File.Exists(Sqltempfilepath))
            {
                System.IO.File.Delete(Sqltempfilepath);
            }
        }


    }
}
