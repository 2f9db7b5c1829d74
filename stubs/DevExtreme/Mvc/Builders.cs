// Stand-in for DevExtreme.AspNet.Mvc.Builders: the widget builders the views call, each with only
// the methods the views use. Each method sets the devextreme 21.1 client option of its name (camel
// case) unless its comment says otherwise.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using DevExtreme.AspNet.Mvc.Factories;

namespace DevExtreme.AspNet.Mvc.Builders
{
    internal static class OptionsExtensions
    {
        /// <summary>The nested options object, created on first use; later calls add to it.</summary>
        internal static Dictionary<string, object> Nested(this Dictionary<string, object> options, string name)
        {
            if (!options.TryGetValue(name, out var nested))
                options[name] = nested = new Dictionary<string, object>();
            return (Dictionary<string, object>)nested;
        }
    }

    /// <summary>The options of a widget or of one of its parts (a column, an item, paging...).</summary>
    public abstract class OptionsBuilder<TBuilder> where TBuilder : OptionsBuilder<TBuilder>
    {
        internal Dictionary<string, object> Options = new Dictionary<string, object>();

        internal TBuilder Set(string name, object value)
        {
            Options[name] = value;
            return (TBuilder)this;
        }
    }

    /// <summary>
    /// A widget: renders its element and the script creating the jQuery widget. Outside templates
    /// the widget is created once the DOM is ready, so handlers named in its options may be defined
    /// further down the page, and page scripts' own ready handlers find the widget.
    /// </summary>
    public abstract class WidgetBuilder : IHtmlContent
    {
        internal readonly Dictionary<string, object> Options = new Dictionary<string, object>();
        internal readonly string Widget;
        internal readonly ViewContext Context;
        /// <summary>
        /// This stub never makes up an id, so a widget built without ID() gets no usable element id
        /// or selector. The library generates an id when none is given.
        /// </summary>
        internal string Id;

        internal WidgetBuilder(string widget, ViewContext context)
        {
            Widget = widget;
            Context = context;
        }

        public void WriteTo(TextWriter writer, HtmlEncoder encoder)
        {
            var inTemplate = ScriptWriter.InTemplate;
            var create = "jQuery(" + ScriptWriter.Json("#" + Id) + ")." + Widget + "(" + new ScriptWriter(Context, encoder).Write(Options) + ");";
            writer.Write("<div id=\"" + encoder.Encode(Id) + "\"></div><script>");
            writer.Write(inTemplate ? create : "DevExpress.aspnet.setTemplateEngine();DevExpress.utils.readyCallbacks.add(function(){" + create + "});");
            writer.Write("</script>");
        }
    }

    public abstract class WidgetBuilder<TBuilder> : WidgetBuilder where TBuilder : WidgetBuilder<TBuilder>
    {
        internal WidgetBuilder(string widget, ViewContext context) : base(widget, context) { }

        public TBuilder ID(string id)
        {
            Id = id;
            return (TBuilder)this;
        }

        internal TBuilder Set(string name, object value)
        {
            Options[name] = value;
            return (TBuilder)this;
        }
    }

    public class PopupBuilder : WidgetBuilder<PopupBuilder>
    {
        internal PopupBuilder(ViewContext context) : base("dxPopup", context) { }

        public PopupBuilder ElementAttr(string name, string value)
        {
            Options.Nested("elementAttr")[name] = value;
            return this;
        }

        public PopupBuilder Width(int value) => Set("width", value);
        public PopupBuilder Height(int value) => Set("height", value);
        public PopupBuilder Position(PositionAlignment value) => Set("position", value);
        public PopupBuilder ShowTitle(bool value) => Set("showTitle", value);
        public PopupBuilder ShowCloseButton(bool value) => Set("showCloseButton", value);
        public PopupBuilder Title(string value) => Set("title", value);
        public PopupBuilder Visible(bool value) => Set("visible", value);
        public PopupBuilder DragEnabled(bool value) => Set("dragEnabled", value);
        public PopupBuilder CloseOnOutsideClick(bool value) => Set("closeOnOutsideClick", value);
    }

    public class LookupBuilder : WidgetBuilder<LookupBuilder>
    {
        internal LookupBuilder(ViewContext context) : base("dxLookup", context) { }

        public LookupBuilder DataSource(Func<DataSourceFactory, MvcDataSourceBuilder> configure) => Set("dataSource", configure(new DataSourceFactory()));
        public LookupBuilder SearchExpr(params string[] value) => Set("searchExpr", value);
        public LookupBuilder ValueExpr(string value) => Set("valueExpr", value);
        public LookupBuilder DisplayExpr(string value) => Set("displayExpr", value);

