// Stand-in for DevExtreme.AspNet.Mvc.Factories: the factories the views call (widgets, collection
// items, form items and editors, data sources).
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Mvc.Rendering;
using DevExtreme.AspNet.Mvc.Builders;

namespace DevExtreme.AspNet.Mvc.Factories
{
    public class WidgetFactory
    {
        readonly ViewContext context;

        internal WidgetFactory(ViewContext context)
        {
            this.context = context;
        }

        public PopupBuilder Popup() => new PopupBuilder(context);
        public LookupBuilder Lookup() => new LookupBuilder(context);
        public SelectBoxBuilder SelectBox() => new SelectBoxBuilder(context);
        public FormBuilder<T> Form<T>() => new FormBuilder<T>(context);
        public TabPanelBuilder TabPanel() => new TabPanelBuilder(context);
        public TabsBuilder Tabs() => new TabsBuilder(context);
        public DataGridBuilder<T> DataGrid<T>() => new DataGridBuilder<T>(context);
        public DateBoxBuilder DateBox() => new DateBoxBuilder(context);
        public ListBuilder List() => new ListBuilder(context);
    }

    /// <summary>The items of a collection option (columns, tabs), in the order added.</summary>
    public class CollectionFactory<TItem> where TItem : OptionsBuilder<TItem>, new()
    {
        internal readonly List<object> Items = new List<object>();

        public TItem Add()
        {
            var item = new TItem();
            Items.Add(item.Options);
            return item;
        }
    }

    public class FormItemsFactory<T>
    {
        internal readonly List<object> Items = new List<object>();

        /// <summary>Adds an item whose dataField is the member the expression names.</summary>
        public FormSimpleItemBuilder AddSimpleFor<TProp>(Expression<Func<T, TProp>> expression)
        {
            var item = new FormSimpleItemBuilder().Set("dataField", ScriptWriter.MemberPath(expression));
            Items.Add(item.Options);
            return item;
        }
    }

    public class FormItemEditorFactory
    {
        public TextBoxBuilder TextBox() => new TextBoxBuilder();
        public NumberBoxBuilder NumberBox() => new NumberBoxBuilder();
    }

    public class DataSourceFactory
    {
        public MvcDataSourceBuilder Mvc() => new MvcDataSourceBuilder();
    }
}
