/*
 * Renders a read-only details card for a VOR navaid, with buttons that tune the simulator radios
 * to its frequency. The server side builds a two-column DevExtreme form from the page Model,
 * showing its name, frequency, elevation and range. A fixed block of HTML and script follows it.
 * Each button passes a number from 1 to 4 to routeSetVorFrequency. That function reads the
 * frequency from the client-side active waypoint data and sends it to one radio path through
 * sendXPSetValue.
 */
using System;
using System.Threading.Tasks;
using DevExtreme.AspNet.Mvc;
using Microsoft.AspNetCore.Mvc.Razor;

namespace AspNetCore
{
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"dc6d028e0542672adb876f9f4a75ad06dcd831d4", @"/Views/Partials/_routeVorFormPartial.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"095dede6f9449b9ce42a3e4b3670c4079d494f60", @"/Views/_ViewImports.cshtml")]
    public class Views_Partials__routeVorFormPartial : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        public override async Task ExecuteAsync()
        {
            // The form's field values come from Model through FormData, while the buttons below
            // read their frequency from script, so the two can differ if the active waypoint and
            // Model disagree.
            Write(
 Html.DevExtreme().Form<Aviator.Models.EarthNav>()
    .ID("routeFormVor")
    .ColCount(2)
    .Items(it => { 
        // Every field uses a read-only text box, so the form only displays data; with ColCount(2)
        // the four fields sit as two rows of two.
        it.AddSimpleFor(m => m.Name).Editor(e => e.TextBox().ReadOnly(true));
        it.AddSimpleFor(m => m.Frequency).Editor(e => e.TextBox().ReadOnly(true));
        it.AddSimpleFor(m => m.Elevation).Editor(e => e.TextBox().ReadOnly(true));
        it.AddSimpleFor(m => m.Range).Editor(e => e.TextBox().ReadOnly(true));
    })
    .FormData(Model)
            );
            // The switch maps 1 and 2 to the active NAV1 and NAV2 frequency paths and 3 and 4 to
            // the standby ones. For example, the STB1 button passes 3 and writes the frequency to
            // the nav1 standby path. A value outside 1–4 matches no case and sends nothing.
            WriteLiteral("\r\n\r\n<hr />\r\n<div class=\"text-center\">\r\n    <button type='button' class='btn btn-sm btn-outline-primary' onclick='routeSetVorFrequency(1);'>NAV1</button>\r\n    <button type='button' class='btn btn-sm btn-outline-primary' onclick='routeSetVorFrequency(2);'>NAV2</button>\r\n    <button type='button' class='btn btn-sm btn-outline-primary' onclick='routeSetVorFrequency(3);'>STB1</button>\r\n    <button type='button' class='btn btn-sm btn-outline-primary' onclick='routeSetVorFrequency(4);'>STB2</button>\r\n</div>\r\n\r\n<script>\r\n    function routeSetVorFrequency(nav_type) {\r\n        var data = getActiveWaypointData();\r\n\r\n        switch (nav_type) {\r\n            case 1:\r\n                sendXPSetValue(\"sim/cockpit/radios/nav1_freq_hz\", data.metadata.Frequency);\r\n                break;\r\n            case 2:\r\n                sendXPSetValue(\"sim/cockpit/radios/nav2_freq_hz\", data.metadata.Frequency);\r\n                break;\r\n            case 3:\r\n                sendXPSetValue(\"sim/cockpit2/radios/actuators/nav1_standby_frequency_");
            // This continues the string literal from the previous call, so the two calls must stay
            // adjacent and in this order or the nav1 standby path is split in the output.
            WriteLiteral("hz\", data.metadata.Frequency);\r\n                break;\r\n            case 4:\r\n                sendXPSetValue(\"sim/cockpit2/radios/actuators/nav2_standby_frequency_hz\", data.metadata.Frequency);\r\n                break;\r\n        }\r\n    }\r\n</script>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// The view activator fills properties marked this way before ExecuteAsync runs, and Html
        /// must be set because the form is built from it.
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
