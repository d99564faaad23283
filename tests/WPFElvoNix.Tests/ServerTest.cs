using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using WPFElvoNix.Helpers;
using WPFElvoNix.RaldeLor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WPFElvoNix.Tests
{
    /// <summary>
    /// Each test starts the server stand-in on a free loopback port, with the kiosk's stored data
    /// emptied and its HTTP layer pointed there.
    /// </summary>
    public abstract class ServerTest : IDisposable
    {
        protected readonly ElvoNixServer.ElvoNixServer Server;

        protected ServerTest()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new ElvoNixServer.ElvoNixServer(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json"), port);
            Server.Start();
            NDBManager.GetInstance().DeleteAllData();
            WPFElvoNixSetup.GetInstance().AppUrl = Server.BaseUrl;
            HTTPHelper.getInstance().BaseUrl = Server.BaseUrl;
        }

        public void Dispose()
        {
            try
            {
                Server.Stop();
            }
            catch (ObjectDisposedException)
            {
                // The test stopped it already.
            }
        }

        /// <summary>
        /// A restart: the next GetInstance loads the saved files afresh.
        /// </summary>
        protected static NDBManager Reload()
        {
            typeof(NDBManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            return NDBManager.GetInstance();
        }

        /// <summary>
        /// Logged in by SSO with the given customer and store selected, as LoginPage and
        /// StoreSelector leave it.
        /// </summary>
        protected static void LogInAndSelect(long custPk, long sitePk)
        {
            Assert.True(RIBHttpHelper.GetInstance().doSSOLogin("owner@example.com", ElvoNixServer.ElvoNixServer.Sha256("kiosk123"), false));
            var customer = RIBHttpHelper.GetInstance().LoginResponse.CustomerArray.Find(c => c.PrimaryKey == custPk);
            Assert.True(StoreDataUpdater.SelectCustomer(customer));
            StoreDataUpdater.SelectStore(RIBHttpHelper.GetInstance().GetCustomerData(custPk).SitesForCustApp.Find(s => s.PrimaryKey == sitePk));
        }
    }
}
