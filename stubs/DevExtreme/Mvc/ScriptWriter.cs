// Stand-in for DevExtreme.AspNet.Mvc: writes a widget's options as the JavaScript object literal
// that its devextreme 21.1 jQuery widget is created with.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.Routing;
using Newtonsoft.Json;
using DevExtreme.AspNet.Mvc.Builders;

namespace DevExtreme.AspNet.Mvc
{
    /// <summary>A Razor block whose output is JavaScript (a function), written as it is.</summary>
    internal sealed class ScriptBlock
    {
        internal ScriptBlock(RazorBlock block)
        {
            Block = block;
        }

        internal RazorBlock Block { get; }
    }

    internal sealed class ScriptWriter
    {
        // "<", ">", "&" and quotes become \u escapes, so no string can close the <script> it sits in
        // or open an ERB tag (<%) of the template that holds it.
        static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeHtml };

        // Above zero while a template renders: widgets inside a template are created when the
        // client inserts the template's markup, not at page load.
        static readonly AsyncLocal<int> templateDepth = new AsyncLocal<int>();

        readonly StringBuilder sb = new StringBuilder();
        readonly ViewContext context;
        readonly HtmlEncoder encoder;

        internal ScriptWriter(ViewContext context, HtmlEncoder encoder)
        {
            this.context = context;
            this.encoder = encoder;
        }

        internal static bool InTemplate => templateDepth.Value > 0;

        internal static string Json(object value) => JsonConvert.SerializeObject(value, JsonSettings);

        internal static string MemberPath(LambdaExpression expression)
        {
            var names = new List<string>();
            var body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
            for (var member = body as MemberExpression; member != null; member = member.Expression as MemberExpression)
                names.Insert(0, member.Member.Name);
            return string.Join(".", names);
        }

        internal string Write(object value)
        {
            Append(value);
            return sb.ToString();
        }

        void Append(object value)
        {
            switch (value)
            {
                case null:
                    sb.Append("null");
                    break;
                case JS js:
                    sb.Append(js.Expression);
                    break;
                case Dictionary<string, object> options:
                    sb.Append('{');
                    foreach (var option in options)
                    {
                        if (sb[sb.Length - 1] != '{') sb.Append(',');
                        sb.Append(Json(option.Key)).Append(':');
                        Append(option.Value);
                    }
                    sb.Append('}');
                    break;
                case List<object> items:
                    sb.Append('[');
                    for (var i = 0; i < items.Count; i++)
                    {
                        if (i > 0) sb.Append(',');
                        Append(items[i]);
                    }
                    sb.Append(']');
                    break;
                case RazorBlock template:
                    // A detached <script type="text/html"> is a template element to devextreme; its
                    // text reaches the template engine (dx.aspnet.mvc.js: ERB tags) untouched.
                    sb.Append("jQuery(\"<script type=\\\"text/html\\\">\").text(").Append(Json(Render(template))).Append(')');
                    break;
                case ScriptBlock script:
                    sb.Append(Render(script.Block));
                    break;
                case MvcDataSourceBuilder store:
                    AppendStore(store);
                    break;
                case Enum member:
                    sb.Append(Json(Regex.Replace(member.ToString(), "(?<=[a-z])(?=[A-Z])", " ").ToLowerInvariant()));
                    break;
                case DateTime time:
                    sb.Append($"new Date({time.Year},{time.Month - 1},{time.Day},{time.Hour},{time.Minute},{time.Second},{time.Millisecond})");
                    break;
                default:
                    // strings, numbers, booleans, string arrays and form data (property names as declared)
                    sb.Append(Json(value));
                    break;
            }
        }

        void AppendStore(MvcDataSourceBuilder store)
        {
            var urlHelper = ((IUrlHelperFactory)context.HttpContext.RequestServices.GetService(typeof(IUrlHelperFactory))).GetUrlHelper(context);
            var storeOptions = new Dictionary<string, object>();
            if (store.key != null) storeOptions["key"] = store.key;
            storeOptions["loadUrl"] = urlHelper.Action(store.loadAction, store.controller);
            if (store.updateAction != null) storeOptions["updateUrl"] = urlHelper.Action(store.updateAction, store.controller);

            if (store.DataSourceOptions.Count > 0) sb.Append("{\"store\":");
            sb.Append("DevExpress.data.AspNet.createStore(");
            Append(storeOptions);
            sb.Append(')');
            if (store.DataSourceOptions.Count > 0)
            {
                foreach (var option in store.DataSourceOptions)
                {
                    sb.Append(',').Append(Json(option.Key)).Append(':');
                    Append(option.Value);
                }
                sb.Append('}');
            }
        }

        string Render(RazorBlock block)
        {
            templateDepth.Value++;
            try
            {
                using (var writer = new StringWriter())
                {
                    block(null).WriteTo(writer, encoder);
                    return writer.ToString();
                }
            }
            finally
            {
                templateDepth.Value--;
            }
        }
    }
}
