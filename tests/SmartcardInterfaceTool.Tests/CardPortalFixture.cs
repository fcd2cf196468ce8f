using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Xunit;

// Runner tests swap Console.Out and setup tests change the working directory.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SmartcardInterfaceTool.Tests
{
    /// <summary>
    /// The stand-in card portal service, started in-process with fresh data on a free port.
    /// </summary>
    public class CardPortalFixture : IDisposable
    {
        private WebApplication _app = CardPortal.Program.Start("http://127.0.0.1:0");

        public string Address
        {
            get { return _app.Urls.First(); }
        }

        public void Dispose()
        {
            _app.StopAsync().GetAwaiter().GetResult();
        }
    }
}
