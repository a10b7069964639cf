using System;
using System.Data;
using DevExpress.Web.ASPxGridView;

namespace BusinessLogicLayer
{
    /// <summary>Grid binding helpers.</summary>
    public class AspxHelper
    {
        /// <summary>Binds the grid to nothing (no rows).</summary>
        public void BindGrid(ASPxGridView Grid)
        {
            Grid.DataSource = null;
            Grid.DataBind();
        }

        /// <summary>Binds the grid to the first table, ordered by the numeric field ("Asc" or "Desc").</summary>
        public void BindGrid(ASPxGridView Grid, DataSet Ds, string SortDirection, string SortField)
        {
            DataTable dt = Ds.Tables[0].Copy();
            dt.Columns.Add("SortKey", typeof(int));
            foreach (DataRow dr in dt.Rows)
            {
                dr["SortKey"] = Convert.ToInt32(dr[SortField]);
            }
            dt.DefaultView.Sort = "SortKey " + (SortDirection == "Desc" ? "DESC" : "ASC");
            Grid.DataSource = dt.DefaultView;
            Grid.DataBind();
        }
    }
}
