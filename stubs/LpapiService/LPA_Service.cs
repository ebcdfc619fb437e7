// Stand-in for the label printer's local print service, which drives a real printer and renders
// labels. It answers DTPWeb's requests over HTTP on 127.0.0.1, keeps the jobs it is sent and
// writes what it would print; it renders nothing, so its page images are blank.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.IO.Hashing;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace RalveRia.LPAPI
{
    public class LPA_Service
    {
        /// <summary>
        /// A job as the service received it: each item is its action and all its parameters,
        /// lengths in 0.01 mm.
        /// </summary>
        public class LPA_Job
        {
            public int ID;
            public string Name;
            public string Printer;
            public double Width;
            public double Height;
            public Dictionary<string, string> Options;
            public List<List<Dictionary<string, string>>> Pages = new List<List<Dictionary<string, string>>>();
        }

        private static readonly string[] DrawActions =
        {
            "DrawText", "Draw1DBarcode", "Draw2DQRCode", "Draw2DPdf417", "Draw2DDataMatrix", "DrawRectangle", "FillRectangle",
            "DrawRoundRectangle", "FillRoundRectangle", "DrawEllipse", "FillEllipse", "DrawLine", "DrawDashLine", "DrawImage", "DrawImageD"
        };
        private const int DotsPerMM = 8;
        // The stand-in does not read a JSON job's layout, so its preview is a blank label of this size.
        private const double JsonPageWidth = 50;
        private const double JsonPageHeight = 30;

        private readonly HttpListener listener = new HttpListener();
        private readonly List<Dictionary<string, object>> printers = new List<Dictionary<string, object>>();
        private readonly Dictionary<int, int> printParams = new Dictionary<int, int>
        {
            [(int)LPA_ParamID.gapType] = (int)LPA_GapType.Gap,
            [(int)LPA_ParamID.printDarkness] = (int)LPA_PrintDarkness.Normal,
            [(int)LPA_ParamID.printSpeed] = (int)LPA_PrintSpeed.Normal,
            [(int)LPA_ParamID.PrinterDPI] = 203,
        };
        private readonly Dictionary<string, int> layout = new Dictionary<string, int>
        {
            ["ItemOrientation"] = 0, ["ItemHorizontalAlignment"] = 0, ["ItemVerticalAlignment"] = 0,
        };
        private string openPrinter;
        private LPA_Job job;
        private bool pageOpen;
        private LPA_Job preview;

        public int Port;
        /// <summary>
        /// The printed jobs, the last one last.
        /// </summary>
        public List<LPA_Job> Jobs = new List<LPA_Job>();

        /// <summary>
        /// Each printer is a name, or NAME@IP for a network printer.
        /// </summary>
        public LPA_Service(int port, params string[] printerNames)
        {
            Port = port;
            foreach (string printer in printerNames)
            {
                string[] parts = printer.Split('@');
                var entry = new Dictionary<string, object> { ["name"] = parts[0] };
                if (parts.Length > 1) { entry["ip"] = parts[1]; }
                printers.Add(entry);
            }
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
        }

        public static void Main(string[] args)
        {
            var service = new LPA_Service(args.Length > 0 ? int.Parse(args[0]) : LPA_Params.PORT1, args.Skip(1).ToArray());
            service.Start();
            Console.WriteLine("Print service stand-in on http://127.0.0.1:{0}/, printers: {1}", service.Port, string.Join(", ", args.Skip(1)));
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    Answer(context);
                }
            });
        }

        public void Stop() { listener.Close(); }

        private void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            var query = HttpUtility.ParseQueryString(context.Request.Url.Query);
            Dictionary<string, string> param = query.AllKeys.Where(key => key != null).ToDictionary(key => key, key => query[key]);
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            LPA_Response response = Handle(path.StartsWith("/lpapi/") ? path.Substring(7) : path, param, body);
            Console.WriteLine("{0} {1} -> {2}", path, Line(param), response.StatusCode);
            byte[] reply = JsonSerializer.SerializeToUtf8Bytes(new Dictionary<string, object>
            {
                [LPA_Response.STATUS_CODE] = response.StatusCode, [LPA_Response.RESULT_INFO] = response.ResultInfo
            });
            context.Response.ContentType = LPA_ContentTypes.JSON;
            context.Response.OutputStream.Write(reply);
            context.Response.Close();
        }

        private LPA_Response Handle(string action, Dictionary<string, string> param, string body)
        {
            if (DrawActions.Contains(action)) { return Draw(action, param, body); }
            switch (action)
            {
                case "/local/ServerInfo":
                    return Ok(new Dictionary<string, object> { ["name"] = "LpapiService stand-in", ["port"] = Port });
                case "GetPrinters":
                    bool onlyLocal = param.GetValueOrDefault("onlyLocal") == bool.TrueString;
                    return Ok(new Dictionary<string, object> { ["printers"] = printers.Where(p => !onlyLocal || !p.ContainsKey("ip")).ToList() });
                case "OpenPrinter":
                    string name = param.GetValueOrDefault("printerName") ?? param.GetValueOrDefault("name") ?? printers.FirstOrDefault()?["name"] as string;
                    if (!IsPrinter(name)) { return Fail(LPA_Result.PARAM_ERROR); }
                    openPrinter = name;
                    return Ok();
                case "ClosePrinter":
                    openPrinter = null;
                    return Ok();
                case "IsPrinterOpened":
                case "IsPrinterOnline":
                    return openPrinter != null ? Ok() : Fail(LPA_Result.PARAM_ERROR);
                case "GetPrinterName":
                    return openPrinter != null ? Ok(openPrinter) : Fail(LPA_Result.PARAM_ERROR);
                case "ShowProperty":
                    return IsPrinter(param.GetValueOrDefault("printerName") ?? openPrinter) ? Ok() : Fail(LPA_Result.PARAM_ERROR);
                case "GetParam":
                    return printParams.TryGetValue((int)(Number(param, "id") ?? 0), out int value) ? Ok(value) : Fail(LPA_Result.PARAM_ERROR);
                case "SetParam":
                    int id = (int)(Number(param, "id") ?? 0);
                    double? newValue = Number(param, "value");
                    if (!printParams.ContainsKey(id) || newValue == null) { return Fail(LPA_Result.PARAM_ERROR); }
                    printParams[id] = (int)newValue;
                    return Ok();
                case "GetItemOrientation":
                case "GetItemHorizontalAlignment":
                case "GetItemVerticalAlignment":
                    return Ok(layout[action.Substring(3)]);
                case "SetItemOrientation":
                case "SetItemHorizontalAlignment":
                case "SetItemVerticalAlignment":
                    double? setting = Number(param, "orientation") ?? Number(param, "alignment");
                    if (setting == null) { return Fail(LPA_Result.PARAM_ERROR); }
                    layout[action.Substring(3)] = (int)setting;
                    return Ok();
                case "StartJob":
                    double? width = Number(param, "width"), height = Number(param, "height");
                    if (!(width > 0) || !(height > 0)) { return Fail(LPA_Result.PARAM_ERROR); }
                    job = new LPA_Job { Name = param.GetValueOrDefault("jobName"), Width = (double)width / 100, Height = (double)height / 100 };
                    pageOpen = false;
                    return Ok();
                case "StartPage":
                    if (job == null) { return Fail(LPA_Result.PARAM_ERROR); }
                    job.Pages.Add(new List<Dictionary<string, string>>());
                    pageOpen = true;
                    return Ok();
                case "EndPage":
                    if (job == null) { return Fail(LPA_Result.PARAM_ERROR); }
                    pageOpen = false;
                    return Ok();
                case "CommitJob":
                    return Commit(param);
                case "GetJobID":
                    return Jobs.Count > 0 ? Ok(Jobs.Last().ID) : Fail(LPA_Result.PARAM_ERROR);
                case "GetJobInfo":
                    LPA_Job printed = Jobs.Find(j => j.ID == Number(param, "jobID"));
                    if (printed == null) { return Fail(LPA_Result.PARAM_ERROR); }
                    return Ok(new Dictionary<string, object>
                    {
                        ["jobID"] = printed.ID, ["printerName"] = printed.Printer,
                        ["pages"] = printed.Pages.Count, ["items"] = printed.Pages.Sum(page => page.Count),
                    });
                case "GetPageInfo":
                    if (preview == null) { return Fail(LPA_Result.PARAM_ERROR); }
                    return Ok(new Dictionary<string, object>
                    {
                        ["width"] = Pixels(preview.Width), ["height"] = Pixels(preview.Height), ["pages"] = preview.Pages.Count,
                    });
                case "GetPageImage":
                    int page = (int)(Number(param, "page") ?? -1);
                    if (preview == null || page < 0 || page >= preview.Pages.Count) { return Fail(LPA_Result.PARAM_ERROR); }
                    if (Number(param, "format") != TargetImageFormat.LPATIF_BASE64_PNG) { return Fail(LPA_Result.UNSUPPORTED_FUNCTION); }
                    return Ok(new Dictionary<string, object>
                    {
                        ["page"] = page, ["format"] = TargetImageFormat.LPATIF_BASE64_PNG,
                        ["data"] = Png(Pixels(preview.Width), Pixels(preview.Height), preview.Name == LPA_JobName.Preview_Transparent),
                    });
                case "PrintImageD":
                    string printer = param.GetValueOrDefault("printerName") ?? openPrinter;
                    if (Decode(body) == null || !IsPrinter(printer)) { return Fail(LPA_Result.PARAM_ERROR); }
                    var image = new Dictionary<string, string>(param) { ["action"] = action };
                    Print(new LPA_Job
                    {
                        Name = param.GetValueOrDefault("jobName"), Printer = printer, Options = param,
                        Width = (Number(param, "printWidth") ?? 0) / 100, Height = (Number(param, "printHeight") ?? 0) / 100,
                        Pages = { new List<Dictionary<string, string>> { image } },
                    });
                    return Ok();
                case "Print":
                    try { Json.Deserialize(body); }
                    catch (Exception) { return Fail(LPA_Result.PARAM_ERROR); }
                    if (param.GetValueOrDefault("action") == "4096")
                    {
                        if (openPrinter == null) { return Fail(LPA_Result.PARAM_ERROR); }
                        Console.WriteLine("Printed a JSON job of {0} bytes on {1}", Encoding.UTF8.GetByteCount(body), openPrinter);
                        return Ok();
                    }
                    DateTime start = DateTime.Now;
                    string data = Png(Pixels(JsonPageWidth), Pixels(JsonPageHeight), false);
                    return Ok(new Dictionary<string, object>
                    {
                        ["startTime"] = start.ToString("o"), ["endTime"] = DateTime.Now.ToString("o"),
                        ["timeSpan"] = (DateTime.Now - start).TotalMilliseconds, ["previewData"] = new List<string> { data },
                    });
                default:
                    return Fail(LPA_Result.UNSUPPORTED_FUNCTION);
            }
        }

        private LPA_Response Draw(string action, Dictionary<string, string> param, string body)
        {
            if (job == null) { return Fail(LPA_Result.PARAM_ERROR); }
            if (action == "DrawImage" && !File.Exists(param.GetValueOrDefault("imageFile"))) { return Fail(LPA_Result.INVALID_FILE); }
            if (action == "DrawImageD" && Decode(body) == null) { return Fail(LPA_Result.PARAM_ERROR); }
            if (!pageOpen)
            {
                job.Pages.Add(new List<Dictionary<string, string>>());
                pageOpen = true;
            }
            job.Pages.Last().Add(new Dictionary<string, string>(param) { ["action"] = action });
            return Ok();
        }

        private LPA_Response Commit(Dictionary<string, string> param)
        {
            LPA_Job done = job;
            job = null;
            pageOpen = false;
            if (done == null) { return Fail(LPA_Result.PARAM_ERROR); }
            if (done.Pages.Sum(page => page.Count) == 0) { return Fail(LPA_Result.NOPRINTDATA); }
            if (done.Name == LPA_JobName.Preview_White || done.Name == LPA_JobName.Preview_Transparent)
            {
                preview = done;
                return Ok();
            }
            if (openPrinter == null) { return Fail(LPA_Result.PARAM_ERROR); }
            done.Printer = openPrinter;
            done.Options = param;
            Print(done);
            return Ok();
        }

        private void Print(LPA_Job printed)
        {
            printed.ID = Jobs.Count + 1;
            Jobs.Add(printed);
            Console.WriteLine("Printed job {0} \"{1}\" on {2}: {3} x {4} mm, {5}", printed.ID, printed.Name, printed.Printer,
                printed.Width, printed.Height, Line(printed.Options));
            foreach (var item in printed.Pages.SelectMany(page => page))
            {
                Console.WriteLine("  {0}", Line(item));
            }
        }

        private bool IsPrinter(string name) { return printers.Any(p => (string)p["name"] == name); }

        private static LPA_Response Ok(object info = null) { return new LPA_Response(LPA_Result.OK, info); }
        private static LPA_Response Fail(int code) { return new LPA_Response(code); }

        private static string Line(Dictionary<string, string> param)
        {
            return string.Join(" ", param.Select(pair => pair.Key + "=" + pair.Value));
        }

        private static double? Number(Dictionary<string, string> param, string key)
        {
            return double.TryParse(param.GetValueOrDefault(key), NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : null;
        }

        private static int Pixels(double mm) { return (int)Math.Round(mm * DotsPerMM); }

        private static byte[] Decode(string base64)
        {
            try
            {
                byte[] data = Convert.FromBase64String(base64);
                return data.Length > 0 ? data : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A blank RGBA page: white, or transparent.
        /// </summary>
        private static string Png(int width, int height, bool transparent)
        {
            byte[] row = new byte[1 + width * 4];
            if (!transparent) { Array.Fill(row, (byte)255, 1, width * 4); }
            var pixels = new MemoryStream();
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                for (int y = 0; y < height; y++) { zlib.Write(row); }
            }
            byte[] header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 6;
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return Convert.ToBase64String(png.ToArray());
        }

        private static void Chunk(MemoryStream png, string type, byte[] data)
        {
            byte[] chunk = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            byte[] number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            png.Write(number);
            png.Write(chunk);
            BinaryPrimitives.WriteUInt32BigEndian(number, Crc32.HashToUInt32(chunk));
            png.Write(number);
        }
    }
}
