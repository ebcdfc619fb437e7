using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace RalveRia.LPAPI.Tests
{
    /// <summary>
    /// The stand-in service on 15216 with a local and a network printer, and the one DTPWeb that
    /// finds it.
    /// </summary>
    public class LPA_ServiceFixture : IDisposable
    {
        public LPA_Service Service = Start(LPA_Params.PORT1);
        public DTPWeb Api = DTPWeb.GetInstance();

        public static LPA_Service Start(int port)
        {
            var service = new LPA_Service(port, "Label-1", "Net-2@127.0.0.1");
            service.Start();
            return service;
        }

        /// <summary>
        /// Draws in a 50 x 30 mm job printed on Label-1 and gives back the items the service received.
        /// </summary>
        public List<Dictionary<string, string>> Printed(Action draw)
        {
            Assert.True(Api.OpenPrinter("Label-1"));
            Assert.True(Api.StartJob(50, 30));
            draw();
            Assert.True(Api.CommitJob());
            return Service.Jobs.Last().Pages.SelectMany(page => page).ToList();
        }

        public void Dispose() { Service.Stop(); }
    }

    [CollectionDefinition("LPAPI", DisableParallelization = true)]
    public class LPA_ServiceCollection : ICollectionFixture<LPA_ServiceFixture> { }
}
