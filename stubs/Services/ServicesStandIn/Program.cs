// Stands in for two outside services of the Aviator server, on http://127.0.0.1:8779:
//
// - The licence/registration server (setting "server:api"). It has issued no serial numbers,
//   so it refuses everything it is asked:
//     GET /AviatorAPI/api/gate/Activation/{installation}?acode=...  (ActivateController.ActivateInstallation)
//         -> "@@@INVALIDKEY" (the server shows "Invalid serial number")
//     GET /AviatorAPI/api/gate/installation/{installation}?...       (AviatorConfig.RegisterInstallation)
//         -> 403 "@@@UNAUTHORIZED"
//   It never sends licence data.
//
// - The payment service (setting "pay:url" = http://127.0.0.1:8779/pay) that the Pay/Donate and
//   Pay/BuyPRO forms post to. It takes no payment: it sends the browser back to the form's
//   "return" address with st=Pending (not completed) and cm=<the form's "custom">.
//   It also serves the buy information page (setting "pay:buyinfo") from stubs/Services/buyinfo.html.
//
// Usage: ServicesStandIn [--urls http://127.0.0.1:8779]
using Microsoft.AspNetCore.WebUtilities;

var app = WebApplication.Create(args);

app.MapGet("/AviatorAPI/api/gate/Activation/{installation}", (string installation, string acode) =>
{
    Console.WriteLine($"activation refused: installation {installation}, serial number '{acode}' was never issued");
    return "@@@INVALIDKEY";
});

app.MapGet("/AviatorAPI/api/gate/installation/{installation}", (string installation) =>
{
    Console.WriteLine($"registration refused: installation {installation}");
    return Results.Text("@@@UNAUTHORIZED", statusCode: 403);
});

app.MapGet("/buyinfo.html", () => Results.Content(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "buyinfo.html")), "text/html"));

app.MapPost("/pay", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    string back = form["return"];
    Console.WriteLine($"payment not taken: invoice {form["invoice"]}, custom {form["custom"]}, return {back}");
    if (string.IsNullOrEmpty(back)) return Results.BadRequest("the form has no return address");
    return Results.Redirect(QueryHelpers.AddQueryString(back, new Dictionary<string, string> { ["st"] = "Pending", ["cm"] = form["custom"].ToString() }));
});

app.Run(app.Configuration["urls"] ?? "http://127.0.0.1:8779");
