using System;
using System.Collections.Generic;
using System.Linq;
using DPUruNet;
using WPFElvoNix.Helpers;
using System.Text.RegularExpressions;
using NLog;
using WPFElvoNix.JSONModel;

namespace WPFElvoNix.RaldeLor
{
    [Serializable]
    public class RIBFingerPrintCache
    {
        private static readonly object lockObject = new object();

        private static Logger logger = LogManager.GetCurrentClassLogger();

        private const Int32 PROBABILITY_ONE = Int32.MaxValue;
        /// <summary>
        /// Keyed by the detail object, so lookups depend on how JsonBiometricDetail defines
        /// equality.
        /// </summary>
        Dictionary<JsonBiometricDetail, JsonAlertEmployee> biometricsCache = new Dictionary<JsonBiometricDetail, JsonAlertEmployee>();
        Dictionary<JsonAlertEmployee, DataResult<Fmd>> imageCache = new Dictionary<JsonAlertEmployee, DataResult<Fmd>>();
        /// <summary>
        /// Employee primary key mapped to the primary key of that employee's biometric detail. A
        /// key being present is what decides update versus create when adding a template.
        /// </summary>
        private Dictionary<long, long> fingetPrintDetail = new Dictionary<long, long>();/*Employee PK , BiometricDetail PK */
        private List<long> updatedBiometricEmpList = new List<long>();
       
        #region All Seter and Getter 

        public Dictionary<long, long> FingetPrintDetail
        {
            get { return fingetPrintDetail; }
            set { fingetPrintDetail = value; }
        }

        private JsonBiometricDetail biometricDetail = new JsonBiometricDetail();
        private List<JsonAlertEmployee> empListWithMathcingFingerPrint;

        public List<long> UpdatedBiometricEmpList
        {
            get { return updatedBiometricEmpList; }
            set { updatedBiometricEmpList = value; }
        }

        #endregion

