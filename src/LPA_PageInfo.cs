using System;
using System.Collections.Generic;

namespace RalveRia.LPAPI
{
    /// <summary>
    /// Builds width, height and page count from a parsed dictionary, reading the keys width, height
    /// and pages, and returns null for null input. A missing key throws KeyNotFoundException.
    /// </summary>
    public class LPA_PageInfo
    {
        public int Width;
        public int Height;
        public int Pages;

        public static LPA_PageInfo Parse(Dictionary<string, object> info)
        {
            if (info == null)
            {
                return null;
            }
            return new LPA_PageInfo()
            {
                Width = Convert.ToInt32(info["width"]),
                Height = Convert.ToInt32(info["height"]),
                Pages = Convert.ToInt32(info["pages"]),
            };
        }
    }
}
