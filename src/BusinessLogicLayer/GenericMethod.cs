using System;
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
}
