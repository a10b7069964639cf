/*
 * Drives the contact pages' grids through client callbacks and checks both the HTML they return
 * and the rows they store, with one lookup check run in Chromium. Grid commands such as
 * STARTEDIT|n or DELETE|n name a row by its position among the data rows that Rows splits out.
 * Callback keeps only the fields found in the HTML a callback returns, so a value given to one
 * call is given again on each call that needs it. An edit form's shown values, by contrast, go
 * back with the next UPDATE.
 */
namespace Tests;

// J1 account summary; J2-J4 brokerage setups; J13 brokerage codes; J17 DP details; the lookups.
public class ContactTests
{
    /// <summary>
    /// Splits grid HTML at each data row's opening tag and drops the text before the first, so list
    /// index n is the row that a STARTEDIT|n or DELETE|n callback names.
    /// </summary>
    static List<string> Rows(string html) => html.Split("<tr class=\"dxgvDataRow\">").Skip(1).ToList();

    /// <summary>
    /// Browser.Post leaves the current page and its fields untouched, so a later PostBack still
    /// posts to the page under test.
    /// </summary>
    static string Lookup(Browser b, string kind, string letters) =>
        b.Post("Lookup.aspx", new() { ["kind"] = kind, ["letters"] = letters });

    [Fact]
    public void AccountSummaryRedirectsForASpecificAccountOrAll()
    {
        var b = Browser.SignedIn();
        b.Get("management/AccountSummary.aspx");
        Assert.Contains("id=\"txtAccountName\" onkeyup=\"CallList(this,&#39;SearchAccount&#39;,event)\" style=\"Display:None;\"", b.Html);
        // Posting with the second radio item as event target raises the list's change on the
        // server, which renders the account box visible; Browser.Form widens the short field name
        // to the full one when the page has it.
        b.PostBack(new() { ["RadioButtonSelect"] = "S" }, "RadioButtonSelect$1");
        Assert.Contains("style=\"Display:Inline;\"", b.Html);
        // The reply's second tab- or newline-separated field is taken as the account id, which the
        // page reads from the hidden field beside the box.
        string id = Lookup(b, "SearchAccount", "clients").Split('\t', '\n')[1];
        b.PostBack(new() { ["txtAccountName_hidden"] = id, ["btnGo"] = "Go" });
        // Redirects are not followed, so the target is read from the Location header: a chosen
        // account sends its id with name=S.
        Assert.EndsWith("management/frm_AccountSummary.aspx?id=1&name=S", b.Response.Headers.Location.ToString());
        b.Get("management/AccountSummary.aspx");
        b.PostBack(new() { ["btnGo"] = "Go" });
        Assert.EndsWith("frm_AccountSummary.aspx?id=&name=A", b.Response.Headers.Location.ToString());
    }

    [Fact]
    public void BrokerageSetupsOfACustomerWithClosedRowsDisabled()
    {
        var b = Browser.SignedIn();
        b.Get("management/Brk_dgcx.aspx");
        Assert.Contains("<option value=\"2\" selected=\"selected\">NSE-FO</option>", b.Html);
        var rows = Rows(b.Callback("BrokerageMainGrid", "CUSTOM|", new() { ["txtBroker_hidden"] = "bo0000001" }));
        Assert.Single(rows);
        Assert.Contains("<td>NSE-FO</td><td>01 Aug 2026</td><td></td><td><a href", rows[0]);
        rows = Rows(b.Callback("BrokerageMainGrid", "CUSTOM|5", new() { ["txtCustomer_hidden"] = "cl0000001" }));
        Assert.StartsWith("<td>DGCX-COMM</td><td>01 Oct 2026</td><td></td>", rows.Single().Trim());
    }

    [Fact]
    public void DeleteRemovesTheListedCustomersSetupWhenAGroupIsAlsoChosen()
    {
        long id = Convert.ToInt64(Db.Scalar("insert into Config_BrokerageMain (BrokerageMain_CustomerID, BrokerageMain_CompanyID, BrokerageMain_SegmentID, BrokerageMain_FromDate) values ('cl0000002', 'COR0000001', 2, '2026-11-15') returning BrokerageMain_ID"));
        var b = Browser.SignedIn();
        b.Get("management/Brk_dgcx.aspx");
        // Both hidden ids go with each callback, because Callback does not keep the fields it is
        // given.
        var chosen = new Dictionary<string, string> { ["txtCustomer_hidden"] = "cl0000002", ["txtGroup_hidden"] = "G001" };
        Assert.Contains("15 Nov 2026", Rows(b.Callback("BrokerageMainGrid", "CUSTOM|", chosen)).Single());
        // Row 0 is the only listed row, as the Single check above shows, so the delete targets the
        // inserted setup.
        string html = b.Callback("BrokerageMainGrid", "DELETE|0", chosen);
        Assert.Equal(0L, Db.Scalar("select count(*) from Config_BrokerageMain where BrokerageMain_ID=$1", (int)id));
        Assert.Contains("No data to display", html);
        // The group's own setup is left in place: exactly one row stays stored with the group code
        // as its customer id.
        Assert.Equal(1L, Db.Scalar("select count(*) from Config_BrokerageMain where BrokerageMain_CustomerID='G001'"));
    }

