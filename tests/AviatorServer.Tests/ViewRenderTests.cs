using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;

namespace AviatorServer.Tests;

/// <summary>The precompiled partials rendered by the program's view engine (in the pro host, so pro-only widgets show).</summary>
[Collection("server")]
public class ViewRenderTests(ServerProcess server)
{
    /// <summary>
    /// Renders a partial outside any request, in a fresh DI scope with a bare HttpContext and no
    /// model.
    /// </summary>
    private async Task<string> Render(string partial)
    {
        using var scope = server.Pro.Server.Services.CreateScope();
        var http = new DefaultHttpContext { RequestServices = scope.ServiceProvider };
        // A placeholder endpoint with no delegate or metadata, so anything reading the request's
        // endpoint finds one.
        http.SetEndpoint(new Endpoint(null, null, "test"));
        // The app-relative "~/" path is needed because there is no executing view to resolve
        // against. EnsureSuccessful throws, listing the searched locations, if the partial is not
        // compiled into the program.
        var view = scope.ServiceProvider.GetRequiredService<IRazorViewEngine>().GetView(null, "~/Views/Partials/" + partial + ".cshtml", false).EnsureSuccessful(null).View;
        using var writer = new StringWriter();
        await view.RenderAsync(new ViewContext(new ActionContext(http, new RouteData(), new ActionDescriptor()), view,
            new ViewDataDictionary(new EmptyModelMetadataProvider(), new ModelStateDictionary()),
            new TempDataDictionary(http, scope.ServiceProvider.GetRequiredService<ITempDataProvider>()), writer, new HtmlHelperOptions()));
        return writer.ToString();
    }

    [Fact]
    public async Task Every_live_partial_renders_its_widgets_creation_script()
    {
        // The asserted text adds the readyCallbacks wrapper in front of each pair, so a widget
        // created outside DevExpress's ready callback fails as well.
        foreach (var (partial, widget) in new[] {
            ("_altitudePopupPartial", "altitude-popup\").dxPopup"), ("_mapPopupPartial", "map-popup\").dxPopup"), ("_mapPartial", "basemaps\").dxSelectBox"),
            ("_viewPartial", "viewsXP\").dxList"), ("_routePartial", "routeTabs\").dxTabs"), ("_routeRouteGridPartial", "RouteGrid\").dxDataGrid"),
            ("_routeWaypointTabsPartial", "waypointTabs\").dxTabPanel"), ("_routeAirportFormPartial", "routeFormAirport\").dxForm"),
            ("_routeAirportTabsPartial", "routeAirportTabs\").dxTabPanel"), ("_routeAirportRadioPartial", "RadioGrid\").dxDataGrid"),
            ("_routeAirportRunwayPartial", "RunwayGrid\").dxDataGrid"), ("_routeAirportIlsPartial", "IlsGrid\").dxDataGrid"),
            ("_routeAirportVorPartial", "VorGrid\").dxDataGrid"), ("_routeAirportWeatherPartial", "routeFormWeather\").dxForm"),
            ("_routeVorFormPartial", "routeFormVor\").dxForm"), ("_routeNdbFormPartial", "routeFormNdb\").dxForm") })
            Assert.Contains("DevExpress.utils.readyCallbacks.add(function(){jQuery(\"#" + widget + "({", await Render(partial));
    }

    [Theory]
    [InlineData("_altitudePopupPartial", """jQuery("#altitude-popup").dxPopup({"elementAttr":{"class":"popup"},"width":400,"height":300,"showTitle":true,"showCloseButton":true,"title":"Altitude","visible":false""")]
    [InlineData("_mapPartial", """jQuery("#basemaps").dxSelectBox({"dataSource":loadedMaps,"value":loadedMaps[selectedMap].name,"valueExpr":"name","displayExpr":"name","searchExpr":["name"],"onValueChanged":basemap_valueChanged}""")]
    [InlineData("_viewPartial", """jQuery("#viewsXP").dxList({"height":550,"dataSource":{"store":DevExpress.data.AspNet.createStore({"loadUrl":"/Data/XPViews"}),"paginate":false,"pageSize":10000}""")]
    [InlineData("_routePartial", """jQuery("#RouteGrid").dxDataGrid({"showColumnLines":false,"showRowLines":true,"rowAlternationEnabled":true,"showBorders":true,"dataSource":DevExpress.data.AspNet.createStore({"key":"id","loadUrl":"/Data/GetRouteWaypoints"})""")]
    [InlineData("_routeAirportIlsPartial", """{"dataField":"Bearing","caption":"Hdg","calculateCellValue":""", "return Math.round(data.Bearing);", """],"paging":{"pageSize":4},"remoteOperations":true})""")]
    [InlineData("_routeAirportRadioPartial", """{"caption":"Frequency","calculateCellValue":checkFrequencySize}""", ""","cellTemplate":jQuery("<script type=\"text/html\">").text(""", @"\u003c%= data.Item1 %\u003e")]
    [InlineData("_routeAirportTabsPartial", """({"onSelectionChanged":airportTabsSelection_changed,"items":[{"title":"Frequencies","template":jQuery("<script type=\"text/html\">")""", @"\u003cscript\u003ejQuery(\u0022#RadioGrid\u0022).dxDataGrid({")]
    [InlineData("_routeNdbFormPartial", """jQuery("#routeFormNdb").dxForm({"colCount":2,"items":[{"dataField":"Name","editorType":"dxTextBox","editorOptions":{"readOnly":true}}""")]
    public async Task Partial_creates_its_widget_with_the_configured_options(string partial, params string[] expected)
    {
        var html = await Render(partial);
        foreach (var part in expected) Assert.Contains(part, html);
    }

    [Fact]
    public async Task DataGrid_remote_operations_sort_and_page_through_DataSourceLoader()
    {
        // DevExtreme sends sort as a URL-escaped JSON array of selector/desc objects.
        var sort = Uri.EscapeDataString("[{\"selector\":\"Icao\",\"desc\":false}]");
        // Sorted by Icao the two airports are KBFI and KSEA, so skip 1, take 1 returns only KSEA.
        // totalCount counts before paging, giving 2.
        var page = await server.Browser.GetStringAsync("/Data/GetAirportList?skip=1&take=1&requireTotalCount=true&sort=" + sort);
        Assert.Contains("\"Icao\":\"KSEA\"", page);
        Assert.DoesNotContain("KBFI", page);
        Assert.Contains("\"totalCount\":2", page);
    }
}
