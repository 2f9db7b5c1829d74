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
    #line 1 "D:\Xamarin\XPlane\aviatorserver-aircraft7\AviatorServer\Views\_ViewImports.cshtml"
    using AviatorServer;

    #line default
    #line hidden
    #line 2 "D:\Xamarin\XPlane\aviatorserver-aircraft7\AviatorServer\Views\_ViewImports.cshtml"

    #line default
    #line hidden
    #line 1 "D:\Xamarin\XPlane\aviatorserver-aircraft7\AviatorServer\Views\Partials\_PRO_switchesPagePartial_multitab.cshtml"
    using XPlaneConnector;

    #line default
    #line hidden
    using Microsoft.AspNetCore.Html;
    using Microsoft.AspNetCore.Razor;
    using Microsoft.AspNetCore.Razor.Runtime.TagHelpers;
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"783dea8f3bb4dc271874a38fb84e11649ac13847", @"/Views/Partials/_PRO_switchesPagePartial_multitab.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"095dede6f9449b9ce42a3e4b3670c4079d494f60", @"/Views/_ViewImports.cshtml")]
    public class Views_Partials__PRO_switchesPagePartial_multitab : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        /// <summary>
        /// The only server value written is activeSwitches, serialized once per render. Everything
        /// else is fixed text, so a change to that list reaches the page only when the partial is
        /// rendered again.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // The unscoped .nav-tabs .nav-item.show selector in the active-tab rule styles every
            // tab strip on the page, not only this panel. The #miniswitches-container rule cancels
            // the 86vh pane height when this panel sits inside that container.
            WriteLiteral("<style>\r\n    #switches-panel .nav-tabs {\r\n        border-bottom: 1px solid coral !important;\r\n    }\r\n\r\n    #switches-panel .nav-tabs .nav-link {\r\n        border: 0px !important;\r\n        border-top-left-radius: 0px !important;\r\n        border-top-right-radius: 0px !important;\r\n    }\r\n\r\n    #switches-panel .nav-link {        \r\n        padding: 0.2rem 1rem;\r\n    }\r\n\r\n    #switches-panel .nav-tabs .nav-link.active, .nav-tabs .nav-item.show .nav-link {\r\n        color: #2a2a2a !important;\r\n        background-color: coral !important;\r\n    }\r\n\r\n    #switches-panel a {\r\n        color: lightgray !important;\r\n        font-size: small !important;\r\n    }\r\n\r\n    #switches-panel .tab-content > .tab-pane {        \r\n        min-height: 86vh !important;\r\n    }\r\n\r\n    #miniswitches-container #switches-panel .tab-content > .tab-pane {\r\n        min-height: 0 !important;\r\n    }\r\n\r\n    .eye_viewer {\r\n        position: fixed;\r\n        /*left: 50%;*/\r\n        bottom: 0;\r\n        /*transform: translate(-50%, -50%);*/\r\n        /*margin: 0 auto;*/\r\n        color: coral;      \r\n        width: 100%;\r\n        cursor: pointer;\r\n    }\r\n</style>\r\n\r\n<div id=\"switches-panel\">\r\n    <!-- Nav tabs -->\r\n    <ul id=\"switch-navs\" class=\"nav nav-tabs\">\r\n      \r\n    </ul>\r\n\r\n    <!-- Tab panes -->\r\n    <div id=\"switch-panes\" class=\"tab-content\">\r\n\r\n    </div>\r\n</div>\r\n\r\n<script>\r\n    var aviator_custom_switches = [];\r\n    var loaded_data = ");
            // Html.Raw keeps the JSON from being HTML-encoded, so it lands as a JavaScript array
            // literal, e.g. [{"type":"switch",...}].
            Write(Html.Raw(Json.Serialize(XPInterface.activeSwitches)));
            // Redeclaring loaded_data with var and no value keeps the array assigned just above.
            WriteLiteral(@";

    var loaded_data;
    var knobs = [];
    var switch_tabs = [];

    $(document).ready(function () {
        loadSwitchPanel();
    });

    function loadSwitchPanel(panelId = """") {
        //var url = '");
            // This URL is written only inside a script comment, so the page fetches nothing with
            // it.
            Write(Url.Action("SwitchesData", "Data", new { pagge = "VARID"}));
            // Tabs are created in the order each tab_name is first seen. The first becomes active
            // and later panes start hidden with fade. A repeated name reuses the existing tab.
            WriteLiteral(@"';

        //url = url.replace(""VARID"", panelId);

        //$.get(url, function (data) {
            //loaded_data = data;

            $.each(loaded_data, function (index, item) {
                if (item.tab_name) {
                    if (switch_tabs.indexOf(item.tab_name) < 0) {
                        switch_tabs.push(item.tab_name)
                        
                        //console.log(item.tab_name, item);

                        var navtag = ""active"";
                        var panetag = ""active"";

                        if (switch_tabs.length > 1) {
                            navtag = """";
                            panetag = ""fade"";
                        }

                        $('#switch-navs').append('<li class=""nav-item""><a class=""nav-link ' + navtag + '"" data-toggle=""tab"" href=""#switch-tab-' + item.tab_name.replace(/ /g,""_"") + '"">' + item.tab_name + '</a></li>');
                        $('#switch-panes').append('<div class=""tab-pane ' + panetag + '"" id=""");
            // Spaces in tab_name become underscores in element ids, e.g. "Over Head" gives
            // switch-tab-Over_Head and switch-panel-Over_Head. No other character is changed, and
            // the eye icon passes the unaltered name. With no named tabs, one pane with id
            // switch-panel is used and the tab strip is hidden. Slots are numbered from 1, so slot
            // i holds loaded_data[i - 1].
            WriteLiteral("switch-tab-\' + item.tab_name.replace(/ /g, \"_\") + \'\"><br /><div id=\"switch-panel-\' + item.tab_name.replace(/ /g, \"_\") + \'\" class=\"row\"></div><div class=\"eye_viewer text-center full-panel-only\"><hr /><i class=\"fa fa-eye fa-2x\" onclick=\"eyeclicked(\\\'\' + item.tab_name + \'\\\');\"></i></div>\');\r\n                    }\r\n                }\r\n            });\r\n\r\n            if (switch_tabs.length == 0) {\r\n                $(\'#switch-panes\').append(\'<div class=\"tab-pane active\" ><br /><div id=\"switch-panel\" class=\"row\"></div></div>\');\r\n                $(\'#switch-navs\').hide();\r\n            }\r\n\r\n            var i;\r\n            for (i = 1; i <= loaded_data.length; i++) {\r\n\r\n                var cls = \"col-sm-1\";\r\n\r\n                if (loaded_data[i - 1].type == \"slider\") cls = \"col-1\";\r\n                if (loaded_data[i - 1].type == \"button\") cls = \"col-1\";\r\n\r\n                var panel = \'#switch-panel\';\r\n                if (switch_tabs.length > 0) panel = \'#switch-panel-\' + loaded_data[i - 1].tab_name.replace(/ /g, \"_\");\r\n\r\n                console.log(panel);\r\n\r\n              ");
            // id and placeholder follow the same 1-based numbering as the slots, e.g. index 0 gets
            // switch1 in slot1; the handlers below find items by this id. An inverted value of 1
            // or more becomes the "-inv" suffix on the slider's vertical class. For the types that
            // test item.dataref.length, the item must carry a dataref string, possibly empty; an
            // empty one keeps it out of aviator_custom_switches.
            WriteLiteral("  $(panel).append(\'<div id=\"slot\' + i + \'\" class=\"\' + cls + \' text-center \' + loaded_data[i-1].class + \'\"></div>\');\r\n            }\r\n\r\n            $.each(loaded_data, function (index, item) {\r\n                item.id = \"switch\" + (index + 1);\r\n                item.placeholder = \"slot\" + (index + 1);\r\n\r\n                if (item.inverted >= 1) item.inverted = \"-inv\"; else item.inverted = \"\";\r\n                if (!item.title) item.title = \"\";\r\n                if (!item.header) item.header = \"\";\r\n                if (!item.footer) item.footer = \"\";\r\n\r\n                switch (item.type) {\r\n                    case \"none\":\r\n                        $(\"#\" + item.placeholder).html($(\"#noneTemplate\").render({ item }));\r\n                        break;\r\n\r\n                    case \"switch\":\r\n\r\n                        if (!item.size) item.size = 8;\r\n\r\n\r\n                        $(\"#\" + item.placeholder).html($(\"#switchTemplate\").render({ item }));\r\n\r\n                        if ");
            WriteLiteral("(item.dataref.length > 0) aviator_custom_switches.push(item.dataref);\r\n                        break;\r\n\r\n                    case \"slider\":\r\n                        if (!item.size) item.size = 175;\r\n                        if (!item.div) item.div = 1;\r\n\r\n                        $(\"#\" + item.placeholder).html($(\"#sliderTemplate\").render({ item }));\r\n\r\n                        if (item.dataref.length > 0) aviator_custom_switches.push(item.dataref);\r\n                        break;\r\n\r\n                    case \"push\":\r\n                        $(\"#\" + item.placeholder).html($(\"#pushTemplate\").render({ item }));\r\n\r\n                        break;\r\n\r\n                    case \"button\":\r\n\r\n\r\n                        if (!item.top) item.top = 15;\r\n\r\n                        $(\"#\" + item.placeholder).html($(\"#buttonTemplate\").render({ item }));\r\n\r\n                        if (item.dataref.length > 0) aviator_custom_switches.push(item.dataref);\r\n                        break;\r\n\r\n           ");
            // The template is chosen by type name, so knob and dimmer need knobTemplate and
            // dimmerTemplate. Because the defaults use !, a preval or dir of 0 is also replaced by
            // -1. The Knob is built only after the template is in the DOM, since getElementById
            // needs the rendered input. It is kept in knobs by id so proSwitchHandler can move it.
            WriteLiteral("         case \"knob\":\r\n                    case \"dimmer\":\r\n                        if (!item.size) item.size = 100;\r\n                        if (!item.top) item.top = 15;\r\n                        if (!item.div) item.div = 1;\r\n\r\n                        if (!item.preval) item.preval = -1;\r\n                        if (!item.dir) item.dir = -1;\r\n                        if (!item.updating) item.updating = false;\r\n\r\n                        if (typeof item.angleOffset == \"undefined\") item.angleOffset = item.type == \"dimmer\" ? 220 : 270;\r\n                        if (typeof item.angleRange == \"undefined\") item.angleRange = item.type == \"dimmer\" ? 280 : 180;\r\n\r\n                        $(\"#\" + item.placeholder).html($(\"#\" + item.type + \"Template\").render({ item }));\r\n                        //$(\"#\" + item.placeholder).html($(\"#dimmerTemplate\").render({ item }));\r\n\r\n                        var knob = new Knob(document.getElementById(item.id), new Ui.P1());\r\n      ");
            // When values is given, the knob position is an index into it, e.g. values [0, 0.5, 1]
            // at position 2 sends 1. dir compares that value with the previous one: 1 up, -1 down,
            // 0 unchanged. While updating is set, proSwitchHandler moved the knob and nothing is
            // sent back.
            WriteLiteral(@"                  knob.update(0);

                        knobs[item.id] = knob;

                        if (item.type == ""dimmer"") $(""#"" + item.id).parent().find("".scale"").hide();

                        document.getElementById(item.id).addEventListener('change', function () {
                            //console.log(this.value);

                            var val = this.value;
                            if (item.values && item.values.length) val = item.values[this.value];

                            //console.log(this.value, item.values, item.values[this.value]);

                            if (item.preval < val) item.dir = 1;
                            if (item.preval == val) item.dir = 0;
                            if (item.preval > val) item.dir = -1;

                            if (!item.updating) {


                                //console.log(val, item.preval, item.dir);

                      ");
            // A dir of 0 sends no commands. The value sent is divided by div, e.g. position 35
            // with div 10 sends 3.5.
            WriteLiteral(@"          if (item.dir == 1 && item.commands_up && item.commands_up.length > 0) {
                                    $.each(item.commands_up, function (index, command) {
                                        sendXPCommand(command);
                                    });
                                }

                                if (item.dir == -1 && item.commands_down && item.commands_down.length > 0) {
                                    $.each(item.commands_down, function (index, command) {
                                        sendXPCommand(command);
                                    });
                                }

                                //if (item.dir == 1) sendXPCommand(""KA350/cmd/ohPanel/wiperInc"")
                                //if (item.dir == -1) sendXPCommand(""KA350/cmd/ohPanel/wiperDec"")

                                sendXPSetValue(item.dataref, val / item.div);  //val DONT use this.value here!
                   ");
            // preval is updated even during an update from the simulator, so the next user turn is
            // compared with the displayed value.
            WriteLiteral(@"         }

                            item.preval = val;
                        })

                        if (item.dataref.length > 0) aviator_custom_switches.push(item.dataref);
                        break;

                    /*case ""dimmer"":
                        if (!item.size) item.size = 100;
                        if (!item.top) item.top = 15;
                        if (!item.div) item.div = 1;

                        $(""#"" + item.placeholder).html($(""#dimmerTemplate"").render({ item }));

                        var knob = new Knob(document.getElementById(item.id), new Ui.P1());
                        knob.update(0);

                        knobs[item.id] = knob;

                        $(""#"" + item.id).parent().find("".scale"").hide();

                        document.getElementById(item.id).addEventListener('change', function () {
                            //console.log(this.value);
                            sendXPSetValue(item.dataref, this.");
            // The handlers below bind only to elements present at this point, so they must run
            // after every template has been rendered. Each looks up its item by element id and
            // uses the first match; ids are unique because they come from the index. A panel
            // button counts as on while it has the enabled class, so a click asks for the opposite
            // state, whereas a switch input passes its checked state directly. switchStatusChanged
            // sends the command list first, then the datarefs list, then the item's own dataref
            // with on or off. Inside the datarefs loops, item is the list entry with its own
            // dataref and value, not the control.
            WriteLiteral(@"value / item.div);
                        })

                        if (item.dataref.length > 0) aviator_custom_switches.push(item.dataref);
                        break;*/

                    case ""display"":
                        $(""#"" + item.placeholder).html($(""#displayTemplate"").render({ item }));
                        if (item.dataref.length > 0) aviator_custom_switches.push(item.dataref);
                        break;
                }
            });

            $('.switch input').change(function (p) {
                var _this = this;
                var items = jQuery.grep(loaded_data, function (a) {
                    return a.id == _this.id;
                });

                if (items.length) {
                    var item = items[0];

                    var isOn = $(this).is(':checked');
                    //console.log(isOn);

                    switchStatusChanged(isOn, item);
                }
            });

            $('.panel-range.switches').on('input', function () {
                //console.log(this);

                var _this = this;
                var items = jQuery.grep(loaded_data, function (a) {
                    return a.id == _this.id;
                });

                if (items.length) {
                    var item = items[0];

                    //console.log(""panel-range "" + $(_this).val());

                    sendXPSetValue(item.dataref, $(_this).val() / item.div);
                }

            });

            $('.push--flat.switches').on('click', function () {
                var _this = this;
                var items = jQuery.grep(loaded_data, function (a) {
                    return a.id == _this.id;
                });

                if (items.length) {
                    var item = items[0];
                    sendXPCommand(item.command);
                }
            });

            $('.panel-button.switches').on('click', function () {
                var _this = this;
                var items = jQuery.grep(loaded_data, function (a) {
                    return a.id == _this.id;
                });

                if (items.length) {
                    var item = items[0];

                    var isOn = $(this).hasClass('enabled'); //DIFFERENT logicfrom switch
                    console.log(isOn);

                    switchStatusChanged(!isOn, item); //! inverted logic from switch
                }
            });
        //});
    }

    function switchStatusChanged(status, item) {
        if (status) {
            if (item.commands_on && item.commands_on.length > 0) {
                $.each(item.commands_on, function (index, command) {
                    sendXPCommand(command);
                });
            }

            if (item.datarefs_on && item.datarefs_on.length > 0) {
                $.each(item.datarefs_on, function (index, item) {
                    sendXPSetValue(item.dataref, item.value);
                });
            }

            if (item.dataref && item.dataref.length > 0) {
                sendXPSetValue(item.dataref, item.on);
            }
        }
        else {
            if (item.commands_off && item.commands_off.length > 0) {
                $.each(item.commands_off, function (index, command) {
                    sendXPCommand(command);
                });
            }

            if (item.datarefs_off && item.datarefs_off.length > 0) {
                $.each(item.datarefs_off, function (index, item) {
                    sendXPSetValue(item.dataref, item.value);
                });
            }

            if (item.dataref && item.dataref.length > 0) {
                sendXPSetValue(item.dataref, item.off);
            }
        }
    }

    function proSwitchHandler(dato) {
        console.log(""proSwitchHandler"", dato);

        var items = jQuery.grep(loaded_data, function (a) {
            return a.dataref == dato.DataRef;
        });

        if (items.length) {
            var item = items[0];

            //console.log(""proSwitchHandler item"", item);

            switch (item.type)
            {
                case ""switch"":

                    $('#' + item.id).prop('checked', dato.Value == item.on);
                    break;

                case ""slider"":

                    $('#' + item.id).val(dato.Value * item.div);
   ");
            // proSwitchHandler updates only the first control bound to dato.DataRef. The slider
            // reverses the division, e.g. 3.5 with div 10 moves it to 35. A button whose value
            // matches neither on nor off is left as it is.
            WriteLiteral(@"                 break;

                case ""button"":

                    if (dato.Value == item.on) {
                        $(""#"" + item.id).addClass('enabled');
                        $(""#"" + item.id).text(item.caption_on);
                    }


                    if (dato.Value == item.off) {
                        $(""#"" + item.id).removeClass('enabled');
                        $(""#"" + item.id).text(item.caption_off);
                    }

                    break;

                case ""knob"":
                case ""dimmer"":

                    console.log(""proSwitchHandler knob"", item, dato);

                    var val = dato.Value * item.div;

                    if (item.values && item.values.length) {
                        //Some knobs like the 390 Premier IA BLEED are not returning accurate values, may vary, so I have to find the closets
                        val = item.values.reduce(function (prev, curr) {
                            return (Math.abs(curr - val) < Math.abs(prev - val) ? curr : prev");
            // With values, the nearest entry wins and its index becomes the knob position, e.g.
            // values [0, 0.5, 1] and 0.48 give 0.5 and position 1; on a tie the earlier entry is
            // kept. Without values, the position is Value times div. updating stays true for 100
            // ms so the change event raised by update does not send the value back. A display gets
            // dato.Value unscaled.
            WriteLiteral(@");
                        });

                        console.log(""CLOSETS"", val);


                        val = item.values.indexOf(val);

                        console.log(""VAL"", val, item.values);                                                
                    }

                    item.updating = true;
                    knobs[item.id].update(val);

                    setTimeout(function () {
                        item.updating = false;
                    }, 100);


                    break;
                case ""display"":
                    console.log(""display"", item, dato.Value);

                    $('#' + item.id).val(dato.Value);
                    break;
            }
        }
    }

    function eyeclicked(tabname) {
        //console.log(""eyeclicked"", tabname);

        sendXP_PLANEVIEW(tabname);
    }
</script>

<script id=""noneTemplate"" type=""text/x-jsrender"">
    <div style=""min-width:85px;""></div>
</script>

<script id=""switchTemplate"" type=""text/x-jsrender"">
    <div class=""instrument_label"">{{>item.title}}</div>
    <div>
        <span class=""switch"" style=""font-size:{{>item.size}}px;"">
            <span class=""switch-border1"">
                <span class=""switch-border2"">
                    <input id=""{{>item.id}}"" type=""checkbox"" {{>item.status}} class=""aviswitch"" />
                    <label for=""{{>item.id}}""></label>
                    <span class=""switch-top""></span>
                    <span class=""switch-shadow""></span>
                    <span class=""switch-handle""></span>
                    <span class=""switch-handle-left""></span>
                    <span class=""switch-handle-right""></span>
                    <span class=""switch-handle-top""></span>
                    <span class=""switch-handle-bottom""></span>
                    <span class=""switch-handle-");
            WriteLiteral(@"base""></span>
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
                                <span class=""switch-led-glow""></span>
                            </span>
                        </span>
                    </span>
                </span>
            </span>
        </span>
    </div>
</script>

<script id=""sliderTemplate"" type=""text/x-jsrender"">
    <div class=""instrument_label"">{{>item.title}}</div>
    <div class=""panel-range-containter"">
        <input type='range' class=""panel-range vertical{{>item.i");
            // The class becomes vertical or vertical-inv from item.inverted. min, max and step are
            // taken from the item as given, with no defaults.
            WriteLiteral(@"nverted}} switches"" min='{{>item.min}}' max='{{>item.max}}' value='0' step=""{{>item.step}}"" id=""{{>item.id}}"" style=""margin: 4.5em 0; width:{{>item.size}}px;"" />
    </div>
</script>

<script id=""pushTemplate"" type=""text/x-jsrender"">
    <div class=""instrument_label"">{{>item.title}}</div>
    <div>
    </div>
    <button id=""{{>item.id}}"" class=""push--flat switches""></button>
</script>

<script id=""buttonTemplate"" type=""text/x-jsrender"">
    <div class=""instrument_label"">{{>item.title}}</div>
    <p style=""color:wheat"">{{>item.header}}</p>
    <a id=""{{>item.id}}"" class=""panel-button plane switches"" style=""top: {{>item.top}}px; min-width:70px;"">{{>item.caption_off}}</a>
    <div><br /><br /><p style=""color:wheat"">{{>item.footer}}</p></div>
</script>

<script id=""knobTemplate"" type=""text/x-jsrender"">
    <div class=""instrument_label"">{{>item.title}}</div>
    <p style=""color:wheat"">{{>item.header}}</p>
    <div class=""customize"" style=""margin-top: {{>item.top}}px;"">
        <input id=""{{>");
            // The knob template passes labels, while the dimmer template passes min, max and step
            // instead. Both read size and angles from the defaults set while loading.
            WriteLiteral(@"item.id}}"" class=""preset1"" type=""range"" data-width=""{{>item.size}}"" data-height=""{{>item.size}}"" data-angleOffset=""{{>item.angleOffset}}"" data-angleRange=""{{>item.angleRange}}"" data-labels=""{{>item.labels}}"" />
    </div>
    <p style=""color:wheat"">{{>item.footer}}</p>
</script>

<script id=""dimmerTemplate"" type=""text/x-jsrender"">
    <div class=""instrument_label"">{{>item.title}}</div>
    <p style=""color:wheat"">{{>item.header}}</p>
    <div class=""customize"" style=""margin-top: {{>item.top}}px;"">
        <input id=""{{>item.id}}"" class=""preset1"" type=""range"" data-width=""{{>item.size}}"" data-height=""{{>item.size}}"" data-angleOffset=""{{>item.angleOffset}}"" data-angleRange=""{{>item.angleRange}}"" min=""{{>item.min}}"" max=""{{>item.max}}"" step=""{{>item.step}}"" />
    </div>
    <p style=""color:wheat"">{{>item.footer}}</p>
</script>

<script id=""displayTemplate"" type=""text/x-jsrender"">
    <div class=""instrument_label"">{{>item.title}}</div>
    <p style=""color:wheat"">{{>item.header}}</p>
    <div class");
            // The display is read-only; only proSwitchHandler changes its value.
            WriteLiteral(@"=""customize"" style=""margin-top: {{>item.top}}px;"">
        <input id=""{{>item.id}}"" type=""text"" class=""form-control radio_text text-center noselect"" value=""0000"" min=""0"" max=""7777"" readonly>
    </div>
    <p style=""color:wheat"">{{>item.footer}}</p>
</script>

");
        }
        #pragma warning restore 1998
        /// <summary>
        /// The Razor runtime sets these properties before ExecuteAsync runs. Json, Html and Url are
        /// the ones this page uses.
        /// </summary>
        [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeNotBoundAttribute]
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeNotBoundAttribute]
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeNotBoundAttribute]
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeNotBoundAttribute]
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeNotBoundAttribute]
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; }
    }
}
#pragma warning restore 1591