        // devextreme 21.1 has no showPopupTitle: the title belongs to the drop-down's options.
        public LookupBuilder ShowPopupTitle(bool value)
        {
            Options.Nested("dropDownOptions")["showTitle"] = value;
            return this;
        }

        public LookupBuilder Placeholder(string value) => Set("placeholder", value);
        public LookupBuilder Height(int value) => Set("height", value);
        public LookupBuilder OnValueChanged(string function) => Set("onValueChanged", new JS(function));
        public LookupBuilder FieldTemplate(RazorBlock template) => Set("fieldTemplate", template);
        public LookupBuilder ItemTemplate(RazorBlock template) => Set("itemTemplate", template);
    }

    public class SelectBoxBuilder : WidgetBuilder<SelectBoxBuilder>
    {
        internal SelectBoxBuilder(ViewContext context) : base("dxSelectBox", context) { }

        public SelectBoxBuilder DataSource(JS value) => Set("dataSource", value);
        public SelectBoxBuilder Value(JS value) => Set("value", value);
        public SelectBoxBuilder ValueExpr(string value) => Set("valueExpr", value);
        public SelectBoxBuilder DisplayExpr(string value) => Set("displayExpr", value);
        public SelectBoxBuilder SearchExpr(params string[] value) => Set("searchExpr", value);
        public SelectBoxBuilder OnValueChanged(string function) => Set("onValueChanged", new JS(function));
    }

    public class FormBuilder<T> : WidgetBuilder<FormBuilder<T>>
    {
        internal FormBuilder(ViewContext context) : base("dxForm", context) { }

        public FormBuilder<T> ColCount(int value) => Set("colCount", value);
        public FormBuilder<T> Width(string value) => Set("width", value);

        public FormBuilder<T> Items(Action<FormItemsFactory<T>> configure)
        {
            var items = new FormItemsFactory<T>();
            configure(items);
            return Set("items", items.Items);
        }

        /// <summary>The edited object, serialized with its property names as declared.</summary>
        public FormBuilder<T> FormData(object value) => Set("formData", value);
    }

    public class FormSimpleItemBuilder : OptionsBuilder<FormSimpleItemBuilder>
    {
        public FormSimpleItemBuilder Editor(Func<FormItemEditorFactory, WidgetBuilder> configure)
        {
            var editor = configure(new FormItemEditorFactory());
            Set("editorType", editor.Widget);
            return Set("editorOptions", editor.Options);
        }

        public FormSimpleItemBuilder Label(Action<FormItemLabelBuilder> configure)
        {
            configure(new FormItemLabelBuilder { Options = Options.Nested("label") });
            return this;
        }

        public FormSimpleItemBuilder IsRequired(bool value) => Set("isRequired", value);
    }

    public class FormItemLabelBuilder : OptionsBuilder<FormItemLabelBuilder>
    {
        public FormItemLabelBuilder Text(string value) => Set("text", value);
    }

    public class TextBoxBuilder : WidgetBuilder<TextBoxBuilder>
    {
        internal TextBoxBuilder() : base("dxTextBox", null) { }

        public TextBoxBuilder ReadOnly(bool value) => Set("readOnly", value);
        public TextBoxBuilder Width(int value) => Set("width", value);
    }

    public class NumberBoxBuilder : WidgetBuilder<NumberBoxBuilder>
    {
        internal NumberBoxBuilder() : base("dxNumberBox", null) { }

        public NumberBoxBuilder Width(int value) => Set("width", value);
        public NumberBoxBuilder Format(string value) => Set("format", value);
        public NumberBoxBuilder ReadOnly(bool value) => Set("readOnly", value);
    }

    public class TabPanelBuilder : WidgetBuilder<TabPanelBuilder>
    {
        internal TabPanelBuilder(ViewContext context) : base("dxTabPanel", context) { }

        public TabPanelBuilder OnSelectionChanged(string function) => Set("onSelectionChanged", new JS(function));

        public TabPanelBuilder Items(Action<CollectionFactory<TabPanelItemBuilder>> configure)
        {
            var items = new CollectionFactory<TabPanelItemBuilder>();
            configure(items);
            return Set("items", items.Items);
        }
    }

    public class TabPanelItemBuilder : OptionsBuilder<TabPanelItemBuilder>
    {
        public TabPanelItemBuilder Title(string value) => Set("title", value);
        public TabPanelItemBuilder Template(RazorBlock template) => Set("template", template);
    }

    public class TabsBuilder : WidgetBuilder<TabsBuilder>
    {
        internal TabsBuilder(ViewContext context) : base("dxTabs", context) { }