    [Fact]
    public async Task LookupListClosesWhenTheBoxLosesFocusAndAnIdGoesWithItsText()
    {
        var page = await Browser.Chromium("management/Brk_dgcx.aspx");
        // await using disposes the launched Chromium when the test ends, whether it passes or
        // fails.
        await using var chromium = page.Browser;
        string Hidden = "document.getElementById('txtCustomer_hidden').value";
        // Typing opens the lookup list; Tab then moves focus away, which must hide the list
        // without picking an item.
        await page.TypeAsync("#txtCustomer", "rav");
        await page.WaitForSelectorAsync("#lookupList div", new() { Visible = true });
        await page.Keyboard.PressAsync("Tab");
        Assert.Equal("none", await page.EvaluateExpressionAsync<string>("document.getElementById('lookupList').style.display"));
        await page.ClickAsync("#txtGroup");
        Assert.Equal("", await page.EvaluateExpressionAsync<string>(Hidden));

        await page.TypeAsync("#txtCustomer", "i");
        await page.WaitForSelectorAsync("#lookupList div", new() { Visible = true });
        await page.ClickAsync("#lookupList div");
        Assert.Equal("cl0000001", await page.EvaluateExpressionAsync<string>(Hidden));
        // Changing the text after a pick must clear the hidden id.
        await page.Keyboard.PressAsync("Backspace");
        Assert.Equal("", await page.EvaluateExpressionAsync<string>(Hidden));
    }

    [Fact]
    public void SegmentCheckOfACompany()
    {
        var b = Browser.SignedIn();
        b.Get("management/Brk_dgcx.aspx");
        // __Page targets the page itself; its reply is plain text rather than JSON, so Callback
        // returns it as is, Y for one company code and N for the other.
        Assert.Equal("Segment~Y", b.Callback("__Page", "Segment~COR0000001"));
        Assert.Equal("Segment~N", b.Callback("__Page", "Segment~COR9999999"));
    }

    [Fact]
    public void BrokerageCodesAddedAndEditedWithAllStoredAsZero()
    {
        Db.Scalar("delete from tbl_master_contactBrokerageCode where BrokerageCode_Code like 'BRK-T%'");
        var b = Browser.SignedIn();
        b.Get("management/Insurance_brokingCode.aspx?id=cl0000002");
        string form = b.Callback("GridBrokerageCode", "ADDNEW");
        Assert.Contains("<option value=\"0\">ALL</option><option value=\"1\">Head Office</option>", form);
        // An empty branch choice must be stored as 0, the same as choosing ALL.
        b.Callback("GridBrokerageCode", "UPDATE", new() { ["DXEditor0"] = "BRK-T1", ["DXEditor1"] = "" });
        b.Callback("GridBrokerageCode", "ADDNEW");
        b.Callback("GridBrokerageCode", "UPDATE", new() { ["DXEditor0"] = "BRK-T2", ["DXEditor1"] = "2" });
        Assert.Equal(0, Db.Scalar("select BrokerageCode_ParentBranch from tbl_master_contactBrokerageCode where BrokerageCode_Code='BRK-T1' and BrokerageCode_ContactID='cl0000002'"));
        Assert.Equal(2, Db.Scalar("select BrokerageCode_ParentBranch from tbl_master_contactBrokerageCode where BrokerageCode_Code='BRK-T2'"));
        int row = Rows(b.Callback("GridBrokerageCode", "CANCEL")).FindIndex(r => r.Contains("BRK-T1"));
        Assert.Contains("<option value=\"0\" selected=\"selected\">ALL</option>", b.Callback("GridBrokerageCode", "STARTEDIT|" + row));
        // Only the code is given; the edit form's fields, kept from the STARTEDIT reply, post the
        // branch as 0 again, and 0 must remain stored.
        b.Callback("GridBrokerageCode", "UPDATE", new() { ["DXEditor0"] = "BRK-T3" });
        Assert.Equal(0, Db.Scalar("select BrokerageCode_ParentBranch from tbl_master_contactBrokerageCode where BrokerageCode_Code='BRK-T3'"));
    }

