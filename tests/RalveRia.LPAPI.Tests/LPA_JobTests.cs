/*
 * Checks the public calls of DTPWeb against an LPA_Service on the local machine, comparing what
 * each call returns with what the service recorded: drawn items as strings in 0.01 mm, job sizes
 * and options, and printer state. All tests go through one shared fixture and its service. State
 * that a test leaves behind, such as the open printer, print parameters and layout defaults, is
 * still there for the next; the Collection attribute puts the tests in one xUnit collection, whose
 * tests do not run in parallel. Printed runs a block of drawing calls and gives back the recorded
 * item dictionaries, so a call that sends nothing leaves no item.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace RalveRia.LPAPI.Tests
{
    /// <summary>
    /// One test for each job of the library, through DTPWeb and the stand-in service.
    /// </summary>
    [Collection("LPAPI")]
    public class LPA_JobTests
    {
        /// <summary>
        /// Four bytes are enough because the stub only checks that image data is non-empty base64
        /// or that an image file exists, never what the bytes hold.
        /// </summary>
        private static readonly byte[] Image = { 137, 80, 78, 71 };
        private readonly LPA_ServiceFixture fixture;
        private DTPWeb Api { get { return fixture.Api; } }

        public LPA_JobTests(LPA_ServiceFixture fixture) { this.fixture = fixture; }

        [Fact]
        public void Finds_the_service_on_15216_then_35216_and_takes_the_init_defaults()
        {
            // A second GetInstance call must give the fixture's object, and the items checked at
            // the end of this test expect this call's font, line width and radius values.
            Assert.Same(Api, DTPWeb.GetInstance(new LPA_InitOptions { ip = "127.0.0.1", fontName = "Arial", fontHeight = 5, lineWidth = 0.5, radius = 4, cornerRadius = 2 }));
            // A second service on PORT2 lets CheckPlugin fall back once the fixture's service on
            // PORT1 is stopped.
            LPA_Service fallback = LPA_ServiceFixture.Start(LPA_Params.PORT2);
            try
            {
                Assert.True(Api.CheckPlugin());
                Assert.Equal(LPA_Params.PORT1, Api.Port);
                fixture.Service.Stop();
                Assert.False(Api.CheckPort(LPA_Params.PORT1));
                Assert.True(Api.CheckPlugin());
                Assert.Equal(LPA_Params.PORT2, Api.Port);
                fallback.Stop();
                // With both services stopped, CheckPlugin fails, yet Port still names PORT2, the
                // last port that answered.
                Assert.False(Api.CheckPlugin());
                Assert.Equal(LPA_Params.PORT2, Api.Port);
            }
            finally
            {
                // Stopping both services again covers an assertion that failed midway, and a fresh
                // service on PORT1 goes back into the fixture because later tests in the
                // collection use it.
                fallback.Stop();
                fixture.Service.Stop();
                fixture.Service = LPA_ServiceFixture.Start(LPA_Params.PORT1);
            }
            Assert.True(Api.CheckPlugin());
            Assert.Equal(LPA_Params.PORT1, Api.Port);

            var items = fixture.Printed(() =>
            {
                Api.DrawText("Defaults");
                Api.DrawCircle(10, 10);
                Api.DrawRoundRectangle(0, 0, 10, 5);
            });
            Assert.Equal(("Arial", "500"), (items[0]["fontName"], items[0]["fontHeight"]));
            // The circle is sent as its bounding box: radius 4 from the init options gives x = 10
            // - 4 = 6 mm, sent as 600, and width 2 × 4 = 8 mm, sent as 800; line width 0.5 becomes
            // 50, and corner radius 2 becomes 200.
            Assert.Equal(("600", "800", "50"), (items[1]["x"], items[1]["width"], items[1]["lineWidth"]));
            Assert.Equal("200", items[2]["cornerWidth"]);
        }

        [Fact]
        public void Lists_printers()
        {
            List<LPA_Device> printers = Api.GetPrinters();
            Assert.Equal(new[] { "Label-1", "Net-2" }, printers.Select(p => p.Name));
            Assert.Equal(new[] { null, "127.0.0.1" }, printers.Select(p => p.IP));
            // Net-2 has an IP, and the stub drops entries with an ip when onlyLocal is True, so
            // only Label-1 is left.
            Assert.Equal(new[] { "Label-1" }, Api.GetPrinters(true, true).Select(p => p.Name));
        }

        [Fact]
        public void Opens_looks_after_and_closes_a_printer()
        {
            Assert.False(Api.OpenPrinter("Missing"));
            Assert.True(Api.OpenPrinter("Net-2"));
            Assert.Equal("Net-2", Api.GetPrinterName());
            Assert.True(Api.IsPrinterOpened);
            Assert.True(Api.IsPrinterOnline);
            // The stub writes one log line per request to Console before it closes the reply, so
            // redirecting Console.Out around ShowProperty catches that line. The old writer is
            // restored in finally, so a throw does not leave output captured.
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try { Api.ShowProperty("Net-2", true); }
            finally { Console.SetOut(console); }
            Assert.Contains("/lpapi/ShowProperty printerName=Net-2 showDocument=True -> 0", output.ToString());
            Api.ClosePrinter();
            Assert.False(Api.IsPrinterOpened);
            Assert.False(Api.IsPrinterOnline);
            // With no printer open, the stub refuses GetPrinterName, and the library is expected
            // to give an empty string rather than null.
            Assert.Equal("", Api.GetPrinterName());
            Assert.True(Api.OpenPrinter(Api.GetPrinters()[0]));
            Assert.Equal("Label-1", Api.GetPrinterName());
        }

        [Fact]
        public void Sets_and_reads_printer_settings()
        {
            Assert.Equal(203, Api.GetPrintParam(LPA_ParamID.PrinterDPI));
            Assert.True(Api.SetPrintParam(LPA_ParamID.printDarkness, (int)LPA_PrintDarkness.High));
            Assert.Equal(9, Api.PrintDarkness);
            Api.GapType = (int)LPA_GapType.Black;
            Api.PrintSpeed = (int)LPA_PrintSpeed.Max;
            Assert.Equal((3, 4), (Api.GapType, Api.PrintSpeed));
            // The stub refuses a parameter id it does not keep with PARAM_ERROR, which comes back
            // from SetPrintParam as false.
            Assert.False(Api.SetPrintParam((LPA_ParamID)9, 1));
        }

        [Fact]
        public void Sets_and_reads_the_layout_defaults()
        {
            // These setters change the service's layout defaults, which stay changed for the tests
            // that follow.
            Api.ItemOrientation = 3;
            Api.ItemHorizontalAlignment = LPA_ItemAlignment.End;
            Api.ItemVerticalAlignment = LPA_ItemAlignment.Center;
            Assert.Equal((3, 2, 1), (Api.ItemOrientation, Api.ItemHorizontalAlignment, Api.ItemVerticalAlignment));
        }

        [Fact]
        public void Prints_a_label_job()
        {
            Assert.True(Api.OpenPrinter("Label-1"));
            // Besides the size and name, StartJob gets 2 and 1; the recorded size of 54 × 32 mm
            // matches them added on each side: 50 + 2 × 2 and 30 + 2 × 1.
            Assert.True(Api.StartJob(50, 30, 0, "Shelf", 2, 1));
            Api.OffsetX = 1;
            Api.OffsetY = 0.5;
            Assert.True(Api.StartPage());
            Api.DrawLine(5, 5, 20);
            Assert.True(Api.StartPage());
            Api.FillRectangle(0, 0, 3);
            Assert.True(Api.EndPage());
            // After EndPage no page is open, so the stub opens a third one for this ellipse. With
            // the pages StartPage opened for the line and the rectangle, that makes the three
            // pages asserted below.
            Api.DrawEllipse(0, 0, 3);
            Assert.True(Api.CommitJob(LPA_GapType.Hole, LPA_PrintDarkness.Max, LPA_PrintSpeed.Low, 128, 2));

            LPA_Service.LPA_Job job = fixture.Service.Jobs.Last();
            Assert.Equal(("Shelf", 54.0, 32.0, 3), (job.Name, job.Width, job.Height, job.Pages.Count));
            Assert.Equal(("1", "14", "1", "128", "2"), (job.Options["gapType"], job.Options["printDarkness"], job.Options["printSpeed"],
                job.Options["threshold"], job.Options["orientation"]));
            // The line start 5, 5 mm is recorded as 800, 650, which matches 5 + 2 + 1 mm and 5 + 1
            // + 0.5 mm, the margins and offsets added, in 0.01 mm.
            Assert.Equal(("800", "650", "2300"), (job.Pages[0][0]["x1"], job.Pages[0][0]["y1"], job.Pages[0][0]["x2"]));
            Assert.Equal(job.ID, Api.GetJobID());
            // The page count comes back as a long, hence 3L; an unknown job id fails in the stub,
            // and GetJobInfo gives null.
            Dictionary<string, object> info = Api.GetJobInfo("Label-1", job.ID);
            Assert.Equal(("Label-1", 3L), ((string)info["printerName"], (long)info["pages"]));
            Assert.Null(Api.GetJobInfo("Label-1", job.ID + 1));
        }

        [Fact]
        public void Draws_text()
        {
            var item = fixture.Printed(() => Api.DrawText("Line one", 1, 2, 30, 10, 4, LPA_FontStyle.Bold, "Mono",
                LPA_ReturnMode.Char, 0.5, LPA_LineSpace.LS_1_5, leadingIndentChars: 2,
                regionLeftBorders: new double[] { 0, 1, 2 }, regionRightBorders: new double[] { 3, 4, 5 }, onlyMeasureText: false,
                orientation: 180, horizontalAlignment: LPA_ItemAlignment.Center, verticalAlignment: LPA_ItemAlignment.End)).Single();
            var expected = new Dictionary<string, string>
            {
                ["action"] = "DrawText", ["text"] = "Line one", ["x"] = "100", ["y"] = "200", ["width"] = "3000", ["height"] = "1000",
                ["fontHeight"] = "400", ["fontStyle"] = "1", ["fontName"] = "Mono", ["autoReturn"] = "1", ["charSpace"] = "50",
                ["lineSpace"] = "1_5", ["leadingIndent"] = "20", ["regionLeftBorders"] = "0,100,200", ["regionRightBorders"] = "300,400,500",
                ["onlyMeasureText"] = "False", ["orientation"] = "2", ["horizontalAlignment"] = "1", ["verticalAlignment"] = "2",
            };
            // Sorting both sides by key ignores dictionary order but still requires exactly these
            // keys, so the call may send nothing beyond them apart from the action the stub adds.
            // The expected values put lengths in 0.01 mm strings (1 mm to 100) and 180 degrees as
            // 2.
            Assert.Equal(expected.OrderBy(p => p.Key), item.OrderBy(p => p.Key));
        }

        [Fact]
        public void Draws_barcodes()
        {
            var items = fixture.Printed(() =>
            {
                // Empty barcode text leaves no item. The stub records every draw call inside a
                // job, so the four actions asserted below mean this call was never sent.
                Api.Draw1DBarcode("", 0, 0, 10, 10);
                Api.Draw1DBarcode("6901234567892", 1, 2, 30, 10, 3, LPA_BarcodeType.LPA_1DBT_EAN13, textAlignment: 1);
                Api.Draw2DQRCode("qr", 1, 2, 12, eccLevel: LPA_QREccLevel.H, encodeMode: LPA_QREncodeMode.Mode8Bit);
                Api.Draw2DPdf417("pdf", 1, 2, 30, 8, LPA_P417EccLevel.L3, textEncoding: LPA_TextEncoding.UTF8);
                Api.Draw2DDataMatrix("dm", 1, 2, 10, 10, 270);
            });
            Assert.Equal(new[] { "Draw1DBarcode", "Draw2DQRCode", "Draw2DPdf417", "Draw2DDataMatrix" }, items.Select(i => i["action"]));
            Assert.Equal(("6901234567892", "22", "300", "1"), (items[0]["text"], items[0]["type"], items[0]["textHeight"], items[0]["textAlignment"]));
            // The QR code is given only a width of 12 mm, and its recorded height is 1200, so it
            // is drawn square.
            Assert.Equal(("1200", "3", "2"), (items[1]["height"], items[1]["eccLevel"], items[1]["encodeMode"]));
            Assert.Equal(("3", "2", "800"), (items[2]["eccLevel"], items[2]["textEncoding"], items[2]["height"]));
            Assert.Equal(("100", "200", "3"), (items[3]["x"], items[3]["y"], items[3]["orientation"]));
        }

        [Fact]
        public void Draws_shapes()
        {
            var items = fixture.Printed(() =>
            {
                Api.DrawRectangle(1, 1, 10, 5, 0.5);
                Api.FillRectangle(1, 1, 10, 5);
                Api.DrawRoundRectangle(1, 1, 10, 5, 2);
                Api.FillRoundRectangle(1, 1, 10, 5, 2, 1);
                Api.DrawEllipse(1, 1, 10, 5, 0.3);
                Api.FillEllipse(1, 1, 10);
                Api.DrawCircle(10, 10, 3, 0.2);
                Api.FillCircle(10, 10, 3);
                Api.DrawLine(1, 1, 20, 2, 0.3);
                Api.DrawDashLine(1, 1, 20, 1);
            });
            Assert.Equal(new[] { "DrawRectangle", "FillRectangle", "DrawRoundRectangle", "FillRoundRectangle", "DrawEllipse",
                "FillEllipse", "DrawEllipse", "FillEllipse", "DrawLine", "DrawDashLine" }, items.Select(i => i["action"]));
            Assert.Equal(("1000", "500", "50"), (items[0]["width"], items[0]["height"], items[0]["lineWidth"]));
            Assert.Equal(("200", "200"), (items[2]["cornerWidth"], items[2]["cornerHeight"]));
            Assert.Equal(("200", "100"), (items[3]["cornerWidth"], items[3]["cornerHeight"]));
            Assert.Equal(("30", "1000"), (items[4]["lineWidth"], items[5]["height"]));
            // DrawCircle(10, 10, 3, 0.2) is sent as an ellipse in its bounding box: x = 10 - 3 = 7
            // mm (700), width 2 × 3 = 6 mm (600), line width 20.
            Assert.Equal(("700", "600", "20"), (items[6]["x"], items[6]["width"], items[6]["lineWidth"]));
            Assert.Equal(("700", "600"), (items[7]["y"], items[7]["height"]));
            Assert.Equal(("2000", "200", "30"), (items[8]["x2"], items[8]["y2"], items[8]["lineWidth"]));
            Assert.Equal("100,100", items[9]["dashLens"]);
        }

        [Fact]
        public void Draws_images()
        {
            // A real temporary file is needed because the stub refuses DrawImage for a path that
            // does not exist, which is why the call with .missing leaves no item.
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, Image);
            var items = fixture.Printed(() =>
            {
                Api.DrawImage(file, 1, 2, 10, 10, 128);
                Api.DrawImage(file + ".missing");
                Api.DrawImageData(Convert.ToBase64String(Image), 1, 2, 10, 5);
                Api.DrawImageStream(new MemoryStream(Image), 3, 4, 10, 5, 100, 90);
            });
            File.Delete(file);
            Assert.Equal(new[] { "DrawImage", "DrawImageD", "DrawImageD" }, items.Select(i => i["action"]));
            Assert.Equal((file, "1000", "128"), (items[0]["imageFile"], items[0]["height"], items[0]["threshold"]));
            Assert.Equal(("1000", "500"), (items[1]["drawWidth"], items[1]["drawHeight"]));
            Assert.Equal(("300", "400", "100", "1"), (items[2]["x"], items[2]["y"], items[2]["threshold"], items[2]["orientation"]));
        }

        [Fact]
        public void Previews_a_job_as_page_images()
        {
            // The stub renders at 8 dots per mm, so a 50 × 30 mm preview is 400 × 240 pixels.
            Assert.True(Api.StartPreview(50, 30));
            Api.DrawText("Preview");
            Assert.True(Api.CommitJob());
            LPA_PageInfo info = Api.GetPageInfo();
            Assert.Equal((400, 240, 1), (info.Width, info.Height, info.Pages));
            LPA_PageImage image = Api.GetPageImage();
            Assert.Equal((0, TargetImageFormat.LPATIF_BASE64_PNG), (image.Page, image.Format));
            Assert.Null(Api.GetPageImage(1));
            Assert.Null(Api.GetJobPage(1));
            Assert.Equal(DTPWeb.DecodeImage(image.Data).ToArray(), Api.GetJobPage(0).ToArray());
            byte[] png = Api.GetJobPages().Single().ToArray();
            // A PNG's width and height sit at bytes 16 and 20, after the 8-byte signature and the
            // IHDR chunk's 4-byte length and 4-byte type.
            Assert.Equal((400, 240), (BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20))));
        }

        [Fact]
        public void Prints_an_image_directly()
        {
            // Net-2 is opened, but the image names Label-1, and the stub prints on the printer
            // named in the request before the open one.
            Assert.True(Api.OpenPrinter("Net-2"));
            Assert.True(Api.PrintImage(DTPWeb.EncodeImage(new MemoryStream(Image)), "Label-1", 40, 20, 128, 1, 2, "Photo"));
            LPA_Service.LPA_Job job = fixture.Service.Jobs.Last();
            Assert.Equal(("Label-1", "Photo", 40.0, 20.0), (job.Printer, job.Name, job.Width, job.Height));
            Assert.Equal(("128", "1", "2"), (job.Options["threshold"], job.Options["orientation"], job.Options["copies"]));
            Assert.True(Api.PrintMemoryStream(new MemoryStream(Image), "Label-1"));
            job = fixture.Service.Jobs.Last();
            Assert.Equal(("Label-1", "WebAPI", "-1", "0", "-1"), (job.Printer, job.Name, job.Options["threshold"], job.Options["orientation"], job.Options["copies"]));
            Assert.False(Api.PrintImage(null));
            Assert.False(Api.PrintImage("not base64"));
        }

        [Fact]
        public void Prints_and_previews_a_json_job()
        {
            const string json = "{\"printerName\": \"Label-1\", \"jobPage\": []}";
            Assert.True(Api.OpenPrinter("Label-1"));
            Assert.True(Api.Print(json));
            Assert.False(Api.Print("{not json"));
            // Print mode 4096 takes the stub's printing branch, which reports success with no
            // preview. PREVIEW_WHITE gets back one blank PNG, while isPrintOK stays false.
            Assert.True(Api.Preview(4096, json).isPrintOK);
            LPA_PreviewResult preview = Api.Preview((int)LPA_PrintMode.PREVIEW_WHITE, json);
            Assert.False(preview.isPrintOK);
            Assert.Equal(Image, DTPWeb.DecodeImage(preview.previewData.Single()).ToArray().Take(4));
            Assert.Null(Api.Preview((int)LPA_PrintMode.PREVIEW_WHITE, "["));
            Api.ClosePrinter();
            // The stub's printing branch needs an open printer, so the same job fails after
            // ClosePrinter.
            Assert.False(Api.Print(json));
        }

        [Fact]
        public void Calls_any_service_action()
        {
            // LOCAL sends the request to /local/ServerInfo rather than under /lpapi/, and the stub
            // answers with its port, which comes back as a long, hence the cast.
            LPA_Response info = Api.Request(new LPA_RequestOptions(LPA_Actions.ServerInfo, LPA_Controls.LOCAL));
            Assert.Equal(LPA_Result.OK, info.StatusCode);
            Assert.Equal((long)LPA_Params.PORT1, ((Dictionary<string, object>)info.ResultInfo)["port"]);
            Assert.Equal(LPA_Result.OK, Api.Request(LPA_Actions.OpenPrinter, HttpParam.Create("printerName", "Net-2")).StatusCode);
            Assert.Equal("Net-2", Api.Request(LPA_Actions.GetPrinterName).ResultInfo);
            Assert.Equal(LPA_Result.UNSUPPORTED_FUNCTION, Api.Request(LPA_Actions.DiscoveryPrinters).StatusCode);
            var print = new LPA_RequestOptions(LPA_Actions.Print) { ContentType = LPA_ContentTypes.JSON, Data = "[" };
            Assert.Equal(LPA_Result.PARAM_ERROR, Api.Request(print, HttpParam.Create("action", 4096)).StatusCode);
        }

        [Fact]
        public void Helpers_convert_images_lengths_query_strings_and_orientations()
        {
            string base64 = DTPWeb.EncodeImage(new MemoryStream(Image));
            Assert.Equal(Image, DTPWeb.DecodeImage(base64).ToArray());
            // 25.4 mm is one inch, which is 72 points, and converting 10 mm there and back gives
            // 10 within six decimal places.
            Assert.Equal(72, DTPWeb.MM2Pound(25.4), 6);
            Assert.Equal(10, DTPWeb.Pound2MM(DTPWeb.MM2Pound(10)), 6);
            Assert.Equal("http://h/p?text=a+b%26c&n=3&on=True",
                HttpParam.GetParamString(HttpParam.Create("text", "a b&c").Append("n", 3).Append("on", true), "http://h/p"));
            // Orientations in degrees become quarter turns, 90 to 1 and 270 to 3, while 2 is kept
            // as it is and null stays null.
            Assert.Equal(new int?[] { 1, 3, 2, null }, new int?[] { 90, 270, 2, null }.Select(LPA_Params.AdjustOrientation));
        }
    }
}
