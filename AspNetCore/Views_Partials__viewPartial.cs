#pragma warning disable 1591

namespace AspNetCore
{
    #line hidden
    using TModel = System.Object;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
#line 2 "D:\Aviator\AviatorServer\Aviator\Views\Partials\_viewPartial.cshtml"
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
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"6af4908dac85fbead55e2402d029e46a94683514", @"/Views/Partials/_viewPartial.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"095dede6f9449b9ce42a3e4b3670c4079d494f60", @"/Views/_ViewImports.cshtml")]
    public class Views_Partials__viewPartial : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Writes three columns (view, livery and time-of-day controls; the PlaneViews list; the
        /// XPViews list) and then the date script. Element ids and handler names in the markup must
        /// match the ones the script and the widget options use.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // Hiding the date box's year roller leaves only month and day to pick. The script
            // below counts days from 1 January of the current year, so a chosen year would have no
            // effect.
            WriteLiteral("<style>\r\n    .dx-dateviewroller-year {\r\n        visibility: hidden;\r\n    }\r\n</style>\r\n\r\n<div class=\"row\">\r\n    <div class=\"col-sm-4\">\r\n        <br />\r\n        <div class=\"text-center text-white-50\">\r\n            <h6>COCKPIT VIEW</h6>\r\n        </div>\r\n        <div class=\"card bg-dark\">\r\n            <div class=\"card-body text-center\">\r\n                <button type=\"button\" class=\"btn btn-primary float-left\" onclick=\"sendXPCommand(\'sim/view/3d_cockpit_cmnd_look\'); sendXP_PLANEVIEW(\'pilot\');\">PILOT</button>\r\n                <button type=\"button\" class=\"btn btn-primary\" onclick=\"sendXPCommand(\'sim/view/3d_cockpit_cmnd_look\'); sendXP_PLANEVIEW(\'cockpit\');\">COCKPIT</button>\r\n                <button type=\"button\" class=\"btn btn-primary float-right\" onclick=\"sendXPCommand(\'sim/view/3d_cockpit_cmnd_look\'); sendXP_PLANEVIEW(\'copilot\');\">COPILOT</button>\r\n            </div>\r\n        </div>\r\n\r\n        <br />\r\n        <div class=\"text-center text-white-50\">\r\n            <h6>LIVERY</h6>\r\n        </div>\r\n        <div class=\"");
            WriteLiteral("card bg-dark\">\r\n            <div class=\"card-body text-center\">\r\n                <button type=\"button\" class=\"btn btn-primary float-left\" onclick=\"sendXPCommand(\'sim/view/circle\'); sendXPCommand(\'sim/operation/prev_livery\');\">Load previous </button>\r\n                <button type=\"button\" class=\"btn btn-primary \" onclick=\"sendXPCommand(\'sim/view/circle\'); sendXP_SLIV();\">Save current </button>\r\n                <button type=\"button\" class=\"btn btn-primary float-right\" onclick=\"sendXPCommand(\'sim/view/circle\'); sendXPCommand(\'sim/operation/next_livery\');\">Load next </button>\r\n            </div>\r\n        </div>\r\n\r\n        <br />\r\n        <div class=\"text-center text-white-50\">\r\n            <h6>TIME OF THE DAY</h6>\r\n        </div>\r\n        <div class=\"card bg-dark\">\r\n            <div class=\"card-body text-center\">\r\n                <label class=\"timeOnSim text-white float-right\"></label>\r\n");
            // The range 0 to 86399 covers every second of a day (24 × 3600 = 86400), and the
            // starting value 43200 is noon.
            WriteLiteral("\r\n                <input type=\"range\" class=\"nice-range timeOfDaySlider\" min=\"0\" max=\"86399\" value=\"43200\" step=\"1\" style=\"width:100%;\" id=\"timeOfDaySlider3\">\r\n            </div>\r\n\r\n            <div class=\"card-body text-center\">\r\n                ");
#line 43 "D:\Aviator\AviatorServer\Aviator\Views\Partials\_viewPartial.cshtml"
           // setXPDay finds this box by the id xp_day, and dateBox_valueChanged must name the
           // script function below. DateTime.Now is the server's date, and it stays only until
           // setXPDay puts in the stored day.
           Write(Html.DevExtreme().DateBox()
                    .ID("xp_day")
                    .Type(DateBoxType.Date)
                    .PickerType(DateBoxPickerType.Rollers)
                    .DisplayFormat("MMMM dd")
                    .Value(DateTime.Now)
                    .OnValueChanged("dateBox_valueChanged"));

#line default
#line hidden
            WriteLiteral("\r\n\r\n            </div>\r\n        </div>\r\n    </div>\r\n    <div class=\"col-sm-4\">\r\n        <br />\r\n        <div class=\"text-center text-white-50\">\r\n            <a href=\"#\" onclick=\'$(\"#viewsPlane\").dxList(\"instance\").reload();\' class=\"pull-left\">Refresh</a>\r\n            <h6 onclick=\'$(\"#viewsPlane\").dxList(\"instance\").reload();\'>PLANE VIEWS</h6>            \r\n        </div>\r\n        <div class=\"card bg-dark\">\r\n            <div class=\"card-body\">\r\n                ");
#line 57 "D:\Aviator\AviatorServer\Aviator\Views\Partials\_viewPartial.cshtml"
           // The Refresh link and the PLANE VIEWS heading reload this list through the id
           // viewsPlane. Paging is off, so the whole PlaneViews result comes in one load.
           Write(Html.DevExtreme().List()
                    .ID("viewsPlane")
                    .Height(550)
                    .DataSource(d => d.Mvc().Controller("Data").LoadAction("PlaneViews"))
                    .DataSourceOptions(o => {
                        o.Paginate(false);
                        o.PageSize(10000);
                    })
                    .AllowItemDeleting(false)
                    .OnItemClick("viewsPlane_List_ItemClick")
                    .ItemTemplate(new RazorBlock(item => new global::Microsoft.AspNetCore.Mvc.Razor.HelperResult(async (__razor_template_writer) => {
                        // Output goes to the item template's writer until PopWriter, which must
                        // follow so that the rest of the page goes back to the page's writer.
                        PushWriter(__razor_template_writer);
                        // This is written as-is, and the browser fills <%= name %> for each item,
                        // so every loaded item needs a name field.
                        WriteLiteral("<%= name %>");
                        PopWriter();
                    })))
                );

#line default
#line hidden
            WriteLiteral(@"
            </div>
        </div>
        <a href=""#"" onclick='location.href = url_View;' class=""pull-left"">Manage views</a>
    </div>
    <div class=""col-sm-4"">
        <br />
        <div class=""text-center text-white-50"">
            <h6>X-PLANE VIEWS</h6>
        </div>
        <div class=""card bg-dark"">
            <div class=""card-body"">
                ");
#line 73 "D:\Aviator\AviatorServer\Aviator\Views\Partials\_viewPartial.cshtml"
           // This list is set up like viewsPlane but is fed by XPViews. Its own id and click
           // handler keep the two lists apart.
           Write(Html.DevExtreme().List()
                    .ID("viewsXP")
                    .Height(550)
                    .DataSource(d => d.Mvc().Controller("Data").LoadAction("XPViews"))
                    .DataSourceOptions(o => {
                        o.Paginate(false);
                        o.PageSize(10000);
                    })
                    .AllowItemDeleting(false)
                    .OnItemClick("viewsXP_List_ItemClick")
                    .ItemTemplate(new RazorBlock(item => new global::Microsoft.AspNetCore.Mvc.Razor.HelperResult(async (__razor_template_writer) => {
                        PushWriter(__razor_template_writer);
                        WriteLiteral("<%= name %>");
                        PopWriter();
                    })))
                );

#line default
#line hidden
            // setXPDay reads the stored value as days after 1 January of the current year: 0 gives
            // 1 January and 31 gives 1 February. A missing value leaves the server date in the
            // box. dayOfYear is the inverse: counting from 31 December of the year before gives 1
            // for 1 January, and the final minus 1 turns that into 0.
            WriteLiteral(@"
            </div>
        </div>
    </div>
</div>

<script>
    $(document).ready(function () {
        setXPDay()
    });

    function addDays(date, days) {
        var result = new Date(date);
        result.setDate(result.getDate() + days);
        return result;
    }

    function setXPDay() {
        var days = stored_data[""sim/time/local_date_days""];
        if (days != undefined) {
            var doy = addDays(new Date(new Date().getFullYear(), 0, 1), days);

            //console.log(days, doy);

            $(""#xp_day"").dxDateBox(""instance"").option(""value"", doy);
        }
    }

    function dayOfYear(now) {        
        var start = new Date(now.getFullYear(), 0, 0);
        var diff = now - start;
        var oneDay = 1000 * 60 * 60 * 24;
        var day = Math.round(diff / oneDay); // a daylight-saving change leaves the difference an hour off whole days
        
        return day-1;
    }

    function dateBox_valueChanged(data) {       
        var days = stored_data[""sim/time/local_date_days""];
        var day = dayOfYear(new ");
            // The day is sent only when a stored value exists and differs from it. setXPDay's own
            // change to the box also fires this handler, and this check keeps it from sending the
            // same day back.
            WriteLiteral("Date(data.value));\r\n\r\n        if (days != undefined && days != day) {\r\n           \r\n            console.log(\'Day of year: \' + day);\r\n\r\n            sendXPSetValue(\"sim/time/local_date_days\", day);\r\n        }\r\n    }\r\n</script>");
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        /// <summary>
        /// Html supplies the DevExtreme() calls above. The injected properties are assigned before
        /// ExecuteAsync runs.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; }
    }
}
#pragma warning restore 1591
