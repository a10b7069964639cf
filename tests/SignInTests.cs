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
}
