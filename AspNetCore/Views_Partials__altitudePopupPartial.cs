/*
 * Renders the altitude popup for the autopilot panel: a hidden DevExtreme popup, a hidden form
 * with the altitude field and its buttons, and a script that moves that form into the popup once
 * the document is ready. ExecuteAsync writes this markup in a fixed order. The form passes through
 * the form tag helpers inside one Begin/End scope, and its two ACTIVATE buttons are written only
 * when AviatorConfig.versionPro is true at render time. In the browser, the chosen value and
 * action code go from submitAltitudeForm to autopilotSetAltitude. That function sends them to the
 * simulator through sendXPSetValue, sendXPCommandArray and autopilotSetVS, and reads state from
 * stored_data.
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
    using Microsoft.AspNetCore.Mvc.TagHelpers;
    using DevExtreme.AspNet.Mvc;
#line 1 "D:\VELVERO\Aviator\AviatorServer\Views\_ViewImports.cshtml"
using AviatorServer;

#line default
#line hidden
#line 2 "D:\VELVERO\Aviator\AviatorServer\Views\_ViewImports.cshtml"
using Aviator.Models;

#line default
#line hidden
    /// <summary>
    /// Records SHA1 checksums of the view source and the shared imports file that this page class
    /// belongs to.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"799244d6efd5ab83dd8e6e441a6a0499a101ab5a", @"/Views/Partials/_altitudePopupPartial.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"095dede6f9449b9ce42a3e4b3670c4079d494f60", @"/Views/_ViewImports.cshtml")]
    public class Views_Partials__altitudePopupPartial : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        /// <summary>
        /// The form's id, altitude_form, is what the ready handler looks up to use the form as the
        /// popup's content template, so renaming it breaks the popup.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("altitude_form"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Every button inside the form submits it by default, including those with no type
        /// attribute, so returning false here is what stops a click from posting the page. The
        /// onclick handlers then do all the work on the client side.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("onsubmit", new global::Microsoft.AspNetCore.Html.HtmlString("return false;"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Holds the state of the form tag helpers between Begin and End in ExecuteAsync. Outside
        /// that span it holds whatever End returned.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext = null;
        #pragma warning disable 0169
        private string __tagHelperStringValueBuffer = null;
        #pragma warning restore 0169
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Builds the scope manager on first use and hands it the page's start and end
        /// writing-scope methods. That lets the form's child content be captured into a buffer
        /// instead of going straight to the response.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        /// <summary>
        /// Both tag helpers are created anew on each render in ExecuteAsync and attached to the
        /// form's execution context.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper;
        #pragma warning disable 1998
        /// <summary>
        /// The order of the writes matters. The popup div and the form must come before the script,
        /// because its ready handler looks up #altitude-popup and #altitude_form by id.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("<div id=\"altitude-popup-settings\">\r\n    ");
#line 2 "D:\VELVERO\Aviator\AviatorServer\Views\Partials\_altitudePopupPartial.cshtml"
// The popup starts hidden at 400 by 300. Dragging and closing on an outside click are turned off,
// so it closes only through its close button or through hide() in submitAltitudeForm. Its content
// is not set here but by the script's contentTemplate option.
Write(Html.DevExtreme().Popup()
            .ID("altitude-popup")
            .ElementAttr("class", "popup")
            .Width(400)
            .Height(300)
            .ShowTitle(true)
            .ShowCloseButton(true)
            .Title("Altitude")
            .Visible(false)
            .DragEnabled(false)
            .CloseOnOutsideClick(false)
            );

#line default
#line hidden
            // The wrapper is hidden, so the form shows only after the script makes it the popup's
            // content.
            WriteLiteral("\r\n</div>\r\n\r\n<div id=\"altitude-form-layout\" hidden>\r\n    ");
            // Begin opens a tag-helper scope for the form element, and the string names this
            // element's scope. The async lambda writes the form body and runs only when its child
            // content is asked for.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("form", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "799244d6efd5ab83dd8e6e441a6a0499a101ab5a4867", async() => {
                // The field's min, max and step limit the browser's spinner and validation only.
                // The script reads the field with parseInt, so a typed value outside 0 to 50000
                // still goes through. SET passes action 0 and SYNC action 1.
                WriteLiteral(@"
        <div class=""row"">
            <div class=""col-sm-6"">

                <div class=""form-group"">
                    <label>Enter altitude or SYNC</label>
                    <input type=""number"" class=""form-control"" id=""altitude_form_value"" min=""0"" max=""50000"" step='100'>
                </div>

                <br />

                <button type=""submit"" class=""btn btn-outline-info"" style=""width:75px;"" onclick=""submitAltitudeForm(0);"">SET</button>
                <button class=""btn btn-outline-warning"" style=""width:75px;"" onclick=""submitAltitudeForm(1);"">SYNC</button>
                <br />
                <br />
                <br />
");
#line 25 "D:\VELVERO\Aviator\AviatorServer\Views\Partials\_altitudePopupPartial.cshtml"
                 // Checked on the server on every render. When versionPro is false, the ACTIVATE
                 // button (action 2) is left out of the HTML, even though the script still handles
                 // action 2.
                 if (Aviator.AviatorConfig.versionPro)
                {

#line default
#line hidden
                    WriteLiteral("                    <button class=\"btn btn-outline-primary\" style=\"width:150px;\" onclick=\"submitAltitudeForm(2);\">ACTIVATE</button>\r\n");
#line 27 "D:\VELVERO\Aviator\AviatorServer\Views\Partials\_altitudePopupPartial.cshtml"
                }

#line default
#line hidden
                // The right column holds paired step buttons of 100, 500 and 1000. Each one rounds
                // the current field value and adds or subtracts its amount.
                WriteLiteral(@"            </div>
            <div class=""col-sm-6 "">
                <button class=""btn btn-dark"" style=""width:75px;"" onclick=""minustAltitudeForm(100);"">-100</button>
                <button class=""btn btn-dark"" style=""width:75px;"" onclick=""plustAltitudeForm(100);"">+100</button>
                <br />
                <br />
                <button class=""btn btn-dark"" style=""width:75px;"" onclick=""minustAltitudeForm(500);"">-500</button>
                <button class=""btn btn-dark"" style=""width:75px;"" onclick=""plustAltitudeForm(500);"">+500</button>
                <br />
                <br />
                <button class=""btn btn-dark"" style=""width:75px;"" onclick=""minustAltitudeForm(1000);"">-1000</button>
                <button class=""btn btn-dark"" style=""width:75px;"" onclick=""plustAltitudeForm(1000);"">+1000</button>

                <br />
                <br />
");
#line 43 "D:\VELVERO\Aviator\AviatorServer\Views\Partials\_altitudePopupPartial.cshtml"
                 // Same server-side check for ACTIVATE w/VS, which sends action 3 and so also sets
                 // a vertical speed.
                 if (Aviator.AviatorConfig.versionPro)
                {

#line default
#line hidden
                    WriteLiteral("                    <button class=\"btn btn-outline-primary\" style=\"width:150px;\" onclick=\"submitAltitudeForm(3);\">ACTIVATE w/VS</button>\r\n");
#line 45 "D:\VELVERO\Aviator\AviatorServer\Views\Partials\_altitudePopupPartial.cshtml"
                }

#line default
#line hidden
                WriteLiteral("            </div>\r\n        </div>\r\n    ");
            }
            );
            // The helpers and both static attributes have to be added to the context before
            // RunAsync, since the run only sees what the context holds at that point.
            __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_1);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // If no tag helper supplied content of its own, this runs the lambda so the form body
            // is rendered into the output.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            // The tag helper output is written first. End then closes the scope and gives back the
            // context it replaces.
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            // The three config items are looked up once, when the script loads. When the mouse
            // wheel moves over #display-alt, which lives in the autopilot panel, a deltaY of -1 or
            // lower sends the altitude-up commands and 1 or higher sends the down commands, once
            // per event. A deltaY strictly between -1 and 1 sends nothing.
            WriteLiteral("\r\n</div>\r\n\r\n<script>\r\n    var altitude_popup;\r\n\r\n    var function_altitude_status = getActiveConfItem(\"autopilot/altitude_hold_status\");\r\n\r\n    var function_altitude_value = getActiveConfItem(\"autopilot/altitude\");\r\n    var function_altitude_arm = getActiveConfItem(\"autopilot/altitude_hold_armed\");\r\n\r\n    $(document).ready(function () {\r\n        altitude_popup = $(\"#altitude-popup\").dxPopup(\"instance\");\r\n        altitude_popup.option(\"contentTemplate\", $(\"#altitude_form\"));\r\n\r\n        $('#display-alt').mousewheel(function (event) {\r\n            console.log(event.originalEvent.deltaX, event.originalEvent.deltaY, event.originalEvent.deltaFactor);\r\n\r\n            if (event.originalEvent.deltaY <= -1) sendXPCommandArray(function_altitude_value.commands_up);\r\n            if (event.originalEvent.deltaY >= 1) sendXPCommandArray(function_altitude_value.commands_down);\r\n        });\r\n    });\r\n\r\n    function showAltitudeForm()\r\n    {             \r\n        altitude_popup.show();\r\n    }\r\n\r\n    function submitAltitudeForm(a");
            // An empty field parses to NaN, and altitudeRound passes NaN through. Action 1 ignores
            // alt. Action 2 sends the hold-on commands only when the stored status is below its on
            // value, then sets the altitude. Action 3 takes half the gap, floored to 100: with
            // target 10000 and indicated 7250, the gap of 2750 halves to 1375 and floors to 1300,
            // while a descent from 8000 to 5000 gives -1500.
            WriteLiteral("ction) {\r\n        console.log(\'submitForm \' + action);\r\n        altitude_popup.hide();\r\n\r\n        var hvalue = parseInt($(\'#altitude_form_value\').val()); //.attr(\'value\')\r\n        var alt = altitudeRound(hvalue);\r\n\r\n        autopilotSetAltitude(alt, action);       \r\n    }\r\n\r\n    function autopilotSetAltitude(alt, action) {\r\n        console.log(\'autopilotSetAltitude\',alt, action);\r\n\r\n        if (action == 0) sendXPSetValue(function_altitude_value.dataref, alt);\r\n\r\n        if (action == 1) sendXPCommandArray(function_altitude_value.commands_sync);\r\n\r\n        if (action == 2) {\r\n\r\n            if (stored_data[function_altitude_status.dataref] < function_altitude_status.on)\r\n                sendXPCommandArray(function_altitude_status.commands_on);\r\n\r\n            sendXPSetValue(function_altitude_value.dataref, alt);\r\n        }\r\n\r\n        if (action == 3) {\r\n            var curAlt = stored_data[\"sim/flightmodel/misc/h_ind\"];\r\n            var difAlt = alt - curAlt;\r\n            var vs = altitudeRound(difAlt / 2);\r\n\r\n");
            // altitudeRound floors to a multiple of 100, toward negative infinity: 12345 gives
            // 12300 and -150 gives -200. The step buttons read the field's live value, typed or
            // set by updateAltitudeForm, and an empty field counts as 0. With 12345 in the field,
            // +500 gives 12800. The same value is mirrored into #gotoXY_altitude.
            WriteLiteral("            console.log(curAlt, difAlt, vs);\r\n\r\n            sendXPSetValue(function_altitude_value.dataref, alt);\r\n\r\n            autopilotSetVS(vs);\r\n        }\r\n    }\r\n\r\n    function autopilotAltitudeToggle() {\r\n        sendXPCommandArray(function_altitude_status.commands_on);\r\n    }\r\n\r\n    function altitudeRound(alt) {\r\n        return Math.floor(alt / 100) * 100;\r\n    }\r\n\r\n    function updateAltitudeForm(value)\r\n    {\r\n        $('#altitude_form_value').attr('value', value);\r\n        $('#altitude_form_value').val(value);\r\n\r\n        $('#gotoXY_altitude').attr('value', value);\r\n        $('#gotoXY_altitude').val(value);\r\n    }\r\n\r\n    function plustAltitudeForm(inc) {\r\n        var alt = altitudeRound(parseInt($('#altitude_form_value').val()) || 0) + inc;\r\n\r\n        updateAltitudeForm(alt);        \r\n    }\r\n\r\n    function minustAltitudeForm(dec) {\r\n\r\n        var alt = altitudeRound(parseInt($('#altitude_form_value').val()) || 0) - dec;            \r\n\r\n        updateAltitudeForm(alt);        \r\n    }   \r\n</scrip");
            // Finishes the closing script tag begun in the previous write.
            WriteLiteral("t>\r\n");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Set through property injection when the page is activated. Html is the helper that
        /// builds the DevExtreme popup above.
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
        /// <summary>
        /// One runner per page instance, used by RunAsync to run the form's tag helpers.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
    }
}
#pragma warning restore 1591
