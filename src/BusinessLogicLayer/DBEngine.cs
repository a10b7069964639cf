/*
 * Builds SQL text from table, field, where and order fragments, or takes ready commands, and runs
 * them against the database named by the constructor. Each call opens its own SqlConnection inside
 * a using block, so no connection or transaction is shared between calls. Reads go through Fill or
 * GetDataSet, and writes go through Execute. The page access check reads the user id from session
 * state and redirects to the start page unless that user's group has an access row for the current
 * page.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;

/// <summary>
/// Database access of the pages: statements built from the fragments the callers pass
/// (SELECT fields FROM table WHERE where), and the page access check.
/// </summary>
public class DBEngine
{
    #region Connection

    string strConnection;

    public DBEngine(string ConnectionString)
    {
        // A null or empty argument means the connection string is read from the app setting
        // DBConnectionDefault; the other classes here construct it with string.Empty.
        strConnection = string.IsNullOrEmpty(ConnectionString) ? ConfigurationManager.AppSettings["DBConnectionDefault"] : ConnectionString;
    }

    DataTable Fill(SqlCommand cmd)
    {
        using (SqlConnection con = new SqlConnection(strConnection))
        {
            // SqlDataAdapter.Fill opens the closed connection itself and closes it again, so no
            // Open call is needed; any connection the caller's command had is replaced by this
            // one.
            cmd.Connection = con;
            DataTable dt = new DataTable();
            new SqlDataAdapter(cmd).Fill(dt);
            return dt;
        }
    }

    int Execute(string strSql)
    {
        using (SqlConnection con = new SqlConnection(strConnection))
        {
            // ExecuteNonQuery needs an open connection, unlike the adapter in Fill; it returns the
            // count of affected rows.
            con.Open();
            return new SqlCommand(strSql, con).ExecuteNonQuery();
        }
    }

    static string Select(string strTable, string strFields, string strWhere, string strOrderBy)
    {
        // Example: ("t", "a,b", "x=1", null) gives "select a,b from t where x=1"; an empty where
        // or order fragment adds no clause.
        string strSql = "select " + strFields + " from " + strTable;
        if (!string.IsNullOrEmpty(strWhere))
        {
            strSql += " where " + strWhere;
        }
        if (!string.IsNullOrEmpty(strOrderBy))
        {
            strSql += " order by " + strOrderBy;
        }
        return strSql;
    }

    #endregion

    #region Read

    public DataTable GetDataTable(string strSql)
    {
        return Fill(new SqlCommand(strSql));
    }

    /// <summary>A parameterised query's rows.</summary>
    public DataTable GetDataTable(SqlCommand cmd)
    {
        return Fill(cmd);
    }

    /// <summary>Every result set of a command (such as a stored procedure call), in order.</summary>
    public DataSet GetDataSet(SqlCommand cmd)
    {
        using (SqlConnection con = new SqlConnection(strConnection))
        {
            cmd.Connection = con;
            DataSet ds = new DataSet();
            new SqlDataAdapter(cmd).Fill(ds);
            return ds;
        }
    }

    public DataTable GetDataTable(string strTable, string strFields, string strWhere)
    {
        return GetDataTable(Select(strTable, strFields, strWhere, null));
    }

    public DataTable GetDataTable(string strTable, string strFields, string strWhere, string strOrderBy)
    {
        return GetDataTable(Select(strTable, strFields, strWhere, strOrderBy));
    }

    /// <summary>The rows as text, NULL as ""; "n" in [0,0] when no row matches. Parameters: the values of the where clause's @parameters.</summary>
    public string[,] GetFieldValue(string strTable, string strFields, string strWhere, int NoOfColumns, params SqlParameter[] Parameters)
    {
        SqlCommand cmd = new SqlCommand(Select(strTable, strFields, strWhere, null));
        cmd.Parameters.AddRange(Parameters);
        DataTable dt = Fill(cmd);
        // The array has at least one row so the "n" marker has a cell; DBNull values become ""
        // through ToString.
        string[,] values = new string[Math.Max(dt.Rows.Count, 1), NoOfColumns];
        if (dt.Rows.Count == 0)
        {
            values[0, 0] = "n";
            return values;
        }
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            // Example: two result columns with NoOfColumns 3 fill [i,0] and [i,1] and leave [i,2]
            // null; result columns past NoOfColumns are dropped.
            for (int j = 0; j < NoOfColumns && j < dt.Columns.Count; j++)
            {
                values[i, j] = dt.Rows[i][j].ToString();
            }
        }
        return values;
    }

    /// <summary>The database's current date and time.</summary>
    public DateTime GetDate()
    {
        // getdate() returns one row, so Rows[0] exists; the time is the database server's, not the
        // web host's.
        return Convert.ToDateTime(GetDataTable("select getdate()").Rows[0][0]);
    }

    /// <summary>Company and exchange segment: 0 company id, 1 company name, 2 exchange segment id,
    /// 3 exchange id, 4 exchange short name, 5 segment.</summary>
    public DataTable GetCompanyDetail(string CompanyID, string SegmentID)
    {
        // The exchange join is a left join, so exh_shortName is DBNull when the segment's exchange
        // has no row; the inner joins return no row when the company and segment do not match.
        SqlCommand cmd = new SqlCommand(@"select cmp_internalId, cmp_Name, exch_internalId, exch_exchId, exh_shortName, exch_segmentId
            from tbl_master_company join tbl_master_companyExchange on exch_compId=cmp_internalId
            left join tbl_master_exchange on exh_cntId=exch_exchId where cmp_internalId=@CompanyID and exch_internalId=@SegmentID");
        cmd.Parameters.AddWithValue("@CompanyID", CompanyID);
        cmd.Parameters.AddWithValue("@SegmentID", SegmentID);
        return Fill(cmd);
    }

    /// <summary>The ledger balance of the sub-account under the main account up to the date: column cl, credit positive.</summary>
    public DataTable OpeningBalance(string MainAccountID, string SubAccountID, DateTime AsOn, string ExchangeSegmentID, string CompanyID)
    {
        // isnull over the sum gives one row holding 0 when no entry matches, so Rows[0] always
        // exists; entries dated exactly AsOn are included.
        SqlCommand cmd = new SqlCommand(@"select isnull(sum(AccountsLedger_AmountCr - AccountsLedger_AmountDr), 0) as cl from Trans_AccountsLedger
            where AccountsLedger_MainAccountID=@MainAccountID and AccountsLedger_SubAccountID=@SubAccountID and AccountsLedger_TransactionDate<=@AsOn
            and AccountsLedger_ExchangeSegmentID=@ExchangeSegmentID and AccountsLedger_CompanyID=@CompanyID");
        cmd.Parameters.AddWithValue("@MainAccountID", MainAccountID);
        cmd.Parameters.AddWithValue("@SubAccountID", SubAccountID);
        cmd.Parameters.AddWithValue("@AsOn", AsOn);
        cmd.Parameters.AddWithValue("@ExchangeSegmentID", ExchangeSegmentID);
        cmd.Parameters.AddWithValue("@CompanyID", CompanyID);
        return Fill(cmd);
    }

    #endregion

    #region Write

    public int InsurtFieldValue(string strTable, string strColumns, string strValues)
    {
        return Execute("insert into " + strTable + "(" + strColumns + ") values(" + strValues + ")");
    }

    public int SetFieldValue(string strTable, string strSet, string strWhere)
    {
        return Execute("update " + strTable + " set " + strSet + " where " + strWhere);
    }

    public int DeleteValue(string strTable, string strWhere)
    {
        return Execute("delete from " + strTable + " where " + strWhere);
    }

    public int InsertDataFromAnotherTable(string strTargetTable, string strSourceTable, string strFields, string strWhere)
    {
        // Example: ("a", "b", "x,y", "z=1") runs "insert into a select x,y from b where z=1", so
        // the field list has to follow the target's column order.
        return Execute("insert into " + strTargetTable + " " + Select(strSourceTable, strFields, strWhere, null));
    }

    #endregion

    #region Page access

    /// <summary>Sends a user who is not signed in, or whose group has no right to the page, back to the start page.</summary>
    public void Call_CheckPageaccessebility(string Url)
    {
        HttpContext context = HttpContext.Current;
        // "~/Reports/Page.aspx" becomes "Reports/Page.aspx", which is the form compared
        // case-insensitively with mnu_page.
        string strPage = context.Request.AppRelativeCurrentExecutionFilePath.TrimStart('~', '/');
        object UserId = context.Session["userid"];
        if (UserId != null)
        {
            SqlCommand cmd = new SqlCommand(@"select count(*) from tbl_trans_menu join tbl_trans_access on acc_menuId=mnu_id
                join tbl_master_user on user_group=acc_userGroup where user_id=@UserId and lower(mnu_page)=lower(@Page)");
            cmd.Parameters.AddWithValue("@UserId", UserId.ToString());
            cmd.Parameters.AddWithValue("@Page", strPage);
            // count(*) returns one row; a single matching menu access for the user's group is
            // enough to let the request go on.
            if (Convert.ToInt32(Fill(cmd).Rows[0][0]) > 0)
            {
                return;
            }
        }
        // endResponse true ends the request here, so no page code runs after a failed check.
        context.Response.Redirect("~/Default.aspx", true);
    }

    #endregion
}
