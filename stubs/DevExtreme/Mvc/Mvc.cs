// Stand-in for DevExtreme.AspNet.Mvc (DevExpress's ASP.NET Core HTML helpers), which NuGet does not
// serve: the entry point Html.DevExtreme(), RazorBlock, JS and the enums the views use. The widgets
// it renders are the jQuery widgets of the devextreme 21.1 npm package.
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using DevExtreme.AspNet.Mvc.Builders;
using DevExtreme.AspNet.Mvc.Factories;

namespace DevExtreme.AspNet.Mvc
{
    /// <summary>A template written in Razor markup; the item argument is not used.</summary>
    public delegate IHtmlContent RazorBlock(object item);

    /// <summary>A JavaScript expression written into the widget options as it is.</summary>
    public class JS
    {
        public JS(string expression)
        {
            Expression = expression;
        }

        internal string Expression { get; }
    }

    // Members are written to the client as their words in lower case: RightTop is "right top".
    public enum PositionAlignment { RightTop }
    public enum SortOrder { Asc }
    public enum HorizontalAlignment { Right }
    public enum DateBoxType { Date }
    public enum DateBoxPickerType { Rollers }
    public enum ShowScrollbarMode { Always }
    public enum GridEditMode { Cell }
    public enum GridColumnDataType { Number }

    public static class HtmlHelperExtensions
    {
        public static WidgetFactory DevExtreme(this IHtmlHelper html)
        {
            return new WidgetFactory(html.ViewContext);
        }
    }

    public static class DataGridColumnCollectionExtensions
    {
        /// <summary>Adds a column bound to the member the expression names.</summary>
        public static DataGridColumnBuilder<T> AddFor<T, TProp>(this CollectionFactory<DataGridColumnBuilder<T>> columns, Expression<Func<T, TProp>> expression)
        {
            return columns.Add().Set("dataField", ScriptWriter.MemberPath(expression));
        }
    }
}
