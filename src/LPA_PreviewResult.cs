/*
 * Parses a preview result from a dictionary, or returns null for null input. Parse always sets
 * isPrintOK to false and never sets version.
 */
using System;
using System.Collections.Generic;

namespace RalveRia.LPAPI
{
    public class LPA_PreviewResult
    {
        public bool isPrintOK;
        public string startTime;
        public string endTime;
        public double timeSpan;
        public String version;
        public IEnumerable<string> previewData;

        public LPA_PreviewResult(bool isPrint)
        {
            this.isPrintOK = isPrint;
        }

        public static LPA_PreviewResult Parse(Dictionary<string, object> info)
        {
            if (info == null)
            {
                return null;
            }
            var result = new LPA_PreviewResult(false)
            {
                startTime = Convert.ToString(info["startTime"]),
                endTime = Convert.ToString(info["endTime"]),
                timeSpan = Convert.ToDouble(info["timeSpan"])
            };
            // previewData stays null unless the entry is a List<object>; each item is then turned
            // into a string with ToString.
            if (info["previewData"] is List<object> items)
            {
                var data = new List<string>();
                foreach (var item in items)
                {
                    data.Add(item.ToString());
                }
                result.previewData = data;
            }
            return result;
        }

    }
}
