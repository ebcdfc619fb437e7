/*
 * Checks, against the fixture's service, how DTPWeb builds requests and the items of a print job.
 * Most tests draw through fixture.Printed and compare the string parameters the service received.
 * The tests share one fixture instance and its DTPWeb, so a test that changes the address or
 * offsets must restore them or have them reset. LPA_Reply serves a single canned reply on its own
 * port to exercise Request's status codes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Xunit;

namespace RalveRia.LPAPI.Tests
{
    /// <summary>
    /// The rules that the jobs rest on: Request's codes and address, HttpParam, margins and
    /// offsets, the forms of DrawText and the shapes, and the parsers.
    /// </summary>
    [Collection("LPAPI")]
    public class LPA_RuleTests
    {
        /// <summary>
        /// Shared through the "LPAPI" collection, whose definition disables parallel runs, so one
        /// test at a time touches the service and the API.
        /// </summary>
        private readonly LPA_ServiceFixture fixture;
        private DTPWeb Api { get { return fixture.Api; } }

        /// <summary>
        /// xUnit supplies the collection fixture here; no per-test setup is done.
        /// </summary>
        public LPA_RuleTests(LPA_ServiceFixture fixture) { this.fixture = fixture; }

        /// <summary>
        /// Answers one request on 127.0.0.1:15299 with the given body.
        /// </summary>
        private sealed class LPA_Reply : IDisposable
        {
            /// <summary>
            /// A port apart from the fixture's service, so these replies never mix with its jobs.
            /// </summary>
            public const int Port = 15299;
            private readonly HttpListener listener = new HttpListener();

            public LPA_Reply(string body)
            {
                listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", Port));
                listener.Start();
                // Only one GetContextAsync is issued, so only the first request gets the body;
                // later requests on the same listener go unanswered.
                listener.GetContextAsync().ContinueWith(task =>
                {
                    task.Result.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body));
                    task.Result.Response.Close();
                });
            }

            /// <summary>
            /// Closing the listener frees the port, so the next LPA_Reply in the same test can bind
            /// it again.
            /// </summary>
            public void Dispose() { listener.Close(); }
        }

        [Fact]
        public void Request_answers_95_when_nothing_answers_or_the_reply_is_not_json_and_92_for_json_that_is_not_an_object()
        {
            var options = new LPA_RequestOptions(LPA_Actions.GetPrinterName) { IP = "127.0.0.1", Port = LPA_Reply.Port };
            // No listener is open yet, so this call finds nothing on the port and is expected to
            // give 95.
            Assert.Equal(95, Api.Request(options).StatusCode);
            using (new LPA_Reply("[1, 2]")) { Assert.Equal(92, Api.Request(options).StatusCode); }
            using (new LPA_Reply("<html></html>")) { Assert.Equal(95, Api.Request(options).StatusCode); }
            using (new LPA_Reply("{\"statusCode\": 3, \"resultInfo\": [\"x\"]}"))
            {
                LPA_Response response = Api.Request(options);
                // A JSON object has its statusCode and resultInfo read through, with the list kept
                // as List<object>.
                Assert.Equal((3, "x"), (response.StatusCode, ((List<object>)response.ResultInfo).Single()));
            }
        }

        [Fact]
        public void OpenPrinter_with_a_device_goes_to_its_own_address_and_keeps_it_on_success()
        {
            LPA_Device network = Api.GetPrinters().Single(p => p.IP != null);
            Assert.False(Api.OpenPrinter(new LPA_Device { Name = "Net-2", IP = "[::1]" }));
            Assert.Equal("127.0.0.1", Api.IP);
            // The default address is moved to [::1]; the network device then opens only if its own
            // IP is used.
            DTPWeb.GetInstance(new LPA_InitOptions { ip = "[::1]" });
            try
            {
                Assert.True(Api.OpenPrinter(network));
                Assert.Equal("127.0.0.1", Api.IP);
                Assert.Equal("Net-2", Api.GetPrinterName());
            }
            finally
            {
                // Restores the address so later tests in the collection still reach the service.
                DTPWeb.GetInstance(new LPA_InitOptions { ip = "127.0.0.1" });
            }
        }

        [Fact]
        public void HttpParam_throws_on_a_repeated_key_overwrites_lengths_and_leaves_out_empty_keys_and_absent_values()
        {
            HttpParam param = HttpParam.Create("a", 1);
            Assert.Throws<ArgumentException>(() => param.Append("a", "again"));
            param.AppendMM("w", 1).AppendMM("w", 2.5).Append("", "x").Append("s", (string)null).Append("n", (int?)null)
                .Append("b", (bool?)null).AppendMM("m", (double?)null).AppendMM("d", new double[0]).AppendMM("l", new[] { 1.5, 2 });
            // Traced: "a=1", then w overwritten by 2.5 mm as 250, then l joined as 150,200 with
            // the comma encoded; the empty key, the null values and the empty array add nothing.
            Assert.Equal("a=1&w=250&l=150%2c200", HttpParam.GetParamString(param));
            // With no parameters the URL comes back with no query part.
            Assert.Equal("http://h/p", HttpParam.GetParamString(HttpParam.Create(), "http://h/p"));
        }

        [Fact]
        public void Margins_and_offsets_shift_every_drawing_and_a_rejected_StartJob_keeps_them()
        {
            Assert.True(Api.OpenPrinter("Label-1"));
            // Width 40 plus 3 on each side gives the 46 checked below; the negative vertical
            // margin is expected to add nothing, leaving height 20.
            Assert.True(Api.StartJob(40, 20, marginH: 3, marginV: -1));
            Api.OffsetX = 2;
            Api.OffsetY = 1;
            // The zero width is rejected, and the checks below show margin 3 and offsets 2 and 1
            // still apply.
            Assert.False(Api.StartJob(0, 20, marginH: 9));
            Api.DrawText("t", 1, 1);
            Api.Draw1DBarcode("1", 1, 1, 5, 5);
            Api.Draw2DQRCode("q", 1, 1, 5);
            Api.Draw2DPdf417("p", 1, 1, 5, 5);
            Api.Draw2DDataMatrix("d", 1, 1, 5, 5);
            Api.DrawRectangle(1, 1, 5);
            Api.FillRectangle(1, 1, 5);
            Api.DrawRoundRectangle(1, 1, 5);
            Api.FillRoundRectangle(1, 1, 5);
            Api.DrawEllipse(1, 1, 5);
            Api.FillEllipse(1, 1, 5);
            // The circle at (2, 2) with radius 1 starts at (1, 1), like the other shapes, so it
            // shares their expected position.
            Api.DrawCircle(2, 2, 1);
            Api.FillCircle(2, 2, 1);
            Api.DrawLine(1, 1);
            Api.DrawDashLine(1, 1);
            Api.DrawImageData("AQID", 1, 1);
            Assert.True(Api.CommitJob());
            LPA_Service.LPA_Job job = fixture.Service.Jobs.Last();
            // 1 mm plus margin 3 plus offset 2 gives x 600; 1 mm plus offset 1 gives y 200.
            Assert.Equal((46.0, 20.0), (job.Width, job.Height));
            // One item for each of the sixteen draw calls above.
            Assert.Equal(16, job.Pages[0].Count);
            Assert.All(job.Pages[0], item => Assert.Equal(("600", "200"), (item.GetValueOrDefault("x") ?? item["x1"], item.GetValueOrDefault("y") ?? item["y1"])));
            Assert.All(job.Pages[0].Where(item => item.ContainsKey("x2")), item => Assert.Equal(("600", "200"), (item["x2"], item["y2"])));

            // The fresh 50 x 30 job gives x 100 for 1 mm, so neither that margin nor those offsets
            // are expected to carry over.
            Assert.Equal("100", fixture.Printed(() => Api.DrawText("t", 1, 1)).Single()["x"]);
        }

        [Fact]
        public void DrawText_turns_its_indent_forms_region_corners_and_line_space_into_parameters()
        {
            var items = fixture.Printed(() =>
            {
                Api.DrawText("");
                Api.DrawText("chars", leadingIndentChars: 2.5);
                Api.DrawText("mm", leadingIndentMM: 3);
                Api.DrawText("-mm", leadingIndentMM: -3);
                Api.DrawText("colon", leadingIndentColon: true);
                Api.DrawText("explicit", leadingIndent: 7, leadingIndentChars: 2);
                Api.DrawText("corners", regionLeftUpCorner: new double[] { 1, 2 }, regionRightBottomCorner: new double[] { 3 });
                Api.DrawText("given", regionCorners: new double[] { 1, 1 }, regionLeftUpCorner: new double[] { 5, 5 });
                Api.DrawText("short", lineSpace: 1.5, regionCorners: new double[] { 1 }, regionLeftBorders: new double[] { 1, 2 });
            });
            // The empty text produces no item, so nine calls yield eight entries; an explicit
            // leadingIndent is expected to win over the chars form.
            Assert.Equal(new[] { "25", "1300", "-1300", "1000", "7", null, null, null },
                items.Select(item => item.GetValueOrDefault("leadingIndent")));
            // Missing corner values are padded with zeros; given regionCorners win over a left-up
            // corner, and a single-value list is left out.
            Assert.Equal(new[] { null, null, null, null, null, "100,200,0,0,0,0,0,0", "100,100", null },
                items.Select(item => item.GetValueOrDefault("regionCorners")));
            // lineSpace 1.5 becomes 150, and regionLeftBorders is not sent for this call.
            Assert.Equal(("150", false), (items[7]["lineSpace"], items[7].ContainsKey("regionLeftBorders")));
        }

        [Fact]
        public void Shapes_take_their_form_from_their_arguments()
        {
            var items = fixture.Printed(() =>
            {
                Api.DrawRectangle(0, 0, 0, 0);
                Api.DrawRectangle(0, 0, 0, 4);
                Api.DrawRectangle(0, 0, 4, 2, fill: true);
                Api.DrawRectangle(0, 0, 4, 2, cornerWidth: 1);
                Api.DrawRectangle(0, 0, 4, 2, cornerHeight: 0.5, fill: true);
                Api.DrawRoundRectangle(0, 0, 4, 2, 0, 0.5, fill: true);
                Api.DrawEllipse(0, 0, 4, 2, fill: true);
                Api.DrawLine(1, 1, 5, 1, dashLens: new double[] { 2 });
                Api.DrawLine(1, 1, dashLens: new double[0]);
                Api.DrawCircle(30, 20, 10, fill: true);
            });
            // The zero-size rectangle yields no item, so ten calls give nine actions; a corner
            // size or rounded form selects the round-rectangle action.
            Assert.Equal(new[] { "DrawRectangle", "FillRectangle", "DrawRoundRectangle", "FillRoundRectangle", "FillRoundRectangle",
                "FillEllipse", "DrawDashLine", "DrawLine", "FillEllipse" }, items.Select(i => i["action"]));
            // A zero width is expected to take the height, making a 4 mm square.
            Assert.Equal(("400", "400"), (items[0]["width"], items[0]["height"]));
            Assert.Equal(("100", "100"), (items[2]["cornerWidth"], items[2]["cornerHeight"]));
            Assert.Equal(("50", "50"), (items[3]["cornerWidth"], items[3]["cornerHeight"]));
            Assert.Equal(("50", "50"), (items[4]["cornerWidth"], items[4]["cornerHeight"]));
            // A single dash length is expected to be repeated as a pair.
            Assert.Equal("200,200", items[6]["dashLens"]);
            Assert.Equal(("100", false), (items[7]["x2"], items[7].ContainsKey("dashLens")));
            // The circle becomes an ellipse from (30-10, 20-10) with width twice the radius.
            Assert.Equal(("2000", "1000", "2000"), (items[8]["x"], items[8]["y"], items[8]["width"]));
        }

        [Fact]
        public void Parsers_reject_a_device_without_a_name_read_preview_data_and_decode_a_data_url()
        {
            // A dictionary without "name" is rejected with null.
            Assert.Null(LPA_Device.Parse(new Dictionary<string, object> { ["ip"] = "127.0.0.1" }));
            LPA_Device device = LPA_Device.Parse(new Dictionary<string, object> { ["name"] = "P", ["type"] = 2L });
            // The long type 2L is expected to come back as the int 2, and a missing ip stays null.
            Assert.Equal(("P", null, 2), (device.Name, device.IP, device.Type));
            var info = new Dictionary<string, object>
            {
                ["startTime"] = "a", ["endTime"] = "b", ["timeSpan"] = 1.5, ["previewData"] = new List<object> { "x", "y" },
            };
            LPA_PreviewResult result = LPA_PreviewResult.Parse(info);
            // isPrintOK is absent from info and is expected to default to false.
            Assert.Equal(("a", "b", 1.5, false), (result.startTime, result.endTime, result.timeSpan, result.isPrintOK));
            Assert.Equal(new[] { "x", "y" }, result.previewData);
            Assert.Equal(new byte[] { 1, 2, 3 }, DTPWeb.DecodeImage("data:image/png;base64,AQID").ToArray());
            // Only a string with a data URL prefix is decoded; a bare comma and payload gives
            // null.
            Assert.Null(DTPWeb.DecodeImage(",AQID"));
        }
    }
}
