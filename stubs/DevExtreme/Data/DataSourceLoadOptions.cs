// Stand-in for the DevExtreme.AspNet.Data / DevExtreme.AspNet.Mvc server library (load options
// and their model binder), written from this project's callers: the controllers take a
// DataSourceLoadOptions parameter filled from the query or form that the devextreme-aspnet-data
// client store (createStore with loadUrl) sends.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DevExtreme.AspNet.Data
{
    public class SortingInfo
    {
        public string Selector { get; set; }
        public bool Desc { get; set; }
    }

    public class GroupingInfo : SortingInfo
    {
        public bool? IsExpanded { get; set; }
    }

    public class SummaryInfo
    {
        public string Selector { get; set; }
        public string SummaryType { get; set; }
    }

    /// <summary>What the client asks for: paging, counts, sorting, filter, grouping, summaries.</summary>
    public class DataSourceLoadOptionsBase
    {
        public int Skip { get; set; }
        public int Take { get; set; }
        public bool RequireTotalCount { get; set; }
        public bool RequireGroupCount { get; set; }
        public bool IsCountQuery { get; set; }
        public SortingInfo[] Sort { get; set; }
        public GroupingInfo[] Group { get; set; }
        /// <summary>The filter array as plain values: nested List&lt;object&gt;, string, long, double, bool, null.</summary>
        public IList<object> Filter { get; set; }
        public SummaryInfo[] TotalSummary { get; set; }
        public SummaryInfo[] GroupSummary { get; set; }
    }
}

namespace DevExtreme.AspNet.Mvc
{
    [ModelBinder(BinderType = typeof(DataSourceLoadOptionsBinder))]
    public class DataSourceLoadOptions : DevExtreme.AspNet.Data.DataSourceLoadOptionsBase
    {
    }

    /// <summary>Reads skip, take, the require* flags and the JSON-encoded sort, group, filter and
    /// summaries from the request's query string or form.</summary>
    public class DataSourceLoadOptionsBinder : IModelBinder
    {
        public Task BindModelAsync(ModelBindingContext bindingContext)
        {
            string Get(string name) => bindingContext.ValueProvider.GetValue(name).FirstValue;
            T Json<T>(string name) { var s = Get(name); return string.IsNullOrEmpty(s) ? default : JsonConvert.DeserializeObject<T>(s); }

            var options = new DataSourceLoadOptions();
            int.TryParse(Get("skip"), out var skip); options.Skip = skip;
            int.TryParse(Get("take"), out var take); options.Take = take;
            bool.TryParse(Get("requireTotalCount"), out var rtc); options.RequireTotalCount = rtc;
            bool.TryParse(Get("requireGroupCount"), out var rgc); options.RequireGroupCount = rgc;
            bool.TryParse(Get("isCountQuery"), out var icq); options.IsCountQuery = icq;
            options.Sort = Json<Data.SortingInfo[]>("sort");
            options.Group = Json<Data.GroupingInfo[]>("group");
            options.TotalSummary = Json<Data.SummaryInfo[]>("totalSummary");
            options.GroupSummary = Json<Data.SummaryInfo[]>("groupSummary");
            options.Filter = ToPlain(Json<JToken>("filter")) as IList<object>;
            bindingContext.Result = ModelBindingResult.Success(options);
            return Task.CompletedTask;
        }

        static object ToPlain(JToken token) => token switch
        {
            null => null,
            JArray a => a.Select(ToPlain).ToList(),
            JValue v => v.Value,
            _ => token
        };
    }
}