        public TabsBuilder Width(string value) => Set("width", value);
        public TabsBuilder ScrollByContent(bool value) => Set("scrollByContent", value);
        public TabsBuilder ShowNavButtons(bool value) => Set("showNavButtons", value);
        public TabsBuilder OnItemClick(string function) => Set("onItemClick", new JS(function));
        public TabsBuilder OnSelectionChanged(string function) => Set("onSelectionChanged", new JS(function));
    }

    public class DataGridBuilder<T> : WidgetBuilder<DataGridBuilder<T>>
    {
        internal DataGridBuilder(ViewContext context) : base("dxDataGrid", context) { }

        public DataGridBuilder<T> ShowColumnLines(bool value) => Set("showColumnLines", value);
        public DataGridBuilder<T> ShowRowLines(bool value = true) => Set("showRowLines", value);
        public DataGridBuilder<T> RowAlternationEnabled(bool value) => Set("rowAlternationEnabled", value);
        public DataGridBuilder<T> ShowBorders(bool value = true) => Set("showBorders", value);

        public DataGridBuilder<T> Columns(Action<CollectionFactory<DataGridColumnBuilder<T>>> configure)
        {
            var columns = new CollectionFactory<DataGridColumnBuilder<T>>();
            configure(columns);
            return Set("columns", columns.Items);
        }

        public DataGridBuilder<T> Paging(Action<DataGridPagingBuilder> configure)
        {
            configure(new DataGridPagingBuilder { Options = Options.Nested("paging") });
            return this;
        }

        public DataGridBuilder<T> RemoteOperations(bool value) => Set("remoteOperations", value);
        public DataGridBuilder<T> DataSource(Func<DataSourceFactory, MvcDataSourceBuilder> configure) => Set("dataSource", configure(new DataSourceFactory()));
        public DataGridBuilder<T> FocusedRowEnabled(bool value) => Set("focusedRowEnabled", value);
        public DataGridBuilder<T> OnFocusedRowChanged(string function) => Set("onFocusedRowChanged", new JS(function));
        public DataGridBuilder<T> OnOptionChanged(string function) => Set("onOptionChanged", new JS(function));

        public DataGridBuilder<T> Scrolling(Action<DataGridScrollingBuilder> configure)
        {
            configure(new DataGridScrollingBuilder { Options = Options.Nested("scrolling") });
            return this;
        }

        public DataGridBuilder<T> Height(string value) => Set("height", value);

        public DataGridBuilder<T> FilterRow(Action<DataGridFilterRowBuilder> configure)
        {
            configure(new DataGridFilterRowBuilder { Options = Options.Nested("filterRow") });
            return this;
        }

        public DataGridBuilder<T> HeaderFilter(Action<DataGridHeaderFilterBuilder> configure)
        {
            configure(new DataGridHeaderFilterBuilder { Options = Options.Nested("headerFilter") });
            return this;
        }

        public DataGridBuilder<T> GroupPanel(Action<DataGridGroupPanelBuilder> configure)
        {
            configure(new DataGridGroupPanelBuilder { Options = Options.Nested("groupPanel") });
            return this;
        }

        public DataGridBuilder<T> Grouping(Action<DataGridGroupingBuilder> configure)
        {
            configure(new DataGridGroupingBuilder { Options = Options.Nested("grouping") });
            return this;
        }

        public DataGridBuilder<T> Editing(Action<DataGridEditingBuilder<T>> configure)
        {
            configure(new DataGridEditingBuilder<T> { Options = Options.Nested("editing") });
            return this;
        }
    }

    public class DataGridColumnBuilder<T> : OptionsBuilder<DataGridColumnBuilder<T>>
    {
        public DataGridColumnBuilder<T> Caption(string value) => Set("caption", value);
        public DataGridColumnBuilder<T> Width(int value) => Set("width", value);
        public DataGridColumnBuilder<T> SortOrder(SortOrder value) => Set("sortOrder", value);
        public DataGridColumnBuilder<T> CalculateCellValue(string function) => Set("calculateCellValue", new JS(function));

        /// <summary>The block's output is the JavaScript function itself.</summary>
        public DataGridColumnBuilder<T> CalculateCellValue(RazorBlock function) => Set("calculateCellValue", new ScriptBlock(function));

        public DataGridColumnBuilder<T> CellTemplate(RazorBlock template) => Set("cellTemplate", template);
        public DataGridColumnBuilder<T> AllowFiltering(bool value) => Set("allowFiltering", value);
        public DataGridColumnBuilder<T> AllowSorting(bool value) => Set("allowSorting", value);
        public DataGridColumnBuilder<T> AllowEditing(bool value) => Set("allowEditing", value);
        public DataGridColumnBuilder<T> Alignment(HorizontalAlignment value) => Set("alignment", value);
        public DataGridColumnBuilder<T> Format(string value) => Set("format", value);
        public DataGridColumnBuilder<T> DataType(GridColumnDataType value) => Set("dataType", value);
        public DataGridColumnBuilder<T> GroupIndex(int value) => Set("groupIndex", value);
    }

