/*
 * Tests run against the server fixture from ServerTest and check the state kept by the NDBManager
 * singleton and the date and zone handling that state feeds. The first test saves a selected
 * customer, store and cached employee, reloads, and checks that they survive until DeleteAllData
 * empties them. The other tests cover the auto-login flag, lock detection on the data file, Java
 * zone ids, culture-independent date serialization and the moving of alert minutes onto the
 * store's current day. All of them share the singleton, so each sets the site or clock it reads
 * before using them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Newtonsoft.Json;
using WPFElvoNix.Helpers;
using WPFElvoNix.JSONModel;
using WPFElvoNix.RaldeLor;
using Xunit;

namespace WPFElvoNix.Tests
{
    public class DataLayerTests : ServerTest
    {
        [Fact]
        public void SavedStoreAndEmployeesComeBackAfterARestartUntilAllDataIsDeleted()
        {
            LogInAndSelect(10, 1001);
            var emp = RIBHttpHelper.GetInstance().getAlertEmployee(101);
            // Only employees added to the cache by hand are saved here, so the reload shows that
            // the cache itself is persisted.
            NDBManager.GetInstance().DataManager.AllEmployeesCache.Add(emp.PrimaryKey, emp);
            NDBManager.GetInstance().Save();

            var resumed = Reload().DataManager;
            Assert.Equal(1, resumed.GaltenixUserPk);
            Assert.Equal(1001, resumed.SelectedAppSite.PrimaryKey);
            Assert.Equal(10, resumed.SelectedCustomer.PrimaryKey);
            Assert.Equal("Bob Carter", resumed.AllEmployeesCache[101].Title);
            // The restored store keeps its zone, which is five hours behind UTC.
            Assert.Equal(TimeSpan.FromHours(-5), resumed.SelectedStoreTimeZoneInfo.BaseUtcOffset);

            // The reload after deletion must give zero and null defaults and an empty cache, not
            // the values saved above.
            NDBManager.GetInstance().DeleteAllData();
            var emptied = Reload().DataManager;
            Assert.Equal(0, emptied.GaltenixUserPk);
            Assert.Null(emptied.SelectedAppSite);
            Assert.Empty(emptied.AllEmployeesCache);
        }

        [Fact]
        public void AutoLoginFlagFollowsTheServersSetting()
        {
            NDBManager.GetInstance().HandleAutoLoginFileFlag(true);
            Assert.True(NDBManager.GetInstance().IsAutoLoginEnabled);
            NDBManager.GetInstance().HandleAutoLoginFileFlag(false);
            Assert.False(NDBManager.GetInstance().IsAutoLoginEnabled);
        }

        [Fact]
        public void DataFileHeldOpenElsewhereCountsAsLocked()
        {
            // Save runs first so that DataManager.dat exists in the base directory before it is
            // opened.
            NDBManager.GetInstance().Save();
            // FileShare.Read lets other readers in but refuses writers, so NDBManager sees the
            // file as locked until this handle is disposed.
            using (File.Open(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataManager.dat"), FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Assert.True(NDBManager.GetInstance().IsDBFilesLocked());
            }
            Assert.False(NDBManager.GetInstance().IsDBFilesLocked());
        }

        [Fact]
        public void JavaZoneIdsMapToTheirZonesAndUnknownOnesToUtc()
        {
            // A January date gives New York's standard offset and a July date gives Los Angeles
            // its daylight offset, so both ids resolve to real zones with their rules.
            Assert.Equal(TimeSpan.FromHours(-5), Utils.JavaTimeZoneToTimeZoneInfo("America/New_York").GetUtcOffset(new DateTime(2026, 1, 15)));
            Assert.Equal(TimeSpan.FromHours(-7), Utils.JavaTimeZoneToTimeZoneInfo("America/Los_Angeles").GetUtcOffset(new DateTime(2026, 7, 15)));
            // An id that matches no zone falls back to TimeZoneInfo.Utc.
            Assert.Equal(TimeZoneInfo.Utc, Utils.JavaTimeZoneToTimeZoneInfo("Mars/Olympus_Mons"));
        }

        [Fact]
        public void BusinessDateWrittenUnderAnotherCultureReadsBack()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // de-DE formats dates and numbers differently from the invariant culture, so a
            // culture-dependent write or read would not return 2026-01-08.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Gives the singleton a selected site with a known zone before the employee's date
                // is written and read back.
                NDBManager.GetInstance().DataManager.SelectedAppSite = new JsonCustomerAppSite { FullTimeZone = "America/New_York" };
                var json = JsonConvert.SerializeObject(new JsonAlertEmployee { BusiDate = new DateTime(2026, 1, 8) });
                Assert.Equal(new DateTime(2026, 1, 8), JsonConvert.DeserializeObject<JsonAlertEmployee>(json).BusiDate);
            }
            finally
            {
                // Restored in finally so a failed assert cannot leave later tests on this thread
                // running under de-DE.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// Store time 02:00 (120) on 01/10; a business date two days back moves each minute value
        /// onto today as the comments of JsonAlertEmployee say.
        /// </summary>
        [Fact]
        public void AlertMinutesOfAnOldBusinessDateMoveOntoToday()
        {
            NDBManager.GetInstance().DataManager.SelectedAppSite = new JsonCustomerAppSite { FullTimeZone = "America/New_York" };
            // serverDateTime is static, so this clock stays set for anything that runs after this
            // test in the process.
            JsonCustomerAppSite.serverDateTime = new DateTime(2026, 1, 10, 7, 0, 0);
            var twoDaysBack = new DateTime(2026, 1, 8);

            // With the business date two days old, OT 1380 is read back as 180 and still counts as
            // violated on the current day.
            var passed = new JsonAlertEmployee { BusiDate = twoDaysBack, OtWillViolateAt = 1380 };
            Assert.Equal(180, passed.OtWillViolateAt);
            Assert.True(passed.isOTViolatedOnCurrentDay);

            // OT 1500 is read back as 60 and no longer falls on the current day.
            var nextDay = new JsonAlertEmployee { BusiDate = twoDaysBack, OtWillViolateAt = 1500 };
            Assert.Equal(60, nextDay.OtWillViolateAt);
            Assert.False(nextDay.isOTViolatedOnCurrentDay);

            // The same 1380 becomes 60 for the minor field, so each field has its own rule.
            var minor = new JsonAlertEmployee { BusiDate = twoDaysBack, MinorWillViolateAt = 1380 };
            Assert.Equal(60, minor.MinorWillViolateAt);
            Assert.True(minor.isMinorViolatedOnCurrentDay);

            // The break value is not moved, yet it is still flagged for the current day.
            var onBreak = new JsonAlertEmployee { BusiDate = twoDaysBack, BreakWillViolateAt = 1380 };
            Assert.Equal(1380, onBreak.BreakWillViolateAt);
            Assert.True(onBreak.isBreakWillViolatedOnCurrentDay);

            // A business date equal to the store's day leaves the values as set, and -1 passes
            // through unchanged.
            var today = new JsonAlertEmployee { BusiDate = new DateTime(2026, 1, 10), OtWillViolateAt = 1380, EosWillViolateAt = -1 };
            Assert.Equal(1380, today.OtWillViolateAt);
            Assert.Equal(-1, today.EosWillViolateAt);
            Assert.False(today.isOTViolatedOnCurrentDay);
        }
    }
}
