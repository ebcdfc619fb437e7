/*
 * Collects query parameters in a dictionary and renders them as key=value pairs joined by &,
 * optionally after a URL and a ?. The Append overloads drop entries with an empty key or a null
 * value, and string values are also dropped when empty. String values are URL-encoded in UTF-8,
 * while AppendMM first scales millimetre values by 100. Each method returns the same instance, so
 * calls chain from the static Create helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

namespace RalveRia.LPAPI
{
    public class HttpParam
    {
        public static HttpParam Create(string key, string value)
        {
            return new HttpParam()
                .Append(key, value);
        }

        public static HttpParam Create(string key, int? value)
        {
            return new HttpParam()
                .Append(key, value);
        }

        public static HttpParam Create()
        {
            return new HttpParam();
        }

        public static HttpParam CreateMM(string key, double value)
        {
            return new HttpParam()
                .AppendMM(key, value);
        }

        /// <summary>
        /// Keys are written as they are and never encoded; only string values are encoded, at the
        /// moment they are appended.
        /// </summary>
        private Dictionary<string, object> param = new Dictionary<string, object>();

        protected HttpParam() { }

        /// <summary>
        /// Scales by 100, so 1.5 becomes 150; null stays null.
        /// </summary>
        private static double? mm2px(double? value)
        {
            return value.HasValue ? (double?)(value.Value * 100) : null;
        }

        /// <summary>
        /// Uses the indexer, so a repeated key overwrites the old value, whereas the Append
        /// overloads use Add, which throws ArgumentException on a duplicate key.
        /// </summary>
        public HttpParam AppendMM(string key, double? value)
        {
            if (!string.IsNullOrEmpty(key) && value.HasValue)
            {
                param[key] = mm2px(value);
            }
            return this;
        }

        /// <summary>
        /// Scaled values go through the list Append, so [1.5, 2] becomes "150,200", and the comma
        /// is then percent-encoded.
        /// </summary>
        public HttpParam AppendMM(string key, IEnumerable<double> values)
        {
            return Append(key, values?.Select(item => mm2px(item).Value));
        }

        public HttpParam Append(string key, int? value)
        {
            if (!string.IsNullOrEmpty(key) && value.HasValue)
            {
                param.Add(key, value.Value);
            }
            return this;
        }

        public HttpParam Append(string key, bool? value)
        {
            if (!string.IsNullOrEmpty(key) && value.HasValue)
            {
                param.Add(key, value);
            }
            return this;
        }

        public HttpParam Append(string key, bool value)
        {
            if (!string.IsNullOrEmpty(key))
            {
                param.Add(key, value);
            }
            return this;
        }

        public HttpParam Append(string key, string value)
        {
            if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
            {
                param.Add(key, HttpUtility.UrlEncode(value, Encoding.UTF8));
            }
            return this;
        }

        /// <summary>
        /// Null or empty sequences add nothing; otherwise the values are joined with commas and
        /// passed to the string overload, which encodes them.
        /// </summary>
        public HttpParam Append(string key, IEnumerable<double> values)
        {
            if (values!=null && values.Count() > 0)
            {
                Append(key, string.Join(",", values));
            }
            return this;
        }

        /// <summary>
        /// Without a URL only the pairs are returned; the ? is added only when there is both a URL
        /// and at least one pair.
        /// </summary>
        public StringBuilder ToStringBuilder(string url = null)
        {
            var builder = new StringBuilder();
            if (!string.IsNullOrEmpty(url))
            {
                builder.Append(url);
                if (param.Count > 0)
                {
                    builder.Append("?");
                }
            }
            int n = 0;
            foreach (var pair in param)
            {
                // The counter places & before every pair except the first.
                if (n++ > 0)
                {
                    builder.Append("&");
                }
                builder.AppendFormat("{0}={1}", pair.Key, pair.Value ?? "");
            }
            return builder;
        }

        /// <summary>
        /// 获取http参数字符串
        /// </summary>
        /// <param name="param"></param>
        /// <param name="url">如果指定则将http参数附加到url后</param>
        /// <returns></returns>
        public static string GetParamString(HttpParam param, string url = null)
        {
            if (param == null)
            {
                return url;
            }
            return param.ToStringBuilder(url)
                .ToString();
        }
    }
}
