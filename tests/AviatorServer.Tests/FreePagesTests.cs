using System.Net;
using System.Text.RegularExpressions;

namespace AviatorServer.Tests;

[Collection("server")]
public class FreePagesTests(ServerProcess server)
{
    /// <summary>
    /// Reads the value of the input with this name and undoes HTML entities. If there is no such
    /// input, the result is empty.
    /// </summary>
    private static string Field(string page, string name) =>
        WebUtility.HtmlDecode(Regex.Match(page, $"name=\"{name}\" value=\"([^\"]*)\"").Groups[1].Value);

    [Fact]
    public async Task Buy_PRO_goes_through_the_payment_stand_in_back_to_PaymentStatus_unpaid()
    {
        var page = await server.Browser.GetStringAsync("/Pay/BuyPRO");
        Assert.Contains("comes from the services stand-in", await server.Browser.GetStringAsync("/Pay/BuyInfo"));
        var form = new FormUrlEncodedContent(new[] { "custom", "invoice", "return" }.ToDictionary(n => n, n => Field(page, n)));
        // The post goes to whatever action the payment page's form names, sent with only the
        // custom, invoice and return fields.
        var back = await ServerProcess.NewBrowser().PostAsync(Regex.Match(page, "<form method=\"post\" action=\"([^\"]+)\"").Groups[1].Value, form);
        Assert.Equal("/Pay/PaymentStatus", back.RequestMessage.RequestUri.AbsolutePath);
        Assert.Contains("Request.Query.Key st Pending", await back.Content.ReadAsStringAsync());
        // PaymentStatus with no query still answers 200.
        Assert.Equal(HttpStatusCode.OK, (await server.Browser.GetAsync("/Pay/PaymentStatus")).StatusCode);

        // Only this test's own call reports completed payments.
        var paid = await server.Browser.GetAsync("/Pay/PaymentStatus?st=Completed&cm=" + Field(page, "custom"));
        Assert.Contains("Thank you for buying Aviator PRO", await paid.Content.ReadAsStringAsync());
        // The custom value from the Donate page sends a completed payment to DonateConfirmation
        // instead.
        var donated = await server.Browser.GetAsync("/Pay/PaymentStatus?st=Completed&cm=" + Field(await server.Browser.GetStringAsync("/Pay/Donate"), "custom"));
        Assert.Equal("/Pay/DonateConfirmation", donated.RequestMessage.RequestUri.AbsolutePath);
    }

    [Fact]
    public async Task Payment_confirmation_logs_the_posted_form()
    {
        var page = await server.Browser.PostAsync("/Pay/Confirmation/2", new FormUrlEncodedContent(new Dictionary<string, string> { ["txn_id"] = "TEST-42" }));
        Assert.Contains("Payment processed", await page.Content.ReadAsStringAsync());
        // The log line is written after the response. This polls up to 20 × 250 ms = 5 s before
        // the final assert.
        for (var i = 0; i < 20 && !ServerProcess.Log.Contains("Confirmation txn_id TEST-42"); i++) await Task.Delay(250);
        Assert.Contains("Confirmation txn_id TEST-42", ServerProcess.Log);
    }

    [Fact]
    public async Task Activation_checks_its_fields_then_shows_the_licence_server_refusal()
    {
        async Task<string> Activate(string acode, string fname, string email, string email2) =>
            await (await server.Browser.PostAsync("/Activate/Activate", new FormUrlEncodedContent(new Dictionary<string, string>
                { ["acode"] = acode, ["fname"] = fname, ["email"] = email, ["email2"] = email2 }))).Content.ReadAsStringAsync();

        // The fields are checked in this order: a missing field, then mismatched emails, and only
        // then the serial with the licence server.
        Assert.Contains("Please enter all required fields", await Activate("", "Ann Pilot", "ann@example.org", "ann@example.org"));
        Assert.Contains("Email fields do not match", await Activate("SERIAL-1", "Ann Pilot", "ann@example.org", "bob@example.org"));
        var refused = await Activate("SERIAL-1", "Ann Pilot", "ann@example.org", "ann@example.org");
        Assert.Contains("Invalid serial number, please contact support.", refused);
        // The refused form comes back with the serial still filled in.
        Assert.Contains("value=\"SERIAL-1\"", refused);
    }

    [Fact]
    public async Task A_corrupted_licence_file_keeps_the_free_edition_and_shows_its_reason()
    {
        var license = Path.Combine(ServerProcess.ProjectDir, "Data", "license.txt");
        // The run starts with no licence file, and the finally block restores that state.
        Assert.False(File.Exists(license));
        try
        {
            File.WriteAllText(license, "not a licence");
            // Loading /Freeware/Index makes the server read the licence file again. Error page 1
            // then shows why it was rejected.
            await server.Browser.GetAsync("/Freeware/Index");
            Assert.Contains("LICENSE DATA IS WORNG OR CORRUPTED", await server.Browser.GetStringAsync("/Error/Index/1"));
            Assert.Contains("Buy PRO version", await server.Browser.GetStringAsync("/"));
        }
        finally
        {
            File.Delete(license);
            // Reloading after the delete puts the server back in the no-file state that the last
            // assert checks.
            await server.Browser.GetAsync("/Freeware/Index");
        }
        Assert.Contains("LICENSE FILE NOT FOUND", await server.Browser.GetStringAsync("/Error/Index/1"));
    }
}
