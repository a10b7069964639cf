using System;
using System.Data;
using System.IO;
using System.Web;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace BusinessLogicLayer
{
    /// <summary>Excel files of a table for the browser.</summary>
    public class GenericExcelExport
    {
        /// <summary>Writes the header lines, the column names and the rows to FolderPath/FileName
        /// (.xlsx for style "2007", else .xls) and sends the file to the browser.</summary>
        public void ExportToExcel(string[] Alignment, string[] ColumnWidth, string[] NumberFormat, DataTable Data, string FolderPath, string Style, string FileName, string[] HeaderLines)
        {
            IWorkbook Book = Style == "2007" ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
            ISheet Sheet = Book.CreateSheet("Sheet1");
            int r = 0;
            foreach (string strLine in HeaderLines)
            {
                Sheet.CreateRow(r++).CreateCell(0).SetCellValue(strLine);
            }
            IRow Header = Sheet.CreateRow(r++);
            for (int c = 0; c < Data.Columns.Count; c++)
            {
                Header.CreateCell(c).SetCellValue(Data.Columns[c].ColumnName);
                if (c < ColumnWidth.Length)
                {
                    Sheet.SetColumnWidth(c, Convert.ToInt32(ColumnWidth[c]) * 40);
                }
            }
            foreach (DataRow dr in Data.Rows)
            {
                IRow Row = Sheet.CreateRow(r++);
                for (int c = 0; c < Data.Columns.Count; c++)
                {
                    Row.CreateCell(c).SetCellValue(dr[c].ToString());
                }
            }
            string strFile = Path.Combine(FolderPath, FileName + (Style == "2007" ? ".xlsx" : ".xls"));
            Directory.CreateDirectory(FolderPath);
            using (FileStream fs = File.Create(strFile))
            {
                Book.Write(fs);
            }
            HttpResponse Response = HttpContext.Current.Response;
            Response.Clear();
            Response.ContentType = Style == "2007" ? "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" : "application/vnd.ms-excel";
            Response.AddHeader("Content-Disposition", "attachment; filename=\"" + Path.GetFileName(strFile) + "\"");
            Response.BinaryWrite(File.ReadAllBytes(strFile));
            Response.End();
        }
    }
}
