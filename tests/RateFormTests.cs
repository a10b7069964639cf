/*
 * Drives the other-charge and stamp-duty entry pages through a signed-in Browser, posting form
 * fields and callbacks, then checks the stored rows directly with Db.Scalar queries. Each test
 * first deletes or resets the rows it inspects so that reruns start from the same state. The
 * second and later saves in a test each open a new page through Open, so a refused repeat runs
 * against a fresh form rather than the one that just saved. Outcomes are read from script markers
 * in the reply, such as the call that closes the parent edit window or ALERT text.
 */
namespace Tests;

// J28-J30 other-charge rates; J31-J33 stamp duty rates.
public class RateFormTests
{
    /// <summary>
    /// Signs in, loads the page under management/ and returns that browser, so a following PostBack
    /// or Callback is aimed at this page.
    /// </summary>
    static Browser Open(string page)
    {
        var b = Browser.SignedIn();
        b.Get("management/" + page);
        return b;
    }

    [Fact]
    public void OtherChargeRateAddedAndASecondOnTheSameDateRefused()
    {
        // Removing every CG02 rate first means the final count of one can only come from this
        // test's saves.
        Db.Scalar("delete from Config_OtherChargeRates where OtherCharge_ChargeGroupID='CG02'");
        // The group is sent both as display text and as the hidden code; the queries below match
        // only the hidden CG02. The date is typed day-month-year, while the table is queried with
        // 2026-12-15.
        var entry = new Dictionary<string, string> { ["Dateedit"] = "15-12-2026", ["ddlchargemaster"] = "2", ["txtrate"] = "0.0004",
            ["txtGroup"] = "Institutional [CG02]", ["txtGroup_hidden"] = "CG02", ["ddltaxapp"] = "Yes", ["ddlservtaxmain"] = "ST001", ["btnSave"] = "Save" };
        var b = Open("ChargeRate.aspx?id=ADD");
        // Asks for the sub-accounts of main account ST001 before saving; the saved row is later
        // expected to carry ST001-01.
        b.Callback("ddlservtaxsub", "ST001");
        string html = b.PostBack(entry);
        // The reply closing its parent edit window marks a successful save.
        Assert.Contains("parent.editwin.close()", html);
        // The query also pins segment 2, master 2 from ddlchargemaster and create user 1, so a row
        // saved with any of these different does not match.
        Assert.Equal(0.0004m, Db.Scalar("select OtherCharge_Rate from Config_OtherChargeRates where OtherCharge_ChargeGroupID='CG02' and OtherCharge_ApplicableFrom='2026-12-15' and OtherCharge_ExchangeSegmentID=2 and OtherCharge_MasterID=2 and OtherCharge_CreateUser=1"));
        Assert.Equal("ST001-01", Db.Scalar("select OtherCharge_SbAcCodeST from Config_OtherChargeRates where OtherCharge_ChargeGroupID='CG02'"));
        // Posting the same group and date again from a new form must be refused with an alert
        // whose text is empty.
        html = Open("ChargeRate.aspx?id=ADD").PostBack(entry);
        Assert.Contains("ALERT('')", html);
        // A new date gets past the duplicate check, so the percent sign in the rate is what must
        // make this save fail with a Not saved alert.
        entry["Dateedit"] = "16-12-2026";
        entry["txtrate"] = "0.04%";
        Assert.Contains("ALERT('Not saved: ", Open("ChargeRate.aspx?id=ADD").PostBack(entry));
        // One row left means neither refused post wrote anything.
        Assert.Equal(1L, Db.Scalar("select count(*) from Config_OtherChargeRates where OtherCharge_ChargeGroupID='CG02'"));
    }

