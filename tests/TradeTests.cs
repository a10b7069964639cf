/*
 * Exercises the trade entry page, where trades are staged in the GvBindXml grid through CUSTOM
 * callbacks and later written to Trans_CustomerTrades by Save, plus the processing page that
 * charges a settlement's trades. A callback argument is a command followed by tilde-separated
 * values. Staging opens a mode for a date, selects that date and discards anything already staged,
 * so a test starts from an empty grid. Staged rows persist across callbacks of one browser, so the
 * order of calls within a test matters.
 */
namespace Tests;

// J18-J20 trade entry; J21 trade processing. One class: they share the settlement's trades.
public class TradeTests
{
    /// <summary>
    /// Each party is sent as combo kind, display text and hidden value; a client's hidden value is
    /// Bought~ or Sold~ followed by its code and internal ID, and the exchange's is just NSE. The
    /// instrument's series ID is read from the database on every call.
    /// </summary>
    static Dictionary<string, string> Entry(string date, string bought, string boughtText, string boughtHidden, string sold, string soldText, string soldHidden) => new()
    {
        ["TradeDt"] = date, ["EffectiveDt"] = date, ["ComboBoughtFrom"] = bought, ["TxtBoughtFrom"] = boughtText, ["TxtBoughtFrom_hidden"] = boughtHidden,
        ["ComboSoldTo"] = sold, ["TxtSoldTo"] = soldText, ["TxtSoldTo_hidden"] = soldHidden, ["TxtInstrument"] = "NIFTY26DECFUT",
        ["TxtInstrument_hidden"] = Db.Scalar("select Equity_SeriesID::text from Master_Equity where Equity_TickerSymbol='NIFTY26DECFUT'").ToString(),
        ["TxtQuantity"] = "50", ["TxtMarketRate"] = "24150", ["ComboBrokerage"] = "Inclusive", ["TxtOrderNo"] = "7001", ["TxtTradeNo"] = "8001", ["TxtTradeCtg"] = "N"
    };

    /// <summary>
    /// A trade between two clients, which the grid labels CC.
    /// </summary>
    static Dictionary<string, string> ClientToClient(string date) =>
        Entry(date, "Client", "Ravi Kumar Sharma [T001]", "Bought~T001~cl0000001", "Client", "Anita Desai [T002]", "Sold~T002~cl0000002");

    static Browser Staging(string mode, string date)
    {
        var b = Browser.SignedIn();
        b.Get("management/TradeEntry.aspx");
        // BtnOk opens the mode for the date, with client kinds on both sides and the mode Add or
        // Edit last.
        b.Callback("GvBindXml", "CUSTOM|BtnOk~Pro~" + date + "~Cl~BoughtFrom~Cl~SoldTo~ModeSelection~" + mode, new() { ["TradeDt"] = date });
        // Reverses dd-MM-yyyy into yyyy-MM-dd, so 09-12-2026 becomes 2026-12-09.
        string iso = string.Join("-", date.Split('-').Reverse());
        b.Callback("GvBindXml", "CUSTOM|date~" + iso + "~Pro", new() { ["TradeDt"] = date });
        // Discard clears rows left staged by an earlier test or run.
        b.Callback("GvBindXml", "CUSTOM|Discard~x", new() { ["TradeDt"] = date });
        return b;
    }

    static List<string> Rows(string html) => html.Split("<tr class=\"dxgvDataRow\">").Skip(1).ToList();

