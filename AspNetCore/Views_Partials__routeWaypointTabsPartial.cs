/*
 * Builds a DevExtreme tab panel with one tab for each kind of waypoint detail: none, airport, VOR
 * and NDB. Each tab's content is a template that writes straight into the tab's own writer and
 * pulls in the matching partial views. These include the VOR form partial, which renders the
 * frequency buttons. The partials are rendered with the current view's model, because no model
 * argument is passed to RenderPartialAsync.
 */
using System;
using System.Threading.Tasks;
using DevExtreme.AspNet.Mvc;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace AspNetCore
{
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"cb187ab2e624c48a48da2750b2915a60e273e600", @"/Views/Partials/_routeWaypointTabsPartial.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"095dede6f9449b9ce42a3e4b3670c4079d494f60", @"/Views/_ViewImports.cshtml")]
    public class Views_Partials__routeWaypointTabsPartial : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        public override async Task ExecuteAsync()
        {
            // The tab titles are fixed strings, and the items are added in a fixed order: no info,
            // airport, VOR, NDB.
            Write(
 Html.DevExtreme().TabPanel()
    .ID("waypointTabs")
    .Items(items => {
        items.Add()
        .Title("noinfoPage")
        .Template(new RazorBlock(item => new HelperResult(async writer => {
            // PushWriter sends all following WriteLiteral output into this template's writer
            // rather than the page's, so the tab markup lands inside the tab.
            PushWriter(writer);
            WriteLiteral("\r\n            <p>No additional information for this waypoint</p>\r\n        ");
            // PopWriter restores the previous writer. Each PushWriter must be paired with it, or
            // later page output would go into this tab.
            PopWriter();
        })));
        items.Add()
            .Title("AirportPage")
            .Template(new RazorBlock(item => new HelperResult(async writer => {
            PushWriter(writer);
            WriteLiteral("            \r\n            <div id=\"routeAirportForm\">\r\n                <br />\r\n");
            // The airport form is rendered inside the routeAirportForm div, while the airport tabs
            // partial that follows is rendered outside it.
            await Html.RenderPartialAsync("~/Views/Partials/_routeAirportFormPartial.cshtml");
            WriteLiteral("                <br />\r\n            </div>\r\n");
            await Html.RenderPartialAsync("~/Views/Partials/_routeAirportTabsPartial.cshtml");
            WriteLiteral("        ");
            PopWriter();
        })));
        items.Add()
            .Title("VorPage")
            .Template(new RazorBlock(item => new HelperResult(async writer => {
            PushWriter(writer);
            WriteLiteral("\r\n            <br />\r\n");
            // This renders the VOR form partial, whose buttons and routeSetVorFrequency script end
            // up inside this tab.
            await Html.RenderPartialAsync("~/Views/Partials/_routeVorFormPartial.cshtml");
            WriteLiteral("            <br />\r\n        ");
            PopWriter();
        })));
        items.Add()
            .Title("NdbPage")
            .Template(new RazorBlock(item => new HelperResult(async writer => {
            PushWriter(writer);
            WriteLiteral("\r\n            <br />\r\n");
            // Like the VOR tab, the NDB tab wraps a single form partial between line breaks and
            // adds nothing else.
            await Html.RenderPartialAsync("~/Views/Partials/_routeNdbFormPartial.cshtml");
            WriteLiteral("            <br />\r\n        ");
            PopWriter();
        })));
    })
            );
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        /// <summary>
        /// The activator injects this helper before ExecuteAsync runs. Both the tab panel and every
        /// RenderPartialAsync call depend on it.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; }
    }
}
