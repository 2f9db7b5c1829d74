/*
 * Renders a DevExtreme tab panel with four tabs, Frequencies, Runways, ILS and WEATHER, each
 * showing another partial view. Each tab template pushes a writer, renders its partial into it
 * with RenderPartialAsync and then pops the writer. As a result, the partial's grid and scripts
 * become that tab's content instead of going to page output. Selection changes are reported to the
 * client handler airportTabsSelection_changed.
 */
#pragma warning disable 1591

namespace AspNetCore
{
    #line hidden
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    #line 2 "D:\Dropbox\~GIT\AviatorCore\Server\Views\_ViewImports.cshtml"
    using AviatorServer;
    
    #line default
    #line hidden
    using Microsoft.AspNetCore.Mvc.Razor;
    
    #line 2 "D:\Dropbox\~GIT\AviatorCore\Server\Views\Partials\_routeAirportTabsPartial.cshtml"
    using DevExtreme.AspNet.Mvc;
    
    #line default
    #line hidden
    /// <summary>
    /// Records the path and SHA1 checksum of this partial and of the shared imports view.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"bc2adfeac8b01eea6c6f8159c7af780c8d74bdad", @"/Views/Partials/_routeAirportTabsPartial.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"095dede6f9449b9ce42a3e4b3670c4079d494f60", @"/Views/_ViewImports.cshtml")]
    public class Views_Partials__routeAirportTabsPartial : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Writes the whole panel in one call. Awaits occur only inside the tab templates, so the
        /// async-without-await warning is suppressed.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
#line 1 "D:\Dropbox\~GIT\AviatorCore\Server\Views\Partials\_routeAirportTabsPartial.cshtml"
  

#line default
#line hidden
#line 4 "D:\Dropbox\~GIT\AviatorCore\Server\Views\Partials\_routeAirportTabsPartial.cshtml"
// The page references airportTabsSelection_changed by name, so it must be defined as a client
// function.
Write(Html.DevExtreme()
        .TabPanel()
        .ID("routeAirportTabs")
        .OnSelectionChanged("airportTabsSelection_changed")
        .Items(items =>
        {
            // Tabs appear in the order they are added, so Frequencies comes first.
            items.Add()
                   .Title("Frequencies")
                   .Template(new RazorBlock(item => new Microsoft.AspNetCore.Mvc.Razor.HelperResult(async (__razor_template_writer) => {
                       // Captures everything written from here until PopWriter into this tab's
                       // template output.
                       PushWriter(__razor_template_writer);
                       WriteLiteral("            \r\n");
                       // The partial writes through the current writer, which is the one just
                       // pushed, so its markup lands inside the tab.
                       await Html.RenderPartialAsync("~/Views/Partials/_routeAirportRadioPartial.cshtml");
                       WriteLiteral("        ");
                       // Popping only after the await leaves the page writer untouched until the
                       // partial has finished writing.
                       PopWriter();
                   }))

                       );

             // Follows the same push, render and pop sequence for the runway grid partial.
             items.Add()
                   .Title("Runways")
                   .Template(new RazorBlock(item => new Microsoft.AspNetCore.Mvc.Razor.HelperResult(async (__razor_template_writer) => {
                       PushWriter(__razor_template_writer);
                       WriteLiteral("\r\n");
                       await Html.RenderPartialAsync("~/Views/Partials/_routeAirportRunwayPartial.cshtml");
                       WriteLiteral("        ");
                       PopWriter();
                   }))

                    );

             
             items.Add()
                  .Title("ILS")
                  .Template(new RazorBlock(item => new Microsoft.AspNetCore.Mvc.Razor.HelperResult(async (__razor_template_writer) => {
                      PushWriter(__razor_template_writer);
                      WriteLiteral("\r\n");
                      await Html.RenderPartialAsync("~/Views/Partials/_routeAirportIlsPartial.cshtml");
                      WriteLiteral("        ");
                      PopWriter();
                  }))

                     );


            items.Add()
                  .Title("WEATHER")
                  .Template(new RazorBlock(item => new Microsoft.AspNetCore.Mvc.Razor.HelperResult(async (__razor_template_writer) => {
                      PushWriter(__razor_template_writer);
                      WriteLiteral("\r\n");
                      await Html.RenderPartialAsync("~/Views/Partials/_routeAirportWeatherPartial.cshtml");
                      WriteLiteral("        ");
                      PopWriter();
                  }))

                     );
        }));

#line default
#line hidden
        }
        #pragma warning restore 1998
        /// <summary>
        /// The page activator injects these before rendering. This page uses Html both for
        /// DevExtreme() and for RenderPartialAsync.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<dynamic> Html { get; private set; }
    }
}
#pragma warning restore 1591
