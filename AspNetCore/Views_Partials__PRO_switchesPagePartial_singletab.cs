/*
 * Renders a switch panel whose contents come from a JSON list fetched in the browser. The server
 * writes markup, one route URL and a script. On page load the script fetches the list, adds one
 * column slot per entry to #row1, and renders each entry through the jsrender template for its
 * type. It then binds handlers that turn user input into sendXPCommand and sendXPSetValue calls.
 * proSwitchHandler runs the other way, pushing incoming values back onto the controls. The scripts
 * share loaded_data, knobs and aviator_custom_switches, and slots must exist before templates
 * render into them.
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
#line 10 "/Views/_ViewImports.cshtml"
    using Microsoft.AspNetCore.Mvc.TagHelpers;

#line default
#line hidden
    /// <summary>
    /// The two attributes pair this page class with its view source files through SHA1 checksums.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"5beeb8fc9e96e102007ae337f7d2173284a780d8", @"/Views/Partials/_PRO_switchesPagePartial_singletab.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"095dede6f9449b9ce42a3e4b3670c4079d494f60", @"/Views/_ViewImports.cshtml")]
    public class Views_Partials__PRO_switchesPagePartial_singletab : Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Writes the page in one pass: literal chunks in order, with a single server-computed URL
        /// spliced into the middle of a script string literal.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // #row1 starts empty and is filled only by the script. loadSwitchPanel is called on
            // document ready with its default panelId, and the literal ends on an open quote that
            // the next write's URL fills.
            WriteLiteral("\r\n<div id=\"switches-panel\">\r\n    <br />\r\n    <div id=\"row1\" class=\"row\" style=\"color:white\">\r\n\r\n    </div>\r\n</div>\r\n\r\n\r\n<script>\r\n    var aviator_custom_switches = [];\r\n    var loaded_data;\r\n    var knobs = [];\r\n\r\n    $(document).ready(function () {\r\n        loadSwitchPanel();\r\n    });\r\n\r\n    function loadSwitchPanel(panelId = \"\") {\r\n        var url = \'");
#line 21 "/Views/Partials/_PRO_switchesPagePartial_singletab.cshtml"
             // The "VARID" route value puts a known token into the generated URL, so the browser
             // script can swap in a real panelId later without a second server round trip.
             Write(Url.Action("SwitchesData", "Data", new { id = "VARID" }));

#line default
#line hidden
            // The callback keeps the response in loaded_data, which every later lookup searches. A
            // 1-based loop creates slot1..slotN first; sliders and buttons get col-1, others
            // col-sm-1, plus any per-item class. The $.each pass then derives matching names from
            // the 0-based index: the third item (index 2) gets id switch3 and renders into slot3.
            // An inverted value of 1 or more becomes the "-inv" suffix, so a slider's class reads
            // "vertical-inv". Missing title and header become empty so templates print nothing.
            WriteLiteral(@"';

        url = url.replace(""VARID"", panelId);

        $.get(url, function (data) {
            loaded_data = data;

            var i;
            for (i = 1; i <= loaded_data.length; i++) {

                var cls = ""col-sm-1"";

                if (loaded_data[i - 1].type == ""slider"") cls = ""col-1"";
                if (loaded_data[i - 1].type == ""button"") cls = ""col-1"";

                $('#row1').append('<div id=""slot' + i + '"" class=""' + cls + ' text-center ' + loaded_data[i-1].class + '""></div>');
            }

            $.each(loaded_data, function (index, item) {
                item.id = ""switch"" + (index + 1);
                item.placeholder = ""slot"" + (index + 1);

                if (item.inverted >= 1) item.inverted = ""-inv""; else item.inverted = """";
                if (!item.title) item.title = """";
                if (!item.header) item.header = """";
       ");
            // Defaults use `!`, so a 0 or missing value is replaced: a switch gets font size 8px,
            // a slider 175px width and divisor 1. Each item pushed here reads item.dataref.length,
            // so switch, slider, button, knob and dimmer entries need a dataref string. Only
            // non-empty ones are collected in aviator_custom_switches. Push items never add a
            // dataref.
            WriteLiteral(@"         if (!item.footer) item.footer = """";

                switch (item.type) {
                    case ""none"":
                        $(""#"" + item.placeholder).html($(""#noneTemplate"").render({ item }));
                        break;

                    case ""switch"":

                        if (!item.size) item.size = 8;


                        $(""#"" + item.placeholder).html($(""#switchTemplate"").render({ item }));

                        if (item.dataref.length > 0) aviator_custom_switches.push(item.dataref);
                        break;

                    case ""slider"":
                        if (!item.size) item.size = 175;
                        if (!item.div) item.div = 1;

                        $(""#"" + item.placeholder).html($(""#sliderTemplate"").render({ item }));

                        if (item.dataref.length > 0) aviator_custom_switches.push(item.dataref);
                        break;

                    case ""push"":
                        $(""#"" + item.placeholder).html($(""#pushTemplate"").render({ item }));

                        break;

                    c");
            // Because div defaults through `!`, a div of 0 becomes 1, so later divisions never
            // divide by zero. The angles use a typeof check instead, so an explicit 0 is kept.
            // When absent they take type-specific values: a dimmer gets offset 220 and range 280,
            // a knob 270 and 180. preval -1 and dir -1 seed the direction tracking used by the
            // change listener.
            WriteLiteral(@"ase ""button"":

                       
                        if (!item.top) item.top = 15;

                        $(""#"" + item.placeholder).html($(""#buttonTemplate"").render({ item }));

                        if (item.dataref.length > 0) aviator_custom_switches.push(item.dataref);
                        break;

                    case ""knob"":
                    case ""dimmer"":
                        if (!item.size) item.size = 100;
                        if (!item.top) item.top = 15;
                        if (!item.div) item.div = 1;

                        if (!item.preval) item.preval = -1;
                        if (!item.dir) item.dir = -1;
                        if (!item.updating) item.updating = false;

                        if (typeof item.angleOffset == ""undefined"") item.angleOffset = item.type == ""dimmer"" ? 220 : 270;
                        if (typeof item.angleRange == ""undefined"") item.angleRange = item.type == ""dimmer"" ? 280 : 180;

               ");
            // The template id is built from the type, so knob and dimmer pick knobTemplate or
            // dimmerTemplate. The Knob is built on the rendered input, so rendering must come
            // first, and it is stored in knobs under item.id for proSwitchHandler. The change
            // listener maps the raw position through item.values when present: with values [0,
            // 0.5, 1], position 2 gives 1. dir is then set from the mapped value compared with
            // preval.
            WriteLiteral(@"         $(""#"" + item.placeholder).html($(""#"" + item.type + ""Template"").render({ item }));
                        //$(""#"" + item.placeholder).html($(""#dimmerTemplate"").render({ item }));

                        var knob = new Knob(document.getElementById(item.id), new Ui.P1());
                        knob.update(0);

                        knobs[item.id] = knob;

                        if (item.type == ""dimmer"") $(""#"" + item.id).parent().find("".scale"").hide();

                        document.getElementById(item.id).addEventListener('change', function () {
                            //console.log(this.value);

                            var val = this.value;
                            if (item.values && item.values.length) val = item.values[this.value];

                            //console.log(this.value, item.values, item.values[this.value]);

                            if (item.preval < val) item.dir = 1;
                            if (item.preval == val) item.dir = 0;
          ");
            // Commands go out only when updating is false, meaning the change did not come from
            // proSwitchHandler applying a received value. A rise sends commands_up, a fall sends
            // commands_down, and an unchanged value (dir 0) sends neither.
            WriteLiteral(@"                  if (item.preval > val) item.dir = -1;

                            if (!item.updating) {

                               
                                //console.log(val, item.preval, item.dir);

                                if (item.dir == 1 && item.commands_up && item.commands_up.length > 0) {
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

                ");
            // The mapped val, not the raw position, is divided by div before sending. A knob at 50
            // with div 100 sends 0.5, and proSwitchHandler multiplies back. preval is updated even
            // while updating, so the next user turn is compared with the value last shown.
            WriteLiteral(@"                sendXPSetValue(item.dataref, val / item.div);  //val DONT use this.value here!
                            }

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
                            sendXPSetValue(item.dataref, this.value / item.div);
                        })

                        if (item.dataref.lengt");
            // These handlers bind once per load, after all items are rendered, to every matching
            // element. Each finds its item by comparing element id with the derived item.id and
            // uses the first match. Checkboxes pass their checked state on. Sliders listen to
            // 'input', so values stream while dragging, scaled by 1/div.
            WriteLiteral(@"h > 0) aviator_custom_switches.push(item.dataref);
                        break;*/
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

         ");
            // Push buttons send their single item.command. Panel buttons read state from the
            // 'enabled' class, which only proSwitchHandler sets or clears, and request the
            // opposite state: an enabled button sends the off actions. The click itself leaves
            // class and caption unchanged until a value comes back. switchStatusChanged picks the
            // on or off set from status.
            WriteLiteral(@"   });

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
        });
    }

    function switchStatusChanged(status, item) {
        if (status) {           
            if (item.commands_on && item.commands_on.length > 0) {
                $.each(item.commands_on, f");
            // For either state, the order is: command list first, then each dataref/value pair
            // from the datarefs list, then the item's own dataref set to item.on or item.off.
            WriteLiteral(@"unction (index, command) {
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
 ");
            // Applies an incoming {DataRef, Value} object to the first loaded item with that
            // dataref; later items sharing it are left alone. A checkbox becomes checked exactly
            // when Value equals item.on, using loose equality. Sliders reverse the send scaling:
            // 0.5 with div 100 shows 50. A button switches class and caption on the on or off
            // value. Any other value leaves it unchanged.
            WriteLiteral(@"       //console.log(""proSwitchHandler"", dato);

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
                    break;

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
  ");
            // The value is scaled by div, then, if a values list exists, turned back into a
            // position with indexOf; a value not in the list gives -1. updating is raised around
            // knob.update, so a change event raised by this update sends nothing back. It is
            // cleared after 100 ms.
            WriteLiteral(@"              case ""dimmer"":

                    //console.log(""proSwitchHandler knob"", item, dato);

                    var val = dato.Value * item.div;

                    if (item.values && item.values.length) val = item.values.indexOf(val);
                    item.updating = true;
                    knobs[item.id].update(val);
                    
                    setTimeout(function () {
                        item.updating = false;                        
                    }, 100);


                    break;
            }
        }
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
             ");
            // Only the checkbox carries the item id that the '.switch input' handler matches.
            // These spans, including the green and red LED groups, are styling layers.
            WriteLiteral(@"       <span class=""switch-top""></span>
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
                                <span class=""switch-led-glow""></span>
        ");
            // The slider's "switches" class is what the 'input' handler's selector needs. The
            // inverted suffix picks the vertical or vertical-inv style, and the slider always
            // starts at 0 until a value arrives. Push and panel buttons likewise carry "switches"
            // plus the class their click handler selects on.
            WriteLiteral(@"                    </span>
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
        <input type='range' class=""panel-range vertical{{>item.inverted}} switches"" min='{{>item.min}}' max='{{>item.max}}' value='0' step=""{{>item.step}}"" id=""{{>item.id}}"" style=""margin: 4.5em 0; width:{{>item.size}}px;"" />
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
    <a id=""{{>item.id}}"" class=""panel-button plane switches"" style=""top: {");
            // A panel button first shows caption_off, matching its initial state without the
            // 'enabled' class. The knob input passes size, angles and labels as data- attributes
            // and sets no min, max or step.
            WriteLiteral(@"{>item.top}}px; min-width:70px;"">{{>item.caption_off}}</a>
    <div><br /><br /><p style=""color:wheat"">{{>item.footer}}</p></div>
</script>

<script id=""knobTemplate"" type=""text/x-jsrender"">
    <div class=""instrument_label"">{{>item.title}}</div>
    <p style=""color:wheat"">{{>item.header}}</p>
    <div class=""customize"" style=""margin-top: {{>item.top}}px;"">
        <input id=""{{>item.id}}"" class=""preset1"" type=""range"" data-width=""{{>item.size}}"" data-height=""{{>item.size}}"" data-angleOffset=""{{>item.angleOffset}}"" data-angleRange=""{{>item.angleRange}}"" data-labels=""{{>item.labels}}"" />
    </div>
    <p style=""color:wheat"">{{>item.footer}}</p>
</script>

<script id=""dimmerTemplate"" type=""text/x-jsrender"">
    <div class=""instrument_label"">{{>item.title}}</div>
    <p style=""color:wheat"">{{>item.header}}</p>
    <div class=""customize"" style=""margin-top: {{>item.top}}px;"">
        <input id=""{{>item.id}}"" class=""preset1"" type=""range"" data-width=""{{>item.size}}"" data-height=""{{>item.size}}"" d");
            // Unlike the knob template, the dimmer adds min, max and step from the item, which
            // bound the raw position the change listener reads.
            WriteLiteral("ata-angleOffset=\"{{>item.angleOffset}}\" data-angleRange=\"{{>item.angleRange}}\" min=\"{{>item.min}}\" max=\"{{>item.max}}\" step=\"{{>item.step}}\" />\r\n    </div>\r\n    <p style=\"color:wheat\">{{>item.footer}}</p>\r\n</script>\r\n\r\n\r\n");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Injected properties are assigned by the view engine before ExecuteAsync runs.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; }
        /// <summary>
        /// Builds the data URL written into the loader script.
        /// </summary>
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
