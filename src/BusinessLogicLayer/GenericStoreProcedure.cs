/*
 * Turns pipe-separated parameter specs into SqlParameters and runs a stored procedure through
 * DBEngine, returning every result set. PrepareExecuteSpContent builds matching EXEC text from the
 * same specs without touching the database.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;

/// <summary>
/// Stored procedure calls whose parameters are given as "Name|type|size|value|direction", type a
/// ParamDBType and direction a ParamType, each by number or by name.
/// </summary>
public class GenericStoreProcedure
{
    public enum ParamDBType
    {
        NVarchar,
        Int,
        Date,
        VARCHAR
    }

    public enum ParamType
    {
        IN,
        OUT
    }

    static SqlParameter Parameter(string strSpec)
    {
        string[] Parts = strSpec.Split('|');
        // Enum.Parse takes a name ("Int", case as declared) or a number ("1"); an unknown name
        // throws, and a number outside 0-3 falls to the default branch as NVarChar.
        ParamDBType Type = (ParamDBType)Enum.Parse(typeof(ParamDBType), Parts[1]);
        // Example: "Qty|1|0|25|0" gives @Qty as an input Int with value 25; the text value set
        // here is the one kept for both text types.
        SqlParameter p = new SqlParameter("@" + Parts[0], Parts[3]);
        p.Direction = (ParamType)Enum.Parse(typeof(ParamType), Parts[4]) == ParamType.OUT ? ParameterDirection.Output : ParameterDirection.Input;
        switch (Type)
        {
            case ParamDBType.Int:
                p.SqlDbType = SqlDbType.Int;
                p.Value = Convert.ToInt32(Parts[3]);
                break;
            case ParamDBType.Date:
                p.SqlDbType = SqlDbType.DateTime;
                // Invariant culture reads a numeric date month first, as in MM/dd/yyyy.
                p.Value = DateTime.Parse(Parts[3], CultureInfo.InvariantCulture);
                break;
            case ParamDBType.VARCHAR:
                p.SqlDbType = SqlDbType.VarChar;
                p.Size = Convert.ToInt32(Parts[2]);
                break;
            default:
                p.SqlDbType = SqlDbType.NVarChar;
                p.Size = Convert.ToInt32(Parts[2]);
                break;
        }
        return p;
    }

    /// <summary>Runs the procedure; every result set it returns, in order.</summary>
    public DataSet Procedure_DataSet(string[] ParamSpecs, string ProcedureName)
    {
        SqlCommand cmd = new SqlCommand(ProcedureName);
        cmd.CommandType = CommandType.StoredProcedure;
        // A timeout of 0 removes the limit, so a long procedure runs until it ends.
        cmd.CommandTimeout = 0;
        foreach (string strSpec in ParamSpecs)
        {
            cmd.Parameters.Add(Parameter(strSpec));
        }
        return new DBEngine(string.Empty).GetDataSet(cmd);
    }

    /// <summary>The EXEC statement that the parameters make (for the debug file).</summary>
    public string PrepareExecuteSpContent(string[] ParamSpecs, string ProcedureName)
    {
        StringBuilder sb = new StringBuilder("EXEC " + ProcedureName);
        for (int i = 0; i < ParamSpecs.Length; i++)
        {
            string[] Parts = ParamSpecs[i].Split('|');
            // Type and direction are ignored; every value is quoted with quotes doubled, so the
            // value it's becomes 'it''s'.
            sb.Append(i == 0 ? " " : ", ").Append("@" + Parts[0] + "='" + Parts[3].Replace("'", "''") + "'");
        }
        return sb.ToString();
    }
}
