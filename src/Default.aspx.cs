// Sign-in stand-in: the start page of this part of the back office. It signs a user of
// tbl_master_user in, fills the session keys that the pages read, and lists the pages the user's group may open.
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class _Default : System.Web.UI.Page
{
    #region Page Events

    protected void Page_Load(object sender, EventArgs e)
    {
        // A signed-in session skips the form on every load, postbacks included, and rebuilds the
        // menu from the session keys.
        if (Session["userid"] != null)
        {
            ShowMenu();
        }
    }

    protected void btnSignIn_Click(object sender, EventArgs e)
    {
        // Clearing the old message first means a success after a failure shows no message.
        lblMessage.Text = "";
        // The login id is trimmed but the password is passed as typed, so spaces around the
        // password count.
        if (SignIn(txtLoginId.Text.Trim(), txtPassword.Text))
        {
            ShowMenu();
        }
        else
        {
            lblMessage.Text = "Invalid login id or password.";
        }
    }

    #endregion

    #region Sign In

    /// <summary>
    /// Looks up the user, then the company, segment and financial year they last used, then that
    /// segment's exchange record and its latest settlement. Session keys are written only after the
    /// three required lookups have each found a row; any failure returns false and leaves the
    /// session as it was.
    /// </summary>
    bool SignIn(string strLoginId, string strPassword)
    {
        // Login id and password must match the same row; the first matching row is used.
        DataTable dtUser = Select("select user_id, user_name, user_branchHierarchy from tbl_master_user where user_loginId=@LoginId and user_password=@Password",
            "@LoginId", strLoginId, "@Password", strPassword);
        if (dtUser.Rows.Count == 0)
        {
            return false;
        }
        string strUserId = dtUser.Rows[0]["user_id"].ToString();
        DataTable dtLast = Select("select ls_lastCompany, ls_lastSegment, ls_lastFinYear from tbl_trans_Lastsegment where ls_userId=@UserId",
            "@UserId", strUserId);
        // A user with no last-segment row cannot sign in, even with a correct password.
        if (dtLast.Rows.Count == 0)
        {
            return false;
        }
        string strCompany = dtLast.Rows[0]["ls_lastCompany"].ToString().Trim();
        string strSegment = dtLast.Rows[0]["ls_lastSegment"].ToString().Trim();
        // The exchange membership matches the segment when seg_name equals the exchange's short
        // name, a dash and the segment id, for example ABC and FO giving 'ABC-FO'. When either
        // part is null the concatenation is null, and exch_membershipType is compared instead.
        DataTable dtSeg = Select(@"select seg_name, exch_internalId, exch_ExpiryDate, exch_LockTradeDate, cmp_Name
            from tbl_master_segment join tbl_master_company on cmp_internalId=@Company join tbl_master_companyExchange on exch_compId=@Company
            and isnull((select exh_shortName from tbl_master_exchange where exh_cntId=exch_exchId)+'-'+exch_segmentId,exch_membershipType)=seg_name
            where seg_id=@Segment", "@Company", strCompany, "@Segment", strSegment);
        if (dtSeg.Rows.Count == 0)
        {
            return false;
        }
        // exch_internalId becomes usersegid and keys the settlement lookup.
        string strExchSegId = dtSeg.Rows[0]["exch_internalId"].ToString();
        // This lookup is optional: with no settlements the user still signs in. LastSettNo and
        // StartdateFundsPayindate are then not written, so values left by an earlier sign-in in
        // the same session stay.
        DataTable dtSett = Select(@"select top 1 Settlements_Number, Settlements_TypeSuffix, Settlements_StartDateTime, Settlements_FundsPayin
            from Master_Settlements where Settlements_ExchangeSegmentID=@ExchSegId order by Settlements_StartDateTime desc", "@ExchSegId", strExchSegId);

        Session["userid"] = strUserId;
        Session["username"] = dtUser.Rows[0]["user_name"].ToString();
        Session["userbranchHierarchy"] = dtUser.Rows[0]["user_branchHierarchy"].ToString();
        Session["LastCompany"] = strCompany;
        Session["LastCompanyName"] = dtSeg.Rows[0]["cmp_Name"].ToString();
        Session["userlastsegment"] = strSegment;
        Session["Segmentname"] = dtSeg.Rows[0]["seg_name"].ToString();
        Session["usersegid"] = strExchSegId;
        // ExchangeSegmentID gets the segment id, the same value as userlastsegment, not
        // exch_internalId.
        Session["ExchangeSegmentID"] = strSegment;
        Session["LastFinYear"] = dtLast.Rows[0]["ls_lastFinYear"].ToString().Trim();
        Session["ExpireDate"] = dtSeg.Rows[0]["exch_ExpiryDate"].ToString();
        // LCKTRADE is set only when a lock date exists; otherwise any older value stays.
        if (dtSeg.Rows[0]["exch_LockTradeDate"] != DBNull.Value)
        {
            Session["LCKTRADE"] = dtSeg.Rows[0]["exch_LockTradeDate"].ToString();
        }
        if (dtSett.Rows.Count > 0)
        {
            // Number and suffix are joined with no separator, so "123" and "T" give "123T".
            Session["LastSettNo"] = dtSett.Rows[0]["Settlements_Number"].ToString().Trim() + dtSett.Rows[0]["Settlements_TypeSuffix"].ToString().Trim();
            // Start date and funds pay-in are written as strings in the server's default format,
            // joined by a comma.
            Session["StartdateFundsPayindate"] = dtSett.Rows[0]["Settlements_StartDateTime"].ToString() + "," + dtSett.Rows[0]["Settlements_FundsPayin"].ToString();
        }
        return true;
    }

    /// <summary>
    /// Parameters come as name, value pairs: NameValues[0] is the first name and [1] its value. The
    /// count must be even; an odd count throws IndexOutOfRangeException at the last name.
    /// </summary>
    static DataTable Select(string strSql, params string[] NameValues)
    {
        SqlCommand cmd = new SqlCommand(strSql);
        for (int i = 0; i < NameValues.Length; i += 2)
        {
            cmd.Parameters.AddWithValue(NameValues[i], NameValues[i + 1]);
        }
        return new DBEngine(string.Empty).GetDataTable(cmd);
    }

    #endregion

    #region Menu

    /// <summary>
    /// Hides the sign-in panel and refills the list from scratch on each call. It reads the session
    /// keys, so it runs only after SignIn or with a session already filled.
    /// </summary>
    void ShowMenu()
    {
        pnlSignIn.Visible = false;
        pnlMenu.Visible = true;
        // Keys that are not set, such as LastSettNo, print as empty text, because concatenating
        // null adds nothing.
        lblUser.Text = "Signed in as " + Session["username"] + ": " + Session["LastCompanyName"] + ", " + Session["Segmentname"] + ", "
            + Session["LastFinYear"] + ", settlement " + Session["LastSettNo"];
        blMenu.Items.Clear();
        // The user's group decides the links: each menu that has an access row for that group, in
        // mnu_id order. A menu granted to the group twice would be listed twice.
        DataTable dtMenu = Select(@"select mnu_menuName, mnu_menuLink from tbl_trans_menu join tbl_trans_access on acc_menuId=mnu_id
            join tbl_master_user on user_group=acc_userGroup where user_id=@UserId order by mnu_id", "@UserId", Session["userid"].ToString());
        foreach (DataRow dr in dtMenu.Rows)
        {
            blMenu.Items.Add(new ListItem(dr["mnu_menuName"].ToString(), dr["mnu_menuLink"].ToString()));
        }
    }

    #endregion
}