        /// <summary>
        /// This method is used to remive all the biometricsCache for employees as per rep findings
        /// </summary>
        public void ResetAllFingerPrints()
        {
            biometricsCache.Clear();
            imageCache.Clear();
            FingetPrintDetail.Clear();
            // SaveNo is reset to 0 for every cached employee together with the fingerprint data.
            foreach (var alertEmployee in NDBManager.GetInstance().DataManager.AllEmployeesCache.Values)
            {
                alertEmployee.SaveNo = 0;
            }
        }
        /// <summary>
        /// This method is used to add the employee finger pring image and its template to the in memory cache
        /// </summary>
        /// <param name="emp">Employee for which digit pring template is got</param>
        /// <param name="templateBytes">Finger Print Template</param>
        public void AddTemplateToCache(JsonAlertEmployee emp, byte[] templateBytes)
        {
            biometricDetail.FingerData = templateBytes;
            // This shares one static lock with loading and searching, so a template is not added
            // while the cache is being rebuilt or scanned.
            lock (lockObject)
            {
                try
                {
                   // Update Exist
                if (NDBManager.GetInstance().FingerPrintCache.FingetPrintDetail.ContainsKey(emp.PrimaryKey))
                    {
                        foreach (var key in biometricsCache.Keys)
                        {
                            if (biometricsCache.ContainsKey(key))
                            {
                                var alertEmployee = biometricsCache[key];
                                if (alertEmployee.PrimaryKey == emp.PrimaryKey)
                                {
                                    biometricsCache.Remove(key);
                                    // The service call returns the updated detail, so the local
                                    // template bytes have to be set on it again below.
                                    var updatedDetail 
                                        = RIBHttpHelper.GetInstance().updateBiometricDetail(NDBManager.GetInstance().FingerPrintCache.FingetPrintDetail[emp.PrimaryKey],
                                        emp.FingerPrintImageBase64);
                                    updatedDetail.FingerData = templateBytes;
                                    biometricsCache.Add(updatedDetail , emp);
                                    // Leaving the loop straight after Remove/Add stops the key
                                    // enumeration from advancing over a dictionary that has just
                                    // changed.
                                    break;
                                }
                            }
                        } 
                    }
                else
                    { //Create new
                        // The lookup uses the shared biometricDetail field, whose FingerData was
                        // set at the top of the method.
                        if (biometricsCache.ContainsKey(biometricDetail))
                            biometricsCache[biometricDetail] = emp;
                        else
                        {
                            // The detail created by the service becomes the cache key, carrying
                            // the template bytes that were passed in.
                            var createdDetail = RIBHttpHelper.GetInstance().createBiometricDetail(emp.PrimaryKey, emp.FingerPrintImageBase64);
                            createdDetail.FingerData = templateBytes;
                            biometricsCache.Add(createdDetail, emp);
                            NDBManager.GetInstance().FingerPrintCache.FingetPrintDetail[emp.PrimaryKey] = createdDetail.PrimaryKey;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On failure the error is only logged, so the cache can be left without this
                    // employee's template.
                    logger.Error("Error adding template to the Cache", ex);
                }
            }
        }
        /// <summary>
        /// This function is used to query the cache for employee with matching finger print digit pring
        /// </summary>
        /// <param name="alertEmployee">Employee for which finger private it required to test</param>
        /// <returns>true - if employee is there in the cache</returns>
        public Boolean DoesEmployeeHaveFingerPrint(JsonAlertEmployee alertEmployee)
        {

            // Linear scan over all cached prints. It returns false on an empty cache.
            foreach (var key in biometricsCache.Keys)
            {
                var emp = biometricsCache[key];

                if (emp.PrimaryKey.Equals(alertEmployee.PrimaryKey))
                {
                    return true;
                }
            }

            return false;
                
        }
        /// <summary>
        /// This method is used to delete the FIngerPrint Template entry from the cache
        /// </summary>
        /// <param name="detailPk">Primary key of the biometric detail that need to be deleted</param>
        /// <returns>true - if the Fingerprint is deleted sucessfully</returns>
        public Boolean DeleteBioMetricDetail(Int64 detailPk)
        {
            lock (lockObject)
            {
                foreach (var key in biometricsCache.Keys)
                {
                    if (key.PrimaryKey.Equals(detailPk))
                    {
                        // Returning at once after Remove keeps the key enumeration from advancing
                        // over the changed dictionary.
                        biometricsCache.Remove(key);
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Load all thedEmply Digi Templates from the RIB to into our App's memory  
        /// </summary>
        /// <param name="dict">JsonResource contain the all Employees Full templates</param>
        public void setupdatedFingerData(Dictionary<long , JsonBiometricDetail> dict)
        {
            bool isExistEmp = false;
            lock (lockObject)
            {

                try
                {
                    // Both maps are rebuilt from dict alone, so any earlier entries are dropped.
                    biometricsCache.Clear();
                    FingetPrintDetail.Clear();
                    foreach (var key in dict.Keys)
                    {
                        isExistEmp = false;
                        foreach (var empKey in biometricsCache.Keys)
                        {
                            JsonAlertEmployee cachedEmployee =  biometricsCache[empKey];
                            if (cachedEmployee.PrimaryKey == key)
                            {
                                biometricsCache.Remove(empKey);
                                byte[] fingerData = Convert.FromBase64String(dict[key].FingerDataBase64);
                                dict[key].FingerData = fingerData;
                                dict[key].FingerDataBase64 = null;
                                biometricsCache.Add(dict[key], cachedEmployee);
                                NDBManager.GetInstance().FingerPrintCache.FingetPrintDetail[key] = dict[key].PrimaryKey;
                                isExistEmp = true;
                            }
                        }

                        // An employee missing from AllEmployeesCache has no one to match, so its
                        // template is skipped and the rest still load.
                        if (!isExistEmp && NDBManager.GetInstance().DataManager.AllEmployeesCache.ContainsKey(key))
                        {
                            // The Base64 text is decoded once here and then cleared, so the detail
                            // keeps only the raw bytes that matching reads.
                            byte[] fingerData = Convert.FromBase64String(dict[key].FingerDataBase64);
                            dict[key].FingerData = fingerData;
                            dict[key].FingerDataBase64 = null;
                            biometricsCache.Add(dict[key], NDBManager.GetInstance().DataManager.AllEmployeesCache[key]);
                            // Add throws on a repeated employee key. The dictionary was cleared
                            // above and dict keys are unique, so each key arrives only once.
                            NDBManager.GetInstance().FingerPrintCache.FingetPrintDetail.Add(key, dict[key].PrimaryKey);
                        }

                    }
                }
                catch (Exception ex)
                {
                    logger.Error("Error loading the templates into the Cache", ex);
                }
            }
        } 

        /// <summary>
        /// This function is used to query the cache for employee with matching finger print digit pring
        /// </summary>
        /// <param name="data">Digit Pring template for which the employie is required</param>
        /// <returns>Employee having the matching digit pring</returns>
        public JsonAlertEmployee GetEmployeeForFeatureSet(Fmd data)
        {
            // The list is only created when the duplicate setting is on. Every later use is
            // guarded by the same setting.
            lock (lockObject)
            {
                if (WPFElvoNixSetup.GetInstance().showEmpWithDuplicateFingerPrint)
                {
                    empListWithMathcingFingerPrint = new List<JsonAlertEmployee>();
                }

                logger.Debug("BEGIN BLOB MEMORY SEARCH!");
                try
                {
                    foreach (var key in biometricsCache.Keys)
                    {
                        // Templates are stored as XML bytes and deserialized again on every
                        // comparison, so search cost grows with the number of cached prints.
                        var blobFmd = Fmd.DeserializeXml(Utils.BytesToXml(key.FingerData));

                        var compareResult = Comparison.Compare(blobFmd, 0, data, 0);
                        // Lower scores mean closer prints, so anything under the threshold counts
                        // as a match. Int32.MaxValue / 10000 uses integer division: 2147483647 /
                        // 10000 = 214748.
                        if (compareResult.Score < PROBABILITY_ONE / 10000)
                        {
                            // Match
                            logger.Debug("FINISH BLOB MEMORY SEARCH! RESULT FOUND");
                            // With the duplicate check on, the loop keeps going and collects every
                            // match. With it off, the first match in dictionary order is returned.
                            if (WPFElvoNixSetup.GetInstance().showEmpWithDuplicateFingerPrint)
                            {
                                empListWithMathcingFingerPrint.Add(biometricsCache[key]);
                            }
                            else
                            {
                                return biometricsCache[key];
                            }
                        }
                    }

                    if (WPFElvoNixSetup.GetInstance().showEmpWithDuplicateFingerPrint)
                    {
                        if (empListWithMathcingFingerPrint.Count == 0)
                        {
                            logger.Debug("FINISH BLOB MEMORY SEARCH! NO RESULTS");
                            return null;
                        }
                        else if (empListWithMathcingFingerPrint.Count == 1)
                        {
                            return empListWithMathcingFingerPrint.First<JsonAlertEmployee>();

                        } else if (empListWithMathcingFingerPrint.Count > 1)
                        {
                            // Only the first and last matching employees are named, even when more
                            // than two match.
                            MainWindow.dashboard.showMsgForRibFingerPrintCache("Finger Print conflicting between " + empListWithMathcingFingerPrint.First<JsonAlertEmployee>().Title + "  And " + empListWithMathcingFingerPrint.Last<JsonAlertEmployee>().Title + ". Please contact to Lanritec Support.");
                            // When more than one employee matches, this placeholder with
                            // PrimaryKey -99999999 is returned instead of null. Callers can then
                            // tell a conflict apart from no match.
                            return new JsonAlertEmployee { PrimaryKey = -99999999L };
                        }
                    }

                    logger.Debug("FINISH BLOB MEMORY SEARCH! NO RESULTS");
                    return null;
                }

                catch (Exception e)
                {
                    logger.Error("Error FindTemplateForEsn", e);
                    return null;
                }
            }
        }


    }
}
