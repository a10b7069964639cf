/*
 * Builds one parameter for each non-blank name from three parallel arrays and runs the stored
 * procedure through DBEngine; SelectProcedureArr keeps only the first result set.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

/// <summary>
/// Stored procedure calls from parallel arrays of parameter names (without @), type letters
/// (V text, I integer, D date) and values; blank names are skipped.
/// </summary>
public class SQLProcedures
{
    public static DataTable SelectProcedureArr(string ProcedureName, string[] InputName, string[] InputType, string[] InputValue)
    {
        DataSet ds = SelectProcedureArrDS(ProcedureName, InputName, InputType, InputValue);
        // A procedure that returns no result set yields an empty table rather than null.
        return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
    }

    public static DataSet SelectProcedureArrDS(string ProcedureName, string[] InputName, string[] InputType, string[] InputValue)
    {
        SqlCommand cmd = new SqlCommand(ProcedureName);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandTimeout = 0;
        // The loop runs over InputName, so the type and value arrays must be at least as long.
        for (int i = 0; i < InputName.Length; i++)
        {
            if (string.IsNullOrEmpty(InputName[i]))
            {
                continue;
            }
            cmd.Parameters.Add(Parameter(InputName[i], InputType[i], InputValue[i]));
        }
        return new DBEngine(string.Empty).GetDataSet(cmd);
    }

    static SqlParameter Parameter(string Name, string Type, string Value)
    {
        SqlParameter p = new SqlParameter("@" + Name, SqlDbType.VarChar);
        p.Value = (object)Value ?? DBNull.Value;
        if (Type == "I")
        {
            p.SqlDbType = SqlDbType.BigInt;
            p.Value = string.IsNullOrEmpty(Value) ? (object)DBNull.Value : Convert.ToInt64(Value);
        }
        else if (Type == "D")
        {
            DateTime date;
            p.SqlDbType = SqlDbType.DateTime;
            // An empty value means DBNull; otherwise dd-MM-yyyy is tried first, then
            // Convert.ToDateTime in the current culture, which throws on text it cannot read.
            if (string.IsNullOrEmpty(Value))
            {
                p.Value = DBNull.Value;
            }
            else if (DateTime.TryParseExact(Value, "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                p.Value = date;
            }
            else
            {
                p.Value = Convert.ToDateTime(Value);
            }
        }
        return p;
    }
}
