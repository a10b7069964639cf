/*
 * Checks the margin-rate and IPFT-charge grid pages through their rendered HTML and grid
 * callbacks. Rows are cut out of the markup at each data-row tag, and the action links in a row
 * show whether a rate is open (live calls) or closed (disabled anchors). Filtering, deletion and
 * export all go through a signed-in Browser. One test inserts its own margin rates to check that
 * deleting the open rate reopens an older one. PdfText pulls the drawn strings out of an exported
 * PDF, so the PDF can be matched against text just like the other formats.
 */
namespace Tests;

// J14-J16 margin rates; J5-J6 IPFT charges.
public class RateListTests
{
    const string Margin = "management/MarginRateMaster_Int.aspx";
    const string Ipft = "management/CharityStockTransferCharges.aspx";

    /// <summary>
    /// Splits at each data-row opening tag and drops what comes before the first, so element i is
    /// row i plus anything up to the next row; the last element also holds the markup after the
    /// grid.
    /// </summary>
    static List<string> Rows(string html) => html.Split("<tr class=\"dxgvDataRow\">").Skip(1).ToList();

    [Fact]
    public void MarginRatesListedWithOpenRatesClickable()
    {
        var b = Browser.SignedIn();
        b.Get(Margin);
        var rows = Rows(b.Html);
        // The open Gold rate is the row with an empty to-date cell after 01 Dec 2026; Single also
        // fails if two rows match.
        string open = rows.Single(r => r.Contains("<td>Gold [ GOLD ]</td><td>MCX</td><td>01 Dec 2026</td><td></td><td>% Of Mkt Value</td>"));
        // &#39; is an encoded quote, so this is Changestatus('2'), carrying the rate's ID as the
        // delete test below relies on.
        Assert.Contains("Changestatus(&#39;2&#39;)", open);
        Assert.Contains("DeleteRow(", open);
        // A rate with a to-date is closed: it has no status link, and its Delete is rendered as a
        // disabled anchor.
        string closed = rows.Single(r => r.Contains("<td>30 Nov 2026</td><td>% Of Mkt Value</td>"));
        Assert.DoesNotContain("Changestatus", closed);
        Assert.Contains("<a disabled=\"disabled\">Delete</a>", closed);
        Assert.Contains("<td>Indian Rupee [ INR ]</td>", closed);
    }

    [Fact]
    public void MarginFilterRowFiltersAndAllShowsEveryRate()
    {
        var b = Browser.SignedIn();
        b.Get(Margin);
        // CUSTOM|s must show the filter row, whose editors are named grid$F plus a column index;
        // no editor F13 exists.
        string shown = b.Callback("grid", "CUSTOM|s");
        Assert.Contains("grid$F1", shown);
        Assert.DoesNotContain("grid$F13", shown);
        // The value sent for the missing F13 editor must not disturb the filter, and crude in F1
        // must narrow the grid to two rows.
        string filtered = b.Callback("grid", "FILTER", new() { ["grid$F1"] = "crude", ["grid$F13"] = "x" });
        Assert.Equal(2, Rows(filtered).Count);
        Assert.DoesNotContain("Gold", filtered);
        // CUSTOM|All brings back every rate, including the Gold one filtered out above.
        Assert.Contains("Gold [ GOLD ]", b.Callback("grid", "CUSTOM|All"));
    }

    [Fact]
    public void DeletingAnOpenMarginRateReopensTheLatestOtherRateOfTheAsset()
    {
        // Inserts an open rate from 01 Dec and a closed one ending 30 Nov for asset 1. returning
        // gives the closed row's ID, and the open row's ID is taken as one less, which assumes
        // consecutive IDs.
        string id = Db.Scalar("insert into Trans_ComDailyMarginRates (ComDailyMarginRates_AssetID, ComDailyMarginRates_ExchangeID, ComDailyMarginRates_ExchangeSegmentID, ComDailyMarginRates_ExpiryFrom, ComDailyMarginRates_Basis) values (1, 1, 2, '2026-12-01', 'U'); " +
            "insert into Trans_ComDailyMarginRates (ComDailyMarginRates_AssetID, ComDailyMarginRates_ExchangeID, ComDailyMarginRates_ExchangeSegmentID, ComDailyMarginRates_ExpiryFrom, ComDailyMarginRates_ExpiryTo, ComDailyMarginRates_Basis) values (1, 1, 2, '2026-06-01', '2026-11-30', 'U') returning ComDailyMarginRates_ID").ToString();
        var b = Browser.SignedIn();
        b.Get(Margin);
        // DELETE takes a visible row index, not an ID, so the open rate's row is found by its
        // status link.
        int index = Rows(b.Html).FindIndex(r => r.Contains("Changestatus(&#39;" + (int.Parse(id) - 1) + "&#39;)"));
        string html = b.Callback("grid", "DELETE|" + index);
        Assert.Equal(0L, Db.Scalar("select count(*) from Trans_ComDailyMarginRates where ComDailyMarginRates_ID=$1", (int.Parse(id) - 1).ToString()));
        // The older rate's to-date must be cleared, which makes it open again, and the returned
        // grid must give it a status link.
        Assert.Equal(DBNull.Value, Db.Scalar("select ComDailyMarginRates_ExpiryTo from Trans_ComDailyMarginRates where ComDailyMarginRates_ID=$1", id));
        Assert.Contains("Changestatus(&#39;" + id + "&#39;)", html);
    }

