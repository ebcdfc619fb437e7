/*
 * Describes one request: the action, the target address, the device type and the payload. Control
 * defaults to lpapi and is replaced only when a non-empty control is passed.
 */
using System;

namespace RalveRia.LPAPI
{
    public class LPA_RequestOptions
    {
        public string Action { get; set; }
        public string IP { get; set; }
        public int Port { get; set; }
        public int DeviceType { get; set; }
        public string ContentType { get; set; }
        public string Data { get; set; }

        public string Control { get; set; } = "lpapi";

        public LPA_RequestOptions(string action, string control = null)
        {
            this.Action = action;
            if (!string.IsNullOrEmpty(control))
            {
                this.Control = control;
            }
        }
    }
}
