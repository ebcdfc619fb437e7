using System;
using System.Collections.Generic;

namespace RalveRia.LPAPI
{
    public class LPA_Device
    {
        public string Name;
        public string IP;
        public int Type;

        /// <summary>
        /// Returns null for a null dictionary and for an entry without a name; "ip" and "type" may
        /// be absent, leaving IP null and Type 0.
        /// </summary>
        public static LPA_Device Parse(Dictionary<string, object> info)
        {
            string name = info?.GetValueOrDefault("name") as string;
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            return new LPA_Device()
            {
                Name = name,
                IP = info.GetValueOrDefault("ip") as string,
                Type = Convert.ToInt32(info.GetValueOrDefault("type")),
            };
        }
    }
}
