using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Web;

/// <summary>Page set-up and helpers shared by the pages.</summary>
public class GenericMethod
{
    public enum WhichCall
    {
        PageLoad
    }

    /// <summary>On PageLoad: the page access check of the current page.</summary>
    public void PageInitializer(WhichCall Call, string[] ProcedureNames)
    {
        if (Call == WhichCall.PageLoad)
        {
            new DBEngine(string.Empty).Call_CheckPageaccessebility(HttpContext.Current.Request.Url.ToString());
        }
    }

    /// <summary>The value of a scalar function; its arguments given as "a~b~...".</summary>
    public int CallGeneric_ScalerFunction_Int(string FunctionName, string Arguments)
    {
        using (SqlConnection con = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]))
        {
            string[] Values = Arguments.Split('~');
            SqlCommand cmd = new SqlCommand();
            string[] Names = new string[Values.Length];
            for (int i = 0; i < Values.Length; i++)
            {
                Names[i] = "@p" + i;
                cmd.Parameters.AddWithValue(Names[i], Values[i]);
            }
            cmd.CommandText = "select dbo." + FunctionName + "(" + string.Join(",", Names) + ")";
            cmd.Connection = con;
            con.Open();
            return Convert.ToInt32(cmd.ExecuteScalar());
        }
    }

    /// <summary>Writes the text to the file at the virtual path, making its folder.</summary>
    public void WriteFile(string Content, string VirtualPath, bool Append)
    {
        string strPath = HttpContext.Current.Server.MapPath(VirtualPath);
        Directory.CreateDirectory(Path.GetDirectoryName(strPath));
        if (Append)
        {
            File.AppendAllText(strPath, Content);
        }
        else
        {
            File.WriteAllText(strPath, Content);
        }
    }
}
