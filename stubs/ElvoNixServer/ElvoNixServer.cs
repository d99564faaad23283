// Stand-in for the kiosk's server and its log server, which cannot be had here: not the
// product's code. It serves the calls the kiosk makes (POST {"objectHash": {...}} to
// /apiInt/AjaxBean_<name>) from a seed file, keeps punches, breaks, notes and fingerprint
// details in memory and computes each reply from that state. It also keeps what reaches
// AjaxBean_addException, and serves files from images/ (avatars) and updates/ (the update
// check). Sign-in is checked against the seed's one account. Usage: ElvoNixServer [port] [seed].
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TimeZoneConverter;

namespace ElvoNixServer
{
    public class ElvoNixServer
    {
        private class Break
        {
            public long PrimaryKey;
            public DateTime Start;
            public DateTime? End;
        }

        private class Punch
        {
            public long PrimaryKey;
            public long EmpPk;
            public DateTime Start;
            public DateTime? End;
            public List<Break> Breaks = new List<Break>();
        }

        private class Detail
        {
            public long PrimaryKey;
            public long EmpPk;
            public long SaveNo;
            public string DetailString;
        }

        private readonly JObject seed;
        private readonly string folder;
        private readonly HttpListener listener = new HttpListener();
        private readonly object stateLock = new object();
        private readonly List<Punch> punches = new List<Punch>();
        private readonly Dictionary<long, Detail> details = new Dictionary<long, Detail>();
        private readonly Dictionary<long, List<JObject>> notes = new Dictionary<long, List<JObject>>();
        private readonly Dictionary<long, string> customerKeys = new Dictionary<long, string>();
        private readonly string accountKey = Guid.NewGuid().ToString("N");
        private readonly string logKey = Guid.NewGuid().ToString("N");
        private long nextPk = 90000;

        /// <summary>What reached the log server's addException, in arrival order.</summary>
        public readonly List<JObject> ReceivedExceptions = new List<JObject>();

        public ElvoNixServer(string seedFile, int port)
        {
            seed = JObject.Parse(File.ReadAllText(seedFile));
            folder = Path.GetDirectoryName(Path.GetFullPath(seedFile));
            foreach (var customer in Customers)
            {
                customerKeys[(long)customer["primaryKey"]] = Guid.NewGuid().ToString("N");
            }
            BaseUrl = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(BaseUrl + "/");
        }

        public string BaseUrl { get; private set; }

        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 8085;
            var seedFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json");
            var server = new ElvoNixServer(seedFile, port);
            server.Start();
            Console.WriteLine("Serving on " + server.BaseUrl + ". Press Enter to stop.");
            Console.ReadLine();
            server.Stop();
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        var context = listener.GetContext();
                        ThreadPool.QueueUserWorkItem(_ => Handle(context));
                    }
                    catch (Exception)
                    {
                        // The listener was stopped.
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
            listener.Close();
        }

        private IEnumerable<JObject> Customers
        {
            get { return seed["customers"].Cast<JObject>(); }
        }

        private IEnumerable<JObject> Employees
        {
            get { return seed["employees"].Cast<JObject>(); }
        }

