/*
 * Renders a two-column, read-only DevExtreme form with element id "routeFormAirport" that shows
 * six fields of an Airports record, filled from whatever model the caller passes to this partial.
 * The page's Model is typed as object and goes straight to FormData, so the fields only show
 * values when that object carries the matching Airports properties.
 */
#pragma warning disable 1591

namespace AspNetCore
{
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using DevExtreme.AspNet.Mvc;
    using Microsoft.AspNetCore.Mvc.TagHelpers;
    using Aviator.Models;
    using Microsoft.AspNetCore.Mvc.Razor;
    using DevExtreme.AspNet.Mvc.Factories;

    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"2495989f43de62779a089c68047aecbdad091387", @"/Views/Partials/_routeAirportFormPartial.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"095dede6f9449b9ce42a3e4b3670c4079d494f60", @"/Views/_ViewImports.cshtml")]
    public class Views_Partials__routeAirportFormPartial : Microsoft.AspNetCore.Mvc.Razor.RazorPage<object>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Nothing here is awaited and the form markup is written synchronously, which is why the
        /// warning about an async method without await is turned off around this method.
        /// </summary>
        public override async Task ExecuteAsync()
        {
Write(Html.DevExtreme().Form<Airports>()
    .ID("routeFormAirport")
    .ColCount(2)
    .Items(it =>
     {
         // With ColCount(2), items fill left to right: Icao and Name share the first row,
         // Elevation and Country the second, and TransitionAlt and Iata the third. Every editor is
         // ReadOnly, so the form only displays data.
         it.AddSimpleFor(m => m.Icao)
             .Editor(e => e.TextBox().ReadOnly(true));
         it.AddSimpleFor(m => m.Name)
             .Editor(e => e.TextBox().ReadOnly(true));
         it.AddSimpleFor(m => m.Elevation)
             .Editor(e => e.TextBox().ReadOnly(true));
         it.AddSimpleFor(m => m.Country)
             .Editor(e => e.TextBox().ReadOnly(true));
         it.AddSimpleFor(m => m.TransitionAlt)
             .Editor(e => e.TextBox().ReadOnly(true));
         it.AddSimpleFor(m => m.Iata)
             .Editor(e => e.TextBox().ReadOnly(true));         
     })
    .FormData(Model)); 

            WriteLiteral("\r\n\r\n\r\n");
        }
        #pragma warning restore 1998
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        /// <summary>
        /// Set by injection before ExecuteAsync runs; ExecuteAsync reaches the DevExtreme helpers
        /// through it.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; }
    }
}
#pragma warning restore 1591
