/*
 * Checks sign-in and session expiry. Signing in must show the user and the session's company,
 * segment, year and settlement, and must remove the password box. A wrong password must leave the
 * form in place with no session. Each listed page posted back after EndSession must answer with
 * success and the SignOff script.
 */
namespace Tests;

public class SignInTests
{
    [Fact]
    public void SignInFillsTheSessionAndShowsTheMenu()
    {
        var b = Browser.SignedIn();
        Assert.Contains("Signed in as Admin User", b.Html);
        Assert.Contains("Demo Securities Ltd, NSE-FO, 2026-2027, settlement 2026240F", b.Html);
        Assert.DoesNotContain("txtPassword", b.Html);
    }

    [Fact]
    public void WrongPasswordIsRefusedAndFillsNothing()
    {
        var b = Browser.SignedIn("admin", "wrong");
        Assert.Contains("Invalid login id or password.", b.Html);
        Assert.Contains("txtPassword", b.Html);
        b.Get("Default.aspx");
        Assert.DoesNotContain("Signed in as", b.Html);
    }

    [Theory]
    [InlineData("management/TradeEntry.aspx", "")]
    [InlineData("management/frmNsdlQBR_ClientRelated.aspx", "")]
    [InlineData("management/stamp.aspx?id=ADD", "")]
    [InlineData("management/ChargeRate.aspx?id=ADD", "btnSave")]
    [InlineData("management/CharityStockTransferCharges.aspx", "")]
    public void PagePostedBackAfterTheSessionEndedSignsOff(string page, string button)
    {
        var b = Browser.SignedIn();
        b.Get(page);
        b.EndSession();
        string html = b.PostBack(button == "" ? new() : new() { [button] = "Save" });
        // html is passed as the failure message, so a bad status shows the page body.
        Assert.True(b.Response.IsSuccessStatusCode, html);
        Assert.Contains("<script>SignOff();</script>", html);
    }
}