        private void Handle(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath;
            try
            {
                if (context.Request.HttpMethod == "GET")
                {
                    ServeFile(context, path);
                    return;
                }
                const string prefix = "/apiInt/AjaxBean_";
                if (!path.StartsWith(prefix))
                {
                    Reply(context, 404, Error("Unknown path " + path));
                    return;
                }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    body = reader.ReadToEnd();
                }
                var objectHash = (JObject)JObject.Parse(body)["objectHash"];
                var apiKey = context.Request.Headers["apiKey"];
                var name = path.Substring(prefix.Length);
                JToken reply;
                lock (stateLock)
                {
                    reply = Answer(name, objectHash, apiKey);
                }
                Reply(context, 200, reply);
            }
            catch (UnauthorizedAccessException e)
            {
                Reply(context, 401, Error(e.Message));
            }
            catch (Exception e)
            {
                Reply(context, 400, Error(e.Message));
            }
        }

        private JToken Answer(string name, JObject hash, string apiKey)
        {
            if (name == "addException")
            {
                if (apiKey != logKey)
                {
                    throw new UnauthorizedAccessException("Invalid log server key.");
                }
                lock (ReceivedExceptions)
                {
                    ReceivedExceptions.Add(hash);
                }
                return new JObject { ["success"] = true };
            }
            if (name == "doLogin" || name == "validateSSOLogin")
            {
                return Login(hash);
            }
            if (apiKey != null && apiKey != accountKey && !customerKeys.ContainsValue(apiKey))
            {
                throw new UnauthorizedAccessException("Your session has expired. Please log in again.");
            }
            switch (name)
            {
                case "getSSOResponse":
                    var custPk = long.Parse(hash.Value<string>("custPK"));
                    return new JObject
                    {
                        ["redirectUrl"] = BaseUrl, ["apiKey"] = customerKeys[custPk], ["HWUniqueID"] = "HW-" + custPk,
                        ["selectedObjectHash"] = new JObject { ["scuPK"] = custPk * 100 + 1, ["custPK"] = custPk }
                    };
                case "getCustomerData":
                    return CustomerData(Customer(hash.Value<long>("custPK")));
                case "getStandAloneClockData":
                    return ClockData(hash.Value<long>("sitePK"));
                case "authenticatePin":
                    return AuthenticatePin(hash.Value<long>("sitePK"), hash.Value<string>("pin"));
                case "getUpdatedBiometricDetailOnDevice":
                    var wanted = hash["empPKArray"].Values<long>().ToList();
                    var found = new JObject();
                    foreach (var detail in details.Values.Where(d => wanted.Contains(d.EmpPk)))
                    {
                        found[detail.EmpPk.ToString()] = DetailJson(detail);
                    }
                    return found;
                case "createBiometricDetail":
                    var created = new Detail { PrimaryKey = nextPk++, EmpPk = hash.Value<long>("empPK"), SaveNo = 1, DetailString = hash.Value<string>("detailString") };
                    details[created.EmpPk] = created;
                    return DetailJson(created);
                case "updateBiometricDetail":
                    var updated = details.Values.First(d => d.PrimaryKey == hash.Value<long>("primaryKey"));
                    updated.SaveNo++;
                    updated.DetailString = hash.Value<string>("detailString");
                    return DetailJson(updated);
            }
            var sitePk = hash.Value<long>("sitePK");
            var employee = Employee(hash.Value<long>("empPK"), sitePk);
            var empPk = (long)employee["primaryKey"];
            var open = OpenPunch(empPk);
            var openBreak = open == null ? null : open.Breaks.FirstOrDefault(b => b.End == null);
            switch (name)
            {
                case "getAlertEmployee":
                    break;
                case "punchIn":
                    if (open != null)
                    {
                        throw new InvalidOperationException(employee["title"] + " is already clocked in.");
                    }
                    punches.Add(new Punch { PrimaryKey = nextPk++, EmpPk = empPk, Start = DateTime.UtcNow });
                    break;
                case "punchOut":
                    if (open == null)
                    {
                        throw new InvalidOperationException(employee["title"] + " is not clocked in.");
                    }
                    if (openBreak != null)
                    {
                        openBreak.End = DateTime.UtcNow;
                    }
                    open.End = DateTime.UtcNow;
                    if (!string.IsNullOrEmpty(hash.Value<string>("notes")) || hash.Value<double>("tips") > 0)
                    {
                        if (!notes.ContainsKey(empPk))
                        {
                            notes[empPk] = new List<JObject>();
                        }
                        notes[empPk].Add(new JObject { ["note"] = hash["notes"], ["tips"] = hash["tips"], ["punchPk"] = open.PrimaryKey });
                    }
                    break;
                case "startBreak":
                    if (open == null || openBreak != null)
                    {
                        throw new InvalidOperationException(employee["title"] + " cannot start a break now.");
                    }
                    open.Breaks.Add(new Break { PrimaryKey = nextPk++, Start = DateTime.UtcNow });
                    break;
                case "endBreak":
                    if (openBreak == null)
                    {
                        throw new InvalidOperationException(employee["title"] + " is not on a break.");
                    }
                    openBreak.End = DateTime.UtcNow;
                    break;
                default:
                    throw new InvalidOperationException("Unknown call " + name);
            }
            return new JObject { ["empPk"] = empPk, ["alertObject"] = AlertEmployee(employee, sitePk) };
        }

        private JObject Login(JObject hash)
        {
            var account = (JObject)seed["account"];
            if (hash.Value<string>("emailID") != account.Value<string>("emailID") || hash.Value<string>("password") != Sha256(account.Value<string>("password")))
            {
                throw new InvalidOperationException("Invalid email or password.");
            }
            var users = new JArray();
            foreach (var customer in Customers)
            {
                var custPk = (long)customer["primaryKey"];
                users.Add(new JObject
                {
                    ["primaryKey"] = custPk * 100 + 1, ["emailID"] = account["emailID"], ["isOwner"] = true, ["isManager"] = true,
                    ["userRole"] = "Owner", ["apiKey"] = customerKeys[custPk],
                    ["customer"] = new JObject { ["primaryKey"] = custPk, ["orgName"] = customer["orgName"], ["emailID"] = customer["emailID"], ["useStandAloneClock"] = true }
                });
            }
            return new JObject
            {
                ["galtenixUserPK"] = account["galtenixUserPK"], ["apiKey"] = accountKey, ["expMgmtUrl"] = BaseUrl, ["expMgmtAPIKey"] = logKey,
                ["HWUniqueID"] = "HW-" + account["galtenixUserPK"], ["redirectUrl"] = BaseUrl, ["custUserArray"] = users,
                ["selectedObjectHash"] = new JObject { ["scuPK"] = account["galtenixUserPK"] }
            };
        }

        private JObject CustomerData(JObject customer)
        {
            var sites = new JArray();
            foreach (JObject site in customer["sites"])
            {
                var copy = (JObject)site.DeepClone();
                copy["serverTime"] = Epoch(DateTime.UtcNow);
                sites.Add(copy);
            }
            return new JObject
            {
                ["timeFormat"] = customer["timeFormat"], ["showNotesOnPunchIn"] = customer["showNotesOnPunchIn"],
                ["showNotesOnPunchOut"] = customer["showNotesOnPunchOut"], ["sitesForCustApp"] = sites
            };
        }

        private JObject ClockData(long sitePk)
        {
            var customer = Customers.First(c => c["sites"].Any(s => (long)s["primaryKey"] == sitePk));
            var site = customer["sites"].First(s => (long)s["primaryKey"] == sitePk);
            var clockedIn = new JArray();
            var notOnClock = new JArray();
            var missing = new JArray();
            var onBreak = 0;
            var now = LocalMinute(DateTime.UtcNow, sitePk);
            foreach (var employee in Employees.Where(e => e["sites"].Values<long>().Contains(sitePk)))
            {
                var alert = AlertEmployee(employee, sitePk);
                if (alert["punchPk"].Value<long>() != 0)
                {
                    clockedIn.Add(alert);
                    onBreak += alert["openBreak"].Type == JTokenType.Null ? 0 : 1;
                    continue;
                }
                notOnClock.Add(alert);
                var shift = employee["shift"];
                var punchedToday = punches.Any(p => p.EmpPk == (long)employee["primaryKey"] && LocalDay(p.Start, sitePk) == LocalDay(DateTime.UtcNow, sitePk));
                if (shift != null && !punchedToday && now > (long)shift["startIndex"] * 15 + seed["clockSettings"].Value<long>("startMinsOffsetForSOS"))
                {
                    missing.Add(alert);
                }
            }
            return new JObject
            {
                ["clockInSosAlerts"] = clockedIn, ["notOnClockAlerts"] = notOnClock, ["missingEmpAlerts"] = missing,
                ["clockedInAndSOSEmpCount"] = clockedIn.Count, ["empNotOnClockCount"] = notOnClock.Count, ["empOnBreakCount"] = onBreak,
                ["clockSettings"] = seed["clockSettings"], ["positionArray"] = seed["positions"], ["serverTime"] = Epoch(DateTime.UtcNow),
                ["useBiometrics"] = site["useBiometrics"], ["usePin"] = site["usePin"], ["enableTips"] = customer["enableTips"],
                ["isSiteDeleted"] = site["isSiteDeleted"], ["enableStandaloneAutoLogin"] = site["enableStandaloneAutoLogin"],
                ["useStandAloneClock"] = true
            };
        }

        private JObject AuthenticatePin(long sitePk, string pin)
        {
            var employee = Employees.FirstOrDefault(e => e.Value<string>("pin") == pin && e["sites"].Values<long>().Contains(sitePk));
            if (employee == null)
            {
                throw new InvalidOperationException("Invalid PIN. Please try again.");
            }
            var reply = new JObject
            {
                ["empPk"] = employee["primaryKey"], ["isManager"] = employee["isManager"], ["isOwner"] = employee["isOwner"],
                ["isSupervisor"] = employee["isSupervisor"]
            };
            if (employee["shift"] != null)
            {
                var shift = (JObject)employee["shift"].DeepClone();
                shift["busiDate"] = LocalDay(DateTime.UtcNow, sitePk);
                reply["upcomingShift"] = shift;
            }
            return reply;
        }

        /// <summary>
        /// One employee's alert record for today. The *WillViolateAt values are store-local minutes
        /// of the day at which each rule will be broken: a late start, the shift's end, overtime,
        /// the break that is due and a minor's latest end; -1 where the rule does not apply.
        /// </summary>
        private JObject AlertEmployee(JToken employee, long sitePk)
        {
            var empPk = (long)employee["primaryKey"];
            var today = LocalDay(DateTime.UtcNow, sitePk);
            var now = LocalMinute(DateTime.UtcNow, sitePk);
            var settings = seed["clockSettings"];
            var todays = punches.Where(p => p.EmpPk == empPk && LocalDay(p.Start, sitePk) == today).ToList();
            var open = OpenPunch(empPk);
            var workedMnts = todays.Sum(p => (long)((p.End ?? DateTime.UtcNow) - p.Start).TotalMinutes);
            var openBreak = open == null ? null : open.Breaks.FirstOrDefault(b => b.End == null);
            var shift = employee["shift"];
            var alert = new JObject
            {
                ["eoEmpMainPK"] = empPk, ["title"] = employee["title"], ["objUrl"] = employee["objUrl"],
                ["isManager"] = employee["isManager"], ["isOwner"] = employee["isOwner"], ["isSupervisor"] = employee["isSupervisor"],
                ["isMinor"] = employee["isMinor"], ["busiDate"] = today, ["actDailyMnts"] = workedMnts,
                ["eoEmpBiometricSaveNo"] = details.ContainsKey(empPk) ? details[empPk].SaveNo : 0,
                ["punchPk"] = open == null ? 0 : open.PrimaryKey, ["startTime"] = open == null ? -1 : LocalMinute(open.Start, sitePk),
                ["openBreak"] = openBreak == null ? null : new JObject { ["primaryKey"] = openBreak.PrimaryKey, ["startTime"] = LocalMinute(openBreak.Start, sitePk) },
                ["currentShiftArray"] = new JArray(todays.Select(p => new JObject
                {
                    ["primaryKey"] = p.PrimaryKey, ["busiDate"] = today, ["startMinute"] = LocalMinute(p.Start, sitePk),
                    ["endMinute"] = p.End == null ? -1 : LocalMinute(p.End.Value, sitePk),
                    ["breakMnts"] = p.Breaks.Sum(b => (long)((b.End ?? DateTime.UtcNow) - b.Start).TotalMinutes)
                })),
                ["dayNote"] = new JArray(notes.ContainsKey(empPk) ? notes[empPk].ToArray() : new JObject[0])
            };
            if (shift != null)
            {
                var shiftJson = (JObject)shift.DeepClone();
                shiftJson["busiDate"] = today;
                shiftJson["startMinute"] = (long)shift["startIndex"] * 15;
                shiftJson["endMinute"] = ((long)shift["endIndex"] + 1) * 15;
                alert["shiftArray"] = new JArray(shiftJson);
                if (open == null)
                {
                    alert["sosWillViolateAt"] = shiftJson.Value<long>("startMinute") + settings.Value<long>("startMinsOffsetForSOS");
                }
                else
                {
                    alert["eosWillViolateAt"] = shiftJson.Value<long>("endMinute") + settings.Value<long>("endMinsOffsetForSOS");
                }
            }
            if (open != null)
            {
                alert["otWillViolateAt"] = now + seed.Value<long>("dailyHrsPriorToOT") * 60 - workedMnts;
                if (!open.Breaks.Any())
                {
                    alert["breakWillViolateAt"] = LocalMinute(open.Start, sitePk) + seed.Value<long>("breakDueAfterMins");
                }
                if ((bool)employee["isMinor"])
                {
                    alert["minorWillViolateAt"] = seed.Value<long>("minorLatestEndTime");
                }
            }
            return alert;
        }

        private Punch OpenPunch(long empPk)
        {
            return punches.FirstOrDefault(p => p.EmpPk == empPk && p.End == null);
        }

        private JObject Customer(long custPk)
        {
            var customer = Customers.FirstOrDefault(c => (long)c["primaryKey"] == custPk);
            if (customer == null)
            {
                throw new InvalidOperationException("Unknown customer " + custPk);
            }
            return customer;
        }

        private JObject Employee(long empPk, long sitePk)
        {
            var employee = Employees.FirstOrDefault(e => (long)e["primaryKey"] == empPk && e["sites"].Values<long>().Contains(sitePk));
            if (employee == null)
            {
                throw new InvalidOperationException("No employee " + empPk + " at this store.");
            }
            return employee;
        }

        private static JObject DetailJson(Detail detail)
        {
            return new JObject { ["primaryKey"] = detail.PrimaryKey, ["saveNo"] = detail.SaveNo, ["detailString"] = detail.DetailString };
        }

        private DateTime Local(DateTime utc, long sitePk)
        {
            var site = Customers.SelectMany(c => c["sites"]).First(s => (long)s["primaryKey"] == sitePk);
            return TimeZoneInfo.ConvertTimeFromUtc(utc, TZConvert.GetTimeZoneInfo(site.Value<string>("fullTimeZone")));
        }

        private string LocalDay(DateTime utc, long sitePk)
        {
            return Local(utc, sitePk).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        }

        private long LocalMinute(DateTime utc, long sitePk)
        {
            return (long)Local(utc, sitePk).TimeOfDay.TotalMinutes;
        }

        private static long Epoch(DateTime utc)
        {
            return (long)(utc - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        }

        public static string Sha256(string text)
        {
            return Sha256(Encoding.UTF8.GetBytes(text));
        }

        private static string Sha256(byte[] bytes)
        {
            using (var sha = SHA256.Create())
            {
                return string.Concat(sha.ComputeHash(bytes).Select(b => b.ToString("x2")));
            }
        }

        private static JObject Error(string message)
        {
            return new JObject { ["errorMsg"] = message };
        }

        private void ServeFile(HttpListenerContext context, string path)
        {
            var file = Path.GetFullPath(Path.Combine(folder, path.TrimStart('/')));
            var allowed = new[] { Path.Combine(folder, "images"), Path.Combine(folder, "updates") };
            if (!allowed.Any(a => file.StartsWith(a + Path.DirectorySeparatorChar)) || !File.Exists(file))
            {
                Reply(context, 404, Error("Not found"));
                return;
            }
            var bytes = File.ReadAllBytes(file);
            if (file.EndsWith(".json"))
            {
                // {sha256} is the hash of the update's zip beside the file, as the updater checks it.
                var zip = Path.Combine(Path.GetDirectoryName(file), "update.zip");
                var zipHash = File.Exists(zip) ? Sha256(File.ReadAllBytes(zip)) : string.Empty;
                bytes = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(bytes).Replace("{server}", BaseUrl).Replace("{sha256}", zipHash));
            }
            context.Response.StatusCode = 200;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static void Reply(HttpListenerContext context, int status, JToken body)
        {
            var bytes = Encoding.UTF8.GetBytes(body.ToString(Formatting.None));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
