/*
 * Renders a DevExtreme data grid of (int, string) frequency rows, four per page, and then the
 * client function AutoDial. Item2 is the displayed name. Item1 is the value that each row's
 * buttons pass to AutoDial, which sends it to sendXPSetValue together with a COM radio dataref.
 * ExecuteAsync writes the grid, ConfigureRadioColumns lays out its columns, and
 * RadioActionTemplate supplies the per-row button markup.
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
    
    #line 8 "D:\Dropbox\~GIT\AviatorCore\Server\Views\Partials\_routeAirportRadioPartial.cshtml"
    using DevExtreme.AspNet.Mvc;
    
    #line default
    #line hidden
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"b54992d7f1507f0a294e3a62f797bd3cd92d7dfc", @"/Views/Partials/_routeAirportRadioPartial.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"095dede6f9449b9ce42a3e4b3670c4079d494f60", @"/Views/_ViewImports.cshtml")]
    public class Views_Partials__routeAirportRadioPartial : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        /// <summary>
        /// The method contains no await, so the async-without-await warning is switched off around
        /// it.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // Remote operations leave paging, sorting and filtering to the data source rather than
            // to the browser.
            Write(
#line 21 "D:\Dropbox\~GIT\AviatorCore\Server\Views\Partials\_routeAirportRadioPartial.cshtml"
  Html.DevExtreme().DataGrid<Tuple<int, string>>()
        .ID("RadioGrid")
        .ShowColumnLines(false)
        .ShowRowLines()
        .RowAlternationEnabled(true)
        .ShowBorders()
        .Columns(ConfigureRadioColumns)
        .Paging(p => p.PageSize(4))
        .RemoteOperations(true));

#line default
#line hidden
            // AutoDial appends _833 to the dataref when the value's text is six or more characters
            // long. For example, 118000 goes to the _833 dataref, while 11800 goes to the plain
            // one.
            WriteLiteral(@"
<script>
    function AutoDial(dref, val) {
        if (String(val).length >= 6) dref += ""_833"";

        sendXPSetValue(dref, val);
    }
</script>

");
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
        private void ConfigureRadioColumns(DevExtreme.AspNet.Mvc.Factories.CollectionFactory<DevExtreme.AspNet.Mvc.Builders.DataGridColumnBuilder<System.Tuple<int, string>>> columns)
        {
            columns.AddFor(m => m.Item2).Caption("Name")
                    .SortOrder(SortOrder.Asc);
                // The browser computes this cell with the page-level function checkFrequencySize,
                // which must exist under that name.
                columns.Add().Caption("Frequency").CalculateCellValue("checkFrequencySize");

                // This column holds only buttons, so it has a fixed width and is excluded from
                // filtering, sorting and editing.
                columns.Add()
                    .Width(300)
                    .Caption("Action")
                    .AllowFiltering(false)
                    .AllowSorting(false)
                    .AllowEditing(false)
                    .CellTemplate(new RazorBlock(RadioActionTemplate)
                            );
        }
        /// <summary>
        /// The grid fills the &lt;%= data.Item1 %&gt; placeholders in the browser for each row, not
        /// on the server.
        /// </summary>
        private Microsoft.AspNetCore.Html.IHtmlContent RadioActionTemplate(dynamic item)
        {
            return new Microsoft.AspNetCore.Mvc.Razor.HelperResult(async(__razor_template_writer) => {
                // Output goes into the template's writer from here on. PopWriter must follow, or
                // later page output would land inside the template.
                PushWriter(__razor_template_writer);
                // The four buttons send the same row value to COM1, COM2 and the two standby
                // frequency datarefs.
                WriteLiteral("\r\n            <div class=\'text-center\'>\r\n                <button type=\'button\' class=\'btn btn-sm btn-outline-primary\' onclick=\'AutoDial(\"sim/cockpit2/radios/actuators/com1_frequency_hz\", <%= data.Item1 %>);\'>COM1</button>\r\n                <button type=\'button\' class=\'btn btn-sm btn-outline-primary\' onclick=\'AutoDial(\"sim/cockpit2/radios/actuators/com2_frequency_hz\", <%= data.Item1 %>);\'>COM2</button>\r\n                <button type=\'button\' class=\'btn btn-sm btn-outline-primary\' onclick=\'AutoDial(\"sim/cockpit2/radios/actuators/com1_standby_frequency_hz\", <%= data.Item1 %>);\'>STB1</button>\r\n                <button type=\'button\' class=\'btn btn-sm btn-outline-primary\' onclick=\'AutoDial(\"sim/cockpit2/radios/actuators/com2_standby_frequency_hz\", <%= data.Item1 %>);\'>STB2</button>\r\n            </div>\r\n        ");
                PopWriter();
            }
            );
        }
    }
}
#pragma warning restore 1591
