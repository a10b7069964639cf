using System;
using System.Data;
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
        string[] Values = Arguments.Split('~');
        SqlCommand cmd = new SqlCommand();
        string[] Names = new string[Values.Length];
        for (int i = 0; i < Values.Length; i++)
        {
            Names[i] = "@p" + i;
            cmd.Parameters.AddWithValue(Names[i], Values[i]);
        }
        cmd.CommandText = "select dbo." + FunctionName + "(" + string.Join(",", Names) + ")";
        return Convert.ToInt32(new DBEngine(string.Empty).GetDataTable(cmd).Rows[0][0]);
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

    /// <summary>The lookup query ("table $fields $show $where$order", ' written \', RequestLetter for the typed
    /// letters) of the instruments of the exchange segment.</summary>
    public string GetAssetsOrDerivative(string Kind, int ExchangeSegmentID, int ProductID, string Option)
    {
        return InstrumentQuery(ExchangeSegmentID, "");
    }

    /// <summary>As above, the instruments valid on the trade date.</summary>
    public string GetAssetsOrDerivative(string Kind, int ExchangeSegmentID, int ProductID, string Option, DateTime TradeDate)
    {
        return InstrumentQuery(ExchangeSegmentID, " and Equity_EffectUntil>='" + TradeDate.ToString("yyyy-MM-dd") + "'");
    }

    static string InstrumentQuery(int ExchangeSegmentID, string strValidity)
    {
        string strQuery = "Master_Equity join Master_Products on Products_ID=Equity_ProductID and Equity_ExchSegmentID=" + ExchangeSegmentID + strValidity
            + " and (Equity_TickerSymbol like '%RequestLetter%' or Products_ShortName like '%RequestLetter%') $top 10 Equity_TickerSymbol, Equity_SeriesID $ $$Equity_TickerSymbol";
        return strQuery.Replace("'", "\\'");
    }

    /// <summary>"true~&lt;message&gt;" when no instrument of the user's exchange segment is valid on the trade date, else "false~".</summary>
    public string IsProductExpired(DateTime TradeDate)
    {
        DataTable dt = GetDataTable("select max(Equity_EffectUntil) from Master_Equity where Equity_ExchSegmentID=" + Convert.ToInt32(HttpContext.Current.Session["ExchangeSegmentID"]));
        if (dt.Rows[0][0] == DBNull.Value || Convert.ToDateTime(dt.Rows[0][0]).Date < TradeDate.Date)
        {
            return "true~The products of " + TradeDate.ToString("dd MMM yyyy") + " have expired";
        }
        return "false~";
    }

    /// <summary>The database's current date and time in a T-SQL CONVERT style (113: dd mon yyyy hh:mi:ss:mmm).</summary>
    public string GetDate(int Style)
    {
        return GetDataTable("select convert(varchar(30), getdate(), " + Style + ")").Rows[0][0].ToString();
    }

    public DataTable GetDataTable(string strSql)
    {
        return new DBEngine(string.Empty).GetDataTable(strSql);
    }
}
