/*
 * Renders an HTML fragment holding a DevExtreme data grid of Aviator.Models.Aircraft rows inside a
 * fixed-height container, followed by a script block. The grid loads rows from the Aircraft
 * controller's GetAircraftList action and sends cell edits to its UpdateAircraft action, using Id
 * as the row key. ExecuteAsync builds the grid and passes ConfigureColumns as the column callback.
 * Several columns use cell templates that write client-side template markup, which the grid fills
 * in per row in the browser. The Url and Html properties must be injected before ExecuteAsync
 * runs, because the grid builder and the thumbnail template both use them.
 */
namespace AspNetCore
{
    #line hidden
    using System;
    using System.Text.Encodings.Web;
    using System.Threading.Tasks;
    using DevExtreme.AspNet.Mvc;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Mvc.Razor;
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"8c082711a8eb444e6b3d339766f808fd52c17ceb", @"/Views/_backups/_disabled_aircraftDataGridPartial.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"095dede6f9449b9ce42a3e4b3670c4079d494f60", @"/Views/_ViewImports.cshtml")]
    public class Views__backups__disabled_aircraftDataGridPartial : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        /// <summary>
        /// Writes the output in order: the opening container div, the grid widget, then the closing
        /// div and the script block.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // The container is 85% of the viewport height with overflow hidden, and the grid's
            // Height("100%") fills it, so scrolling happens inside the grid.
            WriteLiteral("\r\n<br />\r\n<div style=\"height: 85vh; margin: 0; padding: 0; overflow: hidden;\">\r\n    ");
            // RemoteOperations(true) sends filtering, sorting and grouping to GetAircraftList
            // rather than doing them in the browser. Key("Id") is the field that identifies each
            // row sent to UpdateAircraft.
            Write(
#nullable restore
#line 4 "/Views/_backups/_disabled_aircraftDataGridPartial.cshtml"
               Html.DevExtreme().DataGrid<Aviator.Models.Aircraft>()
                    .ID("AircraftGrid")
                    .ShowBorders(true)
                    .ShowRowLines(true)
                    .DataSource(d => d.Mvc()
                        .Controller("Aircraft")
                        .LoadAction("GetAircraftList")
                        .UpdateAction("UpdateAircraft")
                        .Key("Id"))
                       .Scrolling(s => s.ShowScrollbar(ShowScrollbarMode.Always))

                    .Columns(ConfigureColumns)

                    .Height("100%")
                    .Paging(p => p.PageSize(100))
                    .FilterRow(f => f.Visible(true))
                    .HeaderFilter(f => f.Visible(true))
                    .GroupPanel(p => p.Visible(false))
                    .Grouping(g => g.AutoExpandAll(true))
                    .RemoteOperations(true)
                    .FocusedRowEnabled(true)
                    .Paging(paging => paging.Enabled(false))
                    .Editing(editing =>
                    {
                        // In cell mode each edited cell is sent on its own. Every column in
                        // ConfigureColumns except Favorite sets AllowEditing(false), so Favorite
                        // is the only cell a user can change.
                        editing.Mode(GridEditMode.Cell);
                        editing.AllowUpdating(true);
                    })

#line default
#line hidden
#nullable disable
            );
            // Closes the container div and writes the script block.
            WriteLiteral("\r\n</div>\r\n\r\n<script>\r\n    //$(\'#AircraftGrid\').css({ \'font-size\': \'24px\'});\r\n\r\n    /*function onACFCellClick(e) {       \r\n        \r\n        if (e.rowType == \'data\' && e.column.dataField == \"Favorite\") {\r\n            console.log(e);    \r\n        }\r\n    }*/\r\n</script>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// The RazorInject properties are assigned by the MVC view activator before the page runs;
        /// their setters are private.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        /// <summary>
        /// Html is the entry point for the DevExtreme builder used in ExecuteAsync.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; }

        /// <summary>
        /// Adds columns in display order. Class is added last but has GroupIndex(0), so the grid
        /// groups rows by it and takes it out of the normal columns. AutoExpandAll keeps each group
        /// open, and the hidden group panel means users cannot change the grouping.
        /// </summary>
        private void ConfigureColumns(DevExtreme.AspNet.Mvc.Factories.CollectionFactory<DevExtreme.AspNet.Mvc.Builders.DataGridColumnBuilder<Aviator.Models.Aircraft>> columns)
        {
            columns.AddFor(m => m.Favorite)
                    .DataType(GridColumnDataType.Number)
                    .Width(100);

            // The thumbnail column has a blank caption and no filtering, sorting or editing,
            // because it only shows an image.
            columns.AddFor(m => m.Thumbnail)
                    .Width(175)
                    .Caption(" ")
                    .AllowFiltering(false)
                    .AllowSorting(false)
                    .AllowEditing(false)
                    .CellTemplate(new DevExtreme.AspNet.Mvc.RazorBlock(item => new HelperResult(async writer =>
                    {
                        // PushWriter sends the template's literal output to the writer for this
                        // template until PopWriter restores the page writer. The two calls must
                        // stay paired.
                        PushWriter(writer);
                        WriteLiteral("\r\n                <div>\r\n");
                        WriteLiteral("\r\n                        <img");
                        BeginWriteAttribute("src", " src=\"", 1023, "\"", 1089, 4);
                        // The src is the GetAircraftImage URL followed by "/?id=" and a client
                        // template expression for the cell value. As a result, the id requested is
                        // the row's Thumbnail field.
                        WriteAttributeValue("", 1029, Url.Action("GetAircraftImage", "Aircraft"), 1029, 43, false);
                        // In the grid's client templates, <%- ... %> writes an HTML-encoded value
                        // and <%= ... %> writes the value raw.
                        WriteAttributeValue("", 1072, "/?id=<%-", 1072, 8, true);
                        WriteAttributeValue(" ", 1080, "value", 1081, 6, true);
                        WriteAttributeValue(" ", 1086, "%>", 1087, 3, true);
                        EndWriteAttribute();
                        WriteLiteral(" width=\"150\"");
                        // Writes an empty alt attribute.
                        BeginWriteAttribute("alt", " alt=\"", 1102, "\"", 1108, 0);
                        EndWriteAttribute();
                        WriteLiteral(" />\r\n                    </div>\r\n            ");
                        PopWriter();
                    }))
                    );

            // Overrides the Name cell with a centred block showing the row's Name in bold, then
            // Descrip and Creator, each HTML-encoded.
            columns.AddFor(m => m.Name)
                    .Caption("Aircraft")
                    .AllowFiltering(true)
                    .AllowSorting(true)
                    .AllowEditing(false)
                    .CellTemplate(new DevExtreme.AspNet.Mvc.RazorBlock(item => new HelperResult(async writer =>
                    {
                        PushWriter(writer);
                        WriteLiteral("\r\n                        <div class=\"text-center\">\r\n                            <div class=\"acf-name\">\r\n                                <p><strong><%- data.Name %></strong></p>\r\n                            </div>\r\n                            <p><small><%- data.Descrip %></small></p>\r\n                            <p><%- data.Creator %></p>\r\n                        </div>\r\n                    ");
                        PopWriter();
                    }))
                    );

            columns.AddFor(m => m.Version)
                    .AllowEditing(false)
                    .Caption("Ver.")
                    .Width(80);

            columns.AddFor(m => m.Icao)
                    .AllowEditing(false)
                    .Width(100);

            columns.AddFor(m => m.Tailnum)
                    .AllowEditing(false)
                    .Width(100);

            // An unbound column with no data field, used only to render a LOAD button per row.
            columns.Add()
                    .Width(105)
                    .Caption("Action")
                    .AllowFiltering(false)
                    .AllowSorting(false)
                    .AllowEditing(false)
                    .CellTemplate(new DevExtreme.AspNet.Mvc.RazorBlock(item => new HelperResult(async writer =>
                    {
                        PushWriter(writer);
                        // The button calls sendXP_ACFN in the browser with the row's Id, written
                        // unencoded through <%= %>.
                        WriteLiteral("\r\n                    <div class=\"text-center\">\r\n                        <button type=\"button\" class=\"btn btn-primary\" onclick=\"sendXP_ACFN('<%= data.Id %>');\">LOAD</button>\r\n                    </div>\r\n                ");
                        PopWriter();
                    }))
                    );

            columns.AddFor(m => m.Class).AllowEditing(false).GroupIndex(0);
        }
    }
}
