/*
 * Builds a page image from a parsed dictionary, reading the keys page, format and data, and
 * returns null for a null dictionary. A missing key throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;

namespace RalveRia.LPAPI
{
    public class LPA_PageImage
    {
        public int Page;
        public int Format;
        public string Data;

        public static LPA_PageImage Parse(Dictionary<string, object> data)
        {
            if (data==null)
            {
                return null;
            }
            return new LPA_PageImage()
            {
                Page = Convert.ToInt32(data["page"]),
                Format = Convert.ToInt32(data["format"]),
                Data = Convert.ToString(data["data"])
            };
        }
    }
}
