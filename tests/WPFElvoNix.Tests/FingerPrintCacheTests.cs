/*
 * Tests enrol fingerprint templates through DPUruNet and check how RIBFingerPrintCache keeps them
 * across server syncs. Enrol builds a template from raw bytes and stores its serialized form both
 * on the employee and in the cache. Sync sends every cached employee key to the server and feeds
 * the reply to setupdatedFingerData. CachedDetails reads the cache's private detail-to-employee
 * map so the tests can inspect the stored bytes, detail key and SaveNo. The tests cover a server
 * round-trip, re-enrolment before and after a sync, a reply naming an employee who is not cached,
 * and deletion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using DPUruNet;
using WPFElvoNix.Helpers;
using WPFElvoNix.JSONModel;
using WPFElvoNix.RaldeLor;
using Xunit;

namespace WPFElvoNix.Tests
{
    public class FingerPrintCacheTests : ServerTest
    {
        /// <summary>
        /// An employee of the selected store in the employee cache, with a template enrolled as
        /// RegisterFingerPrint does it.
        /// </summary>
        private static JsonAlertEmployee Enrol(long empPk, byte[] print, out Fmd enrolled)
        {
            var emp = RIBHttpHelper.GetInstance().getAlertEmployee(empPk);
            // The indexer overwrites an existing entry, so Enrol may be called twice for one
            // employee where Dictionary.Add would throw.
            NDBManager.GetInstance().DataManager.AllEmployeesCache[empPk] = emp;
            var scan = FeatureExtraction.CreateFmdFromFid(new Fid(print)).Data;
            // The same scan is passed twice to make up the enrollment input, so the result depends
            // only on the given bytes.
            enrolled = Enrollment.CreateEnrollmentFmd(new[] { scan, scan }).Data;
            // The template is kept as UTF-8 bytes of its XML form; Utils.BytesToXml turns
            // FingerData back into XML for Fmd.DeserializeXml.
            var templateBytes = Encoding.UTF8.GetBytes(Fmd.SerializeXml(enrolled));
            emp.FingerPrintImageBase64 = Convert.ToBase64String(templateBytes);
            NDBManager.GetInstance().FingerPrintCache.AddTemplateToCache(emp, templateBytes);
            return emp;
        }

        private static Dictionary<JsonBiometricDetail, JsonAlertEmployee> CachedDetails(RIBFingerPrintCache cache)
        {
            // Reads the private field by name, so renaming biometricsCache or changing its type
            // breaks every test that calls this helper.
            return (Dictionary<JsonBiometricDetail, JsonAlertEmployee>)typeof(RIBFingerPrintCache)
                .GetField("biometricsCache", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cache);
        }

        private static void Sync()
        {
            // Keys are copied to a list before the server call, so later changes to the cache do
            // not affect the request.
            var empPks = NDBManager.GetInstance().DataManager.AllEmployeesCache.Keys.ToList();
            NDBManager.GetInstance().FingerPrintCache.setupdatedFingerData(RIBHttpHelper.GetInstance().getUpdatedBiometricDetailOnDevice(empPks));
        }

        [Fact]
        public void EnrolledTemplateComesBackFromTheServerAsTheSamePrint()
        {
            LogInAndSelect(10, 1001);
            Fmd enrolled;
            var emp = Enrol(101, new byte[] { 10, 200, 30, 40, 250, 60, 70, 80 }, out enrolled);

            var cache = NDBManager.GetInstance().FingerPrintCache;
            // Emptying the cache first means any detail found after Sync came from the server
            // reply, not from the local enrolment.
            cache.ResetAllFingerPrints();
            Sync();

            // Single throws on zero or several entries, so this also checks that employee 101 has
            // exactly one detail.
            var detail = CachedDetails(cache).Single(entry => entry.Value.PrimaryKey == 101).Key;
            Assert.Equal(detail.PrimaryKey, cache.FingetPrintDetail[101]);
            var restored = Fmd.DeserializeXml(Utils.BytesToXml(detail.FingerData));
            // A dissimilarity score of 0 means the restored template matches the enrolled one
            // exactly.
            Assert.Equal(0, Comparison.Compare(restored, 0, enrolled, 0).Score);
            Assert.Equal(emp.FingerPrintImageBase64, Convert.ToBase64String(detail.FingerData));
        }

        [Fact]
        public void ReEnrolmentAfterASyncUpdatesTheSameDetail()
        {
            LogInAndSelect(10, 1001);
            Fmd enrolled;
            Enrol(101, new byte[] { 1, 2, 3, 4 }, out enrolled);
            Sync();
            // The detail key from the first sync is kept to show that the second enrolment updates
            // it instead of adding a new one.
            var detailPk = NDBManager.GetInstance().FingerPrintCache.FingetPrintDetail[101];

            Enrol(101, new byte[] { 200, 201, 202, 203 }, out enrolled);
            Sync();

            var detail = CachedDetails(NDBManager.GetInstance().FingerPrintCache).Single(entry => entry.Value.PrimaryKey == 101).Key;
            Assert.Equal(detailPk, detail.PrimaryKey);
            // The second save of the same detail gives SaveNo 2.
            Assert.Equal(2, detail.SaveNo);
            Assert.Equal(0, Comparison.Compare(Fmd.DeserializeXml(Utils.BytesToXml(detail.FingerData)), 0, enrolled, 0).Score);
        }

        [Fact]
        public void EnrolmentsBeforeASyncKeepOneDetailPerEmployee()
        {
            LogInAndSelect(10, 1001);
            Fmd enrolled, other;
            Enrol(101, new byte[] { 1, 2, 3, 4 }, out enrolled);
            // Re-enrolling before any sync also replaces the one detail, and the later template
            // wins.
            Enrol(101, new byte[] { 200, 201, 202, 203 }, out enrolled);
            Enrol(102, new byte[] { 9, 8, 7 }, out other);

            var details = CachedDetails(NDBManager.GetInstance().FingerPrintCache);
            var first = details.Single(entry => entry.Value.PrimaryKey == 101).Key;
            Assert.Equal(2, first.SaveNo);
            Assert.Equal(0, Comparison.Compare(Fmd.DeserializeXml(Utils.BytesToXml(first.FingerData)), 0, enrolled, 0).Score);
            var second = details.Single(entry => entry.Value.PrimaryKey == 102).Key;
            // Different employees never share a detail key.
            Assert.NotEqual(first.PrimaryKey, second.PrimaryKey);
        }

        [Fact]
        public void SyncLoadsTheOtherTemplatesWhenAnEmployeeIsNotCached()
        {
            LogInAndSelect(10, 1001);
            Fmd enrolled;
            Enrol(101, new byte[] { 1, 2, 3, 4 }, out enrolled);
            Enrol(102, new byte[] { 9, 8, 7 }, out enrolled);
            // The reply is taken while both employees are cached, then 101 is removed, so
            // setupdatedFingerData gets a detail for an employee it no longer holds.
            var reply = RIBHttpHelper.GetInstance().getUpdatedBiometricDetailOnDevice(new List<long> { 101, 102 });
            NDBManager.GetInstance().DataManager.AllEmployeesCache.Remove(101);

            var cache = NDBManager.GetInstance().FingerPrintCache;
            cache.setupdatedFingerData(reply);
            Assert.False(cache.DoesEmployeeHaveFingerPrint(new JsonAlertEmployee { PrimaryKey = 101 }));
            // Employee 102 is still loaded from the same reply even though 101's entry was not
            // applied.
            Assert.True(cache.DoesEmployeeHaveFingerPrint(new JsonAlertEmployee { PrimaryKey = 102 }));
        }

        [Fact]
        public void DeletedDetailLeavesTheEmployeeWithoutAPrint()
        {
            LogInAndSelect(10, 1001);
            Fmd enrolled;
            var emp = Enrol(102, new byte[] { 9, 8, 7 }, out enrolled);
            Sync();
            var cache = NDBManager.GetInstance().FingerPrintCache;
            Assert.True(cache.DoesEmployeeHaveFingerPrint(emp));
            Assert.False(cache.DoesEmployeeHaveFingerPrint(new JsonAlertEmployee { PrimaryKey = 101 }));

            // An unknown detail key returns false and leaves the cache unchanged.
            Assert.False(cache.DeleteBioMetricDetail(-1));
            Assert.True(cache.DeleteBioMetricDetail(cache.FingetPrintDetail[102]));
            Assert.False(cache.DoesEmployeeHaveFingerPrint(emp));
        }
    }
}
