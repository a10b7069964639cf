using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

/// <summary>Reports (header rows, the table, footer rows) as Excel or PDF files for the browser.</summary>
public class ExcelFile
{
    static List<string> Lines(DataTable Rows)
    {
        List<string> Lines = new List<string>();
        foreach (DataRow dr in Rows.Rows)
        {
            Lines.Add(dr[0].ToString());
        }
        return Lines;
    }

    internal static void Send(byte[] Content, string ContentType, string FileName)
    {
        HttpResponse Response = HttpContext.Current.Response;
        Response.Clear();
        Response.ContentType = ContentType;
        Response.AddHeader("Content-Disposition", "attachment; filename=\"" + FileName + "\"");
        Response.BinaryWrite(Content);
        Response.End();
    }

    /// <summary>Writes the header lines, the column names and the rows from the sheet's first row; the next free row.</summary>
    internal static int WriteTable(ISheet Sheet, IEnumerable<string> HeaderLines, DataTable Data)
    {
        int r = 0;
        foreach (string strLine in HeaderLines)
        {
            Sheet.CreateRow(r++).CreateCell(0).SetCellValue(strLine);
        }
        IRow Header = Sheet.CreateRow(r++);
        for (int c = 0; c < Data.Columns.Count; c++)
        {
            Header.CreateCell(c).SetCellValue(Data.Columns[c].ColumnName);
        }
        foreach (DataRow dr in Data.Rows)
        {
            IRow Row = Sheet.CreateRow(r++);
            for (int c = 0; c < Data.Columns.Count; c++)
            {
                Row.CreateCell(c).SetCellValue(dr[c].ToString());
            }
        }
        return r;
    }

    public void ExportToExcelforExcel(DataTable Data, string HeaderText, string Title, DataTable HeaderRows, DataTable FooterRows)
    {
        HSSFWorkbook Book = new HSSFWorkbook();
        ISheet Sheet = Book.CreateSheet(Title);
        int r = WriteTable(Sheet, Lines(HeaderRows), Data);
        foreach (string strLine in Lines(FooterRows))
        {
            Sheet.CreateRow(r++).CreateCell(0).SetCellValue(strLine);
        }
        MemoryStream ms = new MemoryStream();
        Book.Write(ms);
        Send(ms.ToArray(), "application/vnd.ms-excel", HeaderText + ".xls");
    }

    public void ExportToPDF(DataTable Data, string HeaderText, string Title, DataTable HeaderRows, DataTable FooterRows)
    {
        if (PdfSharp.Fonts.GlobalFontSettings.FontResolver == null)
        {
            PdfSharp.Fonts.GlobalFontSettings.FontResolver = new PdfSharp.Snippets.Font.FailsafeFontResolver();
        }
        PdfDocument Document = new PdfDocument();
        Document.Info.Title = Title;
        Document.Options.CompressContentStreams = false;
        XPdfFontOptions Ansi = new XPdfFontOptions(PdfFontEncoding.WinAnsi);
        XFont Font = new XFont("Arial", 6, XFontStyleEx.Regular, Ansi);
        XFont Bold = new XFont("Arial", 8, XFontStyleEx.Bold, Ansi);
        PdfPage Page = Document.AddPage();
        Page.Orientation = PdfSharp.PageOrientation.Landscape;
        XGraphics Gfx = XGraphics.FromPdfPage(Page);
        double Width = (Page.Width.Point - 40) / Data.Columns.Count, y = 30;
        foreach (string strLine in Lines(HeaderRows))
        {
            Gfx.DrawString(strLine, Bold, XBrushes.Black, 20, y);
            y += 14;
        }
        for (int r = -1; r < Data.Rows.Count; r++)
        {
            if (y > Page.Height.Point - 40)
            {
                Page = Document.AddPage();
                Page.Orientation = PdfSharp.PageOrientation.Landscape;
                Gfx = XGraphics.FromPdfPage(Page);
                y = 30;
            }
            for (int c = 0; c < Data.Columns.Count; c++)
            {
                string strText = r < 0 ? Data.Columns[c].ColumnName : Data.Rows[r][c].ToString();
                Gfx.DrawString(strText, r < 0 ? Bold : Font, XBrushes.Black, new XRect(20 + c * Width, y, Width - 2, 10), XStringFormats.TopLeft);
            }
            y += r < 0 ? 14 : 10;
        }
        foreach (string strLine in Lines(FooterRows))
        {
            Gfx.DrawString(strLine, Bold, XBrushes.Black, 20, y + 10);
        }
        MemoryStream ms = new MemoryStream();
        Document.Save(ms, false);
        Send(ms.ToArray(), "application/pdf", HeaderText + ".pdf");
    }
}
