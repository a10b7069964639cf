/*
 * Imports an uploaded scrip-code file through a stored procedure and shows what it returns.
 * BtnSave_Click saves the upload under the SaveCSV web folder and copies it to the SaveCSVsql
 * location, which is the path handed to Update_NSECL_ScripCodes. It then alerts the message from
 * the first result table and shows any rows of the second table in GvMissingProducts. Page_PreInit
 * passes the page URL to Call_CheckPageaccessebility on the first request, and Page_Load registers
 * client start-up scripts.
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

using System.Data.SqlClient;
using System.Security.AccessControl;
using System.IO;

using System.Security.Cryptography;

using DevExpress.Web.ASPxGridView;

public partial class management_Import_BSEScripsMap : System.Web.UI.Page
{
    string FilePath = "";
    GenericStoreProcedure oGenericStoreProcedure = null;
    GenericMethod oGenericMethod = null;
    /// <summary>
    /// Built with an empty connection string for the first-request URL check; BtnSave_Click
    /// replaces it with one from DBConnectionDefault before calling GetDate.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(string.Empty);

    #region Page Events Handler  - Page_PreInit,Page_Load
    protected void Page_PreInit(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string XMLPath = System.Web.HttpContext.Current.Request.Url.ToString();
            // Runs only on the first GET, so postbacks such as the upload skip this call.
            oDBEngine.Call_CheckPageaccessebility(XMLPath);
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {

        // A missing userid registers the client SignOff() call; the PageLoad() script below is
        // registered either way.
        if (System.Web.HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
        Page.ClientScript.RegisterStartupScript(this.GetType(), "PageLoad", "<script>PageLoad();</script>");
    }
    #endregion
    protected void BtnSave_Click(object sender, EventArgs e)
    {
        string path = string.Empty;
        oGenericMethod = new GenericMethod();
        oGenericStoreProcedure = new GenericStoreProcedure();
        try
        {
            // With no posted file the handler returns before touching disk or database.
            if (!OFDSelectFile.HasFile) return;
            string FileName = System.IO.Path.GetFileName(OFDSelectFile.PostedFile.FileName);
            path = Server.MapPath(ConfigurationManager.AppSettings["SaveCSV"].ToString() + FileName);
            OFDSelectFile.PostedFile.SaveAs(path);
            FileInfo fileinfo = new FileInfo(path);
            // The procedure receives this second path, not the web-folder copy; File.Copy
            // overwrites any earlier file of the same name.
            string sqlFilePath = System.IO.Path.Combine(ConfigurationManager.AppSettings["SaveCSVsql"], FileName);
            string[] stProcParam = new string[3];
            System.IO.File.Copy(path, sqlFilePath, true);
            if (OFDSelectFile.HasFile)
            {
                oDBEngine = new DBEngine(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]);
                oGenericStoreProcedure = new GenericStoreProcedure();
                oGenericMethod = new GenericMethod();
                if (Session["userid"] != null)
                {
                    // Each parameter is packed as Name|DBType|size|value|direction, so for a user
                    // id u1 the third entry becomes ModifyUser|VARCHAR|50|u1|IN.
                    stProcParam[0] = "Module|" + GenericStoreProcedure.ParamDBType.VARCHAR + "|100|NSECL_CODES|" + GenericStoreProcedure.ParamType.IN;
                    stProcParam[1] = "FilePath|" + GenericStoreProcedure.ParamDBType.VARCHAR + "|250|" +  sqlFilePath.Trim() + "|" + GenericStoreProcedure.ParamType.IN;
                    stProcParam[2] = "ModifyUser|" + GenericStoreProcedure.ParamDBType.VARCHAR + "|50|" + Session["userid"].ToString() + "|" + GenericStoreProcedure.ParamType.IN;

                    DataSet dataset = oGenericStoreProcedure.Procedure_DataSet(stProcParam, "Update_NSECL_ScripCodes");
                    this.ViewState["dataset"] = dataset;

                    // The setting is looked up with the key "<UserSegID>~GS_DEBUGSTATE"; only a
                    // result of 1 writes the procedure call text to a file named with a 14-digit
                    // database timestamp under ExportFiles/ServerDebugging.
                    if (oGenericMethod.CallGeneric_ScalerFunction_Int("GetGlobalSettingsValue", Session["UserSegID"].ToString() + "~" + "GS_DEBUGSTATE") == 1)
                    {
                        string sNow = oDBEngine.GetDate().ToString("yyyyMMddHHmmss");
                        string filepath = "../ExportFiles/ServerDebugging/Update_NSECL_ScripCodes" + sNow + ".txt";
                        oGenericMethod.WriteFile(oGenericStoreProcedure.PrepareExecuteSpContent(stProcParam, "Update_NSECL_ScripCodes"), filepath, false);
                    }

                    if (dataset.Tables.Count > 0)
                    {
                        if (dataset.Tables[0].Rows.Count > 0)
                        {
                            // The first cell of the first result table becomes the alert text.
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript14", "<script language='javascript'>alert('" + dataset.Tables[0].Rows[0][0].ToString() + "');</script>");
                        }
                        // Rows in the second table are bound to GvMissingProducts, and
                        // HideShowGrid('1') is registered to display the grid.
                        if (dataset.Tables[1].Rows.Count > 0)
                        {
                            GvMissingProducts.DataSource = dataset.Tables[1];
                            GvMissingProducts.DataBind();
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript17", "<script language='javascript'>HideShowGrid('1');</script>");
                        }
                    }

                }

                // Both copies are removed after the call, even when no user is signed in and the
                // procedure was skipped.
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }
                if (System.IO.File.Exists(sqlFilePath))
                {
                    System.IO.File.Delete(sqlFilePath);
                }


            }
        }
        catch (Exception ex)
        {
            // The message is escaped with JavaScriptStringEncode so quotes in it cannot end the
            // alert string.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript18", "<script language='javascript'>alert('Error importing: " + HttpUtility.JavaScriptStringEncode(ex.Message) + "');</script>");
        }


    }


}
