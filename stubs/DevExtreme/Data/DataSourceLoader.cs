// Stand-in for the DevExtreme.AspNet.Data / DevExtreme.AspNet.Mvc server library (the loader),
// written from this project's callers: the controllers pass lists of models, a list of
// ExpandoObject, an object holding Newtonsoft JObjects, or null, and return the result as the
// answer to the devextreme-aspnet-data client store, which reads data, totalCount and groupCount.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JsonPropertyNameAttribute = System.Text.Json.Serialization.JsonPropertyNameAttribute;

namespace DevExtreme.AspNet.Data
{
    /// <summary>The answer to one load; the JSON keys are the ones the client store reads.</summary>
    public class LoadResult
    {
        [JsonProperty("data"), JsonPropertyName("data")]
        public IEnumerable Data { get; set; }
        [JsonProperty("totalCount"), JsonPropertyName("totalCount")]
        public int TotalCount { get; set; } = -1;
        [JsonProperty("groupCount"), JsonPropertyName("groupCount")]
        public int GroupCount { get; set; } = -1;
        [JsonProperty("summary"), JsonPropertyName("summary")]
        public object[] Summary { get; set; }
    }

    public class Group
    {
        [JsonProperty("key"), JsonPropertyName("key")]
        public object Key { get; set; }
        [JsonProperty("items"), JsonPropertyName("items")]
        public IList Items { get; set; }
        [JsonProperty("count"), JsonPropertyName("count")]
        public int Count { get; set; }
        [JsonProperty("summary"), JsonPropertyName("summary")]
        public object[] Summary { get; set; }
    }

    public static class DataSourceLoader
    {
        /// <summary>
        /// A null source loads as empty in this stub. The library turns the source into a query
        /// with AsQueryable, which throws on null.
        /// </summary>
        public static LoadResult Load<T>(IEnumerable<T> source, DataSourceLoadOptionsBase options)
            => LoadCore(source?.Cast<object>(), options);

        /// <summary>For a source typed as object: any enumerable (e.g. a JArray or object[] of JObject); null loads as empty.</summary>
        public static LoadResult Load(object source, DataSourceLoadOptionsBase options)
            => LoadCore(source is IEnumerable e && !(source is string) ? e.Cast<object>() : null, options);

        static LoadResult LoadCore(IEnumerable<object> source, DataSourceLoadOptionsBase options)
        {
            options ??= new DataSourceLoadOptionsBase();
            var items = (source ?? Enumerable.Empty<object>()).ToList();
            if (options.Filter != null && options.Filter.Count > 0)
                items = items.Where(i => Matches(i, options.Filter)).ToList();

            var result = new LoadResult();
            if (options.RequireTotalCount || options.IsCountQuery)
                result.TotalCount = items.Count;
            if (options.IsCountQuery)
                return result;
            if (options.TotalSummary != null)
                result.Summary = Summarize(items, options.TotalSummary);

            // Group selectors sort first, so the groups come out in key order.
            var orders = (options.Group ?? new GroupingInfo[0]).Cast<SortingInfo>().Concat(options.Sort ?? new SortingInfo[0]).ToList();
            if (orders.Count > 0)
            {
                IOrderedEnumerable<object> sorted = null;
                foreach (var o in orders)
                {
                    Func<object, object> key = i => GetValue(i, o.Selector);
                    sorted = sorted == null
                        ? (o.Desc ? items.OrderByDescending(key, ValueComparer.Instance) : items.OrderBy(key, ValueComparer.Instance))
                        : (o.Desc ? sorted.ThenByDescending(key, ValueComparer.Instance) : sorted.ThenBy(key, ValueComparer.Instance));
                }
                items = sorted.ToList();
            }

            IList data = items;
            if (options.Group != null && options.Group.Length > 0)
            {
                data = MakeGroups(items, options.Group, 0, options.GroupSummary);
                if (options.RequireGroupCount)
                    result.GroupCount = data.Count;
            }
            IEnumerable<object> page = data.Cast<object>();
            if (options.Skip > 0) page = page.Skip(options.Skip);
            if (options.Take > 0) page = page.Take(options.Take);
            result.Data = page.ToList();
            return result;
        }

        static IList MakeGroups(List<object> items, GroupingInfo[] groups, int level, SummaryInfo[] summaries)
        {
            var g = groups[level];
            bool last = level == groups.Length - 1;
            return items.GroupBy(i => GetValue(i, g.Selector)).Select(x => new Group
            {
                Key = x.Key,
                Count = x.Count(),
                Items = !last ? MakeGroups(x.ToList(), groups, level + 1, summaries)
                        : g.IsExpanded == false ? null : x.ToList(),
                Summary = summaries != null ? Summarize(x, summaries) : null
            }).ToList();
        }

