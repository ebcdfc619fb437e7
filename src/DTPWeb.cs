/*
 * Wraps a local HTTP print service as a label-drawing API. Most calls become a POST through
 * Request, whose JSON reply carries a statusCode, where 0 means success, and a resultInfo payload.
 * GetInstance hands out one shared instance: its constructor probes two known ports to find the
 * service, and init then applies the IP and drawing defaults. Calls follow a job order: open a
 * printer, StartJob (which sets margins and clears offsets), draw items whose coordinates are
 * shifted by margin plus offset, then CommitJob or read back page images. Transport and parsing
 * failures inside Request come back as error status codes, which the methods turn into false, 0,
 * -1, null or empty results.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Linq;
using System.Collections.Generic;

namespace RalveRia.LPAPI
{
    public class DTPWeb
    {
        /// <summary>
        /// Keys for the request parameters, so the drawing, job and printer calls send each value
        /// under one fixed name.
        /// </summary>
        protected const string PARAM_NAME = "name";
        protected const string PARAM_ID = "id";
        protected const string PARAM_VALUE = "value";
        protected const string PARAM_PRINTER_NAME = "printerName";
        protected const string PARAM_X = "x";
        protected const string PARAM_Y = "y";
        protected const string PARAM_X1 = "x1";
        protected const string PARAM_Y1 = "y1";
        protected const string PARAM_X2 = "x2";
        protected const string PARAM_Y2 = "y2";
        protected const string PARAM_WIDTH = "width";
        protected const string PARAM_HEIGHT = "height";
        protected const string PARAM_LINE_WIDTH = "lineWidth";
        protected const string PARAM_DASH_LEN = "dashLens";
        protected const string PARAM_JOB_NAME = "jobName";
        protected const string PARAM_SCALE_UNIT = "scaleUnit";
        protected const string PARAM_TEXT = "text";
        protected const string PARAM_DATA = "data";
        protected const string PARAM_IMAGE_FILE = "imageFile";
        protected const string PARAM_FONT_NAME = "fontName";
        protected const string PARAM_FONT_HEIGHT = "fontHeight";
        protected const string PARAM_FONT_STYLE = "fontStyle";
        protected const string PARAM_AUTO_RETURN = "autoReturn";
        protected const string PARAM_CHAR_SPACE = "charSpace";
        protected const string PARAM_LINE_SPACE = "lineSpace";
        protected const string PARAM_LEADING_INDENT = "leadingIndent";
        protected const string PARAM_TEXT_HEIGHT = "textHeight";
        protected const string PARAM_TYPE = "type";
        protected const string PARAM_ECC_LEVEL = "eccLevel";
        protected const string PARAM_THRESHOLD = "threshold";
        protected const string PARAM_CORNER_WIDTH = "cornerWidth";
        protected const string PARAM_CORNER_HEIGHT = "cornerHeight";
        protected const string PARAM_ORIENTATION = "orientation";
        protected const string PARAM_ALIGNMENT = "alignment";
        protected const string PARAM_ALIGN_HOR = "horizontalAlignment";
        protected const string PARAM_ALIGN_VER = "verticalAlignment";
        protected const string PARAM_PRINT_DARKNESS = "printDarkness";
        protected const string PARAM_PRINT_SPEED = "printSpeed";
        protected const string PARAM_GAP_TYPE = "gapType";
        protected const string PARAM_PRINT_COPIES = "copies";
        protected const string PARAM_PRINT_WIDTH = "printWidth";
        protected const string PARAM_PRINT_HEIGHT = "printHeight";

        /// <summary>
        /// Shared instance handed out by GetInstance. It is created on the first call and reused
        /// afterwards, so settings applied through init persist across callers.
        /// </summary>
        private static DTPWeb _instance = null;

        /// <summary>
        /// Returns the whole buffer as Base64, taken with ToArray, so the stream's current Position
        /// does not matter. A null stream or any conversion error gives null, which the image draw
        /// and print callers treat as nothing to send.
        /// </summary>
        public static string EncodeImage(MemoryStream stream)
        {
            if (stream == null) { return null; }
            try
            {
                return Convert.ToBase64String(stream.ToArray());
            } catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Accepts either bare Base64 or a data-URL style string. For "data:image/png;base64,AAAA"
        /// the comma is past index 0, so only "AAAA" is decoded. Text after a second comma is
        /// dropped, and a comma at index 0 is left in place so decoding fails. Empty input or
        /// invalid Base64 returns null instead of throwing.
        /// </summary>
        public static MemoryStream DecodeImage(string base64) 
        {
            if (string.IsNullOrEmpty(base64)) { return null; }
            try
            {
                if (base64.IndexOf(',') > 0) { base64 = base64.Split(',')[1]; }
                return new MemoryStream(Convert.FromBase64String(base64));
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Creates the shared instance once, then calls init on every call. A later call with a
        /// config overrides earlier settings, while a null config leaves them as they are. The
        /// constructor's port probe runs before init, so it uses the default IP rather than
        /// config.ip.
        /// </summary>
        public static DTPWeb GetInstance(LPA_InitOptions config = null)
        {
            if (_instance == null) { _instance = new DTPWeb(); }
            _instance.init(config);
            return _instance;
        }

        /// <summary>
        /// Converts by 72 units per 25.4: MM2Pound(25.4) returns 72 and Pound2MM(72) returns 25.4,
        /// each being the inverse of the other.
        /// </summary>
        public static double MM2Pound(double value) { return value * 72 / 25.4; }
        public static double Pound2MM(double value) { return value * 25.4 / 72; }

        /// <summary>
        /// Fields start from LPA_Params defaults. The matching properties fall back to those
        /// defaults again whenever a field is empty or not positive, and mPort is written only here
        /// and in CheckPort.
        /// </summary>
        private string mIp = LPA_Params.IP;
        private int mPort = LPA_Params.PORT1;
        private string mFontName = LPA_Params.DEFAULT_FONT_NAME;
        private double mFontHeight = LPA_Params.DEFAULT_FONT_HEIGHT;
        private double mLineWidth = LPA_Params.DEFAULT_LINE_WIDTH;
        private double mRadius = LPA_Params.DEFAULT_RADIUS;
        private double mCornerRadius = LPA_Params.DEFAULT_CORNER_RADIUS;
        /// <summary>
        /// Probes for the service as soon as the object is made. The probe's return value is
        /// discarded, but a successful probe has already stored the answering port in mPort.
        /// </summary>
        protected DTPWeb()
        {
            CheckPlugin();
        }
        /// <summary>
        /// A null config changes nothing. Each field is taken only when it is non-empty (strings)
        /// or above zero (numbers), so blank or zero fields keep the current value.
        /// </summary>
        public void init(LPA_InitOptions config)
        {
            if (config == null) { return; }
            if (!string.IsNullOrEmpty(config.ip)) { mIp = config.ip; }
            if (!string.IsNullOrEmpty(config.fontName)) { mFontName = config.fontName; }
            if (config.fontHeight > 0.0f) { mFontHeight = config.fontHeight; }
            if (config.lineWidth > 0.0f) { mLineWidth = config.lineWidth; }
            if (config.radius > 0.0f) { mRadius = config.radius; }
            if (config.cornerRadius > 0.0f) { mCornerRadius = config.cornerRadius; }
        }

        /// <summary>
        /// Tries PORT1 first and PORT2 only if PORT1 fails, because || short-circuits. The first
        /// port that answers becomes mPort.
        /// </summary>
        public bool CheckPlugin() { return CheckPort(LPA_Params.PORT1) || CheckPort(LPA_Params.PORT2); }
        /// <summary>
        /// Checks two endpoints on the given port, local/ServerInfo and then lpapi/IsPrinterOpened,
        /// and records the port as soon as either reports statusCode 0. If neither does, mPort
        /// keeps its previous value and false is returned.
        /// </summary>
        public bool CheckPort(int port)
        {
            string protocol = "http";
            if (CheckUrl(string.Format("{0}://{1}:{2}/{3}/{4}", protocol, IP, port, "local", "ServerInfo")))
            {
                mPort = port;
                return true;
            }
            if (CheckUrl(string.Format("{0}://{1}:{2}/{3}/{4}", protocol, IP, port, "lpapi", "IsPrinterOpened")))
            {
                mPort = port;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Sends a GET with a 2000 ms timeout and reads the reply as JSON. Only a dictionary whose
        /// statusCode is 0 counts as success, and a non-dictionary reply maps to -1. Any exception,
        /// including a timeout, an HTTP error or a missing statusCode key, yields false.
        /// </summary>
        protected bool CheckUrl(string url)
        {
            try
            {
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "GET";
                request.Timeout = 2000;
                request.ContentType = "application/x-www-form-urlencoded;charset=UTF-8";

                using (Stream rspStream = (request.GetResponse() as HttpWebResponse).GetResponseStream())
                {
                    using (StreamReader reader = new StreamReader(rspStream))
                    {
                        Dictionary<string, object> result = Json.Deserialize(reader.ReadToEnd()) as Dictionary<string, object>;
                        int statusCode = (result == null) ? -1 : Convert.ToInt32(result["statusCode"]);
                        return statusCode == 0;
                    }
                }
            }
            catch (Exception) { }
            return false;
        }

        /// <summary>
        /// Each property returns the stored setting, or the LPA_Params default when the field is
        /// empty or not positive, so callers get a usable value.
        /// </summary>
        public string IP { get { return !string.IsNullOrEmpty(mIp) ? mIp : LPA_Params.IP; } }
        public int Port { get { return mPort > 0 ? mPort : LPA_Params.PORT1; } }
        public string FontName { get { return !string.IsNullOrEmpty(mFontName) ? mFontName : LPA_Params.DEFAULT_FONT_NAME; } }
        public double FontHeight { get { return mFontHeight > 0.0f ? mFontHeight : LPA_Params.DEFAULT_FONT_HEIGHT; } }
        public double LineWidth { get { return mLineWidth > 0.0f ? mLineWidth : LPA_Params.DEFAULT_LINE_WIDTH; } }
        public double Radius { get { return mRadius > 0.0f ? mRadius : LPA_Params.DEFAULT_RADIUS; } }
        public double CornerRadius { get { return mCornerRadius > 0.0f ? mCornerRadius : LPA_Params.DEFAULT_CORNER_RADIUS; } }

        /// <summary>
        /// Per-call override helpers: an argument that is non-empty or positive wins, otherwise the
        /// instance-wide property is used. For example, getFontHeight(0) returns FontHeight.
        /// </summary>
        protected string getFontName(string fontName)
        {
            return !string.IsNullOrEmpty(fontName) ? fontName : FontName;
        }
        protected double getFontHeight(double fontHeight)
        {
            return fontHeight > 0.0f ? fontHeight : FontHeight;
        }
        /// <summary>
        /// A null or non-positive argument falls back to LineWidth, so getLineWidth(0) and
        /// getLineWidth(null) both give the instance default.
        /// </summary>
        protected double getLineWidth(double? lineWidth = null)
        {
            return (lineWidth != null && lineWidth > 0) ? (double)lineWidth : LineWidth;
        }
        protected double getRadius(double? radius = null)
        {
            return (radius != null && radius > 0) ? (double)radius : Radius;
        }
        /// <summary>
        /// Used by the round-rectangle methods, so a corner size of -1 or 0 becomes CornerRadius.
        /// </summary>
        protected double getCornerRadius(double? cornerRadius = null)
        {
            return (cornerRadius != null && cornerRadius > 0) ? (double)cornerRadius : CornerRadius;
        }

        /// <summary>
        /// Margins are written only by StartJob, which clamps negatives to 0. Each Draw and Fill
        /// method adds them to its x and y, so content sits inside the enlarged page.
        /// </summary>
        public double MarginH { get; protected set; }
        public double MarginV { get; protected set; }
        /// <summary>
        /// Offsets are public and reset to 0 by StartJob. Setting them shifts every later drawn
        /// item: with OffsetX 5, an item at x 10 is sent at 10 + MarginH + 5.
        /// </summary>
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
        
        /// <summary>
        /// Wraps an action name in default request options, so host, port and control fall back to
        /// the instance settings.
        /// </summary>
        public LPA_Response Request(string action, HttpParam param = null)
        {
            return Request(new LPA_RequestOptions(action), param);
        }
        public LPA_Response Request(LPA_RequestOptions config, HttpParam param = null)
        {
            string protocol = "http";
            string control = string.IsNullOrEmpty(config.Control) ? "lpapi" : config.Control;
            // IP and Port fall back to their defaults when the fields are empty or non-positive,
            // so a URL can always be formed. The request's own IP and Port win where they are set.
            string url = string.Format("{0}://{1}:{2}/{3}/{4}", protocol, string.IsNullOrEmpty(config.IP) ? IP : config.IP,
                config.Port > 0 ? config.Port : Port, control, config.Action);
            // Everything from building the URL to parsing the reply sits in one try, so any
            // failure here becomes NETWORK_EXCEPTION instead of an exception at the caller.
            try
            {
                url = HttpParam.GetParamString(param, url);
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "POST";
                // A request that gets no reply within 2000 ms ends in the catch below.
                request.Timeout = 2000;

                // When Data is set, as for the image and JSON calls, the parameters are not sent
                // in the body and reach the service only through the URL built above.
                string data = string.IsNullOrEmpty(config.Data) ? HttpParam.GetParamString(param) : config.Data;
                request.ContentType = string.IsNullOrEmpty(config.ContentType) ? "application/x-www-form-urlencoded;charset=UTF-8" : config.ContentType;
                if (!string.IsNullOrEmpty(data))
                {
                    byte[] dataBytes = Encoding.UTF8.GetBytes(data);
                    using (Stream reqStream = request.GetRequestStream())
                    {
                        reqStream.Write(dataBytes, 0, dataBytes.Length);
                    }
                }

                using (Stream rspStream = (request.GetResponse() as HttpWebResponse).GetResponseStream())
                {
                    using (StreamReader reader = new StreamReader(rspStream, Encoding.UTF8))
                    {
                        // A reply that parses to a JSON object yields its statusCode and
                        // resultInfo. Any other JSON gives NETWORK_ERROR, and an object lacking
                        // either key throws into the NETWORK_EXCEPTION path.
                        Dictionary<string, object> result = Json.Deserialize(reader.ReadToEnd()) as Dictionary<string, Object>;
                        if (result != null)
                        {
                            int statusCode = Convert.ToInt32(result["statusCode"]);
                            object resultInfo = result["resultInfo"];
                            return new LPA_Response(statusCode, resultInfo);
                        }
                        return new LPA_Response(LPA_Result.NETWORK_ERROR, null);
                    }
                }
            }
            catch (Exception)
            {
                return new LPA_Response(LPA_Result.NETWORK_EXCEPTION, null);
            }
        }
        /// <summary>
        /// The item orientation and alignment getters return 0 when the request fails, which cannot
        /// be told apart from a real value of 0. The setters discard the response.
        /// </summary>
        public int ItemOrientation
        {
            get
            {
                LPA_Response response = Request("GetItemOrientation");
                return (response.StatusCode != 0) ? 0 : Convert.ToInt32(response.ResultInfo);
            }
            set
            {
                Request("SetItemOrientation", HttpParam.Create(PARAM_ORIENTATION, value));
            }
        }
        public int ItemHorizontalAlignment
        {
            get
            {
                LPA_Response response = Request("GetItemHorizontalAlignment");
                return (response.StatusCode != 0) ? 0 : Convert.ToInt32(response.ResultInfo);
            }
            set
            {
                Request("SetItemHorizontalAlignment", HttpParam.Create(PARAM_ALIGNMENT, value));
            }
        }
        public int ItemVerticalAlignment
        {
            get
            {
                LPA_Response response = Request("GetItemVerticalAlignment");
                return (response.StatusCode != 0) ? 0 : Convert.ToInt32(response.ResultInfo);
            }
            set
            {
                // Both alignment setters send the value under the same alignment key, and only the
                // action name tells them apart.
                Request("SetItemVerticalAlignment", HttpParam.Create(PARAM_ALIGNMENT, value));
            }
        }
        /// <summary>
        /// Always asks for supported printers only and passes the two filters as given. On failure
        /// the list is empty; on success each entry goes through LPA_Device.Parse, and entries it
        /// returns as null are skipped.
        /// </summary>
        public List<LPA_Device> GetPrinters(bool onlyOnline = true, bool onlyLocal = false)
        {
            List<LPA_Device> printers = new List<LPA_Device>();
            LPA_Response response = Request("GetPrinters", HttpParam.Create().
                Append("onlyOnline", onlyOnline).Append("onlyLocal", onlyLocal).Append("onlySupported", true));
            if (response.StatusCode == 0)
            {
                Dictionary<string, object> resultInfo = response.ResultInfo as Dictionary<string, object>;
                foreach (object item in resultInfo["printers"] as List<object>)
                {
                    LPA_Device device = LPA_Device.Parse(item as Dictionary<string, object>);
                    if (device != null) { printers.Add(device); }
                }
            }
            return printers;
        }
        /// <summary>
        /// Opens by name under the printerName key, unlike the device overload, which uses the name
        /// key. The result is true only for statusCode 0.
        /// </summary>
        public bool OpenPrinter(string printerName = null)
        {
            return Request("OpenPrinter", HttpParam.Create(PARAM_PRINTER_NAME, printerName)).StatusCode == 0;
        }
        /// <summary>
        /// Targets the device's own IP when it has one, since a non-empty config.IP overrides IP in
        /// Request. On success that IP becomes mIp, so later calls without their own IP go to the
        /// same host. An empty device IP leaves the host unchanged.
        /// </summary>
        public bool OpenPrinter(LPA_Device device)
        {
            LPA_Response response = Request(new LPA_RequestOptions("OpenPrinter") { IP = device.IP, DeviceType = device.Type }, HttpParam.Create(PARAM_NAME, device.Name));
            if (response.StatusCode == 0)
            {
                if (!string.IsNullOrEmpty(device.IP)) { mIp = device.IP; }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns String.Empty rather than null when the request fails.
        /// </summary>
        public string GetPrinterName()
        {
            LPA_Response response = Request("GetPrinterName");
            return (response.StatusCode != 0) ? String.Empty : Convert.ToString(response.ResultInfo);
        }
        /// <summary>
        /// Each read of these properties makes a network call, and each is true only for statusCode
        /// 0.
        /// </summary>
        public bool IsPrinterOpened { get { return Request("IsPrinterOpened").StatusCode == 0; } }
        public bool IsPrinterOnline { get { return Request("IsPrinterOnline").StatusCode == 0; } }
        /// <summary>
        /// The response is discarded, so a failed close is not reported.
        /// </summary>
        public void ClosePrinter() { Request("ClosePrinter"); }
        public void ShowProperty(string printerName = null, bool showDocument = false)
        {
            Request("ShowProperty", HttpParam.Create(PARAM_PRINTER_NAME, printerName).Append("showDocument", showDocument));
        }
        
        /// <summary>
        /// Reads one numeric print setting by its LPA_ParamID, sent as an int. Failure returns 0,
        /// so a failed read looks the same as a stored 0.
        /// </summary>
        public int GetPrintParam(LPA_ParamID id)
        {
            LPA_Response response = Request("GetParam", HttpParam.Create(PARAM_ID, (int)id));
            return (response.StatusCode != 0) ? 0 : Convert.ToInt32(response.ResultInfo);
        }
        /// <summary>
        /// True only when the service answers statusCode 0. The property setters below ignore this
        /// result.
        /// </summary>
        public bool SetPrintParam(LPA_ParamID id, int paramValue)
        {
            return Request("SetParam", HttpParam.Create(PARAM_ID, (int)id).Append(PARAM_VALUE, paramValue)).StatusCode == 0;
        }
        public int GapType
        {
            get { return GetPrintParam(LPA_ParamID.gapType); }
            set { SetPrintParam(LPA_ParamID.gapType, value); }
        }
        public int PrintDarkness
        {
            get { return GetPrintParam(LPA_ParamID.printDarkness); }
            set { SetPrintParam(LPA_ParamID.printDarkness, value); }
        }
        public int PrintSpeed
        {
            get { return GetPrintParam(LPA_ParamID.printSpeed); }
            set { SetPrintParam(LPA_ParamID.printSpeed, value); }
        }

        /// <summary>
        /// Checks the size before touching any state, so a rejected call leaves margins and offsets
        /// as they were. It then stores the margins (negatives become 0), clears both offsets and
        /// asks for a page enlarged by a margin on each side: width 40 with marginH 2 requests 44.
        /// A missing job name becomes DTPWeb-C#.
        /// </summary>
        public bool StartJob(double width, double height, int orientation = 0, string jobName = null, double marginH = 0.0f, double marginV = 0.0f)
        {
            if (width <= 0 || height <= 0) { return false; }
            MarginH = marginH > 0 ? marginH : 0;
            MarginV = marginV > 0 ? marginV : 0;
            OffsetX = 0;
            OffsetY = 0;
            if (string.IsNullOrEmpty(jobName)) { jobName = "DTPWeb-C#"; }
            return Request("StartJob", HttpParam.Create(PARAM_SCALE_UNIT, 1).
                AppendMM(PARAM_WIDTH, width + MarginH * 2).
                AppendMM(PARAM_HEIGHT, height + MarginV * 2).
                Append(PARAM_ORIENTATION, orientation).
                Append(PARAM_JOB_NAME, jobName)).StatusCode == 0;
        }
        /// <summary>
        /// Starts an ordinary job whose name carries a marker chosen by transparent. No margins are
        /// passed, so MarginH and MarginV become 0 for the preview.
        /// </summary>
        public bool StartPreview(double width, double height, int orientation = 0, bool transparent = false)
        {
            string jobName = transparent ? "#!#Transparent#!#" : "#!#Preview#!#";
            return StartJob(width, height, orientation, jobName);
        }
        /// <summary>
        /// The enum arguments are cast to int?, so a null stays null rather than becoming 0.
        /// </summary>
        public bool CommitJob(LPA_GapType? gapType = null, LPA_PrintDarkness? printDarkness = null, LPA_PrintSpeed? printSpeed = null, 
            int? threshold = null, int? orientation = null)
        {
            return Request("CommitJob", HttpParam.Create().
                Append(PARAM_PRINT_SPEED, (int?)printSpeed).
                Append(PARAM_PRINT_DARKNESS, (int?)printDarkness).
                Append(PARAM_GAP_TYPE, (int?)gapType).
                Append(PARAM_THRESHOLD, threshold).
                Append(PARAM_ORIENTATION, orientation)).StatusCode == 0;
        }
        /// <summary>
        /// Signals failure with -1 here, unlike the 0 fallbacks used elsewhere.
        /// </summary>
        public int GetJobID()
        {
            LPA_Response response = Request("GetJobID");
            return (response.StatusCode != 0) ? -1 : Convert.ToInt32(response.ResultInfo);
        }
        /// <summary>
        /// Returns the raw resultInfo dictionary, or null when the request fails or the result is
        /// not a dictionary.
        /// </summary>
        public Dictionary<string, object> GetJobInfo(string printerName, int jobId)
        {
            LPA_Response response = Request("GetJobInfo", HttpParam.Create(PARAM_PRINTER_NAME, printerName).
                Append("jobID", jobId));
            return (response.StatusCode != 0) ? null : response.ResultInfo as Dictionary<string, object>;
        }
        public LPA_PageInfo GetPageInfo()
        {
            LPA_Response response = Request("GetPageInfo");
            return (response.StatusCode != 0) ? null : LPA_PageInfo.Parse(response.ResultInfo as Dictionary<string, object>);
        }
        /// <summary>
        /// Defaults to page 0 in the Base64 PNG format and returns null on failure.
        /// </summary>
        public LPA_PageImage GetPageImage(int page = 0, int format = TargetImageFormat.LPATIF_BASE64_PNG)
        {
            LPA_Response response = Request("GetPageImage", HttpParam.Create("page", page).Append("format", format));
            return (response.StatusCode != 0) ? null : LPA_PageImage.Parse(response.ResultInfo as Dictionary<string, object>);
        }
        /// <summary>
        /// Requests the page as Base64 PNG and decodes it. A failed request or undecodable data
        /// gives null.
        /// </summary>
        public MemoryStream GetJobPage(int page = 0)
        {
            LPA_PageImage info = GetPageImage(page, TargetImageFormat.LPATIF_BASE64_PNG);
            return (info != null) ? DecodeImage(info.Data) : null;
        }
        /// <summary>
        /// Asks for the page count once, then fetches each page by index. Failed pages are skipped
        /// rather than kept as null, so the list can be shorter than Pages and its positions may
        /// not match page numbers.
        /// </summary>
        public List<MemoryStream> GetJobPages()
        {
            List<MemoryStream> list = new List<MemoryStream>();
            LPA_PageInfo pageInfo = GetPageInfo();
            if (pageInfo != null && pageInfo.Pages > 0)
            {
                for (int i = 0; i < pageInfo.Pages; i++)
                {
                    MemoryStream imageStream = GetJobPage(i);
                    if (imageStream != null) { list.Add(imageStream); }
                }
            }
            return list;
        }

        /// <summary>
        /// Page boundaries within a job; both report true only for statusCode 0.
        /// </summary>
        public bool StartPage() { return Request("StartPage").StatusCode == 0; }
        public bool EndPage() { return Request("EndPage").StatusCode == 0; }

        /// <summary>
        /// Draws or measures a text block. The position gets margin and offset added, a zero font
        /// height and an empty font name fall back to instance defaults, and the indent and region
        /// options are packed into the encoded forms below before one DrawText request is sent.
        /// </summary>
        public void DrawText(string text, double x = 0.0f, double y = 0.0f, double? width = null, double? height = null, 
            double fontHeight = 0.0f, LPA_FontStyle? fontStyle = null, string fontName = null, 
            LPA_ReturnMode? autoReturn = null, double? charSpace = null, object lineSpace = null, int? leadingIndent = null, 
            double leadingIndentChars = 0.0f, double leadingIndentMM = 0.0f, bool leadingIndentColon = false,
            IEnumerable<double> regionCorners = null,
            IEnumerable<double> regionLeftUpCorner = null, IEnumerable<double> regionRightUpCorner = null,
            IEnumerable<double> regionRightBottomCorner = null, IEnumerable<double> regionLeftBottomCorner = null,
            IEnumerable<double> regionLeftBorders = null, IEnumerable<double> regionRightBorders = null,
            bool? onlyMeasureText = null, int? orientation = null,
            int? horizontalAlignment = null, int? verticalAlignment = null)
        {
            // Null or empty text sends nothing.
            if (string.IsNullOrEmpty(text)) { return; }
            HttpParam param = HttpParam.Create(PARAM_TEXT, text).
                        AppendMM(PARAM_X, x + MarginH + OffsetX).AppendMM(PARAM_Y, y + MarginV + OffsetY).
                        AppendMM(PARAM_WIDTH, width).AppendMM(PARAM_HEIGHT, height).
                        AppendMM(PARAM_FONT_HEIGHT, getFontHeight(fontHeight)).
                        Append(PARAM_FONT_STYLE, (int?)fontStyle).
                        Append(PARAM_FONT_NAME, getFontName(fontName)).
                        Append(PARAM_AUTO_RETURN, (int?)autoReturn).
                        AppendMM(PARAM_CHAR_SPACE, charSpace);
            // A boxed double or int is sent as a measured value through AppendMM. Anything else
            // goes through as string, so a string line spacing is passed unchanged.
            if (lineSpace != null)
            {
                if (lineSpace is double || lineSpace is int) { param.AppendMM(PARAM_LINE_SPACE, Convert.ToDouble(lineSpace)); }
                else { param.Append(PARAM_LINE_SPACE, lineSpace as string); }
            }

            // An explicit leadingIndent wins. Otherwise the first setting above 0.01 in magnitude
            // is encoded: characters are multiplied by 10 (2 chars gives 20), and millimetres by
            // 100 and pushed past ±1000 (5 mm gives 1500, -5 mm gives -1500). The colon flag alone
            // gives 1000, and if nothing applies the indent stays null.
            if (leadingIndent == null)
            {
                if (Math.Abs(leadingIndentChars) > 0.01) { leadingIndent = (int)(leadingIndentChars * 10); }
                else if (Math.Abs(leadingIndentMM) > 0.01)
                {
                    if (leadingIndentMM >= 0.01) { leadingIndent = (int)(leadingIndentMM * 100 + 1000.0); }
                    else if (leadingIndentMM <= -0.01) { leadingIndent = (int)(leadingIndentMM * 100 - 1000.0); }
                }
                else if (leadingIndentColon) { leadingIndent = 1000; }
            }
            param.Append(PARAM_LEADING_INDENT, leadingIndent);

            // Applies when any single corner is given and regionCorners has fewer than two values.
            // The four corners are merged in the order left-up, right-up, right-bottom,
            // left-bottom. A corner that is missing or has fewer than two values becomes 0,0, and
            // extra values are dropped, so the merged list always has eight numbers.
            if (regionLeftUpCorner != null || regionRightUpCorner != null || regionRightBottomCorner != null || regionLeftBottomCorner != null)
            {
                if (regionCorners == null || regionCorners.Count() < 2)
                {
                    var list = new List<double>();
                    double[] defaultVal = { 0, 0 };
                    list.AddRange(((regionLeftUpCorner == null || regionLeftUpCorner.Count() <= 1) ? defaultVal : regionLeftUpCorner.Take(2)));
                    list.AddRange(((regionRightUpCorner == null || regionRightUpCorner.Count() <= 1) ? defaultVal : regionRightUpCorner.Take(2)));
                    list.AddRange(((regionRightBottomCorner == null || regionRightBottomCorner.Count() <= 1) ? defaultVal : regionRightBottomCorner.Take(2)));
                    list.AddRange(((regionLeftBottomCorner == null || regionLeftBottomCorner.Count() <= 1) ? defaultVal : regionLeftBottomCorner.Take(2)));
                    regionCorners = list;
                }
            }
            // Region values are multiplied by 100 and joined with commas, so corners 1.5,2 are
            // sent as 150,200. Corners need at least two values and each border list more than
            // two; shorter lists are left out.
            if (regionCorners != null && regionCorners.Count() > 1) { param.Append("regionCorners", string.Join(",", regionCorners.Select(item => item * 100))); }
            if (regionLeftBorders != null && regionLeftBorders.Count() > 2) { param.Append("regionLeftBorders", string.Join(",", regionLeftBorders.Select(item => item * 100))); }
            if (regionRightBorders != null && regionRightBorders.Count() > 2) { param.Append("regionRightBorders", string.Join(",", regionRightBorders.Select(item => item * 100))); }
            
            // The measure flag, the adjusted orientation and both alignments complete the
            // parameters. The response is discarded, so this method reports neither success nor a
            // measured size.
            Request("DrawText", param.Append("onlyMeasureText", onlyMeasureText).
                    Append(PARAM_ORIENTATION, LPA_Params.AdjustOrientation(orientation)).
                    Append(PARAM_ALIGN_HOR, horizontalAlignment).
                    Append(PARAM_ALIGN_VER, verticalAlignment));
        }
        /// <summary>
        /// Applies the same margin and offset shift as DrawText. Unlike DrawText, the font name and
        /// text height are sent as given, with no fallback to the instance defaults.
        /// </summary>
        public void Draw1DBarcode(string text, double x, double y, double width, double height, 
            double textHeight = 0.0f, int? type = null, string fontName = null, LPA_FontStyle? fontStyle = null, 
            int? textAlignment = null, int? barcodeFlags = null, int? barPixels = null, int? textBarSpace = null, 
            int? orientation = null, int? horizontalAlignment = null, int? verticalAlignment = null)
        {
            if (string.IsNullOrEmpty(text)) { return; }
            Request("Draw1DBarcode", HttpParam.Create(PARAM_TEXT, text).
                AppendMM(PARAM_X, x + OffsetX + MarginH).AppendMM(PARAM_Y, y + OffsetY + MarginV).
                AppendMM(PARAM_WIDTH, width).AppendMM(PARAM_HEIGHT, height).
                AppendMM(PARAM_TEXT_HEIGHT, textHeight).Append(PARAM_TYPE, type).
                Append(PARAM_FONT_NAME, fontName).Append(PARAM_FONT_STYLE, (int?)fontStyle).
                Append("textAlignment", textAlignment).Append("barcodeFlags", barcodeFlags).
                Append("barPixels", barPixels).Append("textBarSpace", textBarSpace).
                Append(PARAM_ORIENTATION, LPA_Params.AdjustOrientation(orientation)).
                Append(PARAM_ALIGN_HOR, horizontalAlignment).
                Append(PARAM_ALIGN_VER, verticalAlignment));
        }

        /// <summary>
        /// Empty text sends nothing. A non-positive height copies the width so the code is drawn
        /// square: width 20 and height 0 become 20 by 20.
        /// </summary>
        public void Draw2DQRCode(string text, double x, double y, double width, double height = 0.0f, 
            LPA_QREccLevel? eccLevel = null, int? qrcPixels = null, int? qrcVersion = null, 
            LPA_TextEncoding? textEncoding = null, LPA_QREncodeMode? encodeMode = null, 
            int? orientation = null, int? horizontalAlignment = null, int? verticalAlignment = null)
        {
            if (string.IsNullOrEmpty(text)) { return; }
            if (height <= 0.0f) { height = width; }
            Request("Draw2DQRCode", HttpParam.Create(PARAM_TEXT, text).
                AppendMM(PARAM_X, x + OffsetX + MarginH).AppendMM(PARAM_Y, y + OffsetY + MarginV).
                AppendMM(PARAM_WIDTH, width).AppendMM(PARAM_HEIGHT, height).
                Append(PARAM_ECC_LEVEL, (int?)eccLevel).Append("qrcPixels", qrcPixels).
                Append("qrcVersion", qrcVersion).Append("textEncoding", (int?)textEncoding).
                Append("encodeMode", (int?)encodeMode).
                Append(PARAM_ORIENTATION, LPA_Params.AdjustOrientation(orientation)).
                Append(PARAM_ALIGN_HOR, horizontalAlignment).
                Append(PARAM_ALIGN_VER, verticalAlignment));
        }

        /// <summary>
        /// Same shape as the QR call, but width and height are sent as given, with no square
        /// fallback.
        /// </summary>
        public void Draw2DPdf417(string text, double x, double y, double width, double height, 
            LPA_P417EccLevel? eccLevel = null, int? p417Pixels = null, 
            LPA_TextEncoding? textEncoding = null, LPA_P417EncodeMode? encodeMode = null, 
            int? orientation = null, int? horizontalAlignment = null, int? verticalAlignment = null)
        {
            if (string.IsNullOrEmpty(text)) { return; }
            Request("Draw2DPdf417", HttpParam.Create(PARAM_TEXT, text).
                AppendMM(PARAM_X, x + OffsetX + MarginH).AppendMM(PARAM_Y, y + OffsetY + MarginV).
                AppendMM(PARAM_WIDTH, width).AppendMM(PARAM_HEIGHT, height).
                Append(PARAM_ECC_LEVEL, (int?)eccLevel).Append("p417Pixels", p417Pixels).
                Append("textEncoding", (int?)textEncoding).
                Append("encodeMode", (int?)encodeMode).
                Append(PARAM_ORIENTATION, LPA_Params.AdjustOrientation(orientation)).
                Append(PARAM_ALIGN_HOR, horizontalAlignment).
                Append(PARAM_ALIGN_VER, verticalAlignment));
        }

        /// <summary>
        /// Sends only the text, box, orientation and alignments; empty text sends nothing.
        /// </summary>
        public void Draw2DDataMatrix(string text, double x, double y, double width, double height, int? orientation = null, int? horizontalAlignment = null, int? verticalAlignment = null)
        {
            if (string.IsNullOrEmpty(text)) { return; }
            Request("Draw2DDataMatrix", HttpParam.Create(PARAM_TEXT, text).
                AppendMM(PARAM_X, x + OffsetX + MarginH).AppendMM(PARAM_Y, y + OffsetY + MarginV).
                AppendMM(PARAM_WIDTH, width).AppendMM(PARAM_HEIGHT, height).
                Append(PARAM_ORIENTATION, LPA_Params.AdjustOrientation(orientation)).
                Append(PARAM_ALIGN_HOR, horizontalAlignment).
                Append(PARAM_ALIGN_VER, verticalAlignment));
        }

        /// <summary>
        /// Picks one of four actions: plain or rounded, outlined or filled. The call is skipped
        /// only when both width and height are non-positive; if one is missing, the other is used,
        /// so width 10 with height 0 draws a 10 by 10 square. A lineWidth of 0 becomes LineWidth.
        /// </summary>
        public void DrawRectangle(double x = 0, double y = 0, double width = 0, double height = 0, double lineWidth = 0, double? cornerWidth = null, double? cornerHeight = null, bool fill = false, int? orientation = null)
        {
            if (width <= 0.0f && height <= 0.0f) { return; }
            HttpParam param = HttpParam.CreateMM(PARAM_X, x + OffsetX + MarginH).AppendMM(PARAM_Y, y + OffsetY + MarginV).
                    AppendMM(PARAM_WIDTH, width > 0 ? width : height).AppendMM(PARAM_HEIGHT, height > 0 ? height : width).
                    AppendMM(PARAM_LINE_WIDTH, getLineWidth(lineWidth)).
                    Append(PARAM_ORIENTATION, LPA_Params.AdjustOrientation(orientation));
            // Either corner size selects the rounded actions, and the missing one copies the
            // other, so cornerWidth 2 alone gives 2 by 2 corners. With neither, no corner keys are
            // sent.
            if (cornerWidth != null || cornerHeight != null)
            {
                param.AppendMM(PARAM_CORNER_WIDTH, cornerWidth == null ? cornerHeight : cornerWidth);
                param.AppendMM(PARAM_CORNER_HEIGHT, (cornerHeight == null) ? cornerWidth : cornerHeight);
                if (fill) { Request("FillRoundRectangle", param); }
                else { Request("DrawRoundRectangle", param); }
            }
            else
            {
                if (fill) { Request("FillRectangle", param); }
                else { Request("DrawRectangle", param); }
            }
        }
        /// <summary>
        /// Fill-only variant with no line width; corners follow the same copy rule as
        /// DrawRectangle.
        /// </summary>
        public void FillRectangle(double x = 0, double y = 0, double width = 0, double height = 0, double? cornerWidth = null, double? cornerHeight = null, int? orientation = null)
        {
            if (width <= 0.0f && height <= 0.0f) { return; }
            HttpParam param = HttpParam.CreateMM(PARAM_X, x + OffsetX + MarginH).AppendMM(PARAM_Y, y + OffsetY + MarginV).
                    AppendMM(PARAM_WIDTH, width > 0 ? width : height).AppendMM(PARAM_HEIGHT, height > 0 ? height : width).
                    Append(PARAM_ORIENTATION, LPA_Params.AdjustOrientation(orientation));
            if (cornerWidth != null || cornerHeight != null) 
            { 
                Request("FillRoundRectangle", param.AppendMM(PARAM_CORNER_WIDTH, cornerWidth == null ? cornerHeight : cornerWidth).
                    AppendMM(PARAM_CORNER_HEIGHT, (cornerHeight == null) ? cornerWidth : cornerHeight)); 
            }
            else { Request("FillRectangle", param); }
        }

        /// <summary>
        /// Corner sizes default to -1, meaning unset. Each non-positive corner borrows the other,
        /// and if both are unset, getCornerRadius supplies CornerRadius: cornerWidth 3 with
        /// cornerHeight -1 gives 3 by 3.
        /// </summary>
        public void DrawRoundRectangle(double x = 0, double y = 0, double width = 0, double height = 0, 
            double cornerWidth = -1, double cornerHeight = -1, double lineWidth = 0, int? orientation = null, bool fill = false)
        {
            if (width <= 0.0f && height <= 0.0f) { return; }
            HttpParam param = HttpParam.CreateMM(PARAM_X, x + OffsetX + MarginH).AppendMM(PARAM_Y, y + OffsetY + MarginV).
                    AppendMM(PARAM_WIDTH, width > 0 ? width : height).AppendMM(PARAM_HEIGHT, height > 0 ? height : width).
                    AppendMM(PARAM_CORNER_WIDTH, getCornerRadius((cornerWidth > 0) ? cornerWidth : cornerHeight)).
                    AppendMM(PARAM_CORNER_HEIGHT, getCornerRadius((cornerHeight > 0) ? cornerHeight : cornerWidth)).
                    AppendMM(PARAM_LINE_WIDTH, getLineWidth(lineWidth)).
                    Append(PARAM_ORIENTATION, LPA_Params.AdjustOrientation(orientation));
            if (fill) { Request("FillRoundRectangle", param); }
            else { Request("DrawRoundRectangle", param); }
        }
        /// <summary>
        /// Same corner and size fallbacks as DrawRoundRectangle, without a line width.
        /// </summary>
        public void FillRoundRectangle(double x = 0, double y = 0, double width = 0, double height = 0, 
            double cornerWidth = -1, double cornerHeight = -1, int? orientation = null)
        {
            if (width <= 0.0f && height <= 0.0f) { return; }
            Request("FillRoundRectangle", HttpParam.CreateMM(PARAM_X, x + OffsetX + MarginH).AppendMM(PARAM_Y, y + OffsetY + MarginV).
                    AppendMM(PARAM_WIDTH, width > 0 ? width : height).AppendMM(PARAM_HEIGHT, height > 0 ? height : width).
                    AppendMM(PARAM_CORNER_WIDTH, getCornerRadius((cornerWidth > 0) ? cornerWidth : cornerHeight)).
                    AppendMM(PARAM_CORNER_HEIGHT, getCornerRadius((cornerHeight > 0) ? cornerHeight : cornerWidth)).
                    Append(PARAM_ORIENTATION, LPA_Params.AdjustOrientation(orientation)));
        }

        /// <summary>
        /// Width and height describe the bounding box, and one missing dimension copies the other,
        /// giving a circle. The fill flag picks FillEllipse over DrawEllipse.
        /// </summary>
        public void DrawEllipse(double x = 0, double y = 0, double width = 0, double height = 0, double lineWidth = 0, bool fill = false, int? orientation = null)
        {
            if (width <= 0.0f && height <= 0.0f) { return; }
            HttpParam param = HttpParam.Create().AppendMM(PARAM_X, x + OffsetX + MarginH).AppendMM(PARAM_Y, y + OffsetY + MarginV).
                    AppendMM(PARAM_WIDTH, width > 0 ? width : height).AppendMM(PARAM_HEIGHT, height > 0 ? height : width).
                    AppendMM(PARAM_LINE_WIDTH, getLineWidth(lineWidth)).
                    Append(PARAM_ORIENTATION, LPA_Params.AdjustOrientation(orientation));
            if (fill) { Request("FillEllipse", param); }
            else { Request("DrawEllipse", param); }
        }
        /// <summary>
        /// Filled form of DrawEllipse, with the same size fallback and no line width.
        /// </summary>
        public void FillEllipse(double x = 0, double y = 0, double width = 0, double height = 0, int? orientation = null)
        {
            if (width <= 0.0f && height <= 0.0f) { return; }
            Request("FillEllipse", HttpParam.CreateMM(PARAM_X, x + OffsetX + MarginH).AppendMM(PARAM_Y, y + OffsetY + MarginV).
                    AppendMM(PARAM_WIDTH, width > 0 ? width : height).AppendMM(PARAM_HEIGHT, height > 0 ? height : width).
                    Append(PARAM_ORIENTATION, LPA_Params.AdjustOrientation(orientation)));
        }

        /// <summary>
        /// Takes a centre point and turns it into the ellipse's bounding box: x 10 with radius 3
        /// gives a box starting at 7 with width and height 6. A null or non-positive radius becomes
        /// Radius, fill is honoured only when true, and no orientation is sent.
        /// </summary>
        public void DrawCircle(double x = 0, double y = 0, double? radius = null, double? lineWidth = null, bool? fill = null)
        {
            radius = getRadius(radius);
            double? diameter = radius * 2;
            HttpParam param = HttpParam.Create().
                AppendMM(PARAM_X, (x - radius) + OffsetX + MarginH).
                AppendMM(PARAM_Y, (y - radius) + OffsetY + MarginV).
                AppendMM(PARAM_WIDTH, diameter).AppendMM(PARAM_HEIGHT, diameter).
                AppendMM(PARAM_LINE_WIDTH, getLineWidth(lineWidth));
            if (fill == true) { Request("FillEllipse", param); }
            else { Request("DrawEllipse", param); }
        }
        /// <summary>
        /// Filled form of DrawCircle, using the same centre-to-box conversion.
        /// </summary>
        public void FillCircle(double x = 0, double y = 0, double? radius = null)
        {
            radius = getRadius(radius);
            double? diameter = radius * 2;
            Request("FillEllipse", HttpParam.Create().
                AppendMM(PARAM_X, (x - radius) + OffsetX + MarginH).
                AppendMM(PARAM_Y, (y - radius) + OffsetY + MarginV).
                AppendMM(PARAM_WIDTH, diameter).AppendMM(PARAM_HEIGHT, diameter));
        }

        /// <summary>
        /// A single dash length is doubled into a pair, so [2] becomes [2,2]. Two or more lengths
        /// send DrawDashLine, otherwise DrawLine. A missing end coordinate copies the start, so
        /// omitting both x2 and y2 gives a zero-length line.
        /// </summary>
        public void DrawLine(double x1 = 0, double y1 = 0, double? x2 = null, double? y2 = null, double? lineWidth = null, IEnumerable<double> dashLens = null, int? orientation = null)
        {
            if (dashLens != null && dashLens.Count() == 1) 
            {
                double last = dashLens.Last();
                dashLens = new List<double> { last, last };
            }
            HttpParam param = HttpParam.CreateMM(PARAM_X1, x1 + OffsetX + MarginH).AppendMM(PARAM_Y1, y1 + OffsetY + MarginV).
                AppendMM(PARAM_X2, ((x2 != null) ? (double)x2 : x1) + OffsetX + MarginH).
                AppendMM(PARAM_Y2, ((y2 != null) ? (double)y2 : y1) + OffsetY + MarginV).
                AppendMM(PARAM_LINE_WIDTH, getLineWidth(lineWidth)).AppendMM(PARAM_DASH_LEN, dashLens).
                Append(PARAM_ORIENTATION, LPA_Params.AdjustOrientation(orientation));
            if (dashLens != null && dashLens.Count() > 1) { Request("DrawDashLine", param); }
            else { Request("DrawLine", param); }
        }
        /// <summary>
        /// Always sends DrawDashLine, using 1,1 when no lengths are given. Unlike DrawLine, a
        /// single length is not doubled.
        /// </summary>
        public void DrawDashLine(double x1 = 0, double y1 = 0, double? x2 = null, double? y2 = null, double? lineWidth = null, IEnumerable<double> dashLen = null, int? orientation = null)
        {
            if (dashLen == null) { dashLen = new double[] { 1, 1 }; }
            Request("DrawDashLine", HttpParam.CreateMM(PARAM_X1, x1 + OffsetX + MarginH).AppendMM(PARAM_Y1, y1 + OffsetY + MarginV).
                AppendMM(PARAM_X2, ((x2 != null) ? (double)x2 : x1) + OffsetX + MarginH).
                AppendMM(PARAM_Y2, ((y2 != null) ? (double)y2 : y1) + OffsetY + MarginV).
                AppendMM(PARAM_LINE_WIDTH, getLineWidth(lineWidth)).AppendMM(PARAM_DASH_LEN, dashLen).
                Append(PARAM_ORIENTATION, LPA_Params.AdjustOrientation(orientation)));
        }
        /// <summary>
        /// Draws the image named by imageFile. The threshold defaults to 192 and is sent on every
        /// call, and null width or height are passed through.
        /// </summary>
        public void DrawImage(string imageFile, double x = 0.0f, double y = 0.0f, double? width = null, double? height = null, int threshold = 192, int? orientation = null)
        {
            if (string.IsNullOrEmpty(imageFile)) { return; }
            Request("DrawImage", HttpParam.Create(PARAM_IMAGE_FILE, imageFile).
                AppendMM(PARAM_X, x + OffsetX + MarginH).AppendMM(PARAM_Y, y + OffsetY + MarginV).
                AppendMM(PARAM_WIDTH, width).AppendMM(PARAM_HEIGHT, height).
                Append(PARAM_THRESHOLD, threshold).Append(PARAM_ORIENTATION, LPA_Params.AdjustOrientation(orientation)));
        }
        /// <summary>
        /// Sends the Base64 data as the request body with an octet-stream content type, so
        /// position, size and threshold travel only in the URL. The size keys here are drawWidth
        /// and drawHeight rather than width and height.
        /// </summary>
        public void DrawImageData(string data, double x = 0, double y = 0, double width = 0, double height = 0, int? threshold = null, int? orientation = null)
        {
            if (string.IsNullOrEmpty(data)) { return; }
            Request(new LPA_RequestOptions("DrawImageD") { Data = data, ContentType = "application/octet-stream;encoding=base64" }, 
                HttpParam.Create().AppendMM(PARAM_X, x + OffsetX + MarginH).AppendMM(PARAM_Y, y + OffsetY + MarginV).
                AppendMM("drawWidth", width).AppendMM("drawHeight", height).
                Append(PARAM_THRESHOLD, threshold).Append(PARAM_ORIENTATION, LPA_Params.AdjustOrientation(orientation)));
        }
        /// <summary>
        /// Encodes the stream first. A null stream or a failed encoding yields null, which
        /// DrawImageData drops without a request.
        /// </summary>
        public void DrawImageStream(MemoryStream stream, double x = 0.0f, double y = 0.0f, double width = 0.0f, double height = 0.0f, int? threshold = null, int? orientation = null)
        {
            DrawImageData(EncodeImage(stream), x, y, width, height, threshold, orientation);
        }

        /// <summary>
        /// Prints a Base64 image with one request, without going through StartJob or CommitJob
        /// here. The image is the body and the settings go in the URL, and empty data returns false
        /// without a request.
        /// </summary>
        public bool PrintImage(string data, string printerName = null, double printWidth = 0, double printHeight = 0, int? threshold = null, int? orientation = null, int? copies = null, string jobName = "WebAPI")
        {
            if (string.IsNullOrEmpty(data)) { return false; }
            LPA_Response response = Request(new LPA_RequestOptions("PrintImageD") { Data = data, ContentType = "application/octet-stream;encoding=base64" },
                HttpParam.Create().Append(PARAM_PRINTER_NAME, printerName).
                AppendMM(PARAM_PRINT_WIDTH, printWidth).AppendMM(PARAM_PRINT_HEIGHT, printHeight).
                Append(PARAM_THRESHOLD, threshold).Append(PARAM_ORIENTATION, orientation).
                Append(PARAM_PRINT_COPIES, copies).Append(PARAM_JOB_NAME, jobName));
            return response != null && response.StatusCode == 0;
        }
        /// <summary>
        /// Unlike PrintImage, threshold, orientation and copies default to -1, 0 and -1, and are
        /// sent as those values rather than null.
        /// </summary>
        public bool PrintMemoryStream(MemoryStream stream, string printerName = null, double printWidth = 0, double printHeight = 0, int threshold = -1, int orientation = 0, int copies = -1, string jobName = "WebAPI")
        {
            return PrintImage(EncodeImage(stream), printerName, printWidth, printHeight, threshold, orientation, copies, jobName);
        }
        /// <summary>
        /// Sends the JSON document as the body with action 4096 and reports only whether statusCode
        /// is 0.
        /// </summary>
        public bool Print(string json)
        {
            LPA_Response response = Request(new LPA_RequestOptions("Print") { ContentType = LPA_ContentTypes.JSON, Data = json }, HttpParam.Create().Append("action", 4096));
            return response != null && response.StatusCode == 0;
        }
        /// <summary>
        /// Posts the JSON with the given action and returns null on failure. Action 4096, the value
        /// Print sends, returns a bare LPA_PreviewResult(true) without reading resultInfo; other
        /// actions parse resultInfo as a dictionary.
        /// </summary>
        public LPA_PreviewResult Preview(int action, string json)
        {
            LPA_Response response = Request(new LPA_RequestOptions("Print") { ContentType = LPA_ContentTypes.JSON, Data = json }, HttpParam.Create().Append("action", action));
            if (response == null || response.StatusCode != 0) { return null; }
            if (action == 4096) { return new LPA_PreviewResult(true); }
            return LPA_PreviewResult.Parse(response.ResultInfo as Dictionary<string, object>);
        }
    }
}
