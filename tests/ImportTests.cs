/*
 * Uploads an NSE F&O orders file and a CTT file through their import pages and checks the rows
 * written and the alerts for empty and unreadable files. It also checks that a user without the
 * right to a page is redirected from it.
 */
namespace Tests;

// J27 and J11: the NSE F&O orders and CTT imports, and the page access check they begin with.
public class ImportTests
{
    static byte[] Data(string name) => File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", name));

    /// <summary>
    /// Loads the page first, so the upload posts to it with its own fields; the file goes in
    /// MarketStatsSelectFile.
    /// </summary>
    static string Import(Browser b, string page, string fileName, byte[] content)
    {
        b.Get(page);
        return b.Upload(new() { ["BtnSave"] = "Import" }, "MarketStatsSelectFile", fileName, content);
    }

    [Fact]
    public void NseFoOrdersFileIsImported()
    {
        Db.Scalar("delete from Trans_NSEFOOrders where NSEFOOrders_OrderNumber in ('ORD001', 'ORD002')");
        string html = Import(Browser.SignedIn(), "management/frm_NSEFOOrders.aspx", "orders.csv", Data("nsefo_orders.csv"));
        Assert.Contains("alert('Import Successfully!')", html);
        Assert.Equal(2L, Db.Scalar("select count(*) from Trans_NSEFOOrders where NSEFOOrders_CompanyID='COR0000001' and NSEFOOrders_SegmentID=2 and NSEFOOrders_CreateUser=1"));
        Assert.Equal(310.25m, Db.Scalar("select NSEFOOrders_Price from Trans_NSEFOOrders where NSEFOOrders_OrderNumber='ORD002'"));
    }

    [Fact]
    public void CttFileReplacesThePrivateTradesOfItsDate()
    {
        string html = Import(Browser.SignedIn(), "management/ImportCTT_ACE.aspx", "ctt.csv", Data("ctt.csv"));
        Assert.Contains("alert('CTT File Imported Successfully!')", html);
        // No private trades remain for the file's trade date once the CTT rows are stored.
        Assert.Equal(0L, Db.Scalar("select count(*) from Trans_ExchangeTrades where ExchangeTrades_Source='PRIVATE' and ExchangeTrades_TradeDate='2026-12-11'"));
        Assert.Equal(24060.25m, Db.Scalar("select ExchangeTrades_Price from Trans_ExchangeTrades where ExchangeTrades_TradeNumber='T1002' and ExchangeTrades_Source='CTT' and ExchangeTrades_CreateUser=1"));
    }

    [Theory]
    [InlineData("management/frm_NSEFOOrders.aspx")]
    [InlineData("management/ImportCTT_ACE.aspx")]
    public void EmptyFileIsRefused(string page)
    {
        // A zero-length upload must be refused before any import.
        string html = Import(Browser.SignedIn(), page, "empty.csv", Array.Empty<byte>());
        Assert.Contains("alert('Selected File Cannot Be Blank!')", html);
    }

    [Theory]
    [InlineData("management/frm_NSEFOOrders.aspx", "OrderNumber,OrderDateTime,ClientCode\nORD009,2026-12-11 10:00:00,C001")]
    [InlineData("management/ImportCTT_ACE.aspx", "TradeDate,TradeNumber,OrderNumber\n2026-12-11,T1009,O1009")]
    public void FileThatCannotBeReadIsReportedNotImported(string page, string content)
    {
        // Each file has only a three-column header and one row; the page must report the read
        // error and say nothing of success.
        string html = Import(Browser.SignedIn(), page, "header.csv", System.Text.Encoding.ASCII.GetBytes(content));
        Assert.Contains("alert('Error importing: ", html);
        Assert.DoesNotContain("Successfully", html);
    }

    [Fact]
    public void UserWithoutTheRightToAPageIsSentToTheStartPage()
    {
        var clerk = Browser.SignedIn("clerk", "clerk123");
        clerk.Get("management/ImportCTT_ACE.aspx");
        // Redirects are not followed, so the 302 and its Location pointing at the start page are
        // seen directly.
        Assert.Equal(System.Net.HttpStatusCode.Found, clerk.Response.StatusCode);
        Assert.EndsWith("/Default.aspx", clerk.Response.Headers.Location.ToString());
        clerk.Get("management/frm_NSEFOOrders.aspx");
        // The same user may open the orders page, whose file box is rendered.
        Assert.Contains("MarketStatsSelectFile", clerk.Html);
        // The page returned after signing in makes no mention of the denied page.
        Assert.DoesNotContain("ImportCTT_ACE", Browser.SignedIn("clerk", "clerk123").Html);
    }
}
