// Drives the Web Forms pages as a browser does: GET with cookies, postback with the page's fields,
// ASP.NET client callbacks, and file uploads; Chromium runs a page's client scripts; Db reads the
// database the pages write.
using System.Net;
using System.Text.RegularExpressions;
using Npgsql;
using PuppeteerSharp;

namespace Tests;

public sealed class Browser
{
    public const string Site = "http://127.0.0.1:8080/";
    readonly CookieContainer cookies = new CookieContainer();
    readonly HttpClient http;
    Dictionary<string, string> fields = new Dictionary<string, string>();
    public string Url { get; private set; }
    public string Html { get; private set; }
    public HttpResponseMessage Response { get; private set; }
    public byte[] Body { get; private set; }
    public Dictionary<string, string> Props { get; private set; }

    public Browser()
    {
        http = new HttpClient(new HttpClientHandler { CookieContainer = cookies, AllowAutoRedirect = false }) { BaseAddress = new Uri(Site), Timeout = TimeSpan.FromMinutes(5) };
    }

    // As when the session times out: the browser's next request starts a new, empty session.
    public void EndSession()
    {
        foreach (Cookie c in cookies.GetAllCookies())
        {
            c.Expired = true;
        }
    }

    public static Browser SignedIn(string login = "admin", string password = "admin123")
    {
        var b = new Browser();
        b.Get("Default.aspx");
        b.PostBack(new() { ["txtLoginId"] = login, ["txtPassword"] = password, ["btnSignIn"] = "Sign In" });
        return b;
    }

    // Debian's chromium, signed in as admin, on the page; dispose of page.Browser when done.
    public static async Task<IPage> Chromium(string url)
    {
        var browser = await Puppeteer.LaunchAsync(new LaunchOptions { ExecutablePath = "/usr/bin/chromium", Headless = true, Args = new[] { "--no-sandbox" } });
        var page = await browser.NewPageAsync();
        await page.GoToAsync(Site + "Default.aspx");
        await page.TypeAsync("#txtLoginId", "admin");
        await page.TypeAsync("#txtPassword", "admin123");
        await Task.WhenAll(page.WaitForNavigationAsync(), page.ClickAsync("#btnSignIn"));
        await page.GoToAsync(Site + url);
        return page;
    }

    public string Get(string url)
    {
        Url = url;
        return Read(http.GetAsync(url).Result);
    }

    // A postback of the last page: its fields plus the given ones (a name may be given by its last part after '$').
    public string PostBack(Dictionary<string, string> fields, string eventTarget = "", string eventArgument = "")
    {
        var form = Form(fields);
        form["__EVENTTARGET"] = eventTarget;
        form["__EVENTARGUMENT"] = eventArgument;
        return Read(http.PostAsync(Url, new FormUrlEncodedContent(form)).Result);
    }

    // An ASP.NET client callback (WebForm_DoCallback) to the control with the given UniqueID, sending the
    // form's current fields. A control's new HTML replaces its fields, as in the browser, and is returned;
    // the client properties it sets are in Props.
    public string Callback(string target, string argument, Dictionary<string, string> fields = null)
    {
        var form = Form(fields ?? new());
        form["__CALLBACKID"] = target;
        form["__CALLBACKPARAM"] = argument;
        var response = http.PostAsync(Url, new FormUrlEncodedContent(form)).Result;
        string text = response.Content.ReadAsStringAsync().Result;
        Assert.True(response.IsSuccessStatusCode && !text.StartsWith("e"), text);
        int bar = text.IndexOf('|');
        text = text.Substring(bar + 1 + int.Parse(text.Substring(0, bar)));
        Props = new Dictionary<string, string>();
        if (!text.StartsWith("{"))
        {
            return text;
        }
        var json = System.Text.Json.JsonDocument.Parse(text).RootElement;
        foreach (var p in json.GetProperty("props").EnumerateObject())
        {
            Props[p.Name] = p.Value.ValueKind == System.Text.Json.JsonValueKind.String ? p.Value.GetString() : p.Value.ToString();
        }
        if (json.TryGetProperty("items", out var items))
        {
            // the browser shows the first item and posts the list back with the form (dx.js SetItems)
            this.fields[target + "$Items"] = items.GetRawText();
            this.fields[target] = items.GetArrayLength() > 0 ? items[0][1].GetString() : "";
        }
        if (!json.TryGetProperty("html", out var html))
        {
            return text;
        }
        foreach (var kv in Fields(html.GetString()))
        {
            this.fields[kv.Key] = kv.Value;
        }
        return html.GetString();
    }

    // A plain form post that leaves the current page as it is (the lookups' requests).
    public string Post(string url, Dictionary<string, string> form)
    {
        return http.PostAsync(url, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
    }

    public string Upload(Dictionary<string, string> fields, string fileField, string fileName, byte[] content)
    {
        var form = new MultipartFormDataContent();
        foreach (var kv in Form(fields))
        {
            form.Add(new StringContent(kv.Value), kv.Key);
        }
        form.Add(new ByteArrayContent(content), fileField, fileName);
        return Read(http.PostAsync(Url, form).Result);
    }

    Dictionary<string, string> Form(Dictionary<string, string> fields)
    {
        var form = new Dictionary<string, string>(this.fields);
        foreach (var kv in fields)
        {
            string name = form.Keys.FirstOrDefault(k => k.EndsWith("$" + kv.Key)) ?? kv.Key;
            form[name] = kv.Value;
        }
        return form;
    }

    string Read(HttpResponseMessage response)
    {
        Response = response;
        Body = response.Content.ReadAsByteArrayAsync().Result;
        Html = System.Text.Encoding.UTF8.GetString(Body);
        fields = Fields(Html);
        return Html;
    }

    // The fields a browser would post: enabled text and hidden inputs, checked boxes, selected options.
    static Dictionary<string, string> Fields(string html)
    {
        var result = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(html, "<input [^>]*>"))
        {
            string type = Attribute(m.Value, "type") ?? "text", name = Attribute(m.Value, "name");
            if (name != null && !m.Value.Contains("disabled=") && (type == "text" || type == "hidden" || type == "password" || (type == "checkbox" || type == "radio") && m.Value.Contains("checked")))
            {
                result[name] = Attribute(m.Value, "value") ?? "";
            }
        }
        foreach (Match m in Regex.Matches(html, "<select [^>]*>(.*?)</select>", RegexOptions.Singleline))
        {
            var options = Regex.Matches(m.Groups[1].Value, "<option [^>]*>");
            var chosen = options.FirstOrDefault(o => o.Value.Contains("selected")) ?? options.FirstOrDefault();
            if (Attribute(m.Value, "name") is string name && chosen != null && !m.Value.Substring(0, m.Value.IndexOf('>')).Contains("disabled="))
            {
                result[name] = Attribute(chosen.Value, "value") ?? "";
            }
        }
        return result;
    }

    static string Attribute(string tag, string name)
    {
        Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
        return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
    }
}

public static class Db
{
    public const string Connection = "Host=127.0.0.1;Port=54329;Username=postgres;Database=enterprise";

    public static object Scalar(string sql, params object[] values)
    {
        using var con = new NpgsqlConnection(Connection);
        con.Open();
        using var cmd = new NpgsqlCommand(sql, con);
        foreach (object v in values)
        {
            cmd.Parameters.Add(new NpgsqlParameter { Value = v });
        }
        return cmd.ExecuteScalar();
    }
}
