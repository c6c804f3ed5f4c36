extern alias standin;

using System;
using standin::ServiceStandIn;
using tts.Common;
using tts.Utils;
using Xunit;

namespace tts.Tests
{
    /// <summary>
    /// Starts the service stand-in on the port of the tests' App.config once for all tests and opens the database.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        readonly Service service = Service.Start(new Uri(APP.BaseUrl_data).Port);

        public ServiceFixture()
        {
            SqliteHelperUtil.Instance.initDb();
        }

        public void Dispose() => service.Stop();
    }

    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture>
    {
    }
}
