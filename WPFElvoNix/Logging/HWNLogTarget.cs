/*
 * Turns each NLog event into a flat record built from the event itself, the assembly version, the
 * operating system and the current selection held by NDBManager's DataManager, then posts it as
 * JSON to a log server. Write builds the record with CreateExpJson and reads the server URL and
 * API key. Only when both are non-null does it start a new thread running
 * HWLogTargetHttpThread.SendData, which nests the record under one key and posts it with the key
 * in a header. Send failures are caught on that thread and reported to the console and NLog's
 * internal logger.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;

using NLog;
using NLog.Common;
using NLog.Targets;

using WPFElvoNix.RaldeLor;
using WPFElvoNix.DataModel.App;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Collections.Generic;

namespace WPFElvoNix.Logging
{
    /// <summary>
    /// Newtonsoft serializes these public fields under their exact names. Unset strings go out as
    /// null and unset numbers as 0.
    /// </summary>
    [Serializable]
    class ExpJson
    {
        public string id;

        public string appID;
        public string appVer;
        public long appCommitNum;
        public string langVersion;
        public string osType;
        public string osVersion;
        public string deviceType;
        public string deviceVersion;
        public string deviceBrand;

        public string deviceTime;
        public string className;
        public string methodName;
        public string categoryName;
        public string threadName;
        public string lastAction;
        public string page;
        public string severity;

        public string custUserEmailID;
        public string customerEmailID;
        public string siteMainID;
        public long custUserPK;
        public long customerPk;
        public long sitePk;

        public string expMessage;
        public int rootExpLineNum;
        public string rootStackTrace;
        public string expStackTrace;

        public string param1Value;
        public string param2Value;
        public string param3Value;
        public string otherParams;

    }

    /// <summary>
    /// Carries one record plus the server settings, so that SendData fits ThreadStart, which takes
    /// no arguments.
    /// </summary>
    class HWLogTargetHttpThread
    {
        private ExpJson json;
        private string logServerUrl;
        private string logServerApiKey;

        public HWLogTargetHttpThread(ExpJson json, string logServerUrl, string logServerApiKey)
        {
            this.json = json;
            this.logServerUrl = logServerUrl;
            this.logServerApiKey = logServerApiKey;
        }

        public void SendData()
        {

            try
            {
                // The fixed endpoint path is appended to the base URL passed in by the target.
                logServerUrl = logServerUrl + "/apiInt/AjaxBean_addException";

                // Serializing and then deserializing into a dictionary lets the record be nested,
                // so the body has the form {"objectHash": {"id": ..., "appID": ..., ...}}.
                string resultJson = JsonConvert.SerializeObject(json);
                Dictionary<string, object> jsonDictionary = JsonConvert.DeserializeObject<Dictionary<string, object>>(resultJson);
                Dictionary<string, object> metaHash = new Dictionary<string, object>();
                metaHash.Add("objectHash", jsonDictionary);
                string requestData = JsonConvert.SerializeObject(metaHash);
                // NLog's internal logger writes outside the normal target pipeline.
                InternalLogger.Log(LogLevel.Debug, requestData);


                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(logServerUrl);


                var data = Encoding.UTF8.GetBytes(requestData);
                request.Method = "POST";
                request.Headers.Add("apiKey", logServerApiKey);
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                // GetResponse blocks until the server replies, but this runs on the sending
                // thread, not the logging caller. HTTP error statuses surface as WebException and
                // land in the catch below.
                var response = (HttpWebResponse)request.GetResponse();
                using (Stream dataStream = response.GetResponseStream())
                {
                    StreamReader reader = new StreamReader(dataStream);
                    string responseResult = reader.ReadToEnd();
                    InternalLogger.Log(LogLevel.Debug, responseResult);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                InternalLogger.Log(LogLevel.Error, ex.ToString());
            }

        }
    }


    /// <summary>
    /// The attribute registers "HWNLogTarget" as the target type name for NLog configuration.
    /// </summary>
    [Target("HWNLogTarget")]
    class HWNLogTarget : TargetWithLayout
    {
        protected override void Write(LogEventInfo logEvent)
        {
            string logMessage = this.Layout.Render(logEvent);


            ExpJson json = CreateExpJson(logEvent);
            string logServerUrl = NDBManager.GetInstance().DataManager.LogServerUrl;
            string logServerApiKey = NDBManager.GetInstance().DataManager.LogServerApiKey;

            // The try covers only thread creation and start. Exceptions from CreateExpJson or the
            // settings lookups above are raised before it and reach NLog.
            try
            {

                // If either setting is null, the built record is discarded and nothing is sent.
                if (logServerApiKey != null && logServerUrl != null) {

                    HWLogTargetHttpThread hwLogTargetHttpThread = new HWLogTargetHttpThread(json, logServerUrl, logServerApiKey);
                    ThreadStart threadStart = new ThreadStart(hwLogTargetHttpThread.SendData);
                    // Each qualifying event gets its own thread. New threads are foreground by
                    // default, so pending sends keep the process alive until they finish.
                    Thread sendThread = new Thread(threadStart);
                    sendThread.Start();

                }
            }
            catch(Exception ex)
            {
                System.Console.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// Reads logEvent.UserStackFrame, which NLog fills only when call-site information is
        /// captured.
        /// </summary>
        private ExpJson CreateExpJson(LogEventInfo logEvent)
        {
            ExpJson json = new ExpJson();

            // For example, logger "App.Views.Main" and method "Load" give the id
            // "App.Views.Main.Load".
            json.id = logEvent.LoggerName + "." + logEvent.UserStackFrame.GetMethod().Name;

            json.appCommitNum = Assembly.GetExecutingAssembly().GetName().Version.Revision;
            json.appID = "ElvoNix-StandAlone";
            json.appVer = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            json.categoryName = "API";
            json.className = logEvent.LoggerName;

            json.custUserEmailID = NDBManager.GetInstance().DataManager.SelectedCustomer.CustUserEmailId;
            // Set only when the hash exists and has "scuPK". Going through ToString lets both a
            // string "123" and a boxed 123 become 123. Otherwise the field stays 0.
            if (NDBManager.GetInstance().DataManager.SelectedObjectHash != null &&
                NDBManager.GetInstance().DataManager.SelectedObjectHash.ContainsKey("scuPK"))
            {  
                json.custUserPK = Convert.ToInt64(NDBManager.GetInstance().DataManager.SelectedObjectHash["scuPK"].ToString());
            }




            json.customerEmailID = NDBManager.GetInstance().DataManager.SelectedCustomer.EmailID;
            json.customerPk = NDBManager.GetInstance().DataManager.SelectedCustomer.PrimaryKey;

            json.deviceBrand = "Windows";
            // Local time in month/day/year order, 24-hour, to the minute, with no time zone.
            json.deviceTime = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm");
            json.deviceType = "Windows";
            json.deviceVersion = Environment.OSVersion.ToString();


            // Without an exception, these fields stay null and the line number stays 0.
            // rootStackTrace is the full ToString, including inner exceptions, while expStackTrace
            // is only the outer trace. GetFileLineNumber gives 0 when debug symbols are
            // unavailable.
            if (logEvent.Exception != null)
            {
                json.expMessage = logEvent.Exception.Message;
                json.expStackTrace = logEvent.Exception.StackTrace;

                json.rootExpLineNum = logEvent.UserStackFrame.GetFileLineNumber();
                json.rootStackTrace = logEvent.Exception.ToString();
            }

            json.langVersion = typeof(System.String).Assembly.ImageRuntimeVersion;
            json.lastAction = "";

            json.methodName = logEvent.UserStackFrame.GetMethod().Name;
            json.osType = Environment.OSVersion.ToString();
            json.osVersion = Environment.OSVersion.ToString();

            // This is the message with its arguments filled in, so "Saved {0}" with argument 5
            // becomes "Saved 5".
            json.param1Value = logEvent.FormattedMessage;

            json.severity = logEvent.Level.Name;

            json.sitePk = NDBManager.GetInstance().DataManager.SelectedAppSite.PrimaryKey;
            json.siteMainID = NDBManager.GetInstance().DataManager.SelectedAppSite.Id;
            return json;
        }
        /// <summary>
        /// Uses the same stack-frame lookup that fills methodName in CreateExpJson.
        /// </summary>
        public string GetMethodName(LogEventInfo logEvent)
        {
            StackFrame frame = logEvent.UserStackFrame;
            string methodName = frame.GetMethod().Name;
            return methodName;
        }

        /// <summary>
        /// Converts a compacted json text to a nicely formatted, sectioned json string.
        /// </summary>
        /// <param name="json">The JSON text.</param>
        public static string GetPrettyPrintedJson(string json)
        {

            // Parses into a dynamic token tree and writes it back out indented, so {"a":1} becomes
            // a multi-line object with each property on its own line.
            dynamic parsedJson = JsonConvert.DeserializeObject(json);
            return JsonConvert.SerializeObject(parsedJson, Formatting.Indented);
        }
    }
}