    [Fact]
    public void IpftChargesListedWithClosedRowsDisabled()
    {
        var b = Browser.SignedIn();
        b.Get(Ipft);
        var rows = Rows(b.Html);
        // The Retail rate 0.000100 ending 30 Sep 2026 has disabled Edit and Delete, while 0.000120
        // has live edit and delete calls.
        Assert.Contains(rows, r => r.Contains("<td>Retail</td><td>0.000100</td>") && r.Contains("<td>30 Sep 2026</td><td><a disabled=\"disabled\">Edit</a> <a disabled=\"disabled\">Delete</a>"));
        Assert.Contains(rows, r => r.Contains("<td>Retail</td><td>0.000120</td>") && r.Contains("StartEditRow(") && r.Contains("DeleteRow("));
        Assert.Contains(rows, r => r.Contains("<td>0.000120</td><td>0.000600</td>"));
        // The page must carry the grid client property cpEND with value 2.
        Assert.Contains("\"cpEND\":\"2\"", b.Html);
    }

    [Fact]
    public void IpftSearchShowsTheFilterRowAndRefreshKeepsIt()
    {
        var b = Browser.SignedIn();
        b.Get(Ipft);
        // Search is a full postback after which the filter editor for column 3 must exist.
        b.PostBack(new() { ["btnFilter"] = "Search" });
        Assert.Contains("IPFTGrid$F3", b.Html);
        // The refresh callback carries the F3 filter value and must return just the one 0.000120
        // row, with cpEND still 2.
        string refreshed = b.Callback("IPFTGrid", "CUSTOM|", new() { ["IPFTGrid$F3"] = "0.00012" });
        Assert.Single(Rows(refreshed));
        Assert.Equal("2", b.Props["cpEND"]);
    }

    /// <summary>
    /// Format codes 1 to 4 give PDF, Excel, RTF and CSV; each case checks the content type and the
    /// expected start of the body.
    /// </summary>
    [Theory]
    [InlineData(Margin, "1", "%PDF", "application/pdf")]
    [InlineData(Margin, "2", "\u00d0\u00cf\u0011\u00e0", "application/vnd.ms-excel")]
    [InlineData(Ipft, "3", "{\\rtf1", "application/rtf")]
    [InlineData(Ipft, "4", "Company,Segment,Charge Group,Rate", "text/csv")]
    public void ExportWritesAFileOfThatKindHoldingTheRows(string page, string format, string start, string contentType)
    {
        var b = Browser.SignedIn();
        b.Get(page);
        // The second argument names cmbExport as the control raising the postback.
        b.PostBack(new() { ["cmbExport"] = format }, "cmbExport");
        Assert.Equal(contentType, b.Response.Content.Headers.ContentType.MediaType);
        // Latin1 maps each byte to one character, so binary headers compare byte for byte.
        Assert.StartsWith(start, System.Text.Encoding.Latin1.GetString(b.Body));
        string text = System.Text.Encoding.Latin1.GetString(b.Body);
        // The margin exports must contain the Crude Oil asset and the IPFT exports the 0.000120
        // rate; the PDF is searched through PdfText because its text sits inside drawing
        // operators.
        Assert.Contains(format == "1" || format == "2" ? "Crude Oil [ CRUDEOIL ]" : "0.000120", format == "1" ? PdfText(text) : text);
    }

    // The PDF's texts in the order they are drawn, a cell's lines joined by spaces.
    internal static string PdfText(string pdf) =>
        string.Join(" ", System.Text.RegularExpressions.Regex.Matches(pdf, @"\((.*?)\) Tj").Select(m => m.Groups[1].Value));
}
