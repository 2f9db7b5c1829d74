/*
 * Renders a radio panel of active and standby frequencies as a fixed block of HTML and script. It
 * has seven rows: COM1, COM2, NAV1, NAV2, ADF1, ADF2 and DME, each with an active box, a swap
 * button and a standby box. ExecuteAsync writes everything as literal text, so the page takes no
 * model data and all behaviour runs in the browser. On load, a jsrender template is filled once
 * per box with its id, dataref path and formatting settings, and a second ready handler then wires
 * the plus and minus buttons. Holding a button repeats a step every 50 ms, shows the new value and
 * passes it to sendXPSetValue, while swap buttons call sendXPCommand.
 */
namespace AspNetCore
{
    #line hidden
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
using AviatorServer;

#line default
#line hidden
using Aviator.Models;

#line default
#line hidden
using Microsoft.AspNetCore.Builder;

#line default
#line hidden
using Microsoft.AspNetCore.Hosting;

#line default
#line hidden
using Microsoft.AspNetCore.Http;

#line default
#line hidden
using Microsoft.AspNetCore.Http.Features;

#line default
#line hidden
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Razor.Runtime.TagHelpers;
using DevExtreme.AspNet.Mvc;

#line default
#line hidden
    using Microsoft.AspNetCore.Http;

#line default
#line hidden
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"72caaf0dedf26d7d80a69988b2c81ef784bc5ea1", @"/Views/Partials/_radioPageCarouselPartial - Copy.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"095dede6f9449b9ce42a3e4b3670c4079d494f60", @"/Views/_ViewImports.cshtml")]
    public class Views_Partials__radioPageCarouselPartial___Copy : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Has no await, so every fragment is written synchronously and the returned task is
        /// already complete, which is why warning 1998 is switched off around it. The fragments
        /// must stay in this order: several split in the middle of a tag or attribute, e.g. one
        /// ends with '&lt;' and the next begins with 'div', so only their joined text is valid
        /// HTML.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // Header row (ACTIVE, SWAP, STAND BY) and the COM1 row. Placeholder ids follow the
            // pattern radio<NAME>placeholder for the active box and radio<NAME>Splaceholder for
            // the standby box, and the script below looks them up by exactly these ids, so
            // renaming one here means renaming it there too. The swap button only sends its
            // radio's flip command and does not change the values shown.
            WriteLiteral("\r\n<div style=\"color:white\">\r\n    <div class=\"row\">\r\n        <div class=\"col-sm-4\">\r\n            <label class=\"col-form-label\">ACTIVE</label>\r\n        </div>\r\n        <div class=\"col-sm-1\">\r\n            <label class=\"col-form-label\">SWAP</label>\r\n        </div>\r\n\r\n        <div class=\"col-sm-4\">\r\n            <label class=\"col-form-label\">STAND BY</label>\r\n        </div>\r\n    </div>\r\n\r\n    <div class=\"row\">\r\n        <div class=\"col-sm-4\">\r\n            <div id=\"radioCOM1placeholder\"></div>\r\n        </div>\r\n        <div class=\"col-sm-1\">\r\n            <div class=\"card bg-dark text-center\">\r\n                <div class=\"card-body\">\r\n                    <button class=\"btn btn-secondary\" onclick=\"sendXPCommand(\'sim/radios/com1_standy_flip\');\"><i class=\"fa fa-arrows-h\"></i></button>\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div class=\"col-sm-4\">\r\n            <div id=\"radioCOM1Splaceholder\"></div>\r\n        </div>\r\n    </div>\r\n    <div class=\"row\">\r\n        <div class=\"col-sm-4\">\r\n            <");
            // COM2 and NAV1 rows, in the same layout as COM1; the <br /> before NAV1 adds space
            // between the radio groups.
            WriteLiteral("div id=\"radioCOM2placeholder\"></div>\r\n        </div>\r\n        <div class=\"col-sm-1\">\r\n            <div class=\"card bg-dark text-center\">\r\n                <div class=\"card-body\">\r\n                    <button class=\"btn btn-secondary\" onclick=\"sendXPCommand(\'sim/radios/com2_standy_flip\');\"><i class=\"fa fa-arrows-h\"></i></button>\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div class=\"col-sm-4\">\r\n            <div id=\"radioCOM2Splaceholder\"></div>\r\n        </div>\r\n    </div>\r\n    <br />\r\n    <div class=\"row\">\r\n        <div class=\"col-sm-4\">\r\n            <div id=\"radioNAV1placeholder\"></div>\r\n        </div>\r\n        <div class=\"col-sm-1\">\r\n            <div class=\"card bg-dark text-center\">\r\n                <div class=\"card-body\">\r\n                    <button class=\"btn btn-secondary\" onclick=\"sendXPCommand(\'sim/radios/nav1_standy_flip\');\"><i class=\"fa fa-arrows-h\"></i></button>\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div class=\"col-sm-4\">\r\n            <div id=");
            // NAV2 and ADF1 rows, again with a flip command per radio between its active and
            // standby placeholders.
            WriteLiteral("\"radioNAV1Splaceholder\"></div>\r\n        </div>\r\n    </div>\r\n    <div class=\"row\">\r\n        <div class=\"col-sm-4\">\r\n            <div id=\"radioNAV2placeholder\"></div>\r\n        </div>\r\n        <div class=\"col-sm-1\">\r\n            <div class=\"card bg-dark text-center\">\r\n                <div class=\"card-body\">\r\n                    <button class=\"btn btn-secondary\" onclick=\"sendXPCommand(\'sim/radios/nav2_standy_flip\');\"><i class=\"fa fa-arrows-h\"></i></button>\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div class=\"col-sm-4\">\r\n            <div id=\"radioNAV2Splaceholder\"></div>\r\n        </div>\r\n    </div>\r\n    <br />\r\n    <div class=\"row\">\r\n        <div class=\"col-sm-4\">\r\n            <div id=\"radioADF1placeholder\"></div>\r\n        </div>\r\n        <div class=\"col-sm-1\">\r\n            <div class=\"card bg-dark text-center\">\r\n                <div class=\"card-body\">\r\n                    <button class=\"btn btn-secondary\" onclick=\"sendXPCommand(\'sim/radios/adf1_standy_flip\');\"><i class=\"fa fa-arrows-h\"");
            // ADF2 and DME rows; this fragment ends inside the DME card body and the next one
            // continues it.
            WriteLiteral("></i></button>\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div class=\"col-sm-4\">\r\n            <div id=\"radioADF1Splaceholder\"></div>\r\n        </div>\r\n    </div>\r\n    <div class=\"row\">\r\n        <div class=\"col-sm-4\">\r\n            <div id=\"radioADF2placeholder\"></div>\r\n        </div>\r\n        <div class=\"col-sm-1\">\r\n            <div class=\"card bg-dark text-center\">\r\n                <div class=\"card-body\">\r\n                    <button class=\"btn btn-secondary\" onclick=\"sendXPCommand(\'sim/radios/adf2_standy_flip\');\"><i class=\"fa fa-arrows-h\"></i></button>\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div class=\"col-sm-4\">\r\n            <div id=\"radioADF2Splaceholder\"></div>\r\n        </div>\r\n    </div>\r\n    <br />\r\n    <div class=\"row\">\r\n        <div class=\"col-sm-4\">\r\n            <div id=\"radioDMEplaceholder\"></div>\r\n        </div>\r\n        <div class=\"col-sm-1\">\r\n            <div class=\"card bg-dark text-center\">\r\n                <div class=\"card-body\">\r\n        ");
            // Closes the grid, then defines the jsrender template every box uses; {{>...}} inserts
            // the HTML-encoded value of that field from the object passed to render. The inner
            // pair of buttons carries data-step 1 and the outer pair data-step 5, and the handler
            // treats 5 as a special value rather than five units. The input is readonly, so values
            // change only through the buttons, and its data-fixed, data-pad and data-factor
            // attributes hold the formatting settings read back on each press.
            WriteLiteral("            <button class=\"btn btn-secondary\" onclick=\"sendXPCommand(\'sim/radios/dme_standby_flip\');\"><i class=\"fa fa-arrows-h\"></i></button>\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div class=\"col-sm-4\">\r\n            <div id=\"radioDMESplaceholder\"></div>\r\n        </div>\r\n    </div>\r\n</div>\r\n\r\n<script id=\"radioTemplate\" type=\"text/x-jsrender\">\r\n    <div class=\"card bg-dark text-center\">\r\n        <div class=\"card-body\">\r\n            <label class=\"col-form-label float-left\">{{>Name}}</label>\r\n            <div class=\"btn-group number-spinner\">\r\n                <span class=\"input-prepend data-dwn\">\r\n                    <button class=\"btn btn-secondary\" data-dir=\"up\" data-step=\"1\"><i class=\"fa fa-plus\"></i></button>\r\n                    <button class=\"btn btn-secondary\" data-dir=\"dwn\" data-step=\"1\"><i class=\"fa fa-minus\"></i></button>\r\n                </span>\r\n                <input id=\"{{>Id}}\" data-ref=\"{{>DataRef}}\" data-fixed=\"{{>DataFixed}}\" data-pad=\"{{>DataPad}}\" data-factor=\"{{");
            // min 0 and max 999.999 are the same for every box, whatever the radio. pad(size)
            // left-fills a string with zeros up to size characters, or 2 if size is missing or 0,
            // and returns longer strings unchanged; e.g. '5.000'.pad(7) gives '005.000'. The first
            // ready handler then fills each placeholder from the template, with COM boxes using 3
            // decimals, width 7 and factor 1000.
            WriteLiteral(">DataFactor}}\" type=\"text\" class=\"form-control radio_text text-center noselect\" value=\"{{>Value}}\" min=\"0\" max=\"999.999\" style=\"max-width:130px;\" readonly>\r\n                <span class=\"input-append data-up\">\r\n                    <button class=\"btn btn-secondary\" data-dir=\"up\" data-step=\"5\"><i class=\"fa fa-plus\"></i></button>\r\n                    <button class=\"btn btn-secondary\" data-dir=\"dwn\" data-step=\"5\"><i class=\"fa fa-minus\"></i></button>\r\n                </span>\r\n            </div>\r\n\r\n        </div>\r\n    </div>\r\n</script>\r\n\r\n<script>\r\n    String.prototype.pad = function (size) {\r\n        var s = String(this);\r\n        while (s.length < (size || 2)) { s = \"0\" + s; }\r\n        return s;\r\n    }\r\n\r\n    $(document).ready(function () {\r\n        $(\"#radioCOM1placeholder\").html($(\"#radioTemplate\").render({ Id: \"radioCOM1\", Name: \"COM1\", Value: \"000.000\", DataFixed: 3, DataPad:7, DataFactor:1000, DataRef: \"sim/cockpit2/radios/actuators/com1_frequency_hz_833\" }));\r\n        $(\"#radioCOM1Splaceholder\").html($(\"#rad");
            // NAV boxes use 2 decimals, width 6 and factor 100, which is why '000.00' is their
            // starting text. Standby boxes pass an empty Name, so their label is blank.
            WriteLiteral("ioTemplate\").render({ Id: \"radioCOM1S\", Name: \"\", Value: \"000.000\", DataFixed: 3, DataPad: 7, DataFactor: 1000, DataRef: \"sim/cockpit2/radios/actuators/com1_standby_frequency_hz_833\" }));\r\n\r\n        $(\"#radioCOM2placeholder\").html($(\"#radioTemplate\").render({ Id: \"radioCOM2\", Name: \"COM2\", Value: \"000.000\", DataFixed: 3, DataPad: 7, DataFactor: 1000, DataRef: \"sim/cockpit2/radios/actuators/com2_frequency_hz_833\" }));\r\n        $(\"#radioCOM2Splaceholder\").html($(\"#radioTemplate\").render({ Id: \"radioCOM2S\", Name: \"\", Value: \"000.000\", DataFixed: 3, DataPad: 7, DataFactor: 1000, DataRef: \"sim/cockpit2/radios/actuators/com2_standby_frequency_hz_833\" }));\r\n\r\n        $(\"#radioNAV1placeholder\").html($(\"#radioTemplate\").render({ Id: \"radioNAV1\", Name: \"NAV1\", Value: \"000.00\", DataFixed: 2, DataPad: 6, DataFactor: 100, DataRef: \"sim/cockpit/radios/nav1_freq_hz\" }));\r\n        $(\"#radioNAV1Splaceholder\").html($(\"#radioTemplate\").render({ Id: \"radioNAV1S\", Name: \"\", Value: \"000.00\", DataFixed: 2, DataPad: 6, DataFactor: 1");
            // ADF boxes use 1 decimal, width 6 and factor 1, shown as '0000.0'. Every box gets its
            // own Id and DataRef, because the handler finds the input through the pressed button
            // and sends to that input's own data-ref.
            WriteLiteral("00, DataRef: \"sim/cockpit/radios/nav1_stdby_freq_hz\" }));\r\n\r\n        $(\"#radioNAV2placeholder\").html($(\"#radioTemplate\").render({ Id: \"radioNAV2\", Name: \"NAV2\", Value: \"000.00\", DataFixed: 2, DataPad: 6, DataFactor: 100, DataRef: \"sim/cockpit/radios/nav2_freq_hz\" }));\r\n        $(\"#radioNAV2Splaceholder\").html($(\"#radioTemplate\").render({ Id: \"radioNAV2S\", Name: \"\", Value: \"000.00\", DataFixed: 2, DataPad: 6, DataFactor: 100, DataRef: \"sim/cockpit/radios/nav2_stdby_freq_hz\" }));\r\n\r\n        $(\"#radioADF1placeholder\").html($(\"#radioTemplate\").render({ Id: \"radioADF1\", Name: \"ADF1\", Value: \"0000.0\", DataFixed: 1, DataPad: 6, DataFactor: 1, DataRef: \"sim/cockpit/radios/adf1_freq_hz\" }));\r\n        $(\"#radioADF1Splaceholder\").html($(\"#radioTemplate\").render({ Id: \"radioADF1S\", Name: \"\", Value: \"0000.0\", DataFixed: 1, DataPad: 6, DataFactor: 1, DataRef: \"sim/cockpit/radios/adf1_stdby_freq_hz\" }));\r\n\r\n        $(\"#radioADF2placeholder\").html($(\"#radioTemplate\").render({ Id: \"radioADF2\", Name: \"ADF2\", Value: \"0000.0\", Da");
            // DME boxes match NAV (2 decimals, width 6, factor 100). The spinner handler is added
            // after the rendering handler, and jQuery runs ready handlers in the order they are
            // added, so the buttons exist when this selector runs; swapping the order would bind
            // to nothing. action holds a single repeat timer shared by all spinners, so each new
            // press first stops any earlier one.
            WriteLiteral("taFixed: 1, DataPad: 6, DataFactor: 1, DataRef: \"sim/cockpit/radios/adf2_freq_hz\" }));\r\n        $(\"#radioADF2Splaceholder\").html($(\"#radioTemplate\").render({ Id: \"radioADF2S\", Name: \"\", Value: \"0000.0\", DataFixed: 1, DataPad: 6, DataFactor: 1, DataRef: \"sim/cockpit/radios/adf2_stdby_freq_hz\" }));\r\n\r\n        $(\"#radioDMEplaceholder\").html($(\"#radioTemplate\").render({ Id: \"radioDME\", Name: \"DME\", Value: \"000.00\", DataFixed: 2, DataPad: 6, DataFactor: 100, DataRef: \"sim/cockpit/radios/dme_freq_hz\" }));\r\n        $(\"#radioDMESplaceholder\").html($(\"#radioTemplate\").render({ Id: \"radioDMES\", Name: \"\", Value: \"000.00\", DataFixed: 2, DataPad: 6, DataFactor: 100, DataRef: \"sim/cockpit/radios/dme_stdby_freq_hz\" }));\r\n\r\n    });\r\n\r\n    $(function () {\r\n        var action;\r\n        var hvalue;\r\n        var newval;\r\n\r\n        $(\".number-spinner button\").mousedown(function () {\r\n            clearInterval(action);\r\n            var btn = $(this);\r\n            var input = btn.closest(\'.number-spinner\').find(\'input\');\r\n            btn.closest(\'.number-spinner\').find(\'butt");
            // val is read from the box once per press and kept in the timer's closure, so each
            // tick adds to it without rereading the text. A step-5 button becomes 5/factor: 0.005
            // for COM, 0.05 for NAV and DME, and 5 for ADF, while step-1 buttons move one whole
            // unit. Example: with COM at 118.000 and the outer plus held, the first tick makes val
            // 118.005, shows '118.005', and sends '118.005' times 1000, about 118005.
            WriteLiteral("on\').prop(\"disabled\", false);\r\n\r\n            var val = parseFloat(input.val());\r\n            var max = parseFloat(input.attr(\'max\'));\r\n            var min = parseFloat(input.attr(\'min\'));\r\n            var step = parseFloat(btn.attr(\'data-step\'));\r\n            var toF = parseInt(input.attr(\'data-fixed\'));\r\n            var toP = parseInt(input.attr(\'data-pad\'));\r\n            var fac = parseInt(input.attr(\'data-factor\'));\r\n\r\n            if (step == 5) step = step / fac;\r\n\r\n            switch (btn.attr(\'data-dir\')) {\r\n                case \"up\":\r\n                    action = setInterval(function () {\r\n                        if (input.attr(\'max\') == undefined || val < max) {\r\n\r\n                            hvalue = (val += step);\r\n                            newval = (hvalue).toFixed(toF).pad(toP);\r\n                            input.val(newval);\r\n\r\n                            sendXPSetValue(input.attr(\'data-ref\'), (hvalue.toFixed(toF) * fac));                            \r\n\r\n                        } else {\r\n          ");
            // Reaching the limit disables only the pressed button and stops the timer; the next
            // press on any button of that spinner re-enables all of them. The down branch mirrors
            // up, with min in place of max; e.g. NAV at 108.00 with the inner minus held goes to
            // 107.00, then 106.00, every 50 ms, each shown padded to six characters.
            WriteLiteral("                  btn.prop(\"disabled\", true);\r\n                            clearInterval(action);\r\n                        }\r\n                    }, 50);\r\n\r\n                    break;                \r\n       \r\n                case \"dwn\":\r\n                    action = setInterval(function () {\r\n                        if (input.attr(\'min\') == undefined || val > min) {\r\n\r\n                            hvalue = (val -= step);\r\n                            newval = (hvalue).toFixed(toF).pad(toP);\r\n                            input.val(newval);\r\n                            \r\n                            sendXPSetValue(input.attr(\'data-ref\'), (hvalue.toFixed(toF) * fac));                          \r\n\r\n                        } else {\r\n                            btn.prop(\"disabled\", true);\r\n                            clearInterval(action);\r\n                        }\r\n                    }, 50);\r\n\r\n                    break;         \r\n            }\r\n\r\n            \r\n\r\n            \r\n        }).on(\"mouseup mouseleave\", function () {\r\n        ");
            // Releasing the mouse or moving off the button stops the repeat; without this handler
            // a press would keep stepping until it hit a limit.
            WriteLiteral("    clearInterval(action);\r\n        });\r\n    });\r\n</script>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// These properties are set by property injection when the page is activated, and their
        /// private setters mean nothing else assigns them. ExecuteAsync reads none of them.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; }
    }
}
#pragma warning restore 1591
