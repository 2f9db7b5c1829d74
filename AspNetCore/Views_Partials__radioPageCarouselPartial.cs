/*
 * Renders a radio-stack partial view as one fixed block of HTML and script, with no use of the
 * page model. The HTML has placeholders for COM, NAV, ADF and DME frequency cards, and a
 * transponder card with two rotary knobs. A jsrender template describes one radio card with an
 * active spinner and a standby spinner. At document ready the script fills every placeholder from
 * that template, then binds spinner, knob and button events. Those events pass simulator dataref
 * paths to sendXPSetValue or command paths to sendXPCommand.
 */
#pragma warning disable 1591

namespace AspNetCore
{
    #line hidden
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    /// <summary>
    /// Ties this class to the two view sources by SHA1 checksums, so the hosting layer can tell
    /// whether the class matches its sources.
    /// </summary>
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"0611aba20646b141f728a1f309fe24c0f3d24ff3", @"/Views/Partials/_radioPageCarouselPartial.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"095dede6f9449b9ce42a3e4b3670c4079d494f60", @"/Views/_ViewImports.cshtml")]
    public class Views_Partials__radioPageCarouselPartial : Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #line hidden
        #pragma warning disable 1998
        /// <summary>
        /// Writes the whole partial in one pass with no awaits, which is why the
        /// async-without-await warning is switched off around it. The literal text is split across
        /// WriteLiteral calls at arbitrary points, even inside words and tags, so the calls must
        /// keep their order or the markup and script break.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral(@"
<div id=""radio-panel"">
    <div");
            // With zero attribute values the prefix and suffix are written at once, so the outer
            // div gets an empty class attribute; EndWriteAttribute must follow to close the
            // attribute state before more literal text is written.
            BeginWriteAttribute("class", " class=\"", 76, "\"", 84, 0);
            EndWriteAttribute();
            // Each radio group is a row whose cells carry "radio radio-com", "radio radio-nav" or
            // "radio radio-adf", and the br after each row repeats those classes, so
            // showRadio_mode hides a group's spacing along with it. The radio_mode knob's labels
            // COM, NAV, ADF, DME map to knob values 0 to 3. The four transponder buttons each send
            // one digit-increment command, while transponder_code itself is read-only. The
            // transponder_mode knob labels OFF, STDBY, ON, ALT are positions 0 to 3, sent as that
            // number.
            WriteLiteral(@" style=""color:white"">
        <br />
        <div class=""row"">
            <div class=""col radio radio-com"">
                <div id=""radioCOM1placeholder""></div>
            </div>
            <div class=""col radio radio-com"">
                <div id=""radioCOM2placeholder""></div>
            </div>
        </div>
        <br class=""radio radio-com"" />
        <div class=""row"">
            <div class=""col radio radio-nav"">
                <div id=""radioNAV1placeholder""></div>
            </div>
            <div class=""col radio radio-nav"">
                <div id=""radioNAV2placeholder""></div>
            </div>
        </div>
        <br class=""radio radio-nav""/>
        <div class=""row"">
            <div class=""col radio radio-adf"">
                <div id=""radioADF1placeholder""></div>
            </div>
            <div class=""col radio radio-adf"">
                <div id=""radioADF2placeholder""></div>
            </div>
        </div>
        <br class=""radio radio-adf""/>
        <div class=""row"">
            <div class=""col"">
                <div class=""card bg-dark text-center noselect"">
                    <div class=""card-body customize"" style=""padding: .5rem;"">                        
                        <div class=""row"">
                            <div class=""col text-center radio-sel"" style=""max-width:90px;"">
                                <input id=""radio_mode"" class=""preset1"" type=""range"" data-width=""75"" data-height=""75"" data-angleOffset=""270"" data-angleRange=""180"" data-labels=""COM,NAV,ADF,DME"" />
                            </div>
                            <div class=""col text-center"" style=""max-width:70px;"">
                                <label class=""col-form-label float-right"">ATC</label>
                            </div>
                            <div class=""col"" > 
                                <div class=""text-center"">
                                    <div class=""input-group"">
                                        <button class=""btn btn-sm btn-secondary rounded"" onclick=""sendXPCommand('sim/transponder/transponder_thousands_up');""><i class=""fa fa-refresh""></i></button>
                                        <button class=""btn btn-sm btn-secondary rounded"" onclick=""sendXPCommand('sim/transponder/transponder_hundreds_up');""><i class=""fa fa-refresh""></i></button>
                                        <input id=""transponder_code"" type=""text"" class=""form-control radio_text text-center noselect"" value=""0000"" min=""0"" max=""7777"" readonly>
                                        <button class=""btn btn-sm btn-secondary rounded"" onclick=""sendXPCommand('sim/transponder/transponder_tens_up');""><i class=""fa fa-refresh""></i></button>
                                        <button class=""btn btn-sm btn-secondary rounded"" onclick=""sendXPCommand('sim/transponder/transponder_ones_up');""><i class=""fa fa-refresh""></i></button>
                                    </div>
                                </div>
                            </div>
                            <div class=""col"" style=""max-width:90px; zoom: 50%; top:50px;"">
                                <a id=""transponder_id"" class=""panel-button plane switches"" >IDENT</a>
                            </div>
                            <div class=""col text-center"" style=""max-width:120px;"">
                                <input id=""transponder_mode"" class=""preset1"" type=""range"" data-width=""75"" data-height=""75"" data-angleOffset=""270"" data-angleRange=""180"" data-labels=""OFF,STDBY,ON,ALT"" />
                            </div>
                        </div>
                    </div>
                </div>
            </div>

            <div class=""col radio radio-dme"">
                <div id=""radioDMEplaceholder""></div>
            </div>
        </div>
    </div>
</div>

<script id=""radioTemplate"" ");
            // The template's type keeps the browser from running it, and jsrender reads it by id.
            // Each {{>Field}} inserts that field of the render object, HTML-encoded. The active
            // input takes the id Id and the dataref DataRef, while data-pre and data-fac carry the
            // rounding and scale used by the spinner change handler. Left and right spin buttons
            // get the RadioStepL and RadioStepR classes, which pick the step size through the
            // click handlers further down.
            WriteLiteral(@"type=""text/x-jsrender"">
    <div class=""card bg-dark text-center"">
        <div class=""card-body"">
            <label class=""col-form-label float-left"">{{>Name}}</label>
            <div class=""btn-group"">
                <div class=""input-group spinner"" data-trigger=""spinner"" style=""width:15vw;"">
                    <div class=""input-group-addon"">
                        <button type=""button"" class=""spin-up rounded-left {{>RadioStepL}}"" data-spin=""up"" style=""width:24px;height:24px;""><i class=""fa fa-caret-up""></i></button>
                        <button type=""button"" class=""spin-down rounded-left {{>RadioStepL}}"" data-spin=""down"" style=""width:24px;height:24px;""><i class=""fa fa-caret-down""></i></button>
                    </div>
                    <input id=""{{>Id}}"" type=""text"" class=""form-control radio_text text-center noselect"" value=""000.000"" data-rule=""{{>RadioType}}"" data-ref=""{{>DataRef}}"" data-pre=""{{>DataPre}}"" data-fac=""{{>DataFac}}"" readonly>
                    <div class=""input-g");
            // The flip button between the two spinners sends the card's FlipCommand, which swaps
            // the active and standby frequencies in the simulator.
            WriteLiteral(@"roup-addon"">
                        <button type=""button"" class=""spin-up rounded-right {{>RadioStepR}}"" data-spin=""up"" style=""width:24px;height:24px;""><span class=""fa fa-caret-up""></span></button>
                        <button type=""button"" class=""spin-down rounded-right {{>RadioStepR}}"" data-spin=""down""style=""width:24px;height:24px;""><span class=""fa fa-caret-down""></span></button>
                    </div>
                </div>
                <div class=""text-center"" style=""width:75px;"">
                    <button class=""btn btn-secondary rounded"" onclick=""sendXPCommand('{{>FlipCommand}}');""><i class=""fa fa-arrows-h""></i></button>
                </div>
                <div class=""input-group spinner"" data-trigger=""spinner"" style=""width:15vw;"">
                    <div class=""input-group-addon"">
                        <button type=""button"" class=""spin-up rounded-left {{>RadioStepL}}"" data-spin=""up"" style=""width:24px;height:24px;""><i class=""fa fa-caret-up""></i></button>
                        ");
            // The standby input's id is the card Id plus "S", for example radioCOM1S, and it
            // writes to DataRefS instead of DataRef. The closing script tag is split between this
            // call and the next.
            WriteLiteral(@"<button type=""button"" class=""spin-down rounded-left {{>RadioStepL}}"" data-spin=""down"" style=""width:24px;height:24px;""><i class=""fa fa-caret-down""></i></button>
                    </div>
                    <input id=""{{>Id}}S"" type=""text"" class=""form-control radio_text text-center noselect"" value=""000.000"" data-rule=""{{>RadioType}}"" data-ref=""{{>DataRefS}}"" data-pre=""{{>DataPre}}"" data-fac=""{{>DataFac}}"" readonly>
                    <div class=""input-group-addon"">
                        <button type=""button"" class=""spin-up rounded-right {{>RadioStepR}}"" data-spin=""up"" style=""width:24px;height:24px;""><span class=""fa fa-caret-up""></span></button>
                        <button type=""button"" class=""spin-down rounded-right {{>RadioStepR}}"" data-spin=""down"" style=""width:24px;height:24px;""><span class=""fa fa-caret-down""></span></button>
                    </div>
                </div>
            </div>
            <label class=""col-form-label float-right"">STBY</label>
        </div>
    </div>
</s");
            // On a change of the transponder knob, its numeric position goes straight to the
            // transponder_mode dataref. The IDENT click reads the enabled class only for logging
            // and always sends the ident command, whatever that state is. setTransponder_mode
            // moves the knob without sending anything, and does nothing while trans_mode is
            // undefined.
            WriteLiteral(@"cript>

<script>
    //Transponder
    var trans_mode;
  
    trans_mode = new Knob(document.getElementById('transponder_mode'), new Ui.P1());
    trans_mode.update(0);

    document.getElementById('transponder_mode').addEventListener('change', function () {
        //console.log(this.value);
        sendXPSetValue('sim/cockpit/radios/transponder_mode', this.value);
    })  

    $('#transponder_id').on('click', function () {
        //var _this = this;       
        
        var isOn = $(this).hasClass('enabled'); 
        console.log(""transponder_id"", isOn, isOn ? 0 : 1);

        //sendXPSetValue(""sim/cockpit/radios/transponder_id"", isOn ? 0 : 1);        

        sendXPCommand(""sim/transponder/transponder_ident"");
    });
   
    function setTransponder_mode(value) {
        if (trans_mode) {
            //var cv = parseInt(trans_mode.value);
            //var nv = value - cv;

            //trans_mode.changed(nv);

            trans_mode.update(value);
        }
    }
");
            // This handler hides every .radio group and then shows the one that matches the knob.
            // The DME card also carries .radio, so it shows only at the knob's fourth position (3).
            WriteLiteral(@"
    //Radio mode for mini-panel
    var radio_mode;
    radio_mode = new Knob(document.getElementById('radio_mode'), new Ui.P1({}));
    radio_mode.update(1);

    document.getElementById('radio_mode').addEventListener('change', function () {
        showRadio_mode();
    })   

    //Not used yet... prepared for tabled finger touch.
    function nextRadio_mode() {
        radio_mode.update(radio_mode.value + 1);
    };

    function showRadio_mode() {
        $("".radio"").hide();
        $("".radio-sel"").show();

        switch (parseInt(radio_mode.value)) {
            case 0:
                $("".radio-com"").show();
                break;
            case 1:
                $("".radio-nav"").show();
                break;
            case 2:
                $("".radio-adf"").show();
                break;
            case 3:
                $("".radio-dme"").show();
                break;
        }
    }

    $(document).ready(function () {          
        $(""#radioCOM1placeho");
            // Each placeholder's content is replaced with the template rendered for one radio, so
            // the spinner and step bindings below must come after all these render calls or they
            // would find no elements. COM cards use DataPre 3 and DataFac 1000, so a displayed
            // 121.500 is sent to the 833 kHz-channel dataref as 121500. Their left buttons step by
            // 1 and their right buttons by 0.005.
            WriteLiteral(@"lder"").html($(""#radioTemplate"").render({
            Id: ""radioCOM1"", Name: ""COM1"", Value: ""000.000"",
            FlipCommand: ""sim/radios/com1_standy_flip"",
            DataRef: ""sim/cockpit2/radios/actuators/com1_frequency_hz_833"",
            DataRefS: ""sim/cockpit2/radios/actuators/com1_standby_frequency_hz_833"",
            DataPre: 3, DataFac: 1000, RadioType: ""radio_com"", RadioStepL: ""spn_step_normal"", RadioStepR: ""spn_step_005""
        }));

        $(""#radioCOM2placeholder"").html($(""#radioTemplate"").render({
            Id: ""radioCOM2"", Name: ""COM2"", Value: ""000.000"",
            FlipCommand: ""sim/radios/com2_standy_flip"",
            DataRef: ""sim/cockpit2/radios/actuators/com2_frequency_hz_833"",
            DataRefS: ""sim/cockpit2/radios/actuators/com2_standby_frequency_hz_833"",
            DataPre: 3, DataFac: 1000, RadioType: ""radio_com"", RadioStepL: ""spn_step_normal"", RadioStepR: ""spn_step_005""
        }));

        $(""#radioNAV1placeholder"").html($(""#radioTemplate"").render({
  ");
            // NAV cards use DataPre 2 and DataFac 100, so 110.50 on screen is sent as 11050. Their
            // right buttons step by 0.05 and their left buttons by 1.
            WriteLiteral(@"          Id: ""radioNAV1"", Name: ""NAV1"", Value: ""000.000"",
            FlipCommand: ""sim/radios/nav1_standy_flip"",
            DataRef: ""sim/cockpit/radios/nav1_freq_hz"",
            DataRefS: ""sim/cockpit/radios/nav1_stdby_freq_hz"",
            DataPre: 2, DataFac: 100, RadioType: ""radio_nav"", RadioStepL: ""spn_step_normal"", RadioStepR: ""spn_step_05""
        }));

        $(""#radioNAV2placeholder"").html($(""#radioTemplate"").render({
            Id: ""radioNAV2"", Name: ""NAV2"", Value: ""000.000"",
            FlipCommand: ""sim/radios/nav2_standy_flip"",
            DataRef: ""sim/cockpit/radios/nav2_freq_hz"",
            DataRefS: ""sim/cockpit/radios/nav2_stdby_freq_hz"",
            DataPre: 2, DataFac: 100, RadioType: ""radio_nav"", RadioStepL: ""spn_step_normal"", RadioStepR: ""spn_step_05""
        }));

        $(""#radioADF1placeholder"").html($(""#radioTemplate"").render({
            Id: ""radioADF1"", Name: ""ADF1"", Value: ""000.000"",
            FlipCommand: ""sim/radios/adf1_standy_flip"",
            Dat");
            // ADF cards use DataPre 1 and DataFac 1, so the value sent equals the displayed value
            // rounded to one decimal, for example 350. Here the left buttons step by 100 and the
            // right buttons by 1, the reverse of the other cards.
            WriteLiteral(@"aRef: ""sim/cockpit/radios/adf1_freq_hz"",
            DataRefS: ""sim/cockpit/radios/adf1_stdby_freq_hz"",
            DataPre: 1, DataFac: 1, RadioType: ""radio_adf"", RadioStepL: ""spn_step_100"", RadioStepR: ""spn_step_normal""
        }));

        $(""#radioADF2placeholder"").html($(""#radioTemplate"").render({
            Id: ""radioADF2"", Name: ""ADF2"", Value: ""000.000"",
            FlipCommand: ""sim/radios/adf2_standy_flip"",
            DataRef: ""sim/cockpit/radios/adf2_freq_hz"",
            DataRefS: ""sim/cockpit/radios/adf2_stdby_freq_hz"",
            DataPre: 1, DataFac: 1, RadioType: ""radio_adf"", RadioStepL: ""spn_step_100"", RadioStepR: ""spn_step_normal""
        }));

        $(""#radioDMEplaceholder"").html($(""#radioTemplate"").render({
            Id: ""radioDME"", Name: ""DME"", Value: ""000.000"",
            FlipCommand: ""sim/radios/dme_standby_flip"",
            DataRef: ""sim/cockpit/radios/dme_freq_hz"",
            DataRefS: ""sim/cockpit/radios/dme_stdby_freq_hz"",
            DataPre: 2, DataFac: ");
            // DME reuses the NAV settings: scale 100, two decimals and 0.05 right steps. On every
            // spinner change, toFixed(pre) rounds newVal to a string, and multiplying by fac turns
            // it back into a number. For example, newVal 118.0249 with pre 3 and fac 1000 gives
            // "118.025" times 1000, which is 118025, sent to the element's data-ref. Each
            // step-class click finds the enclosing .spinner and sets its step, so that spinner
            // moves by that amount from then on.
            WriteLiteral(@"100, RadioType: ""radio_nav"", RadioStepL: ""spn_step_normal"", RadioStepR: ""spn_step_05""
        }));

        $('.spinner').spinner('changed', function (e, newVal, oldVal) {
            var id = $(this).attr('id');
            var ref = $(this).attr('data-ref');
            var pre = $(this).attr('data-pre');
            var fac = $(this).attr('data-fac');

            var refv = (newVal.toFixed(pre) * fac);

            console.log(id, newVal, oldVal, ref, refv);

            sendXPSetValue(ref, refv);
        });


        $("".spn_step_normal"").click(function (e) {
            //console.log(""spn_step_normal"");
            btn = $(this);
            input = btn.closest('.spinner'); //.find('input');
            $(input).spinner(""step"", 1);
        });

        $("".spn_step_005"").click(function (e) {
            //console.log(""spn_step_005"");
            btn = $(this);
            input = btn.closest('.spinner'); //.find('input');
            $($(input)).spinner(""step"", 0.005)
     ");
            // Each remaining handler sets the enclosing spinner's step to the amount its class
            // names: spn_step_05 gives 0.05, spn_step_01 gives 0.01 and spn_step_100 gives 100.
            WriteLiteral(@"   });

        $("".spn_step_05"").click(function (e) {
            //console.log(""spn_step_05"");
            btn = $(this);
            input = btn.closest('.spinner'); //.find('input');
            $($(input)).spinner(""step"", 0.05)
        });

        $("".spn_step_01"").click(function (e) {
            //console.log(""spn_step_05"");
            btn = $(this);
            input = btn.closest('.spinner'); //.find('input');
            $($(input)).spinner(""step"", 0.01)
        });

        $("".spn_step_100"").click(function (e) {
            //console.log(""spn_step_05"");
            btn = $(this);
            input = btn.closest('.spinner'); //.find('input');
            $($(input)).spinner(""step"", 100)
        });
    });
</script>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Set by the framework when the page is activated, because of the inject attribute. The
        /// private setter keeps other code from replacing it.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        /// <summary>
        /// Injected URL helper for building links; the markup and script here do not call it.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        /// <summary>
        /// Injected view component helper, filled in by the framework before ExecuteAsync runs.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        /// <summary>
        /// Injected JSON helper, set by activation like the other injected properties.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        /// <summary>
        /// Injected HTML helper, typed to the page's dynamic model and assigned by the framework at
        /// activation.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; }
    }
}
#pragma warning restore 1591