    [Fact]
    public void OtherChargeRateEditedWithTheOldRowLogged()
    {
        // Sets a known rate on row 1 and empties the log, so the log count below can only come
        // from this edit.
        Db.Scalar("update Config_OtherChargeRates set OtherCharge_Rate=0.0002 where OtherCharge_ID=1; delete from Config_OtherChargeRates_Log");
        var b = Open("ChargeRate.aspx?id=1");
        // The form shows the stored rate with six decimals, so 0.0002 renders as 0.000200.
        Assert.Contains("value=\"0.000200\"", b.Html);
        Assert.Contains("<option value=\"ST001-01\" selected=\"selected\">Service Tax Mumbai</option>", b.Html);
        b.PostBack(new() { ["txtrate"] = "0.00021", ["btnSave"] = "Save" });
        Assert.Equal(0.00021m, Db.Scalar("select OtherCharge_Rate from Config_OtherChargeRates where OtherCharge_ID=1 and OtherCharge_ModifyUser=1"));
        // The newest log row for ID 1 must have status U; nulls last stops rows without a modify
        // time from sorting first under desc.
        Assert.Equal("U", Db.Scalar("select OtherCharge_Status from Config_OtherChargeRates_Log where OtherCharge_ID=1 order by OtherCharge_ModifyDateTime desc nulls last limit 1"));
        // The log must hold the pre-edit rate 0.0002 exactly once, which is the row as it was
        // before the update.
        Assert.Equal(1L, Db.Scalar("select count(*) from Config_OtherChargeRates_Log where OtherCharge_ID=1 and OtherCharge_Rate=0.0002"));
    }

    /// <summary>
    /// Each case sends kind~code to the page-level callback and expects the same kind back with Y
    /// or N. Per the test name, the flag says whether the account has sub-accounts; for example,
    /// ST001 has ST001-01, so AccUnRel~ST001 answers Y. The same AccRel~OC001 case runs on both
    /// pages, so their answers must agree.
    /// </summary>
    [Theory]
    [InlineData("ChargeRate.aspx?id=ADD", "AccRel~OC001", "AccRel~N", "AccUnRel~ST001", "AccUnRel~Y")]
    [InlineData("stamp.aspx?id=ADD", "AccRel~OC001", "AccRel~N", "AccUnRel~ST001", "AccUnRel~Y")]
    [InlineData("stamp.aspx?id=ADD", "AccRel~CL001", "AccRel~Y", "Trancharge~SD001", "Trancharge~N")]
    [InlineData("ChargeRate.aspx?id=ADD", "Segment~COR0000001", "Segment~Y", "Segment~COR9", "Segment~N")]
    public void AccountCallbacksReplyWhetherThereAreSubAccounts(string page, string first, string firstReply, string second, string secondReply)
    {
        var b = Open(page);
        Assert.Equal(firstReply, b.Callback("__Page", first));
        Assert.Equal(secondReply, b.Callback("__Page", second));
    }

    [Fact]
    public void SubAccountListFilledForTheMainAccount()
    {
        var b = Open("ChargeRate.aspx?id=ADD");
        // The reply lists [name, code] pairs; main account CL001 must yield Ravi Sharma with
        // sub-account CL001-01.
        Assert.Contains("[\"Ravi Sharma\",\"CL001-01\"]", b.Callback("ddlotherchargesub", "CL001"));
        Assert.Contains("[\"Service Tax Mumbai\",\"ST001-01\"]", Open("stamp.aspx?id=ADD").Callback("ddltranchargesub", "ST001"));
    }

