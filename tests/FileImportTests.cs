/*
 * Uploads trade, scrip code and CDSL holding files as multipart form posts and checks the page's
 * alerts and listed rows against what the database then holds. For trade imports a file kind and a
 * mode are chosen; the assertions show mode 0 importing, 1 re-importing and 2 deleting a file's
 * trades. A CDSL holding file that was already imported is held for the session until Import Again
 * is posted.
 */
namespace Tests;

// J10 trade file imports; J12 scrip code mapping; J22 CDSL holding import.
public class FileImportTests
{
    /// <summary>
    /// Reads test files from the data folder beside the test assembly.
    /// </summary>
    static byte[] Data(string name) => File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", name));

    // Without a mode, the mode list is posted as the page shows it.
    static string ImportTrades(Browser b, string fileName, string data, string kind, string mode = null)
    {
        // A fresh GET on each import gives the upload the page's own fields, so nothing from an
        // earlier response is posted.
        b.Get("management/Frm_ARBETRADES.aspx");
        var form = new Dictionary<string, string> { ["ComboChooseFile"] = kind, ["BtnSave"] = "Import" };
        if (mode != null)
        {
            form["ComboReImpOrDel"] = mode;
        }
        return b.Upload(form, "OFDSelectFile", fileName, Data(data));
    }

    [Fact]
    public void TradesFileImportedWithMissingClientsAndProductsListed()
    {
        Db.Scalar("delete from Trans_ExchangeTrades where ExchangeTrades_FileName='aarna1.csv'");
        var b = Browser.SignedIn();
        // With file kind 1 and mode 0, three rows are stored and shown, and client C009 and
        // product TCSX are listed as missing.
        string html = ImportTrades(b, "aarna1.csv", "trades.csv", "1", "0");
        Assert.Contains("<td>12/11/2026 12:00:00 AM</td><td>RELIANCE</td><td>2</td><td>1000.0000</td>", html);
        Assert.Contains("<td>C009</td>", html);
        Assert.Contains("<td>TCSX</td>", html);
        Assert.Contains("HideShowGrid('2')", html);
        Assert.Equal(3L, Db.Scalar("select count(*) from Trans_ExchangeTrades where ExchangeTrades_FileName='aarna1.csv' and ExchangeTrades_Source='FILE' and ExchangeTrades_SegmentID=2 and ExchangeTrades_CreateUser=1"));

        // Importing the same file name again in mode 0 is refused with a hint to re-import.
        Assert.Contains("alert('ERROR: aarna1.csv is already imported; choose Re-Import')", ImportTrades(b, "aarna1.csv", "trades.csv", "1", "0"));
        ImportTrades(b, "aarna1.csv", "trades.csv", "7", "1");
        // Re-import replaces the file's rows: the count stays 3 rather than doubling.
        Assert.Equal(3L, Db.Scalar("select count(*) from Trans_ExchangeTrades where ExchangeTrades_FileName='aarna1.csv'"));
        // Mode 2 deletes the file's rows and reports how many.
        Assert.Contains("alert('3 trades of aarna1.csv deleted')", ImportTrades(b, "aarna1.csv", "trades.csv", "10", "2"));
        Assert.Equal(0L, Db.Scalar("select count(*) from Trans_ExchangeTrades where ExchangeTrades_FileName='aarna1.csv'"));
    }

    [Fact]
    public void LockedAndExpiredTradesRefused()
    {
        var b = Browser.SignedIn();
        Assert.Contains("alert('LOCKED: trades on or before 30 Nov 2026 are locked')", ImportTrades(b, "locked.csv", "trades_locked.csv", "3"));
        Assert.Contains("alert('EXPIRED: the contract expired on 31 Mar 2027')", ImportTrades(b, "expired.csv", "trades_expired.csv", "3"));
        Assert.Contains("alert('Error importing: ", ImportTrades(b, "header.csv", "trades_header.csv", "3"));
        Assert.Equal(0L, Db.Scalar("select count(*) from Trans_ExchangeTrades where ExchangeTrades_FileName in ('locked.csv', 'expired.csv')"));
    }

    [Fact]
    public void ScripCodesMappedAndUnknownOnesListed()
    {
        var b = Browser.SignedIn();
        b.Get("management/Import_BSEScripsMap.aspx");
        // Only the Import button goes with the file; the code that maps to no product is listed
        // with its symbol.
        string html = b.Upload(new() { ["BtnSave"] = "Import" }, "OFDSelectFile", "codes.csv", Data("scripcodes.csv"));
        Assert.Contains("alert('1 scrip codes mapped')", html);
        Assert.Contains("<td>500112</td><td>SBIN</td>", html);
        Assert.Equal("500325", Db.Scalar("select Products_NSECLCode from Master_Products where Products_ShortName='RELIANCE'"));
    }

    [Fact]
    public void CdslHoldingImportedAskedAgainAndBilledMonthRecalculated()
    {
        Db.Scalar("delete from Trans_CdslHolding where CdslHolding_DateTime='2026-11-30 18:30'");
        var b = Browser.SignedIn("dpuser", "dpuser123");
        b.Get("management/cdslImportHolding.aspx");
        string html = b.Upload(new() { ["BtnSave"] = "Import" }, "OFDSelectFile", "HOLD1130.txt", Data("cdsl_holding.txt"));
        // Two records are stored; one unknown ISIN and one unknown client are counted apart.
        Assert.Contains("No of Record Inserted: 2<br>No of CDSLISIN Record Mismatch: 1<br>No of CDSLClients Record Mismatch: 1", html);
        Assert.Equal(17.11m, Db.Scalar("select HoldingCharge_Charge from Trans_CdslHoldingCharges where HoldingCharge_DPID='12010600' and HoldingCharge_BOID='00012345' and HoldingCharge_Month='2026-11-01' and HoldingCharge_BillNo='CDSL-2627-00012345'"));

        b.Get("management/cdslImportHolding.aspx");
        html = b.Upload(new() { ["BtnSave"] = "Import" }, "OFDSelectFile", "HOLD1130.txt", Data("cdsl_holding.txt"));
        // A second upload of the same file stores nothing; the page calls hii() to ask whether to
        // import again.
        Assert.Contains("hii()", html);
        Assert.DoesNotContain("Record Inserted", html);
        var other = Browser.SignedIn("dpuser", "dpuser123");
        other.Get("management/cdslImportHolding.aspx");
        // A second session uploading the same content under another name is asked too, and must
        // not replace the first session's pending file.
        Assert.Contains("hii()", other.Upload(new() { ["BtnSave"] = "Import" }, "OFDSelectFile", "HOLD1201.txt", Data("cdsl_holding.txt")));
        // Import Again posts no file; the reply names HOLD1130.txt, so the file is kept for this
        // session from its earlier upload.
        html = b.PostBack(new() { ["Button1"] = "Import Again" });
        Assert.Contains("File HOLD1130.txt Successfully Updated <br>No of Record Inserted: 2", html);
        // The count stays 2, so importing again replaces the earlier rows instead of adding to
        // them.
        Assert.Equal(2L, Db.Scalar("select count(*) from Trans_CdslHolding where CdslHolding_DateTime='2026-11-30 18:30'"));
    }
}
