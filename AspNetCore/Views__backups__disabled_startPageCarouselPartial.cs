/*
 * Renders a start-page panel with two DevExtreme Lookup pickers, one for aircraft and one for
 * positions, plus a time-of-day range slider, a START NEW FLIGHT button and a client script. The
 * lookups load their lists from the Aircraft and Positions controllers. Their value-changed
 * handlers store the chosen Id in localStorage so the script can reselect it on the next load. The
 * slider value is shown as local and UTC clock time and is sent as sim/time/zulu_time_sec. The
 * button calls performACPR, which toggles sim/operation/toggle_flight_config, sends both
 * selections after one second, then toggles it again.
 */
#pragma warning disable 1591

namespace AspNetCore
{
    #line hidden
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
#line 1 "E:\GitProjects\Aviator1090\AviatorServer.Views\_backups\_disabled_startPageCarouselPartial.cshtml"
using DevExtreme.AspNet.Mvc;

#line default
#line hidden
    using Microsoft.AspNetCore.Html;
    using Microsoft.AspNetCore.Mvc.TagHelpers;
#line 2 "E:\GitProjects\Aviator1090\AviatorServer.Views\_backups\_disabled_startPageCarouselPartial.cshtml"
using Aviator.Models;

#line default
#line hidden
#line 3 "E:\GitProjects\Aviator1090\AviatorServer.Views\_backups\_disabled_startPageCarouselPartial.cshtml"
using System.Xml.Serialization;

#line default
#line hidden
    /// <summary>
    /// The first checksum covers this page's .cshtml source under /Views/_backups, and the second
    /// covers _ViewImports.cshtml, whose imports also feed this class.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"9e14b83593e632e0c18894bc0d21555f0698ad99", @"/Views/_backups/_disabled_startPageCarouselPartial.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"095dede6f9449b9ce42a3e4b3670c4079d494f60", @"/Views/_ViewImports.cshtml")]
    public class Views__backups__disabled_startPageCarouselPartial : Microsoft.AspNetCore.Mvc.Razor.RazorPage<object>
    {
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // The markup is written as raw literals with no encoding. The \r\n sequences keep the
            // source's line breaks, and the trailing spaces are the indentation before the
            // aircraft lookup that follows.
            WriteLiteral("<br />\r\n<div class=\"row\">\r\n    <div class=\"col-sm-6\">\r\n        <div class=\"card bg-secondary\">\r\n            <div class=\"card-body\">\r\n                <label class=\"text-white\">Selected plane</label>\r\n                ");
#line 15 "E:\GitProjects\Aviator1090\AviatorServer.Views\_backups\_disabled_startPageCarouselPartial.cshtml"
           // Builds the aircraft Lookup; the client script reaches the widget through its id,
           // aircraftSelector. Items come from the Aircraft controller's GetFavAircraftList
           // action, keyed by Id. Typing searches Name and Descrip, the stored value is Id, and
           // the closed field shows Name. OnValueChanged takes the name of the client function
           // newAircraftSelected, not a C# delegate. FieldTemplate shapes the closed field and
           // ItemTemplate shapes each popup row. Neither lambda reads its item parameter, because
           // the <%= %> placeholders are left for DevExtreme to fill on the client for each item.
           Write(Html.DevExtreme().Lookup()
                    .ID("aircraftSelector")
                    .DataSource(d => d.Mvc()
                        .Controller("Aircraft")
                        .LoadAction("GetFavAircraftList")
                        .Key("Id"))
                    .SearchExpr("Name", "Descrip")
                    .ValueExpr("Id")
                    .DisplayExpr("Name")
                    .ShowPopupTitle(false)
                    .Placeholder("Select Aircraft")
                    .Height(75)
                    .OnValueChanged("newAircraftSelected")
                    .FieldTemplate(item => new global::Microsoft.AspNetCore.Mvc.Razor.HelperResult(async(__razor_template_writer) => {
                        // PushWriter sends everything written up to the matching PopWriter into
                        // the template's own writer instead of the page output. If the pair were
                        // broken, template markup would land in the page body, or later page
                        // markup would end up inside the template.
                        PushWriter(__razor_template_writer);
                        WriteLiteral("\r\n                                    <div class=\"row\">\r\n                                        <div class=\"col-sm-2\">\r\n                                            <img");
                        // The src attribute is built from four values written in order: the
                        // HTML-encoded URL of the Aircraft controller's GetAircraftImage action,
                        // the literal /?id=<%=, then Thumbnail and %>, each with a one-space
                        // prefix. The result reads src="<action url>/?id=<%= Thumbnail %>", and
                        // DevExtreme fills the placeholder with the item's Thumbnail on the
                        // client. The numeric arguments are character offsets and lengths within
                        // the .cshtml source.
                        BeginWriteAttribute("src", " src=\"", 1846, "\"", 1916, 4);
                        WriteAttributeValue("", 1852, Url.Action("GetAircraftImage", "Aircraft"), 1852, 43, false);
                        WriteAttributeValue("", 1895, "/?id=<%=", 1895, 8, true);
                        WriteAttributeValue(" ", 1903, "Thumbnail", 1904, 10, true);
                        WriteAttributeValue(" ", 1913, "%>", 1914, 3, true);
                        EndWriteAttribute();
                        WriteLiteral(" height=\"50\"");
                        // With zero values, only the prefix and suffix are written, so the image
                        // gets an empty alt="".
                        BeginWriteAttribute("alt", " alt=\"", 1929, "\"", 1935, 0);
                        EndWriteAttribute();
                        WriteLiteral(" />\r\n                                        </div>\r\n                                        <div class=\"col-sm-10 text-center\">\r\n                                            <div class=\"acf-name\"><strong><%= Name %></strong></div>\r\n                                            <div><small><%= Descrip %></small></div>\r\n                                        </div>\r\n                                    </div>\r\n                                ");
                        PopWriter();
                    }))
                    .ItemTemplate(item => new global::Microsoft.AspNetCore.Mvc.Razor.HelperResult(async(__razor_template_writer) => {
                        PushWriter(__razor_template_writer);
                        // The popup row repeats the field template's markup with deeper
                        // indentation. It uses a 150-pixel-wide image in place of the
                        // 50-pixel-high one, and its src attribute is assembled the same way.
                        WriteLiteral("\r\n                                                            <div class=\"row\">\r\n                                                                <div class=\"col-sm-2\">\r\n                                                                    <img");
                        BeginWriteAttribute("src", " src=\"", 2764, "\"", 2834, 4);
                        WriteAttributeValue("", 2770, Url.Action("GetAircraftImage", "Aircraft"), 2770, 43, false);
                        WriteAttributeValue("", 2813, "/?id=<%=", 2813, 8, true);
                        WriteAttributeValue(" ", 2821, "Thumbnail", 2822, 10, true);
                        WriteAttributeValue(" ", 2831, "%>", 2832, 3, true);
                        EndWriteAttribute();
                        WriteLiteral(" width=\"150\"");
                        BeginWriteAttribute("alt", " alt=\"", 2847, "\"", 2853, 0);
                        EndWriteAttribute();
                        WriteLiteral(" />\r\n                                                                </div>\r\n                                                                <div class=\"col-sm-10 text-center\">\r\n                                                                    <div class=\"acf-name\"><strong><%= Name %></strong></div>\r\n                                                                    <div><small><%= Descrip %></small></div>\r\n                                                                </div>\r\n                                                            </div>\r\n                                                        ");
                        PopWriter();
                    })));

#line default
#line hidden
            // The script copies the height of the timeOfDayFrame card onto actionsFrame so the
            // cards in the two columns line up. The empty .timeOnSim label is filled in by the
            // script.
            WriteLiteral("\r\n            </div>\r\n        </div>\r\n\r\n        <br />\r\n        <div id=\"timeOfDayFrame\" class=\"card bg-secondary\">\r\n            <div class=\"card-body\">\r\n                <div class=\"form-group\">\r\n                    <label class=\"timeOnSim text-white float-right\"></label>\r\n                    <label class=\"text-white\">Time of day:</label>\r\n");
            // The slider value is seconds since midnight: 0 to 86399 covers every second of one
            // day, and 43200 starts it at 12:00:00. The id timeOfDaySlider is what the script
            // reads and listens on.
            WriteLiteral("\r\n                    <input type=\"range\" class=\"nice-range\" min=\"0\" max=\"86399\" value=\"43200\" step=\"1\" style=\"width:100%;\" id=\"timeOfDaySlider\">\r\n                </div>\r\n\r\n");
            WriteLiteral("            </div>\r\n        </div>\r\n    </div>\r\n    <div class=\"col-sm-6\">\r\n        <div class=\"card bg-secondary\">\r\n            <div class=\"card-body\">\r\n                <label class=\"text-white\">Selected position</label>\r\n                ");
#line 77 "E:\GitProjects\Aviator1090\AviatorServer.Views\_backups\_disabled_startPageCarouselPartial.cshtml"
           // The position Lookup works like the aircraft one, but it loads from the Positions
           // controller's GetPositionsList action, searches six fields and reports changes to
           // newPositionSelected. Its templates take each item's image straight from ImageUrl
           // rather than from a server-built action URL.
           Write(Html.DevExtreme().Lookup()
                    .ID("positionSelector")
                    .DataSource(d => d.Mvc()
                        .Controller("Positions")
                        .LoadAction("GetPositionsList")
                        .Key("Id"))
                    .SearchExpr("Name", "Descrip", "Country", "City", "Airport", "Runway")
                    .ValueExpr("Id")
                    .DisplayExpr("Name")
                    .ShowPopupTitle(false)
                    .Placeholder("Select Position")
                    .Height(75)
                    .OnValueChanged("newPositionSelected")
                    .FieldTemplate(item => new global::Microsoft.AspNetCore.Mvc.Razor.HelperResult(async(__razor_template_writer) => {
                        PushWriter(__razor_template_writer);
                        // Every part of this img tag, src included, is a plain literal, so <%=
                        // ImageUrl %> reaches the client unchanged for DevExtreme to fill.
                        WriteLiteral("\r\n                                    <div class=\"row\">\r\n                                        <div class=\"col-sm-2\">\r\n                                            <img src=\"<%= ImageUrl %>\" height=\"50\"");
                        BeginWriteAttribute("alt", " alt=\"", 6806, "\"", 6812, 0);
                        EndWriteAttribute();
                        WriteLiteral(" />\r\n                                        </div>\r\n                                        <div class=\"col-sm-10 text-center\">\r\n                                            <div class=\"acf-name\"><strong><%= Name %></strong></div>\r\n                                            <div><small><%= Descrip %></small></div>\r\n");
                        WriteLiteral("                                            </div>\r\n                                        </div>\r\n                                ");
                        PopWriter();
                    }))
                    .ItemTemplate(item => new global::Microsoft.AspNetCore.Mvc.Razor.HelperResult(async(__razor_template_writer) => {
                        PushWriter(__razor_template_writer);
                        // The popup row uses an 85-pixel-high image and adds two lines the closed
                        // field does not show: Airport - Runway and City - Country.
                        WriteLiteral("\r\n                                                            <div class=\"row\">\r\n                                                                <div class=\"col-sm-2\">\r\n                                                                    <img src=\"<%= ImageUrl %>\" height=\"85\"");
                        BeginWriteAttribute("alt", " alt=\"", 7863, "\"", 7869, 0);
                        EndWriteAttribute();
                        WriteLiteral(" />\r\n                                                                </div>\r\n                                                                <div class=\"col-sm-10 text-center\">\r\n                                                                    <div class=\"acf-name\"><strong><%= Name %></strong></div>\r\n                                                                    <div><small><%= Descrip %></small></div>\r\n                                                                    <div><%= Airport %> - <%= Runway %></div>\r\n                                                                    <div><%= City %> - <%= Country %></div>\r\n                                                                </div>\r\n                                                            </div>\r\n                                                        ");
                        PopWriter();
                    })));

#line default
#line hidden
            // The actionsFrame card holds only the button, and its height is set from
            // timeOfDayFrame once the document is ready.
            WriteLiteral(@"
            </div>
        </div>
        <br />
        <div id=""actionsFrame"" class=""card bg-secondary"">
            <div class=""card-body text-center"">
");
            // The script text is split over several WriteLiteral calls, some mid-token, such as
            // between .c and ss( below. The pieces are written back to back, so the split points
            // carry no meaning, but an edit must keep the joined text intact. On load, parseInt of
            // a missing localStorage entry gives NaN. setTimeOfDay turns a UTC seconds value into
            // the slider's local value: getTimezoneOffset returns minutes behind UTC, so in UTC+2
            // the offset is -7200 seconds and 36000 becomes 43200. It does nothing while the
            // slider is hidden.
            WriteLiteral("                <button type=\"button\" class=\"btn btn-primary float-right\" onclick=\"performACPR();\">START NEW FLIGHT</button>\r\n            </div>\r\n        </div>\r\n    </div>\r\n</div>\r\n\r\n<script>\r\n    var selectedAircraftId = parseInt(localStorage.getItem(\"selectedAircraftId\"));\r\n    var selectedPositionId = parseInt(localStorage.getItem(\"selectedPositionId\"));\r\n\r\n    function setTimeOfDay(value)\r\n    {\r\n        if ($(\"#timeOfDaySlider\").is(\":visible\")) {\r\n\r\n            var currentTimeZoneOffset = new Date().getTimezoneOffset() * 60;\r\n\r\n            console.log(\"setTimeOfDay\", value, currentTimeZoneOffset);\r\n\r\n            //$(\"#timeOfDaySlider\").dxSlider(\"instance\").option(\"value\", value - currentTimeZoneOffset);\r\n            $(\"#timeOfDaySlider\").val(value - currentTimeZoneOffset);\r\n            $('.timeOnSim').text(formatTimeSlider($(\"#timeOfDaySlider\").val()));\r\n        }\r\n    }\r\n\r\n    $(document).ready(function () {\r\n        //$('.dx-slider-bar').css({ 'background': 'lightblue' });\r\n        //$('#timeOnSim').c");
            // When the document is ready, the label is filled from the slider's starting value and
            // both lookups reload their data sources. The stored Ids are applied only after a
            // fixed 500 ms timer, and NaN is applied when nothing was stored. The input handler is
            // bound on document and matches the slider by its id. It passes send true on each
            // move, so every drag step pushes the time.
            WriteLiteral(@"ss({ 'color': 'white' });

        //var z = $(""#timeOfDaySlider"").dxSlider(""instance"").option(""value"");
        //$('.timeOnSim').text(formatTimeSlider(z));

        $('.timeOnSim').text(formatTimeSlider($(""#timeOfDaySlider"").val()));

        $('#actionsFrame').height($('#timeOfDayFrame').height());

        $(""#aircraftSelector"").dxLookup(""instance"").getDataSource().reload();
        $(""#positionSelector"").dxLookup(""instance"").getDataSource().reload();

        //Give time to reload
        setTimeout(function () {
            $(""#aircraftSelector"").dxLookup(""instance"").option(""value"", selectedAircraftId);
            $(""#positionSelector"").dxLookup(""instance"").option(""value"", selectedPositionId);
        }, 500);

        $(document).on('input', '#timeOfDaySlider', function () {
            //console.log($(this).val());

            if ($(""#timeOfDaySlider"").is(""");
            // new Date(null) is the epoch, so after setSeconds the ISO time part (characters 11 to
            // 18) shows the slider value as a clock time. Adding getTimezoneOffset gives UTC: in
            // UTC+2, 43200 shows LOCAL 12:00:00 - UTC 10:00:00 with utc_value 36000. utc_value is
            // wrapped into the day, so 0 gives 79200 (22:00 UTC) rather than -7200. Only calls
            // with send true push sim/time/zulu_time_sec.
            WriteLiteral(@":visible"")) {
                $('.timeOnSim').text(formatTimeSlider($(this).val(), true));
            }
        });
    });

    /*function timeOfDaySliderChange(e, a) {
        if ($(""#timeOfDaySlider"").is("":visible"")) {
            $('.timeOnSim').text(formatTimeSlider(e.value, true));
        }
    }*/

    function formatTimeSlider(value, send) {

        var date = new Date(null);
        date.setSeconds(value); // specify value for SECONDS here

        var _time = ""LOCAL "" + date.toISOString().substr(11, 8);

        var currentTimeZoneOffsetInHours = new Date().getTimezoneOffset() / 60;

        date.setTime(date.getTime() + (currentTimeZoneOffsetInHours * 60 * 60 * 1000));

        _time += "" - UTC "" + date.toISOString().substr(11, 8);

        var utc_value = ((date.getTime() / 1000) % 86400 + 86400) % 86400;

        if (send) sendXPSetValue(""sim/time/zulu_time_sec"", utc_value);

        return _time;
    }

    function newAircraftSelected(e) {
        console.log(""newAircraftSelected "", e)

        selectedAircraft = $(""#aircraftSelector"").dxLookup(""instance"").getDataSource().items().find(x => x.Id == e.value)");
            // The chosen Id goes into localStorage under selectedAircraftId, which stores it as a
            // string, and it is read back with parseInt on the next load; an empty choice stores
            // nothing.
            WriteLiteral(@";

        if (selectedAircraft) localStorage.setItem(""selectedAircraftId"", parseInt(selectedAircraft.Id));
    }

    function newPositionSelected(e) {
        console.log(""newPositionSelected "", e)

        selectedPosition = $(""#positionSelector"").dxLookup(""instance"").getDataSource().items().find(x => x.Id == e.value);

        if (selectedPosition) localStorage.setItem(""selectedPositionId"", parseInt(selectedPosition.Id));

        //$('.planeOnSim').text(e.addedItems[0].Name);
    }

    function performACFN() {
        selectedAircraft = $(""#aircraftSelector"").dxLookup(""instance"").option(""value"");

        sendXPCommand(""sim/operation/toggle_flight_config"");

        setTimeout(function () {
            sendXP_ACFN(selectedAircraft);
            sendXPCommand(""sim/operation/toggle_flight_config"");

            //location.reload(true);
        }, 1000);
    }

    function performPREL() {
        selectedPosition = $(""#positionSelector"").dxLookup(""instance"").option(""value"");

        sendXPCommand(""sim/operation/toggl");
            // performPREL and performACPR work like performACFN above: toggle
            // sim/operation/toggle_flight_config, wait 1000 ms, send the selection, then toggle it
            // again. The selection is therefore always sent between the two toggles. Each function
            // reads the lookup values at the moment it is called, so it passes whatever value a
            // lookup holds even when nothing has been chosen.
            WriteLiteral(@"e_flight_config"");

        setTimeout(function () {
            sendXP_PREL(selectedPosition);
            sendXPCommand(""sim/operation/toggle_flight_config"");

            //location.reload(true);
        }, 1000);
    }

    function performACPR()
    {
        selectedAircraft = $(""#aircraftSelector"").dxLookup(""instance"").option(""value"");
        selectedPosition = $(""#positionSelector"").dxLookup(""instance"").option(""value"");

        sendXPCommand(""sim/operation/toggle_flight_config"");

        setTimeout(function () {
            sendXP_ACPR(selectedAircraft, selectedPosition);
            sendXPCommand(""sim/operation/toggle_flight_config"");

            //location.reload(true);
        }, 1000);
    }
</script>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// The view activator sets these five properties through RazorInject. Url is the helper the
        /// aircraft image templates call for the GetAircraftImage action URL, and Html is the
        /// helper the DevExtreme() builder calls hang off.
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