    static Browser DpDetails()
    {
        // The contact page is opened first with an id; the DP details page takes no id, and its
        // rows are stored against that contact, as the test below checks.
        var b = Browser.SignedIn();
        b.Get("management/Insurance_brokingCode.aspx?id=cl0000001");
        b.Get("management/OutsourcingComp_DPDetails.aspx");
        return b;
    }

    [Fact]
    public void DpAccountAddedWithThePickedDpAndMissingFieldsRefused()
    {
        Db.Scalar("delete from tbl_master_contactDPDetails where dpd_ClientId='20099999'");
        var b = DpDetails();
        Assert.Contains("RAVI KUMAR SHARMA [RKS]", b.Html);
        Assert.Contains("CallList(this,&#39;DPName&#39;,event)", b.Callback("DpDetailsGrid", "ADDNEW"));
        var entry = new Dictionary<string, string> { ["cmbCategory"] = "", ["txtDPName"] = "", ["txtClientId"] = "", ["cmbPOA"] = "" };
        // Each pass posts the entry with the remaining fields blank, expects the error for the
        // first blank one, then fills it in, so the errors come in the order category, DP name,
        // client id, POA.
        foreach (var (field, value, error) in new[] { ("cmbCategory", "Secondary", "Please Select Category"), ("txtDPName", "Capital DP Ltd [IN300214]", "Please Enter DP Name"),
            ("txtClientId", "20099999", "Please Enter Client ID"), ("cmbPOA", "No", "Please Select POA") })
        {
            Assert.Contains(error, b.Callback("DpDetailsGrid", "UPDATE", entry));
            entry[field] = value;
        }
        // The DP's id goes in the hidden field beside the name box, as a lookup pick does; the
        // stored dpd_dpId comes from it, not from the name text.
        entry["txtDPName_hidden"] = "IN300214";
        string html = b.Callback("DpDetailsGrid", "UPDATE", entry);
        Assert.Contains("<td>Secondary</td><td>Capital DP Ltd</td><td>20099999</td><td>No</td>", html);
        Assert.Equal("IN300214", Db.Scalar("select dpd_dpId from tbl_master_contactDPDetails where dpd_ClientId='20099999' and dpd_cntId='cl0000001'"));
    }

    [Fact]
    public void ASecondDefaultCategoryIsRefusedOnAddAndOnEditOnly()
    {
        // Two Secondary rows are put in place for the edit part; a Default row for the contact
        // must already exist for the add to be refused.
        Db.Scalar("delete from tbl_master_contactDPDetails where dpd_ClientId like '300%'; insert into tbl_master_contactDPDetails (dpd_cntId, dpd_accountType, dpd_dpId, dpd_ClientId, dpd_POA) values ('cl0000001', 'Secondary', 'IN300001', '30011111', 'No'), ('cl0000001', 'Secondary', 'IN300001', '30022222', 'No')");
        var b = DpDetails();
        var entry = new Dictionary<string, string> { ["cmbCategory"] = "Default", ["txtDPName"] = "Demo DP Services", ["txtDPName_hidden"] = "IN300001", ["txtClientId"] = "30033333", ["cmbPOA"] = "Yes" };
        b.Callback("DpDetailsGrid", "ADDNEW");
        Assert.Contains("Default Category Already Exists!", b.Callback("DpDetailsGrid", "UPDATE", entry));
        int row = Rows(b.Callback("DpDetailsGrid", "CANCEL")).FindIndex(r => r.Contains("30022222"));
        b.Callback("DpDetailsGrid", "STARTEDIT|" + row);
        string html = b.Callback("DpDetailsGrid", "UPDATE", new() { ["txtClientId"] = "30022223" });
        Assert.DoesNotContain("Already Exists", html);
        Assert.Equal(1L, Db.Scalar("select count(*) from tbl_master_contactDPDetails where dpd_ClientId='30022223' and dpd_accountType='Secondary'"));
        // The same index is reused, which holds only while the edited row keeps its place in the
        // grid.
        b.Callback("DpDetailsGrid", "STARTEDIT|" + row);
        Assert.Contains("Default Category Already Exists!", b.Callback("DpDetailsGrid", "UPDATE", new() { ["cmbCategory"] = "Default" }));
    }
}
