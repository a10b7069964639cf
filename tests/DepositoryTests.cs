/*
 * Opens the depository client query for an NSDL and a CDSL client found through the lookup and
 * checks the details shown, then checks where a slip type leads and what the matched slips export
 * holds in Excel and PDF.
 */
namespace Tests;

// J23-J24 depository client query; J26 matched slips export.
public class DepositoryTests
{
    /// <summary>
    /// Finds the client through the lookup with the segment letter sent along, takes the reply's
    /// second field as the account id, and posts it with the segment in the page's hidden fields.
    /// </summary>
    static string Show(string segment, string lookupLetters)
    {
        var b = Browser.SignedIn();
        b.Get("management/frmNsdlQBR_ClientRelated.aspx");
        string id = b.Post("Lookup.aspx", new() { ["kind"] = "SearchClientIdbyDpId", ["letters"] = lookupLetters, ["segment"] = segment }).Split('\t', '\n')[1];
        return b.PostBack(new() { ["hiddenSegment"] = segment, ["hiddenbenaccno"] = id, ["Button1"] = "Show" });
    }

    [Fact]
    public void NsdlClientShownWithCreditBalanceHoldingAndSignatures()
    {
        string html = Show("n", "ravi");
        Assert.Contains("<span id=\"lblClientSegment\">(NSDL)</span>", html);
        Assert.Contains("<span id=\"lblclientname\">Ravi Kumar Sharma</span>", html);
        Assert.Contains("<span id=\"lblcurlegbal\" style=\"color:Blue;\">Rs. 3,800.00 Cr.</span>", html);
        Assert.Contains("value=\"164,371.00\"", html);
        Assert.Contains("<span id=\"lbllastbill\">NSDL-2627-0011 (30 Nov 2026)</span>", html);
        // The year is matched by pattern, not fixed.
        Assert.Matches("<span id=\"lblnxtamc\">20 Jun 20[0-9][0-9]</span>", html);
        Assert.Contains("<td>Second</td><td>Meena Sharma</td>", html);
    }

    [Fact]
    public void CdslClientShownWithDebitBalance()
    {
        string html = Show("c", "anita");
        Assert.Contains("<span id=\"lblClientSegment\">(CDSL)</span>", html);
        Assert.Contains("<span id=\"lblclientname\">Anita Desai</span>", html);
        // A debit balance shows in red with Dr., against the blue Cr. of the credit balance in the
        // NSDL test.
        Assert.Contains("<span id=\"lblcurlegbal\" style=\"color:Red;\">Rs. -750.00 Dr.</span>", html);
        Assert.Contains("value=\"20,310.00\"", html);
        Assert.Contains("<td>First</td><td>Anita Desai</td>", html);
    }

    [Fact]
    public void SlipTypeOpensTheOtherReports()
    {
        var b = Browser.SignedIn();
        b.Get("management/frmNsdlQBR_ClientRelated.aspx");
        // Posting with the list as event target raises its change; redirects are not followed, so
        // the Location header shows where slip type 4 leads.
        b.PostBack(new() { ["ddlSlipType"] = "4" }, "ddlSlipType");
        Assert.EndsWith("management/frmNsdlQBR_AMCDueClients.aspx", b.Response.Headers.Location.ToString());
    }

    [Theory]
    [InlineData("E", "application/vnd.ms-excel")]
    [InlineData("P", "application/pdf")]
    public void MatchedSlipsExportedWithHeaderAndFooter(string format, string contentType)
    {
        var b = Browser.SignedIn();
        b.Get("management/frm_DoubleCapture_MatchedRecord_ExportIframe.aspx?VerificationDate=12/11/2026&dp=NSDL&ExportTo=" + format);
        Assert.Equal(contentType, b.Response.Content.Headers.ContentType.MediaType);
        // Latin1 maps every byte to one character, so a binary Excel or PDF body can be searched
        // as text.
        string text = System.Text.Encoding.Latin1.GetString(b.Body);
        foreach (string value in new[] { "Demo Securities Ltd[2]", "S1001", "INE002A01018", "Accepted", "End Of Report" })
        {
            Assert.Contains(value, text);
        }
        // Slip S1002 must be left out of the export.
        Assert.DoesNotContain("S1002", text);
        if (format == "P")
        {
            // a header wider than its column goes on in a second line, not over the next column
            Assert.DoesNotContain("(TransactionType) Tj", text);
            Assert.Contains("TransactionTypeMarketType", RateListTests.PdfText(text).Replace(" ", ""));
        }
    }
}
