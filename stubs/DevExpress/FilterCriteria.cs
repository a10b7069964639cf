// Stand-in for the DevExpress ASP.NET control suite: the filter criteria of the grid's filter row.
namespace DevExpress.Data
{
    public static class FilterCriteria
    {
        /// <summary>A DataView row filter: the field's text contains the value.</summary>
        public static string Contains(string fieldName, string value)
        {
            string escaped = value.Replace("'", "''").Replace("[", "[[]").Replace("*", "[*]").Replace("%", "[%]");
            return "Convert([" + fieldName + "], 'System.String') LIKE '%" + escaped + "%'";
        }
    }
}