    public class DataGridPagingBuilder : OptionsBuilder<DataGridPagingBuilder>
    {
        public DataGridPagingBuilder PageSize(int value) => Set("pageSize", value);
        public DataGridPagingBuilder Enabled(bool value) => Set("enabled", value);
    }

    public class DataGridScrollingBuilder : OptionsBuilder<DataGridScrollingBuilder>
    {
        public DataGridScrollingBuilder ShowScrollbar(ShowScrollbarMode value) => Set("showScrollbar", value);
    }

    public class DataGridFilterRowBuilder : OptionsBuilder<DataGridFilterRowBuilder>
    {
        public DataGridFilterRowBuilder Visible(bool value) => Set("visible", value);
    }

    public class DataGridHeaderFilterBuilder : OptionsBuilder<DataGridHeaderFilterBuilder>
    {
        public DataGridHeaderFilterBuilder Visible(bool value) => Set("visible", value);
    }

    public class DataGridGroupPanelBuilder : OptionsBuilder<DataGridGroupPanelBuilder>
    {
        public DataGridGroupPanelBuilder Visible(bool value) => Set("visible", value);
    }

    public class DataGridGroupingBuilder : OptionsBuilder<DataGridGroupingBuilder>
    {
        public DataGridGroupingBuilder AutoExpandAll(bool value) => Set("autoExpandAll", value);
    }

    public class DataGridEditingBuilder<T> : OptionsBuilder<DataGridEditingBuilder<T>>
    {
        public DataGridEditingBuilder<T> Mode(GridEditMode value) => Set("mode", value);
        public DataGridEditingBuilder<T> AllowUpdating(bool value) => Set("allowUpdating", value);
    }

    public class DateBoxBuilder : WidgetBuilder<DateBoxBuilder>
    {
        internal DateBoxBuilder(ViewContext context) : base("dxDateBox", context) { }

        public DateBoxBuilder Type(DateBoxType value) => Set("type", value);
        public DateBoxBuilder PickerType(DateBoxPickerType value) => Set("pickerType", value);
        public DateBoxBuilder DisplayFormat(string value) => Set("displayFormat", value);
        public DateBoxBuilder Value(DateTime value) => Set("value", value);
        public DateBoxBuilder OnValueChanged(string function) => Set("onValueChanged", new JS(function));
    }

    public class ListBuilder : WidgetBuilder<ListBuilder>
    {
        readonly Dictionary<string, object> dataSourceOptions = new Dictionary<string, object>();

        internal ListBuilder(ViewContext context) : base("dxList", context) { }

        public ListBuilder Height(int value) => Set("height", value);

        public ListBuilder DataSource(Func<DataSourceFactory, MvcDataSourceBuilder> configure)
        {
            var store = configure(new DataSourceFactory());
            store.DataSourceOptions = dataSourceOptions;
            return Set("dataSource", store);
        }

        /// <summary>Options of the DataSource wrapped around the store (paginate, pageSize).</summary>
        public ListBuilder DataSourceOptions(Action<DataSourceOptionsBuilder> configure)
        {
            configure(new DataSourceOptionsBuilder { Options = dataSourceOptions });
            return this;
        }

        public ListBuilder AllowItemDeleting(bool value) => Set("allowItemDeleting", value);
        public ListBuilder OnItemClick(string function) => Set("onItemClick", new JS(function));
        public ListBuilder ItemTemplate(RazorBlock template) => Set("itemTemplate", template);
    }

    /// <summary>A devextreme-aspnet-data store on a controller's actions.</summary>
    public class MvcDataSourceBuilder
    {
        internal string controller, loadAction, updateAction, key;
        internal Dictionary<string, object> DataSourceOptions = new Dictionary<string, object>();

        public MvcDataSourceBuilder Controller(string value) { controller = value; return this; }
        public MvcDataSourceBuilder LoadAction(string value) { loadAction = value; return this; }
        public MvcDataSourceBuilder UpdateAction(string value) { updateAction = value; return this; }
        public MvcDataSourceBuilder Key(string value) { key = value; return this; }
    }

    public class DataSourceOptionsBuilder : OptionsBuilder<DataSourceOptionsBuilder>
    {
        public DataSourceOptionsBuilder Paginate(bool value) => Set("paginate", value);
        public DataSourceOptionsBuilder PageSize(int value) => Set("pageSize", value);
    }
}
