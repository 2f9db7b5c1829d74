#pragma warning disable 1591

namespace AspNetCore
{
    #line hidden
    using TModel = System.Object;
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
#line 2 "D:\Aviator\AviatorServer\Aviator\Views\Partials\_switchesPageCarouselPartial.cshtml"
    using DevExtreme.AspNet.Mvc;

#line default
#line hidden
#line 1 "D:\Aviator\AviatorServer\Aviator\Views\_ViewImports.cshtml"
    using Newtonsoft.Json;

#line default
#line hidden
#line 2 "D:\Aviator\AviatorServer\Aviator\Views\_ViewImports.cshtml"

#line default
#line hidden
#line 3 "D:\Aviator\AviatorServer\Aviator\Views\_ViewImports.cshtml"

#line default
#line hidden
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"2bea10cbe066f5d38e7ac073be0bdc8a8832fc6f", @"/Views/Partials/_switchesPageCarouselPartial.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"095dede6f9449b9ce42a3e4b3670c4079d494f60", @"/Views/_ViewImports.cshtml")]
    public class Views_Partials__switchesPageCarouselPartial : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
// Each placeholder id here must match a selector in the ready handler, e.g.
// switchSTROBEGplaceholder.
WriteLiteral("\r\n<div id=\"switches-panel\">\r\n    <br />\r\n    <div style=\"color:white\">\r\n        <div class=\"row nopadding\">\r\n            <div class=\"col-xs-1 text-center\">\r\n                <div class=\"instrument_label\">M.ALT</div>\r\n                <div id=\"switchALTplaceholder\"></div>\r\n            </div>\r\n\r\n            <div class=\"col-xs-1 text-center\">\r\n                <div class=\"instrument_label\">M.BAT</div>\r\n                <div id=\"switchBATplaceholder\"></div>\r\n            </div>\r\n\r\n            <div class=\"col-xs-1 text-center\">\r\n                <div class=\"instrument_label\">S.BAT</div>\r\n                <div id=\"switchSBATplaceholder\"></div>\r\n            </div>\r\n\r\n            <div class=\"col-xs-1 text-center\">\r\n                <div class=\"instrument_label\">AVIONICS</div>\r\n                <div id=\"switchAVIONICSplaceholder\"></div>\r\n            </div>\r\n\r\n            <div class=\"col-xs-1 text-center\">\r\n                <div class=\"instrument_label\">BEACON</div>\r\n                <div id=\"switchBEACONplaceholder\"></div>\r\n    ");
WriteLiteral(@"        </div>

            <div class=""col-xs-1 text-center"">
                <div class=""instrument_label"">LAND</div>
                <div id=""switchLANDINGplaceholder""></div>
            </div>

            <div class=""col-xs-1 text-center"">
                <div class=""instrument_label"">TAXI</div>
                <div id=""switchTAXIplaceholder""></div>
            </div>

            <div class=""col-xs-1 text-center"">
                <div class=""instrument_label"">NAV</div>
                <div id=""switchNAVplaceholder""></div>
            </div>

            <div class=""col-xs-1 text-center"">
                <div class=""instrument_label"">STROBE</div>
                <div id=""switchSTROBEGplaceholder""></div>
            </div>

            <div class=""col-xs-1 text-center"">
                <div class=""instrument_label"">FUEL-P</div>
                <div id=""switchFUELPplaceholder""></div>
            </div>

            <div class=""col-xs-1 text-center"">
                <div class=""i");
// This row has the full-panel-only class. START sends its command straight from onclick rather
// than through the change handler.
WriteLiteral(@"nstrument_label"">PITOT-H</div>
                <div id=""switchPITOTHplaceholder""></div>
            </div>

            <div class=""col-xs-1 text-center"">
                <div class=""instrument_label"">COCKPIT</div>
                <div id=""switchCOCKPITplaceholder""></div>
            </div>         
        </div>

        <div class=""row nopadding full-panel-only"">
            <div class=""col-sm-1 text-center"">
                <div class=""instrument_label"">MAGNT</div>
                <div id=""switchMAGNTplaceholder""></div>
            </div>

            <div class=""col-sm-1 text-center noselect"">
                <div class=""instrument_label"">START</div>
                <br />
                <br />
                <br />
                <br />
                <button class=""push--flat"" onclick=""sendXPCommand('sim/operation/auto_start');""></button>
            </div>

            <div class=""col-sm-1 text-center""><br /> </div>

            <div class=""col-sm-1 text-center"">
      ");
// The four dimmers run from 0 to 100 and are scaled to a 0 to 1 ratio when sent.
WriteLiteral(@"          <div class=""instrument_label"">AVIONICS</div>
                <div class=""panel-range-containter"">
                    <input type='range' class=""panel-range vertical-inv"" min='0' max='100' value='0' step=""1"" id=""dimm_avionics"" style=""margin: 7em 0; width:250px;"" />
                </div>
            </div>
            <div class=""col-sm-1 text-center"">
                <div class=""instrument_label"">PANELS</div>
                <div class=""panel-range-containter"">
                    <input type='range' class=""panel-range vertical-inv"" min='0' max='100' value='0' step=""1"" id=""dimm_panels"" style=""margin: 7em 0; width:250px;"" />
                </div>
            </div>

            <div class=""col-sm-1 text-center"">
                <div class=""instrument_label"">PEDESTAL</div>
                <div class=""panel-range-containter"">
                    <input type='range' class=""panel-range vertical-inv"" min='0' max='100' value='0' step=""1"" id=""dimm_pedestal"" style=""margin: 7em 0; width:250px");
WriteLiteral(@";"" />
                </div>
            </div>

            <div class=""col-sm-1 text-center"">
                <div class=""instrument_label"">INDICAT</div>
                <div class=""panel-range-containter"">
                    <input type='range' class=""panel-range vertical-inv"" min='0' max='100' value='0' step=""1"" id=""dimm_indicators"" style=""margin: 7em 0; width:250px;"" />
                </div>
            </div>

            <div class=""col-sm-1 text-center""><br /> </div>

            <div class=""col-xs-1 text-center"">
                <div class=""instrument_label"">SEATBELT</div>
                <div id=""switchSEATBELTplaceholder""></div>
            </div>

            <div class=""col-xs-1 text-center"">
                <div class=""instrument_label"">SMOKING</div>
                <div id=""switchSMOKINGplaceholder""></div>
            </div>
        </div>
    </div>
</div>

<script>
    $(document).ready(function () {
        $(""#switchALTplaceholder"").html($(""#switchTemplate"").re");
// Every switch starts checked regardless of the simulator's state, so the first toggle of each
// sends its off command. The Id given here is the case label in the change handler, including the
// spellings switchsSTROBE and switchsFUELP.
WriteLiteral(@"nder({ Id: ""switchALT"", Status: ""checked"" }));
        $(""#switchBATplaceholder"").html($(""#switchTemplate"").render({ Id: ""switchBAT"", Status: ""checked"" }));
        $(""#switchSBATplaceholder"").html($(""#switchTemplate"").render({ Id: ""switchSBAT"", Status: ""checked"" }));
        $(""#switchAVIONICSplaceholder"").html($(""#switchTemplate"").render({ Id: ""switchAVIONICS"", Status: ""checked"" }));
        $(""#switchNAVplaceholder"").html($(""#switchTemplate"").render({ Id: ""switchNAV"", Status: ""checked"" }));
        $(""#switchTAXIplaceholder"").html($(""#switchTemplate"").render({ Id: ""switchTAXI"", Status: ""checked"" }));
        $(""#switchLANDINGplaceholder"").html($(""#switchTemplate"").render({ Id: ""switchLANDING"", Status: ""checked"" }));
        $(""#switchSTROBEGplaceholder"").html($(""#switchTemplate"").render({ Id: ""switchsSTROBE"", Status: ""checked"" }));
        $(""#switchBEACONplaceholder"").html($(""#switchTemplate"").render({ Id: ""switchBEACON"", Status: ""checked"" }));
        $(""#switchFUELPplaceholder"").html($(""#switch");
// The change handler binds only to inputs already rendered, so it must follow all the render
// calls.
WriteLiteral(@"Template"").render({ Id: ""switchsFUELP"", Status: ""checked"" }));
        $(""#switchPITOTHplaceholder"").html($(""#switchTemplate"").render({ Id: ""switchPITOTH"", Status: ""checked"" }));        
        $(""#switchCOCKPITplaceholder"").html($(""#switchTemplate"").render({ Id: ""switchCOCKPIT"", Status: ""checked"" }));
        $(""#switchMAGNTplaceholder"").html($(""#switchTemplate"").render({ Id: ""switchMAGNT"", Status: ""checked"" }));

        $(""#switchSEATBELTplaceholder"").html($(""#switchTemplate"").render({ Id: ""switchSEATBELT"", Status: ""checked"" }));
        $(""#switchSMOKINGplaceholder"").html($(""#switchTemplate"").render({ Id: ""switchSMOKING"", Status: ""checked"" }));

        $('.switch input').change(function (p) {
            console.log(p);
            console.log(this);
                        
            var isOn = $(this).is(':checked');

            console.log(isOn);

            switch ($(this).attr('id')) {
                case ""switchALT"":
                    if (isOn) sendXPCommand('sim/electrica");
// Most switches send an on or off command. The case labels must stay in step with the Ids rendered
// above, and an id without a case sends nothing.
WriteLiteral("l/generator_1_on'); else sendXPCommand(\'sim/electrical/generator_1_off\');\r\n                    break;\r\n\r\n                case \"switchBAT\":\r\n                    if (isOn) sendXPCommand(\'sim/electrical/battery_1_on\'); else sendXPCommand(\'sim/electrical/battery_1_off\');\r\n                    break;\r\n\r\n                case \"switchSBAT\":\r\n                    if (isOn) sendXPCommand(\'sim/electrical/battery_2_on\'); else sendXPCommand(\'sim/electrical/battery_2_off\');\r\n                    break;\r\n\r\n                case \"switchAVIONICS\":\r\n                    if (isOn) sendXPCommand(\'sim/systems/avionics_on\'); else sendXPCommand(\'sim/systems/avionics_off\');\r\n                    break;\r\n\r\n                case \"switchNAV\":\r\n                    if (isOn) sendXPCommand(\'sim/lights/nav_lights_on\'); else sendXPCommand(\'sim/lights/nav_lights_off\');\r\n                    break;\r\n                case \"switchTAXI\":\r\n                    if (isOn) sendXPCommand(\'sim/lights/taxi_lights_on\'); else sendXPCommand(\'sim/lights/taxi_lights_");
WriteLiteral(@"off');
                    break;
                case ""switchLANDING"":
                    if (isOn) sendXPCommand('sim/lights/landing_lights_on'); else sendXPCommand('sim/lights/landing_lights_off');
                    break;
                case ""switchsSTROBE"":
                    if (isOn) sendXPCommand('sim/lights/strobe_lights_on'); else sendXPCommand('sim/lights/strobe_lights_off');
                    break;
                case ""switchBEACON"":
                    if (isOn) sendXPCommand('sim/lights/beacon_lights_on'); else sendXPCommand('sim/lights/beacon_lights_off');
                    break;

                case ""switchsFUELP"":
                    if (isOn) sendXPCommand('sim/fuel/fuel_pump_1_on'); else sendXPCommand('sim/fuel/fuel_pump_1_off');
                    break;
                case ""switchPITOTH"":
                    if (isOn) sendXPCommand('sim/ice/pitot_heat0_on'); else sendXPCommand('sim/ice/pitot_heat0_off');
                    break;
                case ""swi");
// COCKPIT, SEATBELT and SMOKING write 1 or 0 to a dataref instead of sending a command.
WriteLiteral(@"tchCOCKPIT"":
                    if (isOn) sendXPSetValue('sim/cockpit/electrical/cockpit_lights', 1); else sendXPSetValue('sim/cockpit/electrical/cockpit_lights', 0);
                    break;
                case ""switchMAGNT"":
                    if (isOn) sendXPCommand('sim/magnetos/magnetos_both'); else sendXPCommand('sim/magnetos/magnetos_off');
                    break;

                case ""switchSEATBELT"":
                    if (isOn) sendXPSetValue('sim/cockpit/switches/fasten_seat_belts', 1); else sendXPSetValue('sim/cockpit/switches/fasten_seat_belts', 0);
                    break;

                case ""switchSMOKING"":
                    if (isOn) sendXPSetValue('sim/cockpit/switches/no_smoking', 1); else sendXPSetValue('sim/cockpit/switches/no_smoking', 0);
                    break;


            }
        });

        $(document).on('input', '#dimm_panels', function () {
            //console.log($(this).val() / 100);

            sendXPSetValue(""sim/cockpit2/switch");
// These handlers are delegated from document, so they work whether or not the sliders exist yet.
// Array index by slider: panels [0], avionics [1], pedestal [2], indicators [3]. A slider at 75
// sends 0.75.
WriteLiteral(@"es/instrument_brightness_ratio[0]"", $(this).val() / 100);
        });

        $(document).on('input', '#dimm_avionics', function () {
            //console.log($(this).val() / 100);

            sendXPSetValue(""sim/cockpit2/switches/instrument_brightness_ratio[1]"", $(this).val() / 100);
        });

        $(document).on('input', '#dimm_pedestal', function () {
            //console.log($(this).val() / 100);

            sendXPSetValue(""sim/cockpit2/switches/instrument_brightness_ratio[2]"", $(this).val() / 100);
        });

        $(document).on('input', '#dimm_indicators', function () {
            //console.log($(this).val() / 100);

            sendXPSetValue(""sim/cockpit2/switches/instrument_brightness_ratio[3]"", $(this).val() / 100);
        });
    });
</script>

<script id=""switchTemplate"" type=""text/x-jsrender"">
    <span class=""switch"">
        <span class=""switch-border1"">
            <span class=""switch-border2"">
                <input id=""{{>Id}}"" type=""checkbox"" {{>");
// This template reads the top-level fields Id and Status, not item.*. Status is inserted as a bare
// attribute, so "checked" renders the box checked.
WriteLiteral(@"Status}} class=""aviswitch"" />
                <label for=""{{>Id}}""></label>
                <span class=""switch-top""></span>
                <span class=""switch-shadow""></span>
                <span class=""switch-handle""></span>
                <span class=""switch-handle-left""></span>
                <span class=""switch-handle-right""></span>
                <span class=""switch-handle-top""></span>
                <span class=""switch-handle-bottom""></span>
                <span class=""switch-handle-base""></span>
                <span class=""switch-led switch-led-green"">
                    <span class=""switch-led-border"">
                        <span class=""switch-led-light"">
                            <span class=""switch-led-glow""></span>
                        </span>
                    </span>
                </span>
                <span class=""switch-led switch-led-red"">
                    <span class=""switch-led-border"">
                        <span class=""switch-led-light"">
    ");
WriteLiteral("                        <span class=\"switch-led-glow\"></span>\r\n                        </span>\r\n                    </span>\r\n                </span>\r\n            </span>\r\n        </span>\r\n    </span>\r\n</script>\r\n\r\n");
        }
        #pragma warning restore 1998
        /// <summary>
        /// The Razor runtime sets these properties before ExecuteAsync runs. Nothing in this page
        /// reads them.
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
