/*
 * Runs trade processing for the session's current settlement inside a DevExpress callback, then
 * sends the procedure's output to the client. cmb_Callback looks up the settlement start date,
 * calls the trade_processing_test procedure and stores its @returnvalue output in InternalId.
 * cmb_CustomJSProperties publishes that field as cpretValue, so it carries a value only when the
 * callback ran earlier in the same request.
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
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web.Configuration; 

public partial class management_Trade_Processing : System.Web.UI.Page
{
    DataTable dt = new DataTable();
  
   
    /// <summary>
    /// An instance field, reset on every request. It stays null if the procedure fails or the
    /// callback did not run.
    /// </summary>
    string InternalId;
    DBEngine oDBEngine = new DBEngine(ConfigurationSettings.AppSettings["DBConnectionDefault"]);
    string[,] trade_date;

    #region page init
    protected void Page_PreInit(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string PageUrl = HttpContext.Current.Request.Url.ToString();
            oDBEngine.Call_CheckPageaccessebility(PageUrl);
        }
    }
    #endregion

    #region page fill structure
    protected void Page_Load(object sender, EventArgs e)
    {
        
        if (HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
        Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");
        // The key check keeps PageLoad() from being registered twice in one request.
        if (!ClientScript.IsStartupScriptRegistered("Today"))
        {
            ClientScript.RegisterStartupScript(typeof(Page), "Today", "<script>PageLoad();</script>");
        }
    }
    #endregion
    #region trade_processing_Maintenance
 
    protected void cmb_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        // LastSettNo is split into a 7-character number and a 1-character suffix. For example,
        // "2015123F" gives "2015123" and "F". A value shorter than 8 characters throws here,
        // outside the try block.
        trade_date = oDBEngine.GetFieldValue("Master_Settlements", " cast(Settlements_StartDateTime as varchar)", " Settlements_Number='" + Session["LastSettNo"].ToString().Substring(0, 7) + "' and settlements_TypeSuffix='" + Session["LastSettNo"].ToString().Substring(7, 1) + "'", 1);
        
        var connectionString = ConfigurationSettings.AppSettings["DBConnectionDefault"];
        using (var connection = new SqlConnection(connectionString))
        {
            connection.Open();
            using (SqlCommand cmd = new SqlCommand("[trade_processing_test]", connection))                
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // Errors in building or running the command are written into the response, and
                // InternalId stays unset.
                try
                {
                    cmd.Parameters.AddWithValue("@trades_segment", Convert.ToInt32(Session["usersegid"].ToString()));
                    cmd.Parameters.AddWithValue("@trades_settlementno", Session["LastSettNo"].ToString());  
                    // Only the first row and column of the lookup result is used as the trade
                    // date.
                    cmd.Parameters.AddWithValue("@tradedate", trade_date[0, 0]); 
                    cmd.Parameters.AddWithValue("@CreateUser", HttpContext.Current.Session["userid"]);
                    cmd.Parameters.AddWithValue("@Companyid", Session["LastCompany"].ToString()); 
                    // Output is read as varchar(500); the 500-second timeout below applies to this
                    // procedure call.
                    SqlParameter returnValue = new SqlParameter("@returnvalue",SqlDbType.VarChar,500);
                    returnValue.Direction = ParameterDirection.Output;
                    cmd.Parameters.Add(returnValue);
                    cmd.CommandTimeout = 500;
                    cmd.ExecuteNonQuery();
                    InternalId = returnValue.Value.ToString();
                }
                catch (Exception ex) { Response.Write(ex.Message); }
            }
        }

    }
   
    #endregion  
    protected void cmb_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpretValue"] =InternalId;        
        
    }
}
