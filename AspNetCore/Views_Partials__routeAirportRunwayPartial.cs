/*
 * Renders Aviator.Models.Runways rows as a DevExtreme data grid, four per page, with paging,
 * sorting and filtering done remotely. ConfigureRunwayColumns defines four columns. TotalLength
 * and Width are bound directly to the model. The Runway and Surface values are not model
 * properties: RunwayNameTemplate and RunwaySurfaceTemplate emit JavaScript functions as text, and
 * the grid calls those functions in the browser for each row.
 */
#pragma warning disable 1591

namespace AspNetCore
{
    #line hidden
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    #line 2 "D:\Dropbox\~GIT\AviatorCore\Server\Views\_ViewImports.cshtml"
    using AviatorServer;
    
    #line default
    #line hidden
    using Microsoft.AspNetCore.Mvc.Razor;
    
    #line 2 "D:\Dropbox\~GIT\AviatorCore\Server\Views\Partials\_routeAirportRunwayPartial.cshtml"
    using DevExtreme.AspNet.Mvc;
    
    #line default
    #line hidden
    /// <summary>
    /// Links this class to the partial and to the shared imports view by path and SHA1 checksum.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"e0d4bb8378913b28ea259459f59426683be6b330", @"/Views/Partials/_routeAirportRunwayPartial.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"095dede6f9449b9ce42a3e4b3670c4079d494f60", @"/Views/_ViewImports.cshtml")]
    public class Views_Partials__routeAirportRunwayPartial : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Writes only the grid. The method has no await, so the async warning is suppressed around
        /// it.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
#line 1 "D:\Dropbox\~GIT\AviatorCore\Server\Views\Partials\_routeAirportRunwayPartial.cshtml"
  

#line default
#line hidden
#line 4 "D:\Dropbox\~GIT\AviatorCore\Server\Views\Partials\_routeAirportRunwayPartial.cshtml"
Write(Html.DevExtreme().DataGrid<Aviator.Models.Runways>()
        .ID("RunwayGrid")
        .ShowColumnLines(false)
            .ShowRowLines()
            .RowAlternationEnabled(true)
            .ShowBorders()
            .Columns(ConfigureRunwayColumns)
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
        /// Both calculated columns ask for an ascending initial sort.
        /// </summary>
        private void ConfigureRunwayColumns(DevExtreme.AspNet.Mvc.Factories.CollectionFactory<DevExtreme.AspNet.Mvc.Builders.DataGridColumnBuilder<Aviator.Models.Runways>> columns)
        {
            // The RazorBlock's output is the text of a client function, which serves as the
            // column's value calculator rather than as cell markup.
            columns.Add().Caption("Runway")
                .CalculateCellValue(new RazorBlock(RunwayNameTemplate)
                        ).SortOrder(SortOrder.Asc);

                // These are plain bound columns, and their values are shown as stored, with no
                // unit conversion.
                columns.AddFor(m => m.TotalLength);
                columns.AddFor(m => m.Width);
                columns.Add().Caption("Surface")
                        .CalculateCellValue(new RazorBlock(RunwaySurfaceTemplate)
                        ).SortOrder(SortOrder.Asc);
        }
        /// <summary>
        /// Joins the two runway ends with a spaced dash, so RunwayA 09 and RunwayB 27 give 09 - 27.
        /// </summary>
        private Microsoft.AspNetCore.Html.IHtmlContent RunwayNameTemplate(dynamic item)
        {
            return new Microsoft.AspNetCore.Mvc.Razor.HelperResult(async(__razor_template_writer) => {
                // PushWriter captures the literal into the template, and PopWriter restores the
                // page writer; the two must stay paired.
                PushWriter(__razor_template_writer);
                WriteLiteral("\r\n                        function(data) {                            \r\n                            return data.RunwayA + \" - \" + data.RunwayB;\r\n                        }\r\n                ");
                PopWriter();
            }
            );
        }
        /// <summary>
        /// Maps Surface codes 1 to 5 to names. Any other code falls out of the switch and returns
        /// undefined, which leaves the cell empty.
        /// </summary>
        private Microsoft.AspNetCore.Html.IHtmlContent RunwaySurfaceTemplate(dynamic item)
        {
            return new Microsoft.AspNetCore.Mvc.Razor.HelperResult(async(__razor_template_writer) => {
                PushWriter(__razor_template_writer);
                // For example, a Surface of 3 displays as Turf or grass.
                WriteLiteral("\r\n                        function(data) {                            \r\n                            switch(data.Surface)\r\n                            {\r\n                                case 1: return \"Asphalt\";\r\n                                case 2: return \"Concrete\";\r\n                                case 3: return \"Turf or grass\";   \r\n                                case 4: return \"Dirt\";\r\n                                case 5: return \"Gravel\";\r\n                            }\r\n                        }\r\n                ");
                PopWriter();
            }
            );
        }
    }
}
#pragma warning restore 1591
