// Stand-in for the DevExpress ASP.NET control suite: the grid exporter. It writes the grid's rows
// (the data columns' captions and display texts) to the response as PDF (PDFsharp), XLS (NPOI),
// RTF or CSV.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace DevExpress.Web.ASPxGridView.Export
{
    public class ASPxGridViewExporter : Control
    {
        public string GridViewID { get; set; }
        public string FileName { get; set; }

        List<string[]> Table()
        {
            ASPxGridView grid = (ASPxGridView)NamingContainer.FindControl(GridViewID);
            return grid.ExportRows();
        }

        void Write(string contentType, string extension, byte[] content)
        {
            HttpResponse response = HttpContext.Current.Response;
            response.Clear();
            response.ContentType = contentType;
            response.AddHeader("Content-Disposition", "attachment; filename=" + (string.IsNullOrEmpty(FileName) ? GridViewID : FileName) + "." + extension);
            response.BinaryWrite(content);
            response.End();
        }

        public void WriteCsvToResponse()
        {
            StringBuilder csv = new StringBuilder();
            foreach (string[] row in Table())
            {
                csv.AppendLine(string.Join(",", row.Select(v => v.IndexOfAny(new[] { ',', '"', '\n' }) >= 0 ? "\"" + v.Replace("\"", "\"\"") + "\"" : v)));
            }
            Write("text/csv", "csv", Encoding.UTF8.GetBytes(csv.ToString()));
        }

        public void WriteRtfToResponse()
        {
            StringBuilder rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\fs18" + "\n");
            foreach (string[] row in Table())
            {
                rtf.Append(@"\trowd");
                for (int i = 1; i <= row.Length; i++)
                {
                    rtf.Append(@"\clbrdrt\brdrs\clbrdrl\brdrs\clbrdrb\brdrs\clbrdrr\brdrs\cellx" + i * 1400);
                }
                foreach (string v in row)
                {
                    rtf.Append(@"\intbl ").Append(RtfText(v)).Append(@"\cell ");
                }
                rtf.Append("\\row\n");
            }
            rtf.Append("}");
            Write("application/rtf", "rtf", Encoding.ASCII.GetBytes(rtf.ToString()));
        }

        static string RtfText(string v)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in v)
            {
                if (c == '\\' || c == '{' || c == '}') sb.Append('\\').Append(c);
                else if (c > 127) sb.Append(@"\u" + (short)c + "?");
                else sb.Append(c);
            }
            return sb.ToString();
        }

        public void WriteXlsToResponse()
        {
            HSSFWorkbook book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet(GridViewID);
            List<string[]> table = Table();
            for (int r = 0; r < table.Count; r++)
            {
                IRow row = sheet.CreateRow(r);
                for (int c = 0; c < table[r].Length; c++)
                {
                    row.CreateCell(c).SetCellValue(table[r][c]);
                }
            }
            MemoryStream ms = new MemoryStream();
            book.Write(ms);
            Write("application/vnd.ms-excel", "xls", ms.ToArray());
        }

        public void WritePdfToResponse()
        {
            Write("application/pdf", "pdf", Pdf(Table()));
        }

        /// <summary>A PDF of the rows, the first row (the header) bold; a text wider than its cell wraps, the row as tall as its tallest cell.</summary>
        static byte[] Pdf(List<string[]> table)
        {
            if (PdfSharp.Fonts.GlobalFontSettings.FontResolver == null)
            {
                PdfSharp.Fonts.GlobalFontSettings.FontResolver = new PdfSharp.Snippets.Font.FailsafeFontResolver();
            }
            PdfDocument document = new PdfDocument();
            document.Options.CompressContentStreams = false;
            XPdfFontOptions ansi = new XPdfFontOptions(PdfFontEncoding.WinAnsi);
            XFont font = new XFont("Arial", 7, XFontStyleEx.Regular, ansi);
            XFont bold = new XFont("Arial", 7, XFontStyleEx.Bold, ansi);
            int columns = Math.Max(1, table.Count == 0 ? 1 : table.Max(r => r.Length));
            PdfPage page = null;
            XGraphics gfx = null;
            double y = 0, width = 0;
            Action newPage = delegate
            {
                page = document.AddPage();
                // Every page is landscape here, while the DevExpress exporter prints portrait
                // unless its Landscape property is set, and this stub has no such property.
                page.Orientation = PdfSharp.PageOrientation.Landscape;
                gfx = XGraphics.FromPdfPage(page);
                // All columns get equal widths, whatever widths the grid's columns have.
                width = (page.Width.Point - 60) / columns;
                y = 30;
            };
            newPage();
            for (int r = 0; r < table.Count; r++)
            {
                XFont cellFont = r == 0 ? bold : font;
                List<string>[] cells = table[r].Select(text => Wrap(gfx, text, cellFont, width - 2)).ToArray();
                double height = 10 * cells.Select(lines => lines.Count).DefaultIfEmpty(1).Max() + 2;
                if (y + height > page.Height.Point - 30)
                {
                    newPage();
                }
                for (int c = 0; c < cells.Length; c++)
                {
                    for (int i = 0; i < cells[c].Count; i++)
                    {
                        gfx.DrawString(cells[c][i], cellFont, XBrushes.Black, new XRect(30 + c * width, y + i * 10, width - 2, 10), XStringFormats.TopLeft);
                    }
                }
                y += height;
            }
            MemoryStream ms = new MemoryStream();
            document.Save(ms, false);
            return ms.ToArray();
        }

        /// <summary>The text in lines no wider than width: broken at the last space that fits, else inside the word.</summary>
        static List<string> Wrap(XGraphics gfx, string text, XFont font, double width)
        {
            List<string> lines = new List<string>();
            string line = "";
            foreach (char c in text)
            {
                if (line != "" && gfx.MeasureString(line + c, font).Width > width)
                {
                    int space = line.LastIndexOf(' ');
                    lines.Add(c != ' ' && space > 0 ? line.Substring(0, space) : line);
                    line = c != ' ' && space > 0 ? line.Substring(space + 1) : "";
                }
                if (line != "" || c != ' ')
                {
                    line += c;
                }
            }
            lines.Add(line);
            return lines;
        }
    }
}
