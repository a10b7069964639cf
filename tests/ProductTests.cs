/*
 * Checks a product's commodity daily rates between two dates, and the F&O product details page in
 * its exchange, corporate action and statistics modes, chosen by the Flag query value. Exchange
 * series are added and edited through grid callbacks and read back from Master_Equity.
 */
namespace Tests;

// J25 commodity daily rates; J7, J8, J9 F&O product details.
public class ProductTests
{
    const string Exchange = "management/FOExch_Product_Details.aspx?id=1&Flag=Exc&PD=RELIANCE&Type=FO";

    /// <summary>
    /// Loads the rates page for the product named in the id value, then posts the chosen expiry
    /// with a date range.
    /// </summary>
    static string Show(Browser b, string expiry)
    {
        b.Get("management/frmProductComDerivativeRates.aspx?id=GOLD,3");
        return b.PostBack(new() { ["ddExpDt"] = expiry, ["fromdate"] = "12/01/2026", ["ToDate"] = "12/31/2026", ["btnShow"] = "Show" });
    }

    [Fact]
    public void CommodityRatesOfAnExpiryBetweenTwoDates()
    {
        string html = Show(Browser.SignedIn(), "12/31/2026 12:00:00 AM");
        // The Select entry carries DateTime.MinValue as text, so choosing it posts a real date,
        // which the next test shows yields no rates.
        Assert.Contains("<option value=\"1/1/0001 12:00:00 AM\">Select</option>", html);
        Assert.Contains("<td>10 Dec 2026</td><td>76,850.00</td><td>77,320.00</td><td>76,600.00</td><td>77,105.00</td><td>77,105.00</td><td>13,870.00</td><td>1,069,446,350.00</td>", html);
        // A rate outside the date range must not appear.
        Assert.DoesNotContain("77,650.00", html);
        // %26 keeps the ampersand inside the id value; the page HTML-encodes it, and it answers a
        // browser that has not signed in.
        Assert.Contains("Product :M&amp;M", new Browser().Get("management/frmProductComDerivativeRates.aspx?id=M%26M,3"));
    }

    [Fact]
    public void ChoosingSelectShowsNoRates()
    {
        string html = Show(Browser.SignedIn(), "1/1/0001 12:00:00 AM");
        Assert.Contains("No data to display", html);
    }

    [Fact]
    public void ExchangeSeriesAreListedAddedAndEdited()
    {
        // Removes series added by earlier runs so the insert starts clean.
        Db.Scalar("delete from Master_Equity where Equity_TickerSymbol like 'RELIANCE26DEC1400%'");
        var b = Browser.SignedIn();
        b.Get(Exchange);
        Assert.Contains("<td>RELIANCE26DEC1300CE</td><td>OPTSTK</td><td>CE</td><td>1300.00</td>", b.Html);

        string added = b.Callback("grdExchDetails", "ADDNEW");
        Assert.Contains("<option value=\"OPTSTK\">OPTSTK</option>", added);
        Assert.Contains("<option value=\"PE\">PE</option>", added);
        b.Callback("grdExchDetails", "UPDATE", new() { ["DXEditor0"] = "RELIANCE26DEC1400CE", ["DXEditor2"] = "CE",
            ["DXEditor3"] = "1400", ["DXEditor4"] = "500", ["DXEditor10"] = "12/31/2026" });
        Assert.Equal(1400m, Db.Scalar("select Equity_StrikePrice from Master_Equity where Equity_TickerSymbol='RELIANCE26DEC1400CE' and Equity_ProductID=1"));
        // No FO identifier is given on add, so the column stays null.
        Assert.Equal(DBNull.Value, Db.Scalar("select Equity_FOIdentifier from Master_Equity where Equity_TickerSymbol='RELIANCE26DEC1400CE'"));

        // A fresh GET drops the editor fields the callbacks left behind, and the new row's
        // position is found in the reloaded grid.
        b.Get(Exchange);
        int row = b.Html.Split("<tr class=\"dxgvDataRow\">").Skip(1).ToList().FindIndex(r => r.Contains("RELIANCE26DEC1400CE"));
        b.Callback("grdExchDetails", "STARTEDIT|" + row);
        // Only code and series are given; the lot size goes back from the edit form's fields, so
        // it stays 500.
        string updated = b.Callback("grdExchDetails", "UPDATE", new() { ["DXEditor0"] = "RELIANCE26DEC1400PE", ["DXEditor2"] = "PE" });
        Assert.Contains("RELIANCE26DEC1400PE", updated);
        Assert.Equal("PE", Db.Scalar("select Equity_Series from Master_Equity where Equity_TickerSymbol='RELIANCE26DEC1400PE'"));
        Assert.Equal(500m, Db.Scalar("select Equity_TradingLot from Master_Equity where Equity_TickerSymbol='RELIANCE26DEC1400PE'"));
    }

    [Fact]
    public void CorporateActionsOfTheProduct()
    {
        string html = Browser.SignedIn().Get("management/FOExch_Product_Details.aspx?id=1&Flag=CA&PD=RELIANCE&Type=FO");
        Assert.Contains("<td>Bonus</td><td>1:1</td><td>28 Oct 2026</td>", html);
        // In corporate action mode the exchange grid is not rendered.
        Assert.DoesNotContain("id=\"grdExchDetails\"", html);
    }

    [Fact]
    public void DailyStatisticsOfAnExpiryAndStrike()
    {
        var b = Browser.SignedIn();
        b.Get("management/FOExch_Product_Details.aspx?id=1&Flag=SR&PD=RELIANCE&Type=FO");
        Assert.Contains("<option value=\"31 Dec 2026\">31 Dec 2026</option>", b.Html);
        // Posting with the expiry list as event target fills the strike list for that expiry.
        b.PostBack(new() { ["ddListExpDt"] = "31 Dec 2026" }, "ddListExpDt");
        Assert.Contains("<option value=\"1300.00\">1300.00</option>", b.Html);
        string html = b.PostBack(new() { ["ddListStrickPrice"] = "1300.00", ["fromdate"] = "12/10/2026", ["ToDate"] = "12/11/2026", ["btnShow"] = "Show" });
        Assert.Contains("<td>11 Dec 2026</td><td>RELIANCE26DEC1300CE</td><td>1300.00</td><td>21.40</td><td>28.90</td>", html);
        Assert.DoesNotContain("RELIANCE26DECFUT", html);
        Assert.Matches("id=\"imgBtnCharts\" type=\"button\" value=\"Charts\" style=\"display:;\"", html);
        // With ToDate emptied, the strike and from date go back from the page's posted fields, and
        // that day's row still shows.
        Assert.Contains("<td>11 Dec 2026</td><td>RELIANCE26DEC1300CE</td>", b.PostBack(new() { ["ToDate"] = "", ["btnShow"] = "Show" }));
    }
}