    [Fact]
    public void TradesStagedEditedDeletedAndDiscarded()
    {
        var b = Staging("Add", "09-12-2026");
        string html = b.Callback("GvBindXml", "CUSTOM|Bind~x", ClientToClient("09-12-2026"));
        // cpEntryAdded T signals that the trade was accepted into the grid.
        Assert.Equal("T", b.Props["cpEntryAdded"]);
        b.Callback("GvBindXml", "CUSTOM|Bind~x", Entry("09-12-2026", "Exchange", "NSE", "NSE", "Client", "Anita Desai [T002]", "Sold~T002~cl0000002"));
        html = b.Callback("GvBindXml", "CUSTOM|Bind~x", Entry("09-12-2026", "Client", "Ravi Kumar Sharma [T001]", "Bought~T001~cl0000001", "Exchange", "NSE", "NSE"));
        var rows = Rows(html);
        // The first cell is the entry type, named by side: client to exchange is CE, exchange to
        // client EC, client to client CC. The newest entry is listed first, so the order is the
        // reverse of adding.
        Assert.Equal(new[] { "CE", "EC", "CC" }, rows.Select(r => r.Split("</td>")[0].Split('>').Last()));
        Assert.Contains("style=\"color:blue;\"", rows[0]);

        // Row 2 is the first-added client-to-client trade.
        b.Callback("GvBindXml", "STARTEDIT|2");
        // The edit form's party text can arrive in the page or in the ContinueEdit reply, so both
        // are searched.
        Assert.Contains("value=\"Ravi Kumar Sharma [T001]\"", b.Html + b.Callback("GvBindXml", "CUSTOM|ContinueEdit~x"));
        // Edit-form fields end in E; cpUpdateAlrt U confirms the update, and the row shows
        // quantity 75.
        html = b.Callback("GvBindXml", "CUSTOM|Update~x", new() { ["TxtQuantityE"] = "75" });
        Assert.Equal("U", b.Props["cpUpdateAlrt"]);
        Assert.Contains(">75</td>", Rows(html)[2]);

        // Three deletes empty the staged grid; binding again then shows only the new trade, and
        // Discard empties it.
        html = b.Callback("GvBindXml", "DELETE|0");
        Assert.Equal(2, Rows(html).Count);
        b.Callback("GvBindXml", "DELETE|0");
        Assert.Contains("No data to display", b.Callback("GvBindXml", "DELETE|0"));
        html = b.Callback("GvBindXml", "CUSTOM|Bind~x", ClientToClient("09-12-2026"));
        Assert.Single(Rows(html));
        html = b.Callback("GvBindXml", "CUSTOM|Discard~x");
        Assert.Contains("No data to display", html);
    }

    [Fact]
    public void EntriesStagedOnTheDayTheModeOpensOnAreFoundWhenThatDateIsChosen()
    {
        var b = Browser.SignedIn();
        b.Get("management/TradeEntry.aspx");
        // The mode is opened on today while the trade is dated 09-12-2026; choosing today again
        // must still find the entry.
        string today = DateTime.Today.ToString("dd-MM-yyyy");
        b.Callback("GvBindXml", "CUSTOM|BtnOk~Pro~" + today + "~Cl~BoughtFrom~Cl~SoldTo~ModeSelection~Add", new() { ["TradeDt"] = today });
        b.Callback("GvBindXml", "CUSTOM|Discard~x");
        b.Callback("GvBindXml", "CUSTOM|Bind~x", ClientToClient("09-12-2026"));
        Assert.Single(Rows(b.Callback("GvBindXml", "CUSTOM|date~" + DateTime.Today.ToString("yyyy-MM-dd") + "~Pro", new() { ["TradeDt"] = today })));
        // Discarding keeps this entry from leaking into later tests.
        b.Callback("GvBindXml", "CUSTOM|Discard~x");
    }

    [Fact]
    public void ExpiredProductDateRefused()
    {
        var b = Staging("Add", "15-02-2027");
        b.Callback("GvBindXml", "CUSTOM|Bind~x", ClientToClient("15-02-2027"));
        // For a date after its products expired, the page sets cpExpiryDate and must not report
        // the entry as added.
        Assert.Equal("The products of 15 Feb 2027 have expired", b.Props["cpExpiryDate"]);
        Assert.False(b.Props.ContainsKey("cpEntryAdded") && b.Props["cpEntryAdded"] == "T");
    }

    [Fact]
    public void LookupQueriesOfTheEntryFindClientsAndInstruments()
    {
        var b = Staging("Add", "10-12-2026");
        // The ok command puts one #-separated part per lookup into cpdata, for the bought-from
        // client, the sold-to broker and the instrument.
        b.Callback("GvBindXml", "CUSTOM|ok~Pro~10-12-2026~Cl~BoughtFrom~Brk~SoldTo");
        string[] parts = b.Props["cpdata"].Split('#');
        // Keeps what follows the second @ of part i; for example, a@b@q gives q.
        string Query(int i) => parts[i].Substring(parts[i].IndexOf('@', parts[i].IndexOf('@') + 1) + 1);
        // Replies are lines of display text, a tab, then the hidden value.
        Assert.Equal("Ravi Kumar Sharma [T001]\tBought~T001~cl0000001\n", b.Post("Lookup.aspx", new() { ["kind"] = "GenericAjaxList", ["letters"] = "ravi", ["query"] = Query(0) }));
        Assert.StartsWith("Prime  Brokers [BT01]\tSold~BT01~bo0000001", b.Post("Lookup.aspx", new() { ["kind"] = "GenericAjaxList", ["letters"] = "prime", ["query"] = Query(1) }));
        Assert.StartsWith("NIFTY26DECFUT\t", b.Post("Lookup.aspx", new() { ["kind"] = "GenericAjaxList", ["letters"] = "nifty", ["query"] = Query(2) }));
    }

