/*
 * Runs the library once from end to end against a running print service. It opens the first
 * printer the service lists and prints a label, then draws the same label again as a preview and
 * writes each returned page image to the working directory. DrawLabel keeps the items of both jobs
 * identical. Step logs each boolean result, so the first failure ends the run with exit code 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RalveRia.LPAPI.Example
{
    /// <summary>
    /// Finds the print service, prints one 50 x 30 mm label on the first printer, previews the same
    /// label into PNG files and closes the printer, writing what each step gave back.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            DTPWeb api = DTPWeb.GetInstance(new LPA_InitOptions { fontHeight = 4 });
            Console.WriteLine("Print service: {0}:{1}", api.IP, api.Port);
            List<LPA_Device> printers = api.GetPrinters();
            Console.WriteLine("Printers: {0}", string.Join(", ", printers.Select(p => p.IP == null ? p.Name : p.Name + "@" + p.IP)));
            // The count check comes first, so printers[0] is never read from an empty list; an
            // empty printer list also exits with 1.
            if (printers.Count == 0 || !Step("OpenPrinter " + printers[0].Name, api.OpenPrinter(printers[0]))) { return 1; }

            if (!Step("StartJob", api.StartJob(50, 30, 0, "Example"))) { return 1; }
            DrawLabel(api);
            if (!Step("CommitJob", api.CommitJob(LPA_GapType.Gap, LPA_PrintDarkness.Normal, LPA_PrintSpeed.Normal))) { return 1; }
            Console.WriteLine("GetJobID: {0}", api.GetJobID());

            if (!Step("StartPreview", api.StartPreview(50, 30))) { return 1; }
            DrawLabel(api);
            if (!Step("CommitJob (preview)", api.CommitJob())) { return 1; }
            List<MemoryStream> pages = api.GetJobPages();
            for (int i = 0; i < pages.Count; i++)
            {
                string file = string.Format("label-page-{0}.png", i);
                File.WriteAllBytes(file, pages[i].ToArray());
                Console.WriteLine("Saved {0} ({1} bytes)", Path.GetFullPath(file), pages[i].Length);
            }

            api.ClosePrinter();
            Console.WriteLine("ClosePrinter: printer opened {0}", api.IsPrinterOpened);
            // ClosePrinter is only logged, so once the earlier steps have passed, the exit code
            // depends on the preview alone: 0 when it gave at least one page.
            return pages.Count > 0 ? 0 : 1;
        }

        private static void DrawLabel(DTPWeb api)
        {
            api.DrawText("RalveRia LPAPI", 2, 2, 46, 6);
            api.Draw1DBarcode("123456789012", 2, 9, 30, 15, 3, LPA_BarcodeType.LPA_1DBT_CODE128);
            api.Draw2DQRCode("RalveRia LPAPI example", 34, 9, 14);
            api.DrawRectangle(1, 1, 48, 28, 0.3);
        }

        private static bool Step(string name, bool ok)
        {
            Console.WriteLine("{0}: {1}", name, ok ? "ok" : "failed");
            return ok;
        }
    }
}