    [Fact]
    public void StampRateAddedAndASecondForTheSameDateAndStateRefused()
    {
        // Deletes the date's rows for every state, so the final count of two holds on reruns.
        Db.Scalar("delete from Config_StampDuty where StampDuty_DateFrom='2026-12-15'");
        var b = Open("stamp.aspx?id=ADD");
        // The page script is expected to call OnSegmentChanged with segment NSE-FO and its Market
        // Turnover label.
        Assert.Contains("OnSegmentChanged('NSE-FO','Market Turnover')", b.Html);
        // The state list must open with an empty-valued All option, followed directly by Gujarat
        // with value 2.
        Assert.Matches("<select id=\"ddlstate\" name=\"ddlstate\"[^>]*><option value=\"\"[^>]*>All</option><option value=\"2\">Gujarat</option>", b.Html);
        // The future rate is sent empty, so a save must accept a blank rate next to a filled
        // txtceldel.
        var entry = new Dictionary<string, string> { ["Dateedit"] = "15-12-2026", ["ddlstate"] = "2", ["txtceldel"] = "0.0002", ["txtratecfuture"] = "", ["btnSave"] = "Save" };
        b.PostBack(entry);
        Assert.Equal(0.0002m, Db.Scalar("select StampDuty_RateCLDel from Config_StampDuty where StampDuty_DateFrom='2026-12-15' and StampDuty_ApplicableState='2' and StampDuty_ExchangeSegmentID=2"));
        Assert.Contains("ALERT('')", Open("stamp.aspx?id=ADD").PostBack(entry));
        // An empty state stands for All. It saves once and is then refused on repeat, so All is
        // kept apart from Gujarat in the duplicate check.
        entry["ddlstate"] = "";
        Open("stamp.aspx?id=ADD").PostBack(entry);
        Assert.Contains("ALERT('')", Open("stamp.aspx?id=ADD").PostBack(entry));
        // A fresh date with a percent sign in the rate must fail validation rather than the
        // duplicate check.
        entry["Dateedit"] = "17-12-2026";
        entry["txtceldel"] = "0.02%";
        Assert.Contains("ALERT('Not saved: ", Open("stamp.aspx?id=ADD").PostBack(entry));
        // The two rows on 15 Dec are the Gujarat one and the All one.
        Assert.Equal(2L, Db.Scalar("select count(*) from Config_StampDuty where StampDuty_DateFrom='2026-12-15'"));
    }

    [Fact]
    public async Task ARefusedStampRateIsNotReportedSaved()
    {
        Db.Scalar("delete from Config_StampDuty where StampDuty_DateFrom='2026-12-16'");
        // Opens the page in Chromium so that its client script runs and its dialogs can be caught.
        var page = await Browser.Chromium("management/stamp.aspx?id=ADD");
        // Disposing the page's browser at the end of the test shuts Chromium down.
        await using var chromium = page.Browser;
        var dialogs = new List<string>();
        // Every dialog message is recorded and then accepted, so the page can carry on after it.
        page.Dialog += async (sender, e) => { dialogs.Add(e.Dialog.Message); await e.Dialog.Accept(); };
        // The first pass saves and expects Saved.; the second posts the same date, is refused, and
        // must leave the save message empty.
        foreach (string expected in new[] { "Saved.", "" })
        {
            // The date is set by script in month/day/year form, unlike the day-month-year text
            // posted elsewhere.
            await page.EvaluateExpressionAsync("document.getElementById('Dateedit').value = '12/16/2026'");
            // Starting the navigation wait together with the click avoids missing a navigation
            // that begins before the wait is set up.
            await Task.WhenAll(page.WaitForNavigationAsync(), page.ClickAsync("#btnSave"));
            Assert.Equal(expected, await page.EvaluateExpressionAsync<string>("document.getElementById('saveMessage').innerHTML"));
            // Reloading gives the second pass a fresh add form.
            await page.GoToAsync(Browser.Site + "management/stamp.aspx?id=ADD");
        }
        // Only the refusal raised a dialog; the successful save showed none.
        Assert.Equal(new[] { "A rate for this date already exists." }, dialogs);
    }

    [Fact]
    public void StampRateEditedWithTheOldRowLogged()
    {
        Db.Scalar("update Config_StampDuty set StampDuty_RateCLDel=0.00015 where StampDuty_ID=1; delete from Config_StampDuty_Log");
        var b = Open("stamp.aspx?id=1");
        // The edit form preselects the row's state, Maharashtra with value 1.
        Assert.Contains("<option value=\"1\" selected=\"selected\">Maharashtra</option>", b.Html);
        b.PostBack(new() { ["txtceldel"] = "0.00017", ["btnSave"] = "Save" });
        Assert.Equal(0.00017m, Db.Scalar("select StampDuty_RateCLDel from Config_StampDuty where StampDuty_ID=1 and StampDuty_ModifyUser=1"));
        Assert.Equal(1L, Db.Scalar("select count(*) from Config_StampDuty_Log where StampDuty_ID=1 and StampDuty_Status='U' and StampDuty_RateCLDel=0.00015"));
        // After the edit, the service tax sub-account column must hold the text 0.
        Assert.Equal("0", Db.Scalar("select StampDuty_SbAcCodeST from Config_StampDuty where StampDuty_ID=1"));
    }
}
