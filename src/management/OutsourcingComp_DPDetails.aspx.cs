/*
 * Shows the current contact's name as a header and checks DP detail rows before the grid saves
 * them. Page_Load reads the contact id from Session["KeyVal_InternalID"], builds a full name with
 * the short name in brackets, and upper-cases it. The edit form wires a key-up lookup on the DP
 * name box, insert and update replace DPName with the hidden box's text, and validation checks
 * required fields and then the rule for the "Default" category.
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
using DevExpress.Web.Data;
using DevExpress.Web.ASPxGridView;
using System.Data.SqlClient;


public partial class management_OutsourcingComp_DPDetails : System.Web.UI.Page
{
    DBEngine dbEngine = new DBEngine(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]);
    protected void Page_Load(object sender, EventArgs e)
    {
        // Each null name part becomes '' so one missing part does not null the whole expression;
        // first "X", no middle, last "Y" and short "Z" give "X  Y [Z]" with two spaces, shown as
        // "X  Y [Z]" in upper case.
        String[,] Name = dbEngine.GetFieldValue(" tbl_master_contact "
            , " case when cnt_firstName is null then ''"
            + " else cnt_firstName end"
            + " + ' '"
            + "+case when cnt_middleName is null then ''"
            + " else cnt_middleName end"
            + "+ ' '"
            + "+case when cnt_lastName is null then ''"
            + " else cnt_lastName end"
            + "+' ['+cnt_shortName+']' as name "
            , " cnt_internalId=@InternalID", 1, new SqlParameter("@InternalID", Convert.ToString(HttpContext.Current.Session["KeyVal_InternalID"])));

        // As elsewhere, "n" means no contact row matched, and the header keeps its markup text.
        if (Name[0, 0] != "n")
        {
            lblHeader.Text = Name[0, 0].ToUpper();
        }
    }

    protected void DpDetailsGrid_HtmlEditFormCreated(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewEditFormEventArgs e)
    {
        TextBox txtDPName = (TextBox)DpDetailsGrid.FindEditFormTemplateControl("txtDPName");
        // The edit form template is created per edit, so the handler is attached each time the
        // form is built.
        txtDPName.Attributes.Add("onkeyup", "CallList(this,'DPName',event)");
    }

    protected void DpDetailsGrid_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        TextBox txtDPId = (TextBox)DpDetailsGrid.FindEditFormTemplateControl("txtDPName_hidden");
        // Whatever DPName the form posted is overwritten by the text in txtDPName_hidden before
        // the insert runs.
        e.NewValues["DPName"] = txtDPId.Text;
    }

    protected void DpDetailsGrid_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        TextBox txtDPId = (TextBox)DpDetailsGrid.FindEditFormTemplateControl("txtDPName_hidden");
        e.NewValues["DPName"] = txtDPId.Text;
    }

    protected void DpDetailsGrid_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        // Checks run in the order Category, DP, ClientId, POA; the first missing one sets the only
        // error shown and stops validation.
        if (e.NewValues["Category"] == null)
        {
            e.RowError = "Please Select Category"; return;
        }
        if (e.NewValues["DP"] == null)
        {
            e.RowError = "Please Enter DP Name"; return;
        }
        if (e.NewValues["ClientId"] == null)
        {
            e.RowError = "Please Enter Client ID"; return;
        }
        if (e.NewValues["POA"] == null)
        {
            e.RowError = "Please Select POA"; return;
        }

        String[,] DT;
        if (DpDetailsGrid.IsNewRowEditing)
        {
            String Category = e.NewValues["Category"].ToString();
            // The category is quote-doubled into the filter while the contact id goes as a
            // parameter; a new row is blocked only when the value found is exactly "Default", so
            // other categories may repeat.
            DT = dbEngine.GetFieldValue("tbl_master_contactDPDetails", "dpd_accountType", " dpd_cntId=@InternalID and dpd_accountType='" + Category.Replace("'", "''") + "'", 1, new SqlParameter("@InternalID", Session["KeyVal_InternalID"].ToString()));
            if (DT[0, 0] != "n" && DT[0, 0] == "Default")
            {
                e.RowError = "Default Category Already Exists!";
                return;
            }
        }
        else
        {
            // The edited row's Id is compared below with the dpd_id found, so the row does not
            // block itself.
            String DPID = e.Keys["Id"].ToString();
            String Category = e.NewValues["Category"].ToString();
            DT = dbEngine.GetFieldValue("tbl_master_contactDPDetails", "dpd_id", " dpd_cntId=@InternalID and dpd_accountType='" + Category.Replace("'", "''") + "'", 1, new SqlParameter("@InternalID", Session["KeyVal_InternalID"].ToString()));
            // On edit, as on insert, only another "Default" row of this contact blocks the save.
            // The id of the row being edited is allowed to match itself.
            if (DT[0, 0] != "n" && DPID != DT[0, 0] && Category == "Default")
            {
                e.RowError = "Default Category Already Exists!";
            }
        }
    }
}
