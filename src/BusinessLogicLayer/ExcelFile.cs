/*
 * Turns a DataTable plus header and footer lines into an .xls workbook through NPOI or a landscape
 * PDF through PdfSharp, and streams the bytes to the browser as an attachment. The header and
 * footer lines come from the first column of the HeaderRows and FooterRows tables. WriteTable is
 * also used by GenericExcelExport. Send ends the response, so it has to be the last step of a
 * request.
 */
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
            // Only the first column of each row is read.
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
        // Response.End stops the request after the file is written, so nothing the page would
        // render afterwards gets into the download.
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
                // Every cell is written as text, numbers and dates included, through ToString in
                // the current culture.
                Row.CreateCell(c).SetCellValue(dr[c].ToString());
            }
        }
        // Example: two header lines and three data rows fill rows 0-1 with the lines, row 2 with
        // column names and rows 3-5 with data, and return 6.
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
        // The font resolver is process-wide; it is set only when none exists yet, and before any
        // XFont is created.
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
        // This leaves a 20pt margin on each side and splits the rest evenly, e.g. an 800pt wide
        // page with 4 columns gives 190pt per column.
        double Width = (Page.Width.Point - 40) / Data.Columns.Count, y = 30;
        foreach (string strLine in Lines(HeaderRows))
        {
            Gfx.DrawString(strLine, Bold, XBrushes.Black, 20, y);
            y += 14;
        }
        // At r = -1 the column-name row is drawn in bold ahead of the data rows; it is drawn only
        // once, not again on later pages.
        for (int r = -1; r < Data.Rows.Count; r++)
        {
            // each cell's text in lines that fit its column; the row as tall as its tallest cell
            XFont CellFont = r < 0 ? Bold : Font;
            double LineHeight = r < 0 ? 10 : 8;
            List<string>[] Cells = new List<string>[Data.Columns.Count];
            int LineCount = 1;
            for (int c = 0; c < Data.Columns.Count; c++)
            {
                Cells[c] = WrapText(Gfx, r < 0 ? Data.Columns[c].ColumnName : Data.Rows[r][c].ToString(), CellFont, Width - 2);
                LineCount = System.Math.Max(LineCount, Cells[c].Count);
            }
            // A row that would cross the 40pt bottom margin moves whole to a new landscape page,
            // starting again at y 30.
            if (y + LineCount * LineHeight > Page.Height.Point - 40)
            {
                Page = Document.AddPage();
                Page.Orientation = PdfSharp.PageOrientation.Landscape;
                Gfx = XGraphics.FromPdfPage(Page);
                y = 30;
            }
            for (int c = 0; c < Data.Columns.Count; c++)
            {
                for (int i = 0; i < Cells[c].Count; i++)
                {
                    Gfx.DrawString(Cells[c][i], CellFont, XBrushes.Black, new XRect(20 + c * Width, y + i * LineHeight, Width - 2, LineHeight), XStringFormats.TopLeft);
                }
            }
            // Example: a data cell wrapping to 3 lines moves y by 3 * 8 + 2 = 26.
            y += LineCount * LineHeight + (r < 0 ? 4 : 2);
        }
        foreach (string strLine in Lines(FooterRows))
        {
            Gfx.DrawString(strLine, Bold, XBrushes.Black, 20, y + 10);
        }
        MemoryStream ms = new MemoryStream();
        Document.Save(ms, false);
        Send(ms.ToArray(), "application/pdf", HeaderText + ".pdf");
    }

    /// <summary>The text in lines no wider than Width, broken after the last space that fits or else inside a word.</summary>
    static List<string> WrapText(XGraphics Gfx, string strText, XFont CellFont, double Width)
    {
        List<string> Lines = new List<string>();
        string strLine = "";
        foreach (char ch in strText)
        {
            // A break happens only once the line holds something, so a single character wider than
            // Width still gets a line of its own.
            if (strLine != "" && Gfx.MeasureString(strLine + ch, CellFont).Width > Width)
            {
                // When the overflowing character is a space the line ends where it is; otherwise
                // the last space splits it, e.g. "ab c" plus "d" gives "ab" and carries "c" on.
                int Space = ch == ' ' ? -1 : strLine.LastIndexOf(' ');
                Lines.Add(Space > 0 ? strLine.Substring(0, Space) : strLine);
                strLine = Space > 0 ? strLine.Substring(Space + 1) : "";
            }
            // Spaces at the start of a line are dropped, including the one that caused a break.
            if (strLine != "" || ch != ' ')
            {
                strLine += ch;
            }
        }
        // The last line is always added, so empty text yields one empty line and every cell has at
        // least one line.
        Lines.Add(strLine);
        return Lines;
    }
}
