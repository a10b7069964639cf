/*
 * Code-behind for a brokerage-code grid: the first request stores the id query value in Session,
 * and the grid handlers turn a blank, null or "ALL" ParentBranch into "0" before a row is saved.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DevExpress.Web.ASPxClasses;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.Data;
using DevExpress.Web.ASPxGridView;

public partial class management_insurance_brokingCode : System.Web.UI.Page
{
   
    DBEngine objEngine = new DBEngine(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]);
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Request.QueryString["id"] != null)
            {
                string KeyVal_InternalID = Request.QueryString["id"];
                // Kept in Session under KeyVal_InternalID, where later requests can read it
                // without the query string.
                Session["KeyVal_InternalID"] = KeyVal_InternalID;

            }
        }
    }

    protected void GridBrokerageCode_RowValidating(object sender, ASPxDataValidationEventArgs e)
    {
    }
    protected void GridBrokerageCode_RowInserting(object sender, ASPxDataInsertingEventArgs e)
    {
        if ((e.NewValues["ParentBranch"] == "") || (e.NewValues["ParentBranch"] == null))
        {
            e.NewValues["ParentBranch"] = "0";
        }
    }
    /// <summary>
    /// Runs after the combo has bound its data, then puts an "ALL" item with value 0 at the top of
    /// the list.
    /// </summary>
    private void editCombo_DataBound(object sender, EventArgs e)
    {
        ListEditItem item = new ListEditItem("ALL", 0);
        (sender as ASPxComboBox).Items.Insert(0, item);
    }
    protected void GridBrokerageCode_CellEditorInitialize(object sender, ASPxGridViewEditorEventArgs e)
    {
        // Only the ParentBranch editor gets this handler, so the ALL entry is added each time that
        // combo binds.
        if (e.Column.FieldName == "ParentBranch")
        {
            ((e.Editor as ASPxComboBox) as ASPxDataWebControlBase).DataBound += new EventHandler(editCombo_DataBound);
        }
    }
    protected void GridBrokerageCode_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
    {
        // On update, the text "ALL" or a null value is stored as "0", the value the ALL item
        // carries.
        if ((e.NewValues["ParentBranch"] == "ALL") || (e.NewValues["ParentBranch"] == null))
        {
            e.NewValues["ParentBranch"] = "0";
        }
    }
}
