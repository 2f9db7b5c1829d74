/*
 * Renders Aviator.Models.EarthNav rows as a DevExtreme data grid, four per page, with paging,
 * sorting and filtering done remotely. ConfigureVorColumns shows Name, Identifier and Range
 * directly. It adds a Freq. column, computed in the browser by the function that
 * VorFrequencyTemplate emits, and an Action column of NAV buttons from VorActionTemplate. The
 * displayed frequency is Frequency divided by 100, but the buttons send the raw Frequency to
 * sendXPSetValue.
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
    
    #line 2 "D:\Dropbox\~GIT\AviatorCore\Server\Views\Partials\_routeAirportVorPartial.cshtml"
    using DevExtreme.AspNet.Mvc;
    
    #line default
    #line hidden
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"2b91a5b8b7d59f8a44254763a6fe06ae046b8fe5", @"/Views/Partials/_routeAirportVorPartial.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"095dede6f9449b9ce42a3e4b3670c4079d494f60", @"/Views/_ViewImports.cshtml")]
    public class Views_Partials__routeAirportVorPartial : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Writes only the grid. With no await inside, the async warning is suppressed.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
#line 1 "D:\Dropbox\~GIT\AviatorCore\Server\Views\Partials\_routeAirportVorPartial.cshtml"
  

#line default
#line hidden
#line 4 "D:\Dropbox\~GIT\AviatorCore\Server\Views\Partials\_routeAirportVorPartial.cshtml"
Write(Html.DevExtreme().DataGrid<Aviator.Models.EarthNav>()
        .ID("VorGrid")
        .ShowColumnLines(false)
        .ShowRowLines()
        .RowAlternationEnabled(true)
        .ShowBorders()
        .Columns(ConfigureVorColumns)
        .Paging(p => p.PageSize(4))
        .RemoteOperations(true));

#line default
#line hidden
        }
        #pragma warning restore 1998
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
        /// <summary>
        /// Columns appear in the order they are added: three bound fields, the computed frequency,
        /// then the buttons.
        /// </summary>
        private void ConfigureVorColumns(DevExtreme.AspNet.Mvc.Factories.CollectionFactory<DevExtreme.AspNet.Mvc.Builders.DataGridColumnBuilder<Aviator.Models.EarthNav>> columns)
        {
            // Bound straight to model properties, with no client-side formatting.
            columns.AddFor(m => m.Name);
                columns.AddFor(m => m.Identifier);
                columns.AddFor(m => m.Range);

                // The RazorBlock output here is a client function that computes each cell's value.
                columns.Add().Caption("Freq.")
                    .CalculateCellValue(new RazorBlock(VorFrequencyTemplate)
                            );

                // This column holds only buttons, so it is fixed at 300 pixels and barred from
                // filtering, sorting and editing.
                columns.Add()
                    .Width(300)
                    .Caption("Action")
                    .AllowFiltering(false)
                    .AllowSorting(false)
                    .AllowEditing(false)
                    .CellTemplate(new RazorBlock(VorActionTemplate)
                            );
        }
        /// <summary>
        /// Emits the calculator function as text; none of it runs on the server.
        /// </summary>
        private Microsoft.AspNetCore.Html.IHtmlContent VorFrequencyTemplate(dynamic item)
        {
            return new Microsoft.AspNetCore.Mvc.Razor.HelperResult(async(__razor_template_writer) => {
                PushWriter(__razor_template_writer);
                // Divides by 100 and keeps two decimals, so a Frequency of 11390 shows as 113.90.
                WriteLiteral("\r\n                        function(data) {\r\n                            //return ((Math.round((data.Frequency * 10) / 25) *25) / 1000).toFixed(3);\r\n                            return ((data.Frequency) / 100).toFixed(2);\r\n                        }\r\n                ");
                PopWriter();
            }
            );
        }
        /// <summary>
        /// The grid fills the &lt;%= data.Frequency %&gt; placeholders in the browser for each row.
        /// </summary>
        private Microsoft.AspNetCore.Html.IHtmlContent VorActionTemplate(dynamic item)
        {
            return new Microsoft.AspNetCore.Mvc.Razor.HelperResult(async(__razor_template_writer) => {
                // Output goes to the template writer until PopWriter restores the page writer, so
                // the two calls must stay together.
                PushWriter(__razor_template_writer);
                // These buttons call sendXPSetValue directly, so unlike AutoDial they never add a
                // suffix. Each one sends the raw value, such as 11390 rather than the 113.90
                // shown, to NAV1, NAV2 or a standby dataref.
                WriteLiteral("\r\n                    <div class=\'text-center\'>\r\n                        <button type=\'button\' class=\'btn btn-sm btn-outline-primary\' onclick=\'sendXPSetValue(\"sim/cockpit/radios/nav1_freq_hz\", <%= data.Frequency %>);\'>NAV1</button>\r\n                        <button type=\'button\' class=\'btn btn-sm btn-outline-primary\' onclick=\'sendXPSetValue(\"sim/cockpit/radios/nav2_freq_hz\", <%= data.Frequency %>);\'>NAV2</button>\r\n                        <button type=\'button\' class=\'btn btn-sm btn-outline-primary\' onclick=\'sendXPSetValue(\"sim/cockpit2/radios/actuators/nav1_standby_frequency_hz\", <%= data.Frequency %>);\'>STB1</button>\r\n                        <button type=\'button\' class=\'btn btn-sm btn-outline-primary\' onclick=\'sendXPSetValue(\"sim/cockpit2/radios/actuators/nav2_standby_frequency_hz\", <%= data.Frequency %>);\'>STB2</button>\r\n                    </div>\r\n                 ");
                PopWriter();
            }
            );
        }
    }
}
#pragma warning restore 1591
