/*
 * Exercises the kiosk's HTTP layer end to end against a local server that the ServerTest base
 * class starts fresh for each test, seeded from seed.json. Most tests first log in by SSO and
 * select customer 10 and store 1001 through LogInAndSelect. They then call RIBHttpHelper methods
 * and check the replies, or what the shared NDBManager data manager holds afterwards. Failure
 * paths are observed by subscribing to HTTPHelper events around a single call, because the helpers
 * are process-wide singletons that every test shares.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using NLog;
using WPFElvoNix.Helpers;
using WPFElvoNix.JSONModel;
using WPFElvoNix.RaldeLor;
using Xunit;

namespace WPFElvoNix.Tests
{
    public class HttpTests : ServerTest
    {
        /// <summary>
        /// Returns the alert whose primary key matches, or null when there is none, so tests can
        /// assert both presence and absence in a clock-data list.
        /// </summary>
        private static JsonAlertEmployee Find(System.Collections.Generic.List<JsonAlertEmployee> list, long empPk)
        {
            return list.FirstOrDefault(emp => emp.PrimaryKey == empPk);
        }

        [Fact]
        public void SsoLoginKeepsTheRepliesKeysAndUrls()
        {
            // The password goes out already hashed with the server's Sha256 helper, and the
            // assertion requires the login to succeed.
            Assert.True(RIBHttpHelper.GetInstance().doSSOLogin("owner@example.com", ElvoNixServer.ElvoNixServer.Sha256("kiosk123"), false));

            var dataManager = NDBManager.GetInstance().DataManager;
            Assert.NotNull(dataManager.ApiKey);
            // The log server URL equals the base URL because the same local server takes both API
            // calls and log traffic.
            Assert.Equal(Server.BaseUrl, dataManager.LogServerUrl);
            Assert.NotNull(dataManager.LogServerApiKey);
            Assert.Equal(1, dataManager.GaltenixUserPk);
            var customers = RIBHttpHelper.GetInstance().LoginResponse.CustomerArray;
            Assert.Equal(new[] { "Corner Bakery", "Green Grocer" }, customers.Select(c => c.OrgName));
            Assert.Equal("owner@example.com", customers[0].CustUserEmailId);
        }

        [Fact]
        public void CustomerDataListsTheStoresAndResumingRefreshesTheStoredOne()
        {
            LogInAndSelect(10, 1001);
            Assert.Equal(new long[] { 1001, 1002 }, RIBHttpHelper.GetInstance().GetCustomerData(10).SitesForCustApp.Select(s => s.PrimaryKey));

            var dataManager = NDBManager.GetInstance().DataManager;
            // The local values are overwritten before SyncStoreData so that, after the reload,
            // "Main Street" and "h:mmt" can only have come from the server reply.
            dataManager.SelectedAppSite.TextDescription = "stale";
            dataManager.TimeFormat = "HH:mm";
            StoreDataUpdater.SyncStoreData();

            // Reload clears NDBManager's static instance field by reflection, so this reads the
            // persisted files rather than in-memory state.
            var resumed = Reload().DataManager;
            Assert.Equal("Main Street", resumed.SelectedAppSite.TextDescription);
            Assert.Equal("h:mmt", resumed.TimeFormat);
            Assert.True(resumed.ShowNotesOnPunchInPunchOut);
        }

        [Fact]
        public void PunchInBreakAndPunchOutEachShowInTheNextClockData()
        {
            LogInAndSelect(10, 1001);
            var http = RIBHttpHelper.GetInstance();
            // Employee 102 starts off the clock, so it appears in notOnClockAlerts before any
            // punch.
            Assert.NotNull(Find(http.GetClockData().notOnClockAlerts, 102));

            http.punchIn(102);
            var clockedIn = Find(http.GetClockData().clockInSosAlerts, 102);
            // A nonzero PunchPk shows the server recorded the punch.
            Assert.NotEqual(0, clockedIn.PunchPk);
            Assert.Null(clockedIn.OpenBreak);

            http.startBreak(102);
            var clockData = http.GetClockData();
            Assert.NotNull(Find(clockData.clockInSosAlerts, 102).OpenBreak);
            Assert.Equal(1, clockData.empOnBreakCount);

            http.endBreak(102);
            Assert.Null(Find(http.GetClockData().clockInSosAlerts, 102).OpenBreak);

            http.punchOut(102, "Closed the till", 12.5);
            clockData = http.GetClockData();
            Assert.Null(Find(clockData.clockInSosAlerts, 102));
            var clockedOut = Find(clockData.notOnClockAlerts, 102);
            Assert.Equal("Closed the till", clockedOut.DayNote.Single()["note"].ToString());
            // The single shift's EndMinute must differ from -1 once the punch-out has gone
            // through.
            Assert.NotEqual(-1, clockedOut.CurrentShiftArray.Single().EndMinute);
        }

        [Fact]
        public void ServerRefusalsComeBackAsTheirMessages()
        {
            LogInAndSelect(10, 1001);
            var http = RIBHttpHelper.GetInstance();

            // Each refusal surfaces as an InvalidOperationException whose message carries the
            // server's text. Employee 101 is neither clocked in nor on a break at this point.
            Assert.Contains("Invalid PIN", Assert.Throws<InvalidOperationException>(() => http.authenticatePin("9999")).Message);
            Assert.Contains("not clocked in", Assert.Throws<InvalidOperationException>(() => http.punchOut(101, "", 0)).Message);
            Assert.Contains("not on a break", Assert.Throws<InvalidOperationException>(() => http.endBreak(101)).Message);
            Assert.Contains("Invalid email or password", Assert.Throws<InvalidOperationException>(() => http.doLogin("owner@example.com", "wrong")).Message);

            var manager = http.authenticatePin("1111");
            Assert.Equal(100, manager.EmpPk);
            Assert.True(manager.IsManager);
        }

        [Fact]
        public void RefusedKeyLogsOut()
        {
            LogInAndSelect(10, 1001);
            // With the key replaced, the request is refused; the helper raises
            // OpenMessageBoxAndLogOut and GetClockData returns null.
            NDBManager.GetInstance().DataManager.ApiKey = "revoked";
            string logOutMessage = null;
            HTTPHelper.OpenMessageBoxAndLogOutHandler handler = msg => logOutMessage = msg;
            HTTPHelper.getInstance().OpenMessageBoxAndLogOut += handler;
            // Unsubscribing in finally stops this handler from firing during later tests that
            // share the singleton.
            try
            {
                Assert.Null(RIBHttpHelper.GetInstance().GetClockData());
            }
            finally
            {
                HTTPHelper.getInstance().OpenMessageBoxAndLogOut -= handler;
            }
            Assert.Contains("session has expired", logOutMessage);
        }

        [Fact]
        public void LostConnectionOpensTheRetryDialog()
        {
            LogInAndSelect(10, 1001);
            // Stopping the server makes the request fail to connect. Dispose later swallows the
            // ObjectDisposedException from the second Stop.
            Server.Stop();
            bool? isRetryFail = null;
            HTTPHelper.OpenGenericDialogBoxHandler handler = (msg, retryFail) => isRetryFail = retryFail;
            HTTPHelper.getInstance().OpenGenericDialogBox += handler;
            try
            {
                Assert.Null(RIBHttpHelper.GetInstance().GetClockData());
            }
            finally
            {
                HTTPHelper.getInstance().OpenGenericDialogBox -= handler;
            }
            // isRetryFail stays null unless the handler ran, and Assert.False fails on null, so
            // this also proves the dialog was raised.
            Assert.False(isRetryFail);
            Assert.False(HTTPHelper.getInstance().isServerOnline(Server.BaseUrl));
        }

        [Fact]
        public void AvatarsLandInTheImageCacheWhichDeleteImageCacheEmpties()
        {
            // Needs no login: a known avatar yields a local file path and an unknown name yields
            // null.
            var path = HTTPHelper.getInstance().DownloadAvatarImage("avatar1.png");
            Assert.True(File.Exists(path));
            Assert.Null(HTTPHelper.getInstance().DownloadAvatarImage("nobody.png"));

            // The entry is registered so that DeleteImageCache has a mapping to clear along with
            // the file.
            NDBManager.GetInstance().DataManager.EmployeeImageUrl.Add("avatar1.png", path);
            NDBManager.GetInstance().DeleteImageCache();
            Assert.False(File.Exists(path));
            Assert.Empty(NDBManager.GetInstance().DataManager.EmployeeImageUrl);
        }

        [Fact]
        public void AnErrorLoggedThroughNLogReachesTheLogServer()
        {
            LogInAndSelect(10, 1001);
            // Delivery to the log server is not immediate, so the test polls for the record below.
            LogManager.GetLogger("Kiosk").Error(new InvalidOperationException("till jammed"), "kiosk failure");

            Newtonsoft.Json.Linq.JObject sent = null;
            // Polls every 100 ms for up to 10 seconds, reading the list under the same lock used
            // on it.
            for (var waited = 0; sent == null && waited < 10000; waited += 100)
            {
                Thread.Sleep(100);
                lock (Server.ReceivedExceptions)
                {
                    sent = Server.ReceivedExceptions.FirstOrDefault(e => (string)e["param1Value"] == "kiosk failure");
                }
            }
            Assert.NotNull(sent);
            Assert.Equal("till jammed", (string)sent["expMessage"]);
            // The payload carries site 1001 and the logged-in email, showing the log target reads
            // the session state set by LogInAndSelect.
            Assert.Equal(1001, (long)sent["sitePk"]);
            Assert.Equal("owner@example.com", (string)sent["custUserEmailID"]);
        }
    }
}
