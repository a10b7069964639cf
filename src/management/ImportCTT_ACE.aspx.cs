/*
 * Imports an uploaded file by saving it under the folder set by SaveCSV, copying it to the folder
 * set by SaveCSVsql, and passing the copy's path, together with session values, to a stored
 * procedure. Parameters travel as the parallel InputName, InputType and InputValue arrays, which
 * ClearArray resets before each fill. A second handler, behind a Yes/No row, rebuilds the same
 * paths from the file name kept in the hidden field hdfname and runs another procedure with module
 * "InsertMarketStats". Page_Load hides that row on every request.
 */
using System;
using System.Configuration;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class management_ImportCTT_ACE : System.Web.UI.Page
{
    #region declare variable

    System.Data.DataTable dt1 = new System.Data.DataTable();
    /// <summary>
    /// The three arrays are read together by index: entry i of each holds the name, type code and
    /// value of one procedure parameter, so a value written at the wrong index pairs with the wrong
    /// name.
    /// </summary>
    public String[] InputName = new String[20];
    public String[] InputType = new String[20];
    public String[] InputValue = new String[20];

    public String[] InputName1 = new String[20];
    public String[] InputType1 = new String[20];
    public String[] InputValue1 = new String[20];

    FileInfo securitytxt;
    private String[] lineSplit;
    private String BenAccountNumber;
    private String dpId;
    private String date;

    private String isin;
    private String settlementId;

    string FilePath = "";
    FileInfo FIICXCSV;
    DBEngine oDBEngine = new DBEngine(string.Empty);

    string TableName;

    string t1;

    #endregion 
    #region declare Variables
    protected String path;
    protected String path1;
    protected String FileName;
    protected String s;
    protected static String pathHolding;
    protected static String pathRemat;
  
    protected String time  ;
    protected String cannotParse;
    
    #endregion 
    #region page_init
    /// <summary>
    /// The page-access check runs only on the first request, so postbacks skip it.
    /// </summary>
    protected void Page_PreInit(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string PageUrl = HttpContext.Current.Request.Url.ToString();
            oDBEngine.Call_CheckPageaccessebility(PageUrl);
        }
    }
    #endregion
    #region page_load
    /// <summary>
    /// A missing user id only queues the client SignOff script; the rest of the method still runs
    /// on the server.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
        Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");
        // Hidden on every load, so the Yes/No row shows only if a handler in the same postback
        // makes it visible.
        trYesNo.Visible = false;
        if (!IsPostBack)
        {
            if (HttpContext.Current.Session["usersegid"] == null || HttpContext.Current.Session["LastCompany"].ToString().Trim() == "")
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>parent.URL();</script>");
            }
        }
    }
    #endregion 
    #region Save_MarketStats  Function
    protected void BtnSave_Click(object sender, EventArgs e)
    {
        try
        {
            // A zero length covers both an empty file and no file selected, and both get the
            // blank-file alert.
            if (MarketStatsSelectFile.FileContent.Length != 0)
            {
                path = string.Empty;
                path1 = string.Empty;
                FileName = string.Empty;
                s = string.Empty;

                time = string.Empty;
                cannotParse = string.Empty;

                TransctionDescription TD = new TransctionDescription();

                // Only the bare name of the client path is kept. For example, "C:\data\ctt.csv"
                // becomes "ctt.csv", which goes into hdfname so btnYes_Click can rebuild both
                // paths.
                FilePath = System.IO.Path.GetFullPath(MarketStatsSelectFile.PostedFile.FileName);
                FileName = System.IO.Path.GetFileName(FilePath);
                hdfname.Value = FileName;
                // The SaveCSV setting is joined to the name by plain concatenation, so it must end
                // with a separator.
                string savepath = Server.MapPath(ConfigurationManager.AppSettings["SaveCSV"].ToString() + FileName);
                MarketStatsSelectFile.PostedFile.SaveAs(savepath);
                FileInfo fileInfo = new FileInfo(savepath);
                // The procedure receives this second copy's path, not the web-mapped one;
                // File.Copy with overwrite true replaces any older file of the same name there.
                path = System.IO.Path.Combine(ConfigurationManager.AppSettings["SaveCSVsql"], FileName);

                FIICXCSV = new FileInfo(savepath);
                File.Copy(savepath, path, true);
                ClearArray();
                DBEngine oDBEngine = new DBEngine(ConfigurationSettings.AppSettings["DBConnectionDefault"]);

                #region Delete Private trades and Insert CTT 

                // Parameters fill indices 0 to 4 in this order: Module, FilePath, ModifyUser,
                // ExcSegmt, ExchangeTrades_CompanyID. The types and values below use the same
                // indices.
                InputName[0] = "Module";

                InputName[2] = "ModifyUser";
                InputName[1] = "FilePath"; 
                InputName[3] = "ExcSegmt";
                InputName[4] = "ExchangeTrades_CompanyID";


                InputType[0] = "V";

                InputType[2] = "I";
                InputType[1] = "V"; 
                InputType[3] = "I"; 
                InputType[4] = "V";

                InputValue[0] = "InsertCTT";

                // If a session value is null, ToString throws here, and the catch block turns the
                // exception into an alert.
                InputValue[2] = Session["userid"].ToString();
                InputValue[1] = path.ToString().Trim();
                InputValue[3] = HttpContext.Current.Session["usersegid"].ToString().Trim();
                InputValue[4] = HttpContext.Current.Session["LastCompany"].ToString().Trim();
                SQLProcedures.SelectProcedureArr("[Import_CTT_ACE]", InputName, InputType, InputValue);

                #endregion

                // Both copies are removed only after the procedure returns. If it throws, control
                // jumps to the catch block and the files stay on disk.
                if (File.Exists(savepath))
                {
                    File.Delete(savepath);
                }
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>alert('CTT File Imported Successfully!');</script>");
                
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>alert('Selected File Cannot Be Blank!');</script>");
            }
        }
        catch (Exception ex)
        {
            // The exception message is JavaScript-string-encoded so that quotes in it cannot end
            // the alert string.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>alert('Error importing: " + HttpUtility.JavaScriptStringEncode(ex.Message) + "');</script>");
        }
    }

    /// <summary>
    /// Called before each parameter fill, so this call's values are written over reset arrays.
    /// </summary>
    public void ClearArray()
    {
        Array.Clear(InputName, 0, InputName.Length - 1);
        Array.Clear(InputType, 0, InputType.Length - 1);
        Array.Clear(InputValue, 0, InputValue.Length - 1);
    }
    #endregion
    /// <summary>
    /// Proceeds only if a file of the remembered name still exists in the SaveCSV folder.
    /// BtnSave_Click deletes its copies after a successful call, so a file is found only when one
    /// remains. A newly posted file replaces it under the old name; otherwise the existing file is
    /// reused. This handler has no catch block.
    /// </summary>
    protected void btnYes_Click(object sender, EventArgs e)
    {
        // GetFileName drops any directory part of the hidden-field value, so the rebuilt path
        // stays inside the SaveCSV folder.
        FileName = System.IO.Path.GetFileName(hdfname.Value);
        if (File.Exists(Server.MapPath(ConfigurationManager.AppSettings["SaveCSV"].ToString() + FileName)))
        {
            if (MarketStatsSelectFile.HasFile) File.Delete(Server.MapPath(ConfigurationManager.AppSettings["SaveCSV"].ToString() + FileName));
            
            path = string.Empty;
            path1 = string.Empty;
            FileName = string.Empty;
            s = string.Empty;

            time = string.Empty;
            cannotParse = string.Empty;

            TransctionDescription TD = new TransctionDescription();
            FileName = System.IO.Path.GetFileName(hdfname.Value);
            string savepath = Server.MapPath(ConfigurationManager.AppSettings["SaveCSV"].ToString() + FileName);
            if (MarketStatsSelectFile.HasFile) MarketStatsSelectFile.PostedFile.SaveAs(savepath);
            FileInfo fileInfo = new FileInfo(savepath);
            path = System.IO.Path.Combine(ConfigurationManager.AppSettings["SaveCSVsql"], FileName);

            FIICXCSV = new FileInfo(savepath);
            File.Copy(savepath, path, true);
            ClearArray();
            DBEngine oDBEngine = new DBEngine(ConfigurationSettings.AppSettings["DBConnectionDefault"]);

            #region MarketStats

            // This call passes three parameters; no segment or company is sent.
            InputName[0] = "Module";
            
            InputName[2] = "ModifyUser";
            InputName[1] = "FilePath";

            InputType[0] = "V";
            InputType[2] = "I";
            InputType[1] = "V";


            InputValue[0] = "InsertMarketStats";
            InputValue[2] = Session["userid"].ToString();
            InputValue[1] = path.ToString().Trim();

            SQLProcedures.SelectProcedureArr("Import_MCXSXFOClosingRates", InputName, InputType, InputValue);
            #endregion

            trYesNo.Visible = false;
            Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>alert('Import Successfully!');</script>");
        }
        
    }
    /// <summary>
    /// Declining only hides the prompt row; any saved file is left in place.
    /// </summary>
    protected void btnNo_Click(object sender, EventArgs e)
    {
        trYesNo.Visible = false;
    }
}