        static object[] Summarize(IEnumerable<object> items, SummaryInfo[] summaries)
        {
            return summaries.Select(s =>
            {
                if (s.SummaryType == "count") return (object)items.Count();
                var values = items.Select(i => GetValue(i, s.Selector)).Where(v => v != null).ToList();
                switch (s.SummaryType)
                {
                    case "min": return values.OrderBy(v => v, ValueComparer.Instance).FirstOrDefault();
                    case "max": return values.OrderBy(v => v, ValueComparer.Instance).LastOrDefault();
                    case "sum": return values.Sum(v => Convert.ToDouble(v, CultureInfo.InvariantCulture));
                    case "avg": return values.Count == 0 ? null : (object)values.Average(v => Convert.ToDouble(v, CultureInfo.InvariantCulture));
                    default: return null;
                }
            }).ToArray();
        }

        /// <summary>A member of a CLR object, an ExpandoObject/dictionary or a JObject; dots walk into members.</summary>
        static object GetValue(object item, string selector)
        {
            foreach (var name in (selector ?? "").Split('.'))
            {
                if (item == null) return null;
                if (item is JObject jo)
                    item = jo.GetValue(name, StringComparison.OrdinalIgnoreCase);
                else if (item is IDictionary<string, object> d)
                    item = d.TryGetValue(name, out var v) ? v : d.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Value;
                else
                {
                    var t = item.GetType();
                    var p = t.GetProperty(name) ?? t.GetProperties().FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
                    if (p != null) { item = p.GetValue(item); continue; }
                    var f = t.GetField(name) ?? t.GetFields().FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
                    item = f?.GetValue(item);
                }
            }
            return Plain(item);
        }

        static object Plain(object value) => value is JValue jv ? jv.Value : value;

        static bool Matches(object item, IList<object> filter)
        {
            if (filter.Count == 2 && filter[0] as string == "!" && filter[1] is IList<object> negated)
                return !Matches(item, negated);
            if (filter.Count > 0 && filter[0] is string field && !(filter.Count > 1 && filter[1] is IList<object>))
                return filter.Count == 2 ? Compare(GetValue(item, field), "=", filter[1])
                     : Compare(GetValue(item, field), (filter[1] as string ?? "=").ToLowerInvariant(), filter[2]);

            // Criteria joined by "and"/"or" ("and" when none is written); "and" binds tighter.
            bool any = false, all = true;
            foreach (var part in filter)
            {
                if (part is string op)
                {
                    if (op.ToLowerInvariant() == "or") { any |= all; all = true; }
                }
                else if (part is IList<object> crit)
                    all = all && Matches(item, crit);
            }
            return any || all;
        }

        static bool Compare(object value, string op, object operand)
        {
            switch (op)
            {
                case "contains": return value != null && Text(value).IndexOf(Text(operand), StringComparison.OrdinalIgnoreCase) >= 0;
                case "notcontains": return value == null || Text(value).IndexOf(Text(operand), StringComparison.OrdinalIgnoreCase) < 0;
                case "startswith": return value != null && Text(value).StartsWith(Text(operand), StringComparison.OrdinalIgnoreCase);
                case "endswith": return value != null && Text(value).EndsWith(Text(operand), StringComparison.OrdinalIgnoreCase);
            }
            if (value == null || operand == null)
            {
                bool same = value == null && operand == null;
                return op == "=" ? same : op == "<>" ? !same : false;
            }
            int c = ValueComparer.Instance.Compare(value, ValueComparer.As(operand, value));
            switch (op)
            {
                case "=": return c == 0;
                case "<>": return c != 0;
                case "<": return c < 0;
                case ">": return c > 0;
                case "<=": return c <= 0;
                case ">=": return c >= 0;
                default: throw new NotSupportedException("Filter operation " + op);
            }
        }

        static string Text(object v) => Convert.ToString(v, CultureInfo.InvariantCulture) ?? "";

        /// <summary>Orders nulls first, numbers as numbers, dates as dates, and other values as case-insensitive text.</summary>
        class ValueComparer : IComparer<object>
        {
            public static readonly ValueComparer Instance = new ValueComparer();

            static bool IsNumber(object v) => v is byte || v is sbyte || v is short || v is ushort || v is int || v is uint
                || v is long || v is ulong || v is float || v is double || v is decimal;

            /// <summary>The client's operand (a JSON string, number or bool) converted to the member's kind.</summary>
            public static object As(object operand, object like)
            {
                var text = Text(operand);
                if (IsNumber(like) && !IsNumber(operand) && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return d;
                if (like is bool && !(operand is bool) && bool.TryParse(text, out var b)) return b;
                if (like is DateTime && !(operand is DateTime) && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var t)) return t;
                if (like is Enum && IsNumber(operand)) return Enum.ToObject(like.GetType(), operand);
                return operand;
            }

            public int Compare(object x, object y)
            {
                x = Plain(x); y = Plain(y);
                if (x == null || y == null) return x == null ? (y == null ? 0 : -1) : 1;
                if (IsNumber(x) && IsNumber(y))
                    return Convert.ToDouble(x, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(y, CultureInfo.InvariantCulture));
                if (x.GetType() == y.GetType() && x is IComparable cx && !(x is string))
                    return cx.CompareTo(y);
                return string.Compare(Text(x), Text(y), StringComparison.InvariantCultureIgnoreCase);
            }
        }
    }
}
