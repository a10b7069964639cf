/*
 * Answers a lookup posted by a page's script. Page_Load picks the SQL by the posted kind: one of
 * Query's fixed queries, or for GenericAjaxList the page-built query that GenericQuery puts
 * together. It binds the trimmed letters as @Letters wrapped in % wildcards and writes the rows as
 * plain text. A request without a signed-in session, or with an unknown kind, gets an empty reply.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

/// <summary>
/// The lookups of the pages' text boxes: the entries of a kind whose text holds the typed letters,
/// one a line as "text TAB id". GenericAjaxList runs the query the page built ("table $fields $show
/// $where$order", RequestLetter standing for the typed letters).
/// </summary>
public partial class Lookup : System.Web.UI.Page
{
    #region Queries

    /// <summary>
    /// Each fixed query returns at most ten rows, with the display text first and the id second. An
    /// unknown kind gives null, which Page_Load answers with an empty body.
    /// </summary>
    static string Query(string strKind)
    {
        switch (strKind)
        {
            // Customers are the contacts whose internal id starts with cl; BrokerHrchy below takes
            // those starting with bo.
            case "CustomerHrchy":
                return "select top 10 isnull(cnt_firstName,'')+' '+isnull(cnt_lastName,'')+' ['+isnull(cnt_UCC,'')+']', cnt_internalId from tbl_master_contact where cnt_internalId like 'cl%' and (cnt_firstName like @Letters or cnt_lastName like @Letters or cnt_UCC like @Letters) order by cnt_firstName";
            case "BrokerHrchy":
                return "select top 10 isnull(cnt_firstName,'')+' '+isnull(cnt_lastName,'')+' ['+isnull(cnt_UCC,'')+']', cnt_internalId from tbl_master_contact where cnt_internalId like 'bo%' and (cnt_firstName like @Letters or cnt_lastName like @Letters or cnt_UCC like @Letters) order by cnt_firstName";
            case "GroupHrchy":
                return "select top 10 gpm_Description+' ['+gpm_Code+']', gpm_Code from tbl_master_groupMaster where gpm_Description like @Letters or gpm_Code like @Letters order by gpm_Description";
            case "GroupHrchyCH":
                return "select top 10 isnull(ChargeGroup_Name,'')+' ['+ChargeGroup_Code+']', ChargeGroup_Code from Master_ChargeGroup where ChargeGroup_Type='2' and (ChargeGroup_Name like @Letters or ChargeGroup_Code like @Letters) order by ChargeGroup_Name";
            case "SearchAccount":
                return "select top 10 MainAccount_Name+' ['+MainAccount_AccountCode+']', MainAccount_ReferenceID from Master_MainAccount where MainAccount_Name like @Letters or MainAccount_AccountCode like @Letters order by MainAccount_Name";
            case "SearchClientIdbyDpId":
                return "select top 10 NsdlClients_BenFirstHolderName+' ['+NsdlClients_BenAccountID+']', NsdlClients_BenAccountID from Master_NsdlClients where NsdlClients_BenFirstHolderName like @Letters or NsdlClients_BenAccountID like @Letters order by NsdlClients_BenFirstHolderName";
            // Reached only when the posted segment is c, which appends CDSL to the kind. Any other
            // kind posted with segment c becomes unknown and returns nothing.
            case "SearchClientIdbyDpIdCDSL":
                return "select top 10 CdslClients_FirstHolderName+' ['+CdslClients_BOID+']', 'CDSL-'+CdslClients_BOID from Master_CdslClients where CdslClients_FirstHolderName like @Letters or CdslClients_BOID like @Letters order by CdslClients_FirstHolderName";
            case "DPName":
                return "select top 10 DP_Name+' ['+DP_ID+']', DP_ID from Master_DepositoryParticipants where DP_Name like @Letters or DP_ID like @Letters order by DP_Name";
        }
        return null;
    }

    /// <summary>The page's "table $fields $show $where$order" query, the letters as a parameter.</summary>
    static string GenericQuery(string strQuery)
    {
        // Only the exact text '%RequestLetter%', quotes included, becomes the parameter. The $
        // parts are table, fields, shown column (unused here), where and order. For example, "T
        // $a,b $a $a like '%RequestLetter%' $a" gives "select a,b from T where a like @Letters
        // order by a". An empty or $-less query has one part, so Parts[1] throws.
        string[] Parts = strQuery.Replace("'%RequestLetter%'", "@Letters").Split('$');
        string strSql = "select " + Parts[1] + " from " + Parts[0];
        if (Parts.Length > 3 && Parts[3].Trim() != "")
        {
            strSql += " where " + Parts[3];
        }
        if (Parts.Length > 4 && Parts[4].Trim() != "")
        {
            strSql += " order by " + Parts[4];
        }
        return strSql;
    }

    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
        Response.ContentType = "text/plain";
        // a CDSL client's id is "CDSL-" and the 8-character BO id
        string strKind = (Request.Form["kind"] ?? "") + (Request.Form["segment"] == "c" ? "CDSL" : "");
        string strSql = strKind == "GenericAjaxList" ? GenericQuery(Request.Form["query"] ?? "") : Query(strKind);
        // A missing session and an unknown kind both end the response with an empty body.
        if (Session["userid"] == null || strSql == null)
        {
            Response.End();
            return;
        }
        SqlCommand cmd = new SqlCommand(strSql);
        // The letters are trimmed and wrapped, so "ab" matches any text containing ab. No letters
        // gives "%%", which matches every non-null value, so the first rows come back.
        cmd.Parameters.AddWithValue("@Letters", "%" + (Request.Form["letters"] ?? "").Trim() + "%");
        DataTable dt = new DBEngine(string.Empty).GetDataTable(cmd);
        StringBuilder sb = new StringBuilder();
        foreach (DataRow dr in dt.Rows)
        {
            // Tabs and line feeds in the text become spaces, so each row stays one line with a
            // single tab. The id is written as it is.
            sb.Append(dr[0].ToString().Replace("\t", " ").Replace("\n", " ")).Append('\t').Append(dr[1]).Append('\n');
        }
        Response.Write(sb.ToString());
        // Ending the response keeps the page's own markup from following the text.
        Response.End();
    }
}
