using System;
using System.Data;
using System.IO;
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
            ExcelFile.WriteTable(Sheet, HeaderLines, Data);
            for (int c = 0; c < Data.Columns.Count && c < ColumnWidth.Length; c++)
            {
                Sheet.SetColumnWidth(c, Convert.ToInt32(ColumnWidth[c]) * 40);
            }
            string strFile = Path.Combine(FolderPath, FileName + (Style == "2007" ? ".xlsx" : ".xls"));
            Directory.CreateDirectory(FolderPath);
            using (FileStream fs = File.Create(strFile))
            {
                Book.Write(fs);
            }
            ExcelFile.Send(File.ReadAllBytes(strFile), Style == "2007" ? "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" : "application/vnd.ms-excel",
                Path.GetFileName(strFile));
        }
    }
}