    [Fact]
    public void StagedTradesSavedLoadedEditedAndDeleted()
    {
        // Clears the day's saved trades, so the counts below start from zero.
        Db.Scalar("delete from Trans_CustomerTrades where CustomerTrades_TradeDate='2026-12-10'");
        var b = Staging("Add", "10-12-2026");
        b.Callback("GvBindXml", "CUSTOM|Bind~x", ClientToClient("10-12-2026"));
        var second = ClientToClient("10-12-2026");
        // A different trade number keeps the second trade distinct.
        second["TxtTradeNo"] = "8002";
        b.Callback("GvBindXml", "CUSTOM|Bind~x", second);
        // Save takes the ISO date, and cpDataSave S reports success.
        b.Callback("GvBindXml", "CUSTOM|Save~2026-12-10");
        Assert.Equal("S", b.Props["cpDataSave"]);
        // Both trades must be stored under settlement 2026240 with the parties' internal IDs,
        // quantity 50 and type CC.
        Assert.Equal(2L, Db.Scalar("select count(*) from Trans_CustomerTrades where CustomerTrades_TradeDate='2026-12-10' and CustomerTrades_SettNo='2026240' and CustomerTrades_BoughtFromID='cl0000001' and CustomerTrades_SoldToID='cl0000002' and CustomerTrades_Quantity=50 and CustomerTrades_EntryType='CC'"));

        b = Staging("Edit", "10-12-2026");
        // In Edit mode, Refresh loads the saved trades into the grid, each marked F.
        var rows = Rows(b.Callback("GvBindXml", "CUSTOM|Refresh~2026-12-10", new() { ["TradeDt"] = "10-12-2026" }));
        Assert.Equal(2, rows.Count);
        Assert.All(rows, r => Assert.Contains(">F</td>", r));
        // Row order is not assumed: the 8001 row is found, and with two rows the other one is at 1
        // - first.
        int first = rows.FindIndex(r => r.Contains(">8001</td>"));
        b.Callback("GvBindXml", "STARTEDIT|" + first);
        b.Callback("GvBindXml", "CUSTOM|Update~x", new() { ["TxtMarketRateE"] = "24175" });
        // A deleted saved trade stays in the grid, drawn red, until Save removes it.
        rows = Rows(b.Callback("GvBindXml", "DELETE|" + (1 - first)));
        Assert.Contains("style=\"color:red;\"", rows[1 - first]);
        b.Callback("GvBindXml", "CUSTOM|Save~2026-12-10");
        Assert.Equal(1L, Db.Scalar("select count(*) from Trans_CustomerTrades where CustomerTrades_TradeDate='2026-12-10'"));
        // The remaining trade keeps the edited rate 24175.
        Assert.Equal(24175m, Db.Scalar("select CustomerTrades_MarketRate from Trans_CustomerTrades where CustomerTrades_TradeDate='2026-12-10'"));
    }

    [Fact]
    public void StagedTradesExportedToExcel()
    {
        var b = Staging("Add", "09-12-2026");
        b.Callback("GvBindXml", "CUSTOM|Bind~x", ClientToClient("09-12-2026"));
        b.PostBack(new() { ["TradeDt"] = "09-12-2026", ["btnExport"] = "Export" });
        Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", b.Response.Content.Headers.ContentType.MediaType);
        // An xlsx body is a zip archive, and the cell text lives in xl/sharedStrings.xml.
        using var zip = new System.IO.Compression.ZipArchive(new MemoryStream(b.Body));
        string strings = new StreamReader(zip.GetEntry("xl/sharedStrings.xml").Open()).ReadToEnd();
        Assert.Contains("Anita Desai [T002]", strings);
        Assert.Contains("NIFTY26DECFUT", strings);
    }

    [Fact]
    public void SettlementTradesProcessedWithTheirCharges()
    {
        var b = Browser.SignedIn();
        b.Get("management/Trade_Processing.aspx");
        b.Callback("cmb", "process");
        // cpretValue must report a nonzero trade count for settlement 2026240F.
        Assert.Matches("^[1-9][0-9]* trades of settlement 2026240F processed$", b.Props["cpretValue"]);
        // IPFT is rate times quantity times price: 0.00012 * 50 * 24100 = 144.6.
        Assert.Equal(0.00012m * 50 * 24100, Db.Scalar("select TradeCharges_IPFT from Trans_TradeCharges join Trans_CustomerTrades on CustomerTrades_ID=TradeCharges_TradeID where CustomerTrades_OrderNo='5001'"));
        // The charged trade must also be flagged as processed.
        Assert.True((bool)Db.Scalar("select CustomerTrades_Processed from Trans_CustomerTrades where CustomerTrades_OrderNo='5001'"));
    }
}
