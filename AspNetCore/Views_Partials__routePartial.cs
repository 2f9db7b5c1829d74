#pragma warning disable 1591

namespace AspNetCore
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Mvc.Razor;
    using DevExtreme.AspNet.Mvc;
    using Aviator;
    using Aviator.Models;

    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"cf88b3b0e201234b1aec7872e3eb161004e1a784", @"/Views/Partials/_routePartial.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"095dede6f9449b9ce42a3e4b3670c4079d494f60", @"/Views/_ViewImports.cshtml")]
    public class Views_Partials__routePartial : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; }
        #pragma warning disable 1998
        public override async Task ExecuteAsync()
        {
            WriteLiteral("<style>\r\n    #waypointTabs .dx-tabs-wrapper {\r\n        display: none !important;\r\n    }\r\n\r\n    #routeAirportTabs .dx-tabs-wrapper {\r\n        display: block !important;\r\n    }\r\n</style>\r\n\r\n<div class=\"row\">\r\n    <div class=\"col-sm-6\">\r\n        <br />\r\n        <div class=\"text-center text-white-50\">\r\n            <h6>WAYPOINTS</h6>\r\n        </div>\r\n\r\n");
            await Html.RenderPartialAsync("~/Views/Partials/_routeRouteGridPartial.cshtml");
            WriteLiteral("        <hr />\r\n        <div class=\"text-center\">\r\n            <button type=\"button\" class=\"btn btn-sm btn-outline-primary\" onclick=\"routeClear();\">CLEAR ROUTE</button>\r\n            <button type=\"button\" class=\"btn btn-sm btn-outline-primary\" onclick=\"routeChange();\">CHANGE ROUTE</button>            \r\n        </div>\r\n    </div>\r\n    <div class=\"col-sm-6\">\r\n        <br />\r\n        <div class=\"text-center text-white-50\">\r\n            <h6>WAYPOINT INFO</h6>\r\n        </div>\r\n\r\n        <div id=\"wp-container\">\r\n            <div id=\"wp-info\" style=\"width:100%;\">\r\n                <div class=\"card bg-dark\">\r\n                    <div class=\"card-body\">                \r\n                        <div id=\"wp-header\" style=\"display:none\">\r\n                            ");
                       Write(Html.DevExtreme().Tabs()
                                .ID("routeTabs")
                                .Width("100%")
                                .ScrollByContent(true)
                                .ShowNavButtons(true)
                                .OnItemClick("routeTabs_itemClick")
                                .OnSelectionChanged("routeTabsSelection_changed")
                            );
            WriteLiteral("\r\n                            <br />\r\n\r\n                            ");
                       Write(Html.DevExtreme().Form<RouteWaypoint>()
                            .ID("routeSelectedWPForm")
                            .ColCount(5)
                            .Width("100%")
                            .Items(it => {
                                it.AddSimpleFor(m => m.altitude).Editor(e => e.NumberBox().Width(70).Format("fixedPoint").ReadOnly(true)).Label(l => l.Text("Alt")).IsRequired(false);
                                it.AddSimpleFor(m => m.heading).Editor(e => e.TextBox().Width(70).ReadOnly(true)).Label(l => l.Text("Hdg")).IsRequired(false);
                                it.AddSimpleFor(m => m.leg).Editor(e => e.TextBox().Width(70).ReadOnly(true)).Label(l => l.Text("Leg")).IsRequired(false);
                                it.AddSimpleFor(m => m.distance).Editor(e => e.TextBox().Width(70).ReadOnly(true)).Label(l => l.Text("Dist")).IsRequired(false);
                            })
                            .FormData(Model)
                        );
            WriteLiteral("\r\n                            <br />\r\n                        </div>                        \r\n                        <div class=\"text-center\" style=\"width:100%;\">\r\n                            <button type=\"button\" class=\"btn btn-sm btn-outline-primary\" onclick=\"routeSetAlt(2);\">SET ALT</button>\r\n                            <button type=\"button\" class=\"btn btn-sm btn-outline-primary\" onclick=\"routeSetAlt(3);\">SET ALT+VS</button>\r\n                            <button type=\"button\" class=\"btn btn-sm btn-outline-primary\" onclick=\"routeSetHdg();\">SET HDG</button>\r\n                            <button type=\"button\" class=\"btn btn-sm btn-outline-primary\" onclick=\"routeSetCrs(0);\">SET CRS</button>\r\n                            <button type=\"button\" class=\"btn btn-sm btn-outline-primary\" onclick=\"routeSetCrs(1);\">SYNC CRS</button>\r\n                            <button type=\"button\" class=\"btn btn-sm btn-outline-primary\" onclick=\"routeShowWpOnMap();\">MAP</button>\r\n                            <button type=\"button\" class=\"btn btn-sm btn-outline-primary\" onclick=\"routeGoTo();\">GO HERE</button>\r\n                        </");
                WriteLiteral("div>\r\n                        <br />\r\n\r\n");
            await Html.RenderPartialAsync("~/Views/Partials/_routeWaypointTabsPartial.cshtml");
            WriteLiteral("                    </div>\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <hr />\r\n");
            WriteLiteral("    </div>\r\n</div>\r\n\r\n<script>\r\n    function routeSetAlt(action,key) {\r\n        var data;\r\n        if (key) data = getWaypointData(key); else data = getActiveWaypointData();\r\n\r\n        if (data) {\r\n            console.log(\"routeSetAlt\", data);\r\n\r\n            autopilotSetAltitude(data.altitude, action); \r\n        }\r\n    }\r\n\r\n    function getWaypointHeading(latitude, longitude) {\r\n\r\n        var planeLat = stored_data[\"sim/flightmodel/position/latitude\"];\r\n        var planeLon = stored_data[\"sim/flightmodel/position/longitude\"];\r\n        var psi = stored_data[\"sim/flightmodel/position/mag_psi\"];\r\n\r\n        var planeLatLng = new L.LatLng(planeLat, planeLon);\r\n        var wpLatLng = new L.LatLng(latitude, longitude);\r\n\r\n        var bearing = L.GeometryUtil.bearing(planeLatLng, wpLatLng);\r\n\r\n        var heading = 0;\r\n\r\n        if (bearing > 0) heading = bearing;\r\n        if (bearing < 0) heading = 360 + bearing;\r\n\r\n\r\n        //console.log(\"getWaypointHeading\", bearing, heading);\r\n\r\n        return heading;\r\n    }\r\n\r");
            WriteLiteral("\n    function routeSetHdg(key) {\r\n        var data; \r\n        if (key) data = getWaypointData(key); else data = getActiveWaypointData();\r\n\r\n        var heading = getWaypointHeading(data.latitude, data.longitude);\r\n        \r\n        autopilotSetHeading(heading, 2, false);\r\n    }\r\n\r\n    function routeSetCrs(action, key) {\r\n        var data;\r\n        if (key) data = getWaypointData(key); else data = getActiveWaypointData();\r\n\r\n        var heading = getWaypointHeading(data.latitude, data.longitude);\r\n\r\n        if (action == 0) autopilotSetCrs(heading); \r\n\r\n        if (action == 1) sendXP_SCRS(); \r\n    }\r\n\r\n    function routeShowWpOnMap() {\r\n        var data = getActiveWaypointData();\r\n\r\n        if (data) {\r\n            console.log(\"showWpOnMap\", data.latitude, data.longitude);\r\n\r\n            slideTo(\"FULL MAP\");\r\n\r\n            setTimeout(function () {\r\n                //map.flyTo(new L.LatLng(data.latitude, data.longitude));\r\n                map.setView([data.latitude, data.longitude], 15);\r\n            }, 1000);");
            WriteLiteral("\r\n        }\r\n    }\r\n\r\n    function routeClear(action = 0) {\r\n        window.location = '/Fpl/ClearRoute/' + action;\r\n    }\r\n\r\n    function routeChange(action = 0) {\r\n        window.location = '/Fpl/ChangeRoute/' + action;\r\n    }\r\n\r\n    function routeGoTo(key) {\r\n        var data;\r\n        if (key) data = getWaypointData(key); else data = getActiveWaypointData();\r\n\r\n        Swal.fire({\r\n            title: 'Are you sure?',\r\n            text: \"You want to go to waypoint \" + data.identifier,\r\n            type: 'question',\r\n            showCancelButton: true,\r\n            //confirmButtonColor: '#3085d6',\r\n            //cancelButtonColor: '#d33',\r\n            //confirmButtonText: 'Yes, delete it!'\r\n        }).then((result) => {\r\n            if (result.value) {\r\n                DOrouteGoTo(key);\r\n            }\r\n        })\r\n    }\r\n\r\n    function DOrouteGoTo(key) {\r\n        var data;\r\n        if (key) data = getWaypointData(key); else data = getActiveWaypointData();\r\n\r\n        if (data) {\r\n            console.log(\"rou");
            WriteLiteral("teGoTo\", data.identifier);\r\n\r\n            switch (data.type) {\r\n                case 1:\r\n                    performPRELAPT(data.identifier);\r\n                    break;\r\n                default:\r\n\r\n                    var data_p = getWaypointData(data.id + 1);\r\n\r\n                    var mspd = stored_data[\"sim/cockpit2/gauges/indicators/max_mach_number_or_speed_kias\"] * .45;\r\n                    var cspd = stored_data[\"sim/flightmodel/position/true_airspeed\"];\r\n                    var spd = Math.max(mspd, cspd);                    \r\n\r\n                    var wpLatLng_p = new L.LatLng(data_p.latitude, data_p.longitude);\r\n                    var wpLatLng = new L.LatLng(data.latitude, data.longitude);\r\n                    var bearing = L.GeometryUtil.bearing(wpLatLng, wpLatLng_p);\r\n\r\n                    var heading = 0;\r\n\r\n                    if (bearing > 0) heading = bearing;\r\n                    if (bearing < 0) heading = 360 + bearing;\r\n\r\n                    //Set AP heading and altitude to when the new pos");
            WriteLiteral("ition.\r\n                    autopilotSetHeading(heading, 0, false);\r\n                    autopilotSetAltitude(data.altitude, 0); \r\n\r\n                    sendXP_PRELXY(data.latitude, data.longitude, heading, data.altitude, spd);\r\n\r\n                    break;\r\n            }\r\n        }\r\n    }\r\n    \r\n</script>\r\n");
        }
        #pragma warning restore 1998
    }
}
#pragma warning restore 1591
