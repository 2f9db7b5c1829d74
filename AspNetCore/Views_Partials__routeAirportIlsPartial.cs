/*
 * Renders a DevExtreme grid with id "IlsGrid" that lists EarthNav rows in runway order, four per
 * page. Each row shows a rounded heading, a frequency in two-decimal form and four buttons that
 * pass the row's Frequency to a client-side sendXPSetValue function. The column callbacks and the
 * button markup are JavaScript and HTML text. LiteralBlock hands this text to the grid verbatim,
 * and the browser runs it for each row.
 */
#pragma warning disable 1591

namespace AspNetCore
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using DevExtreme.AspNet.Mvc;
    using Microsoft.AspNetCore.Mvc.TagHelpers;
    using Aviator.Models;
    using Microsoft.AspNetCore.Mvc.Razor;
    using DevExtreme.AspNet.Mvc.Factories;

    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"a7f2ae3bca277422b7a9864dd3e57d34731e62be", @"/Views/Partials/_routeAirportIlsPartial.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"095dede6f9449b9ce42a3e4b3670c4079d494f60", @"/Views/_ViewImports.cshtml")]
    public class Views_Partials__routeAirportIlsPartial : Microsoft.AspNetCore.Mvc.Razor.RazorPage<object>
    {
        #pragma warning disable 1998
        public override async Task ExecuteAsync()
        {
Write(Html.DevExtreme().DataGrid<EarthNav>()
       .ID("IlsGrid")
       .ShowColumnLines(false)
       .ShowRowLines(true)
       .RowAlternationEnabled(true)
       .ShowBorders(true)
       .Columns(columns => {
            
           // Only this column has an initial sort, so rows start in ascending runway order.
           columns.AddFor(m => m.Runway)
                .SortOrder(SortOrder.Asc);

           columns.AddFor(m => m.Name);

           // The browser rounds Bearing to the nearest whole number for display, so 123.6 shows as
           // 124, while the bound field keeps its value.
           columns.AddFor(m => m.Bearing)
                .Caption("Hdg")
                .CalculateCellValue(LiteralBlock(
                    "\r\n                    function(data) {                        \r\n" +
                    "                        return Math.round(data.Bearing);\r\n" +
                    "                    }\r\n                "));
                
                       
            // This unbound column is computed in the browser as Frequency divided by 100 with two
            // decimals, so a stored 11030 displays as "110.30".
            columns.Add()
                .Caption("Freq.")
                .CalculateCellValue(LiteralBlock(
                    "\r\n                        function(data) {\r\n" +
                    "                            //return ((Math.round((data.Frequency * 10) / 25) *25) / 1000).toFixed(3);\r\n" +
                    "                            return ((data.Frequency) / 100).toFixed(2);                            \r\n" +
                    "                        }\r\n                "));                   

           // Each button sends the raw Frequency, not the divided display value, to a different
           // target path, and the grid's template engine fills the <%= %> placeholders for each
           // row. Filtering, sorting and editing are off because the column holds no data of its
           // own.
           columns.Add()
                    .Width(300)
                    .Caption("Action")
                    .AllowFiltering(false)
                    .AllowSorting(false)
                    .AllowEditing(false)
                    .CellTemplate(LiteralBlock(
                    "\r\n                    <div class='text-center'>\r\n" +
                    "                        <button type='button' class='btn btn-sm btn-outline-primary' onclick='sendXPSetValue(\"sim/cockpit/radios/nav1_freq_hz\", <%= data.Frequency %>);'>NAV1</button>\r\n" +
                    "                        <button type='button' class='btn btn-sm btn-outline-primary' onclick='sendXPSetValue(\"sim/cockpit/radios/nav2_freq_hz\", <%= data.Frequency %>);'>NAV2</button>\r\n" +
                    "                        <button type='button' class='btn btn-sm btn-outline-primary' onclick='sendXPSetValue(\"sim/cockpit2/radios/actuators/nav1_standby_frequency_hz\", <%= data.Frequency %>);'>STB1</button>\r\n" +
                    "                        <button type='button' class='btn btn-sm btn-outline-primary' onclick='sendXPSetValue(\"sim/cockpit2/radios/actuators/nav2_standby_frequency_hz\", <%= data.Frequency %>);'>STB2</button>\r\n" +
                    "                    </div>\r\n                 ")); 

       })
       .Paging(p => {
            // With PageSize 4, ten rows span three pages.
            p.PageSize(4);

       })
       .RemoteOperations(true));
        }
        #pragma warning restore 1998

        /// <summary>
        /// Wraps a fixed string as a RazorBlock so the DevExtreme builder methods accept it as a
        /// template or function body. The string is written raw, without HTML encoding.
        /// </summary>
        private RazorBlock LiteralBlock(string text)
        {
            return new RazorBlock(item => new HelperResult(writer =>
            {
                // Output is redirected to the writer the grid supplies and restored right after
                // it. Without PopWriter, later page output would keep going to that writer.
                PushWriter(writer);
                WriteLiteral(text);
                PopWriter();
                return Task.CompletedTask;
            }));
        }

        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        /// <summary>
        /// Set by injection before ExecuteAsync runs; the grid builder reaches DevExtreme through
        /// it.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; }
    }
}
#pragma warning restore 1591
