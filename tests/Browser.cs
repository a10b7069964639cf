// Drives the Web Forms pages as a browser does: GET with cookies, postback with the page's hidden
// fields, ASP.NET client callbacks, and file uploads; Db reads the database the pages write.
using System.Net;
using System.Text.RegularExpressions;
using Npgsql;

namespace Tests;

public sealed class Browser
{
    public const string Site = "http://127.0.0.1:8080/";
    readonly HttpClient http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false }) { BaseAddress = new Uri(Site), Timeout = TimeSpan.FromMinutes(5) };
    Dictionary<string, string> hidden = new Dictionary<string, string>();
    public string Url { get; private set; }
    public string Html { get; private set; }
    public HttpResponseMessage Response { get; private set; }
    public byte[] Body { get; private set; }

    public static Browser SignedIn(string login = "admin", string password = "admin123")
    {
        var b = new Browser();
        b.Get("Default.aspx");
        b.PostBack(new() { ["txtLoginId"] = login, ["txtPassword"] = password, ["btnSignIn"] = "Sign In" });
        return b;
    }

    public string Get(string url)
    {
        Url = url;
        return Read(http.GetAsync(url).Result);
    }

    // A postback of the last page: its hidden fields plus the given fields.
    public string PostBack(Dictionary<string, string> fields, string eventTarget = "", string eventArgument = "")
    {
        var form = Form(fields);
        form["__EVENTTARGET"] = eventTarget;
        form["__EVENTARGUMENT"] = eventArgument;
        return Read(http.PostAsync(Url, new FormUrlEncodedContent(form)).Result);
    }

    // An ASP.NET client callback (WebForm_DoCallback) to the control with the given UniqueID.
    public string Callback(string target, string argument, Dictionary<string, string> fields = null)
    {
        var form = Form(fields ?? new());
        form["__CALLBACKID"] = target;
        form["__CALLBACKPARAM"] = argument;
        var response = http.PostAsync(Url, new FormUrlEncodedContent(form)).Result;
        string text = response.Content.ReadAsStringAsync().Result;
        Assert.True(response.IsSuccessStatusCode, text);
        return text;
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
        var form = new Dictionary<string, string>(hidden);
        foreach (var kv in fields)
        {
            form[kv.Key] = kv.Value;
        }
        return form;
    }

    string Read(HttpResponseMessage response)
    {
        Response = response;
        Body = response.Content.ReadAsByteArrayAsync().Result;
        Html = System.Text.Encoding.UTF8.GetString(Body);
        hidden = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(Html, "<input [^>]*type=\"hidden\"[^>]*>"))
        {
            string name = Regex.Match(m.Value, "name=\"([^\"]+)\"").Groups[1].Value;
            hidden[name] = WebUtility.HtmlDecode(Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value);
        }
        return Html;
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
