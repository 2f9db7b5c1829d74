/*
 * Renders the autopilot control panel: a row of value displays and buttons, a row of indicator
 * strips, a row of mode buttons, and a script of toggle handlers. The page has no server-side
 * branching, so every request gets the same markup. Clicking a display opens its popup through a
 * show function, and clicking a mode button calls a toggle. Each toggle fetches its config item
 * once, when the script loads, through getActiveConfItem. It compares the value in stored_data
 * against the item's off value and then either sends the item's on or off command arrays or, when
 * the item has no commands_on, writes the on or off value straight to its dataref. The NAV, APPR
 * and REV toggles, and the off paths of AP and FD, update the shared ils_status and show it in
 * #display-ils.
 */
#pragma warning disable 1591

namespace AspNetCore
{
    #line hidden
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
#line 1 "D:\VELVERO\Aviator\AviatorServer\Views\_ViewImports.cshtml"
using AviatorServer;

#line default
#line hidden
#line 2 "D:\VELVERO\Aviator\AviatorServer\Views\_ViewImports.cshtml"
using Aviator.Models;

#line default
#line hidden
    /// <summary>
    /// Records SHA1 checksums of this partial's view source and the shared imports file that this
    /// page class belongs to.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"1d368ec75f1d3d0a0027463820ec0ad65977e68d", @"/Views/Partials/_autopilotPartial.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"095dede6f9449b9ce42a3e4b3670c4079d494f60", @"/Views/_ViewImports.cshtml")]
    public class Views_Partials__autopilotPartial : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        /// <summary>
        /// The markup is written in chunks back to back, so a word split across two writes, such as
        /// a handler name, reaches the browser whole. Any edit must keep the pieces of that word
        /// together.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // The display ids are looked up by scripts. For example, the altitude popup's script
            // attaches its mouse-wheel handler to #display-alt, and the toggles below write into
            // #display-ils, so these ids must not change. The ILS display has no click handler and
            // shows only what the toggles put there.
            WriteLiteral(@"<div class=""row"">
    <div class=""panel-column plane noselect"">
        <div class=""row nopadding"">
            <div class=""col-sm-1 nopadding"" center-block text-center>
                <div class=""panel-display"" onclick=""showHsiSourceForm();"">
                    <p id=""display-nav"" class=""instrument_text"">---</p>
                </div>
            </div>

            <div class=""col-sm-1 nopadding"" center-block text-center>
                <div class=""panel-display"" onclick=""showCrsForm();"">
                    <p id=""display-crs"" class=""instrument_text"">---</p>
                </div>
            </div>

            <div class=""col-sm-1 nopadding"" center-block text-center>
                <div class=""panel-display"">
                    <p id=""display-ils"" class=""instrument_text"">---</p>
                </div>
            </div>

            <div class=""col-sm-1 nopadding"" center-block text-center>                
                <a class=""panel-button plane ind_REVBC"" onclick=""autopilo");
            // REV calls autopilotREVToggle, which switches back course and writes REV or --- to
            // the ILS display.
            WriteLiteral(@"tREVToggle();"">REV</a>
            </div>
                       
            <div class=""col-sm-1 nopadding"" center-block text-center>
                <div class=""panel-display"" onclick=""showHeadingForm();"">
                    <p id=""display-hdg"" class=""instrument_text"">---</p>
                </div>
            </div>

            <div class=""col-sm-1 nopadding"" center-block text-center>
                <div class=""panel-display"" onclick=""showAltitudeForm();"">
                    <p id=""display-alt"" class=""instrument_text"" style=""width:90px;"">-----</p>
                </div>
            </div>

            <div class=""col-sm-1 nopadding"" center-block text-center>
                <div class=""panel-display"" onclick=""showvsForm();"">
                    <p id=""display-vs"" class=""instrument_text"" style=""width:90px;"">-----</p>
                </div>
            </div>

            <div class=""col-sm-1 nopadding"" center-block text-center>
                <div class=""panel-display"" onclick=""s");
            // ATC, PAUSE and CHR skip the config lookup and send a fixed simulator command by name
            // through sendXPCommand.
            WriteLiteral(@"howiasForm();"">
                    <p id=""display-flc"" class=""instrument_text"">---</p>
                </div>
            </div>

            <div class=""col-sm-1 nopadding"" center-block text-center>
                <a class=""panel-button plane ind_ATHR"" onclick=""autopilotATHRToggle();"">ATHR</a>
            </div>

            <div class=""col-sm-1 nopadding"" center-block text-center>                
                <a class=""panel-button alt plane"" onclick=""sendXPCommand('sim/operation/contact_atc');"">ATC</a>
            </div>
            <div class=""col-sm-1 nopadding"" center-block text-center>
                <a class=""panel-button alt plane ind_PAUSE"" onclick=""sendXPCommand('sim/operation/pause_toggle');"">PAUSE</a>
            </div>
            <div class=""col-sm-1 nopadding"" center-block text-center>
                <a class=""panel-button alt plane"" onclick=""showViewOptionsForm();"">QVIEW</a>
            </div>
        </div>
        <div class=""row nopadding"">
            <div class");
            // The second row is indicator strips. Each carries the same ind_ class as its button,
            // for example ind_ALT on both the ALT strip and the ALT button, so styling keyed on
            // that class can light both together. The APPR strip carries both ind_APPR and
            // ind_REVBC, so approach and back course share one strip.
            WriteLiteral(@"=""col-sm-1 nopadding"" center-block text-center>
                <div class=""panel-indicator ind_AP"" style=""height:20px;""></div>
            </div>
            <div class=""col-sm-1 nopadding"" center-block text-center>
                <div class=""panel-indicator ind_FD"" style=""height:20px;""></div>
            </div>
            <div class=""col-sm-1 nopadding"">
                <div class=""panel-indicator ind_NAV"" style=""height:20px;""></div>
            </div>
            <div class=""col-sm-1 nopadding"">
                <div class=""panel-indicator ind_APPR ind_REVBC"" style=""height:20px;""></div>
            </div>
            <div class=""col-sm-1 nopadding"">
                <div class=""panel-indicator ind_HDG"" style=""height:20px;""></div>
            </div>
            <div class=""col-sm-1 nopadding"">
                <div class=""panel-indicator ind_ALT"" style=""height:20px;""></div>
            </div>
            <div class=""col-sm-1 nopadding"">
                <div class=""panel-indicator ind_VS"" s");
            // The third row holds the mode buttons. Each one calls its toggle function, and the
            // MAP and SIM buttons open option popups.
            WriteLiteral(@"tyle=""height:20px;""></div>
            </div>
            <div class=""col-sm-1 nopadding"">
                <div class=""panel-indicator ind_IAS"" style=""height:20px;""></div>
            </div>
            <div class=""col-sm-1 nopadding"">
                <div class=""panel-indicator ind_YD"" style=""height:20px;""></div>
            </div>
        </div>
        <div class=""row nopadding"">

            <div class=""col-sm-1 nopadding"" center-block text-center>
                <a class=""panel-button plane ind_AP"" onclick=""autopilotAPToggle();"">AP</a>
            </div>

            <div class=""col-sm-1 nopadding"" center-block text-center>
                <a class=""panel-button plane ind_FD"" onclick=""autopilotFDToggle();"">FD</a>
            </div>

            <div class=""col-sm-1 nopadding"" center-block text-center>
                <a class=""panel-button plane ind_NAV"" onclick=""autopilotNAVToggle();"">NAV</a>
            </div>

            <div class=""col-sm-1 nopadding"" center-block text-center");
            WriteLiteral(@">
                <a class=""panel-button plane ind_APPR"" onclick=""autopilotAPPRToggle();"">APPR</a>
            </div>

            <div class=""col-sm-1 nopadding"" center-block text-center>
                <a class=""panel-button plane ind_HDG"" onclick=""autopilotHeadingToggle();"">HDG</a>
            </div>

            <div class=""col-sm-1 nopadding"" center-block text-center>
                <a class=""panel-button plane ind_ALT"" onclick=""autopilotAltitudeToggle();"">ALT</a>
            </div>

            <div class=""col-sm-1 nopadding"" center-block text-center>
                <a class=""panel-button plane ind_VS"" onclick=""autopilotVSToggle();"">VS</a>
            </div>

            <div class=""col-sm-1 nopadding"" center-block text-center>
                <a class=""panel-button plane ind_IAS"" onclick=""autopilotIASToggle();"">FLC/IAS</a>
            </div>

            <div class=""col-sm-1 nopadding"" center-block text-center>
                <a class=""panel-button plane ind_YD"" onclick=""autopi");
            // Config items are fetched once, when the script loads. Each toggle then reads
            // dataref, on, off and, where present, commands_on and commands_off from its item.
            WriteLiteral(@"lotYDToggle();"">YD</a>
            </div>

            <div class=""col-sm-1 nopadding"" center-block text-center>
                <a class=""panel-button alt plane"" onclick=""showMapOptionsForm();"">MAP</a>
            </div>

            <div class=""col-sm-1 nopadding"" center-block text-center>
                <a class=""panel-button alt plane"" onclick=""sendXPCommand('sim/instruments/timer_cycle');"">CHR</a>
            </div>

            <div class=""col-sm-1 nopadding"" center-block text-center>
                <a class=""panel-button alt plane"" onclick=""showSimOptionsForm();"">SIM</a>
            </div>
        </div>       
    </div>
</div>

<script>
    var function_ap_status = getActiveConfItem(""autopilot/ap"");
    var function_fd_status = getActiveConfItem(""autopilot/fd"");
    var function_yd_status = getActiveConfItem(""autopilot/yd"");

    var function_nav_status = getActiveConfItem(""autopilot/nav"");
    var function_appr_status = getActiveConfItem(""autopilot/approach_status"");
    v");
            // Any stored value other than off counts as on and leads to the off branch. With off
            // at 0, a value of 0 turns AP on, and 1 or 2 both turn it off. Only the off path
            // resets ils_status to ---. Either way the ILS display is rewritten, so turning AP on
            // shows whatever ils_status already holds.
            WriteLiteral(@"ar function_rev_status = getActiveConfItem(""autopilot/backcourse_status"");
    var function_athr_status = getActiveConfItem(""autopilot/autothrottle"");

    function autopilotAPToggle() {
        //sendXPCommandArray(function_ap_status.commands_on);

        if (function_ap_status.commands_on) {
            if (stored_data[function_ap_status.dataref] == function_ap_status.off) {
                sendXPCommandArray(function_ap_status.commands_on);
            }
            else {
                sendXPCommandArray(function_ap_status.commands_off);
                ils_status = ""---"";
            }           
        }
        else {
            if (stored_data[function_ap_status.dataref] == function_ap_status.off) {
                sendXPSetValue(function_ap_status.dataref, function_ap_status.on);
            }
            else {
                sendXPSetValue(function_ap_status.dataref, function_ap_status.off);
                ils_status = ""---"";
            }
        }

        $('#disp");
            // FD follows the same rule as AP: it sends commands or sets the dataref to match the
            // item, and it clears ils_status only when turning off.
            WriteLiteral(@"lay-ils').text(ils_status);//Temp indication  
    }

    function autopilotFDToggle() {
        //Move this logic to other toggles.        

        if (function_fd_status.commands_on) {
            if (stored_data[function_fd_status.dataref] == function_fd_status.off) {
                sendXPCommandArray(function_fd_status.commands_on);
            }
            else {
                sendXPCommandArray(function_fd_status.commands_off);
                ils_status = ""---"";
            }
        }
        else {
            if (stored_data[function_fd_status.dataref] == function_fd_status.off) {
                sendXPSetValue(function_fd_status.dataref, function_fd_status.on);
            }
            else {
                sendXPSetValue(function_fd_status.dataref, function_fd_status.off);
                ils_status = ""---"";
            }
        }

        $('#display-ils').text(ils_status);//Temp indication  
    }

    function autopilotYDToggle() {
        sendXPCommandArray");
            // YD does not check the current state. Each click sends commands_on and never falls
            // back to setting the dataref. NAV sets ils_status to NAV when turning on and to ---
            // when turning off.
            WriteLiteral(@"(function_yd_status.commands_on);
    }

    function autopilotNAVToggle() {
        //sendXPCommandArray(function_nav_status.commands_on);                                     

        if (function_nav_status.commands_on) {
            if (stored_data[function_nav_status.dataref] == function_nav_status.off) {
                sendXPCommandArray(function_nav_status.commands_on);
                ils_status = ""NAV"";
            }
            else {
                sendXPCommandArray(function_nav_status.commands_off);
                ils_status = ""---"";
            }
        }
        else {
            if (stored_data[function_nav_status.dataref] == function_nav_status.off) {
                sendXPSetValue(function_nav_status.dataref, function_nav_status.on);
                ils_status = ""NAV"";
            }
            else {
                sendXPSetValue(function_nav_status.dataref, function_nav_status.off);
                ils_status = ""---"";
            }
        }

        $('#di");
            // APPR uses the same rule and shows APP when it turns on. All three modes write the
            // one ILS display, so the latest toggle wins: with NAV on and then APPR on it shows
            // APP, and turning NAV off then shows --- even while APPR stays on.
            WriteLiteral(@"splay-ils').text(ils_status);//Temp indication  
    }

    /*function autopilotAPPRToggle() {
        sendXPCommandArray(function_appr_status.commands_on);
    }*/

    function autopilotAPPRToggle() {
        //sendXPCommandArray(function_appr_status.commands_on);                     

        if (function_appr_status.commands_on) {
            if (stored_data[function_appr_status.dataref] == function_appr_status.off) {
                sendXPCommandArray(function_appr_status.commands_on);
                ils_status = ""APP"";
            }
            else {
                sendXPCommandArray(function_appr_status.commands_off);
                ils_status = ""---"";
            }
        }
        else {
            if (stored_data[function_appr_status.dataref] == function_appr_status.off) {
                sendXPSetValue(function_appr_status.dataref, function_appr_status.on);
                ils_status = ""APP"";
            }
            else {
                sendXPSetValue(function_ap");
            // REV follows the same rule and shows REV when turning on and --- when turning off, on
            // both the command path and the dataref path.
            WriteLiteral(@"pr_status.dataref, function_appr_status.off);
                ils_status = ""---"";
            }
        }

        $('#display-ils').text(ils_status);//Temp indication  
    }

    /*function autopilotREVToggle() {
        sendXPCommandArray(function_rev_status.commands_on);
    }*/

    function autopilotREVToggle() {
        //sendXPCommandArray(function_ap_status.commands_on);
             
        
        if (function_rev_status.commands_on) {
            if (stored_data[function_rev_status.dataref] == function_rev_status.off) {
                sendXPCommandArray(function_rev_status.commands_on);
                ils_status = ""REV"";
            }
            else {
                sendXPCommandArray(function_rev_status.commands_off);
                ils_status = ""---"";
            }
        }
        else {
            if (stored_data[function_rev_status.dataref] == function_rev_status.off) {
                sendXPSetValue(function_rev_status.dataref, function_rev_status.on);
");
            // ATHR uses the same on/off rule but leaves ils_status, which belongs to the NAV, APP
            // and REV modes, as it is.
            WriteLiteral(@"                ils_status = ""REV"";
            }
            else {
                sendXPSetValue(function_rev_status.dataref, function_rev_status.off);
                ils_status = ""---"";
            }
        }

        $('#display-ils').text(ils_status);//Temp indication
    }

    function autopilotATHRToggle() {
        //sendXPCommandArray(function_athr_status.commands_on);

        if (function_athr_status.commands_on) {
            if (stored_data[function_athr_status.dataref] == function_athr_status.off) {
                sendXPCommandArray(function_athr_status.commands_on);
                //ils_status = ""REV"";
            }
            else {
                sendXPCommandArray(function_athr_status.commands_off);
                //ils_status = ""---"";
            }
        }
        else {
            if (stored_data[function_athr_status.dataref] == function_athr_status.off) {
                sendXPSetValue(function_athr_status.dataref, function_athr_status.on);
             ");
            // Ends the ATHR dataref path, which writes the off value and leaves the ILS display as
            // it is, and closes the script.
            WriteLiteral("   //ils_status = \"REV\";\r\n            }\r\n            else {\r\n                sendXPSetValue(function_athr_status.dataref, function_athr_status.off);\r\n                //ils_status = \"---\";\r\n            }\r\n        }\r\n    }\r\n</script>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Set through property injection when the page is activated. None of these are read by
        /// this page's output.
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
