// Stands in for the TechPortal web service (TechMobileJson.svc and api/*.svc under .../TechPortalGEN2/) that the app's
// service clients call. Each route below is written from the client method that calls it; the data is data/seed.json,
// kept in memory, so what the app posts is returned by the later reads.
// Start: dotnet run --project stubs/TechPortal.Server -- --urls http://127.0.0.1:5080
using System.Globalization;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TechPortal.Server;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
var store = Store.Load(Path.Combine(AppContext.BaseDirectory, "data", "seed.json"));
var routes = new Dictionary<string, Func<Ctx, object>>(StringComparer.OrdinalIgnoreCase);
// Routes a caller reaches before it has a token.
var open = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
{
    "GET TechMobileJson.svc/TechLoginByPhone", "GET TechMobileJson.svc/CellPhoneLogin",
    "GET TechMobileJson.svc/GetEnvironments", "GET TechMobileJson.svc/api/GetAppVersionInfo",
};

void Get(string path, Func<Ctx, object> h) => routes["GET " + path] = h;
void Post(string path, Func<Ctx, object> h) => routes["POST " + path] = h;
const string T = "TechMobileJson.svc/";

// ApiResponse<T> (IsSuccess, Errors, Result): the wrapper of api/*.svc and of the clients' ApiResponse path.
JObject Api(object result, bool ok = true) => new JObject
{
    ["IsSuccess"] = ok, ["Errors"] = null, ["Result"] = result == null ? JValue.CreateNull() : JToken.FromObject(result),
};
// TpApiResponse<T> (Success, Errors, Response).
JObject Tp(object response, bool ok = true, string errorKey = null, string errorText = null) => new JObject
{
    ["Success"] = ok,
    ["Errors"] = errorKey == null ? JValue.CreateNull() : new JArray(new JObject { ["Key"] = errorKey, ["Value"] = errorText }),
    ["Response"] = response == null ? JValue.CreateNull() : JToken.FromObject(response),
};
JArray Arr(IEnumerable<JToken> items) => new JArray(items.ToArray());
bool Since(JObject o, string field, DateTime since) => (Store.Date(o[field]) ?? DateTime.MaxValue) >= since;
string Str(DateTime? d) => d.HasValue ? Store.Iso(d.Value) : null;

IEnumerable<JObject> Jobs(Ctx c) => c.S.All("jobs").Where(j => (int)j["EmpNo"] == c.EmpNo);
DateTime? JobDay(JObject j) => Store.Date(j["ScheduledDate"])?.Date;
JObject FindJob(Ctx c, int jobNo) =>
    Jobs(c).FirstOrDefault(j => (int)j["JobNo"] == jobNo) ?? c.S.All("jobs").FirstOrDefault(j => (int)j["JobNo"] == jobNo);
IEnumerable<JObject> ByJob(Ctx c, string name, int jobNo, string field = "JobNo") =>
    c.S.All(name).Where(o => (int?)o[field] == jobNo);
JObject Tech(int empNo) => store.All("technicians").FirstOrDefault(t => (int)t["emp_no"] == empNo);

// The pay periods (seed "payPeriods") hold Start and End; a time card is named by its End date.
JObject PeriodOf(DateTime day) => store.All("payPeriods")
    .FirstOrDefault(p => Store.Date(p["Start"]) <= day.Date && day.Date <= Store.Date(p["End"]));
DateTime PeriodStart(DateTime end) => Store.Date(PeriodOf(end)?["Start"]) ?? end.Date.AddDays(-13);
bool Submitted(Ctx c, DateTime end) =>
    c.S.All("submittedTimeCards").Any(s => (int)s["EmpNo"] == c.EmpNo && Store.Date(s["PPendDate"]) == end.Date);

JObject TechnicianOut(JObject t)
{
    var o = (JObject)t.DeepClone();
    o.Remove("Phone"); o.Remove("Pin"); o.Remove("PtoBalanceHours"); o.Remove("PtoEffectiveDate"); o.Remove("AutoFillPTO");
    var current = PeriodOf(DateTime.Today);
    var currentEnd = Store.Date(current?["End"]) ?? DateTime.Today;
    var previousEnd = Store.Date(PeriodOf(PeriodStart(currentEnd).AddDays(-1))?["End"]) ?? currentEnd.AddDays(-14);
    o["CurrentPayPerid"] = Store.Iso(currentEnd);
    o["PreviousPayPerid"] = Store.Iso(previousEnd);
    o["PrevPayPeridSubmitted"] = store.All("submittedTimeCards")
        .Any(s => (int)s["EmpNo"] == (int)t["emp_no"] && Store.Date(s["PPendDate"]) == previousEnd);
    return o;
}

// A moment in the job's site time, in which its dates are kept (as the seed has them and as the app reads a date without an offset).
DateTime SiteTime(JObject job, DateTime moment) =>
    (int?)job["SiteTimeUtcOffsetTotalMinutes"] is int offset ? moment.ToUniversalTime().AddMinutes(offset) : moment;
// Minutes a job took that day: from on-site to clear (or to now while still on site).
double JobMinutes(JObject j)
{
    var on = Store.Date(j["onsite_date"]);
    if (on == null) return 0;
    var now = SiteTime(j, DateTime.Now);
    var off = Store.Date(j["clear_date"]) ?? (on.Value.Date == now.Date ? now : on.Value);
    return Math.Max(0, (off - on.Value).TotalMinutes);
}
// Time away from work: the punches (out and back in) and the time-off appointments, each with a start, end and reason.
IEnumerable<(DateTime Start, DateTime End, string Reason, int JobNo)> Activities(Ctx c, DateTime from, DateTime to)
{
    foreach (var p in c.S.All("timePunches").Where(p => (int)p["EmployeeID"] == c.EmpNo))
    {
        var start = Store.Date(p["OutTime"]).Value;
        var end = Store.Date(p["InTime"]) ?? start.AddMinutes((int?)p["Duration"] ?? 0);
        if (start.Date >= from.Date && start.Date <= to.Date)
            yield return (start, end, (string)p["Reason"], (int?)p["AssociatedJobNumber"] ?? 0);
    }
    // An appointment is worked time once it is started (1, running until now, or until its start if that is later) or finished (2, until its end); a scheduled one is not yet.
    foreach (var a in c.S.All("timeOffAppointments").Where(a => (int)a["EmpNo"] == c.EmpNo && (int?)a["TimeOffState"] is 1 or 2))
    {
        var start = Store.Date(a["TimeOffStart"]).Value;
        if (start.Date >= from.Date && start.Date <= to.Date)
            yield return (start, (int)a["TimeOffState"] == 2 ? Store.Date(a["TimeOffEnd"]).Value : DateTime.Now > start ? DateTime.Now : start, (string)a["TimeOffType"], (int?)a["AssociatedJobNumber"] ?? 0);
    }
}
string Hours(double minutes) => ((int)minutes / 60) + ":" + ((int)minutes % 60).ToString("00");
double PeriodMinutes(Ctx c, DateTime end, out int jobs, out double other, out int activities)
{
    var start = PeriodStart(end);
    var periodJobs = Jobs(c).Where(j => JobDay(j) >= start && JobDay(j) <= end.Date).ToList();
    var acts = Activities(c, start, end).ToList();
    jobs = periodJobs.Count;
    activities = acts.Count;
    other = acts.Sum(a => (a.End - a.Start).TotalMinutes);
    return periodJobs.Sum(JobMinutes);
}

// ---------- Login ----------
JObject Login(Ctx c) => c.S.All("technicians")
    .FirstOrDefault(t => (string)t["Phone"] == c.Q("phoneNo") && (string)t["Pin"] == c.Q("strPin"));
Get(T + "TechLoginByPhone", c =>
{
    var t = Login(c);
    if (t == null) return null; // the client reads a null technician as a failed login
    t["AccessToken"] = c.S.IssueToken((int)t["emp_no"]);
    return TechnicianOut(t);
});
Get(T + "CellPhoneLogin", c => (int?)Login(c)?["emp_no"] ?? 0);
Get(T + "GetEmployeeBranch", c => (int)c.Tech["branch_no"]);
Get(T + "GetEnvironments", c => c.S["environments"]);
Get(T + "api/GetAppVersionInfo", c =>
{
    var v = c.S.All("appVersions").FirstOrDefault(o => (int)o["VersionCode"] == c.Qi("version"));
    if (v == null) return Api(null, false);
    var o = (JObject)v.DeepClone();
    o["LatestVersionCode"] = c.S.All("appVersions").Where(x => (bool)x["IsActive"]).Max(x => (int)x["VersionCode"]);
    return Api(o);
});

// ---------- Jobs ----------
IEnumerable<JObject> JobDates(IEnumerable<JObject> jobs) => jobs.GroupBy(j => JobDay(j).Value).OrderBy(g => g.Key)
    .Select(g => new JObject { ["strjobDate"] = g.Key.ToString("yyyy-MM-dd"), ["dtJobDate"] = Store.Iso(g.Key), ["Qty"] = g.Count() });
Get(T + "GetJobEmployeeDatesNew", c => Arr(JobDates(Jobs(c))));
Get(T + "GetJobEmployeeDatesByDates", c =>
    Arr(JobDates(Jobs(c).Where(j => JobDay(j) >= c.Qd("startDate").Date && JobDay(j) <= c.Qd("endDate").Date))));
Get(T + "GetAssignedJobsByDateNew", c => Arr(Jobs(c).Where(j => JobDay(j) == c.Qd("myDate").Date)));
Get(T + "GetAssignedJobsByDateRange", c =>
    Api(Arr(Jobs(c).Where(j => JobDay(j) >= c.Qd("fromDate").Date && JobDay(j) <= c.Qd("toDate").Date))));
Get(T + "GetAssignedJobsOfflineSyncNew", c =>
    Arr(Jobs(c).Where(j => Math.Abs((JobDay(j).Value - DateTime.Today).TotalDays) <= c.Qi("dayCnt"))));
Get(T + "GetTechJob", c => FindJob(c, c.Qi("jobNo")));
JArray SiteJobs(Ctx c, int siteNo) => Arr(c.S.All("jobs").Where(j => (int)j["SiteNo"] == siteNo).GroupBy(j => (int)j["JobNo"])
    .Select(g => new JObject { ["SiteNo"] = siteNo, ["JobNo"] = g.Key, ["Date"] = Str(JobDay(g.First())) }));
Get(T + "GetSiteJobList", c => SiteJobs(c, c.Qi("siteNo")));
Post(T + "GetSiteJobsComments", c => Arr(((JArray)c.B("siteJobs") ?? new JArray()).OfType<JObject>().Select(sj =>
{
    var o = (JObject)sj.DeepClone();
    o["Comments"] = Arr(ByJob(c, "jobComments", (int)sj["JobNo"]));
    return o;
})));
Get(T + "GetImageCategories", c => c.S["imageCategories"]);
Get(T + "GetImageDescriptions", c => c.S["imageDescriptions"]);
Get(T + "GetActiveTestInfo", c => Arr(c.S.All("systemTests").Where(t => c.S.All("systems")
    .Any(s => (int)s["SystemNo"] == (int)t["system_no"] && (int)s["SiteNo"] == c.Qi("SiteNo")) && (string)t["cleared_flag"] != "Y")));
Get(T + "HasCOC", c => ByJob(c, "cocForms", c.Qi("jobNo")).Any());
Get(T + "Recalculatejob", c => FindJob(c, c.Qi("jobNo")) != null);
IEnumerable<JObject> ActiveJobs(Ctx c) => Jobs(c).Where(j => JobDay(j) >= c.Qd("beginDate").Date
    && ((string)j["EmployeeStatus"] == "On-site" || (string)j["EmployeeStatus"] == "En-Route"));
Get(T + "GetOnSiteEnrouteJobsByDate", c => Arr(ActiveJobs(c).Select(j => j["JobNo"])));
Get(T + "GetOnSiteEnrouteJobEmployeeByDate", c => Arr(ActiveJobs(c)));
// The customer's signature, or the "customer cannot sign" resolution (T2) the app takes in its place.
Get(T + "HasSignature", c => ByJob(c, "jobSignatures", c.Qi("jobNo")).Any(s => (string)s["signatureType"] != "ARV")
    || ByJob(c, "jobResolutions", c.Qi("jobNo")).Any(r => ((string)r["jobres_id"]).Trim() == "T2"));
Get(T + "GetSalesPilotEsignatureLinkByJob", c => (string)FindJob(c, c.Qi("jobNo"))?["EsignatureLink"] ?? string.Empty);
Get(T + "GetEmployeeStatuses", c => Arr(ByJob(c, "statusHistory", c.Qi("jobNo")).Where(h => (int)h["SeqNo"] == c.Qi("seqNo"))
    .Select(h => new JObject { ["Name"] = h["Status"], ["Date"] = h["ChangeDateString"] })));
JArray AssignedEmployees(Ctx c, int jobNo) => Arr(ByJob(c, "jobs", jobNo).Select(j =>
{
    var t = Tech((int)j["EmpNo"]);
    var name = ((string)t?["name"] ?? "").Split(' ', 2);
    return new JObject
    {
        ["FirstName"] = name[0], ["LastName"] = name.Length > 1 ? name[1] : "", ["EmpNo"] = j["EmpNo"],
        ["Status"] = j["EmployeeStatus"], ["PhoneNo"] = t?["Phone"],
    };
}));
Get(T + "GetAssignedEmployees", c => AssignedEmployees(c, c.Qi("jobNo")));
JArray SiteContacts(Ctx c, int siteNo) => Arr(c.S.All("contacts").Where(o => (int)o["SiteNo"] == siteNo));
JArray SelectedResolutions(Ctx c, int jobNo) => Arr(ByJob(c, "jobResolutions", jobNo));
Get(T + "GetAdditionalJobInfo", c =>
{
    var jobNo = c.Qi("jobNo");
    var job = FindJob(c, jobNo);
    if (job == null) return null;
    return new JObject
    {
        ["Version"] = c.Qi("version"), ["JobNo"] = jobNo, ["JobSeqNo"] = c.Qi("seqNo"), ["EmpNo"] = c.EmpNo,
        ["EmpId"] = int.TryParse((string)c.Tech["emp_id"], out var id) ? id : 0, ["JobName"] = job["Sitename"],
        ["SiteContacts"] = SiteContacts(c, c.Qi("siteNo")),
        ["JobComments"] = Arr(ByJob(c, "jobComments", jobNo)),
        ["JobResolutions"] = SelectedResolutions(c, jobNo),
        ["AssignedEmployees"] = AssignedEmployees(c, jobNo),
        ["JobParts"] = Arr(ByJob(c, "jobParts", jobNo, "job_no")),
        ["SiteJobs"] = SiteJobs(c, c.Qi("siteNo")),
        ["UploadedImages"] = ByJob(c, "jobDocuments", jobNo).Count(),
        ["UploadedImagesOverall"] = c.S.All("jobDocuments").Count(d => (int?)d["SiteNo"] == c.Qi("siteNo")),
        ["HasArrivalSignature"] = ByJob(c, "jobSignatures", jobNo).Any(s => (string)s["signatureType"] == "ARV"),
        ["HasMmcSignature"] = ByJob(c, "jobSignatures", jobNo).Any(s => (string)s["signatureType"] != "ARV"),
    };
});
Get(T + "GetLiftInspections", c => Arr(ByJob(c, "liftInspections", c.Qi("jobNo")).Where(l => (int)l["JobSeqNo"] == c.Qi("jobSeqNo"))));
Get(T + "api/GetJobHistory", c => Api(Arr(ByJob(c, "statusHistory", c.Qi("jobNo")))));

// ---------- Job status, comments, resolutions, signatures (posts) ----------
Post(T + "UpdateJobEmployeeStatusExt", c =>
{
    var job = Jobs(c).FirstOrDefault(j => (int)j["JobNo"] == c.Bi("jobNo"));
    if (job == null) return Tp(null, false, "0", "Job not found");
    if ((int)job["seqNo"] != c.Bi("seqNo")) return Tp(null, false, "101", "Incorrect sequence number");
    var status = c.Bs("newStatus");
    // The client sends the moment with its own offset; it is kept in the site's time.
    var sent = Store.Date(c.B("sendDate")) ?? DateTime.Now;
    var when = SiteTime(job, sent);
    job["EmployeeStatus"] = status;
    var dateField = status switch { "En-Route" => "enroute_date", "On-site" => "onsite_date", "Cleared" => "clear_date", _ => null };
    if (dateField != null) job[dateField] = Store.Iso(when);
    if (status == "Cleared") foreach (var p in ByJob(c, "jobParts", (int)job["JobNo"], "job_no").Where(p => (bool?)p["IsCompleted"] == true)) TakeFromTruck(c, p);
    if ((bool?)c.B("partsPending") == true) job["JobStatus"] = "Parts Pending";
    else if (status == "Cleared") job["JobStatus"] = (bool?)c.B("clearJob") == true ? "Cleared" : "Incomplete";
    if (c.B("jobLevel") is { Type: not JTokenType.Null } level) job["joblevel_no"] = level;
    c.S["statusHistory"].Add(new JObject
    {
        ["JobNo"] = job["JobNo"], ["SeqNo"] = job["seqNo"], ["EmpNo"] = c.EmpNo, ["EmployeeName"] = c.EmpName,
        ["Status"] = status, ["ChangeDateString"] = when.ToString("M/d/yyyy h:mm tt", CultureInfo.InvariantCulture), ["ChangeDate"] = Store.Iso(when),
    });
    return Tp(true);
});
Post(T + "UpdateJobStatusLevel", c =>
{
    var jobs = ByJob(c, "jobs", c.Bi("jobNo")).ToList();
    foreach (var j in jobs) j["joblevel_no"] = c.B("jobLevel");
    return jobs.Any();
});
JObject Comment(Ctx c, string type) => new JObject
{
    ["JobNo"] = c.Bi("jobNo"), ["Date"] = Store.Iso(DateTime.Now), ["CreateDate"] = Store.Iso(DateTime.Now), ["Text"] = c.Bs("comment"),
    ["Author"] = c.EmpName, ["ChangeUserName"] = c.EmpName, ["CommentType"] = type, ["IsImportant"] = c.Bs("comment")?.StartsWith("<!>") == true,
    ["IsVisibleForCustomer"] = (bool?)c.B("isPublic") ?? false, ["EmpNo"] = c.EmpNo,
};
// A technician's comment is one of the job's additional comments, as the app files its own copy.
Post(T + "InsertJobComment", c => { c.S["jobComments"].Add(Comment(c, "AdditionalComment")); return true; });
Post(T + "InsertTechnicalJobComment", c => { c.S["jobComments"].Add(Comment(c, "AdditionalComment")); return true; });
// All of the job's comments: the app replaces every stored comment of the job with them and groups them by type.
Get(T + "GetOtherJobComments", c => Arr(ByJob(c, "jobComments", c.Qi("jobNo"))));
Get(T + "GetAdditionalJobComments", c => Arr(ByJob(c, "jobComments", c.Qi("jobNo")).Where(m => (string)m["CommentType"] == "AdditionalComment")));
Get(T + "GetJobCommentsByEmpNo", c => Arr(ByJob(c, "jobComments", c.Qi("jobNo"))
    .Where(m => (int?)m["EmpNo"] == c.EmpNo && Since(m, "Date", c.Qd("beginDate"))).Select(m => m["Text"])));
Get(T + "GetJobEmployees", c => Arr(ByJob(c, "jobs", c.Qi("jobNo")).Select(j => (JToken)(string)Tech((int)j["EmpNo"])?["name"])));
Post(T + "InsertJobResolution", c =>
{
    // The client sends the chosen resolution ids comma-joined; one already on the job is not added twice.
    var ids = (c.Bs("resolution") ?? "").Split(',').Select(id => id.Trim()).ToList();
    var found = ids.Select(id => c.S.All("resolutions").FirstOrDefault(r => ((string)r["jobres_id"]).Trim() == id)).ToList();
    if (found.Contains(null)) return false;
    foreach (var res in found.Where(r => !ByJob(c, "jobResolutions", c.Bi("jobNo")).Any(s => ((string)s["jobres_id"]).Trim() == ((string)r["jobres_id"]).Trim())))
    {
        var sel = (JObject)res.DeepClone();
        sel["JobNo"] = c.Bi("jobNo"); sel["IsSelected"] = true; sel["ChangeDate"] = Store.Iso(DateTime.Now);
        c.S["jobResolutions"].Add(sel);
    }
    return true;
});
Get(T + "GetJobResolutions", c => Arr(ByJob(c, "jobResolutions", c.Qi("jobNo")).Where(r => Since(r, "ChangeDate", c.Qd("startDate")))));
Get(T + "GetResolutions", c => Arr(c.S.All("resolutions").Where(r => (string)r["active_flag"] == "Y")));
Get(T + "GetChangedResolutions", c => Arr(c.S.All("resolutions").Where(r => Since(r, "ChangeDate", c.Qd("changeDate")))));
void AddSignature(Ctx c, JToken jobNo, JToken type, JToken image) =>
    c.S["jobSignatures"].Add(new JObject { ["JobNo"] = jobNo, ["signatureType"] = type, ["base64ImgString"] = image, ["Date"] = Store.Iso(DateTime.Now) });
Post(T + "InsertJobSignature", c =>
{
    AddSignature(c, c.Bi("jobNo"), c.B("signatureType"), c.B("base64ImgString"));
    return true;
});

// ---------- Parts, items, truck inventory ----------
// A completed part taken from the truck leaves the truck inventory once: its quantity and its serial, with a new
// ActualDate so that SyncTruckItems hands the change on.
void TakeFromTruck(Ctx c, JObject p)
{
    if ((bool?)p["TakenFromTruck"] == true) return;
    p["TakenFromTruck"] = true;
    var truck = c.S.All("truckItems").FirstOrDefault(t => (int)t["EmpNo"] == c.EmpNo && (string)t["Item_No"] == (string)p["item_no"]);
    if (truck == null) return;
    truck["Qty"] = Math.Max(0, (int)truck["Qty"] - (int)(decimal)p["quantity"]);
    ((JArray)truck["SerialNumbers"])?.FirstOrDefault(s => (string)s == (string)p["newItemSerialNo"])?.Remove();
    truck["ActualDate"] = Store.Iso(DateTime.Now);
}
Get(T + "GetJobParts", c => Arr(ByJob(c, "jobParts", c.Qi("jobNo"), "job_no")));
Post(T + "GetJobPartsByJobNos", c => Arr(c.S.All("jobParts").Where(p => c.B("jobNos").Values<int>().Contains((int)p["job_no"]))));
Get(T + "GetJobPart", c => ByJob(c, "jobParts", c.Qi("jobNo"), "job_no").FirstOrDefault(p => (int)p["jobline_no"] == c.Qi("jobPartNo")));
Post(T + "CreateOrUpdateJobPart", c =>
{
    var part = (JObject)c.B("jobPart");
    var jobNo = (int)part["job_no"];
    var existing = ByJob(c, "jobParts", jobNo, "job_no").FirstOrDefault(p => (int)p["jobline_no"] == (int)part["jobline_no"] && (int)part["jobline_no"] > 0);
    if (existing != null) { existing.Merge(part); return (int)existing["jobline_no"]; }
    var line = ByJob(c, "jobParts", jobNo, "job_no").Select(p => (int)p["jobline_no"]).DefaultIfEmpty(0).Max() + 1;
    part["jobline_no"] = line;
    c.S["jobParts"].Add(part);
    return line;
});
Get(T + "DeleteJobPart", c =>
{
    var part = ByJob(c, "jobParts", c.Qi("jobNo"), "job_no").FirstOrDefault(p => (int)p["jobline_no"] == c.Qi("jobLineNo"));
    part?.Remove();
    return part != null;
});
Post(T + "UpdateJobPartsCompleteStatus", c =>
{
    var lines = JArray.Parse(c.Bs("partsNo") ?? "[]").Values<int>().ToList();
    foreach (var p in ByJob(c, "jobParts", c.Bi("jobNo"), "job_no").Where(p => lines.Contains((int)p["jobline_no"])))
    {
        p["IsCompleted"] = true;
        TakeFromTruck(c, p);
    }
    return true;
});
Get(T + "GetItemPrice", c => (decimal?)c.S.All("items").FirstOrDefault(i => (string)i["Code"] == c.Q("item_no"))?["UnitPrice"] ?? 0m);
Get(T + "GetAllItemsIndexedSinceChangeDate", c => Arr(c.S.All("items").Where(i => Since(i, "ChangeDate", c.Qd("changedDate")))
    .Skip(c.Qi("fromIndex")).Take(c.Qi("count"))));
Get(T + "GetItemCntSinceChangeDate", c => c.S.All("items").Count(i => Since(i, "ChangeDate", c.Qd("changedDate"))));
Get(T + "GetActiveItemsIndexed", c => Arr(c.S.All("items").Where(i => (bool)i["IsActive"]).Skip(c.Qi("fromIndex")).Take(c.Qi("count"))));
Get(T + "GetActiveItemsCount", c => c.S.All("items").Count(i => (bool)i["IsActive"]));
Get(T + "GetBillingCodes", c => Arr(c.S.All("items").Where(i => !string.IsNullOrEmpty((string)i["BillingCode"]) && (string)i["EquipmentTypeId"] == "BILL")));
Get(T + "GetTruckItems", c => Arr(c.S.All("truckItems").Where(t => (int)t["EmpNo"] == c.EmpNo)));
Get(T + "SyncTruckItems", c => Arr(c.S.All("truckItems").Where(t => (int)t["EmpNo"] == c.EmpNo && Since(t, "ActualDate", c.Qd("lastUpdate")))));
Get(T + "GetManufacturerIssueTypes", c => Arr(c.S.All("manufacturerIssueTypes").Where(m => Since(m, "ChangeDate", c.Qd("changeDate")))));
Get(T + "GetSystemConfig", c => Arr(c.S.All("systemConfigs").Where(s => (int)s["SystemNo"] == c.Qi("systemNo"))));
Post(T + "GetSystemConfigs", c => Arr(c.S.All("systemConfigs").Where(s => c.B("systemNos").Values<int>().Contains((int)s["SystemNo"]))));
Post(T + "UpdateSystemConfiguration", c =>
{
    var cfg = (JObject)c.B("systemConfiguration");
    var existing = c.S.All("systemConfigs").FirstOrDefault(s => (int)s["SystemNo"] == (int)cfg["SystemNo"] && (int)s["SyscfgSeqno"] == (int)cfg["SyscfgSeqno"]);
    if (existing != null) existing.Merge(cfg);
    else
    {
        cfg["SyscfgSeqno"] = c.S.All("systemConfigs").Where(s => (int)s["SystemNo"] == (int)cfg["SystemNo"]).Select(s => (int)s["SyscfgSeqno"]).DefaultIfEmpty(0).Max() + 1;
        c.S["systemConfigs"].Add(cfg);
    }
    return true;
});

// ---------- Payments ----------
JObject Customer(Ctx c, int custNo) => c.S.All("customers").FirstOrDefault(o => (int)o["CustNo"] == custNo);
decimal Paid(Ctx c, int jobNo) => ByJob(c, "jobPayments", jobNo, "job_no").Sum(p => (decimal)p["amt"]);
JObject AddPayment(Ctx c, int jobNo, decimal amount, string type, string checkNo)
{
    var p = new JObject
    {
        ["job_no"] = jobNo, ["amt"] = amount, ["seqno"] = ByJob(c, "jobPayments", jobNo, "job_no").Count() + 1, ["tran_date"] = Store.Iso(DateTime.Now),
        ["paytype_id"] = type, ["paytype_descr"] = type, ["pre_payment_flagmt"] = "N", ["jobpaystat_id"] = "P", ["check_no"] = checkNo ?? "",
        ["send_option"] = "", ["pretran_no"] = 0, ["prepay_no"] = 0,
    };
    c.S["jobPayments"].Add(p);
    return p;
}
string Last4(string number) => (number ?? "").PadLeft(4, '0')[^4..];
int JobOf(string strJobNo) => int.TryParse(strJobNo, out var n) ? n : 0;
Get(T + "GetJobPayment", c => Arr(ByJob(c, "jobPayments", c.Qi("jobNo"), "job_no")));
Post(T + "AddMobileJobPayment", c => { AddPayment(c, c.Bi("jobNo"), (decimal)c.B("amount"), c.Bs("paymentType"), null); return true; });
Post(T + "InsertJobPayment", c => { AddPayment(c, c.Bi("jobNo"), (decimal)c.B("amount"), c.Bs("paymentType"), c.Bs("checkNo")); return "Payment success"; });
Get(T + "GetBillingSummary", c =>
{
    var jobNo = c.Qi("jobNo");
    var parts = ByJob(c, "jobParts", jobNo, "job_no").Sum(p => (decimal)p["charged_amount"] * (decimal)p["quantity"]
        * (1 - ((decimal?)p["disc_rate"] ?? 0) / 100) - ((decimal?)p["disc_amt"] ?? 0));
    var other = (decimal?)FindJob(c, jobNo)?["OtherCharges"] ?? 0;
    var tax = Math.Round((parts + other) * 0.07m, 2);
    return new JObject
    {
        ["TotalParts"] = parts, ["OtherCharges"] = other, ["Tax"] = tax, ["PrepayAmount"] = Paid(c, jobNo),
        ["TotalAmountDue"] = Math.Max(0, parts + other + tax - Paid(c, jobNo)),
    };
});
Get(T + "GetCustomersPaymentTypes", c => Customer(c, c.Qi("custNumber"))?["SavedPayments"] ?? new JArray());
Get(T + "GetMaxSavedPaymentTypes", c => (int)c.S.Settings["MaxSavedPaymentTypes"]);
Get(T + "IsPaymentEnabled", c => (bool)c.S.Settings["PaymentEnabled"]);
Post(T + "CreateGetCCToken", c => "TK" + c.Bi("custNumber") + Last4(c.Bs("CreditCardNumber")));
Post(T + "RemovePaymentRequest", c =>
{
    var saved = (JArray)Customer(c, c.Bi("custNumber"))?["SavedPayments"];
    var item = saved?.FirstOrDefault(s => ((string)s).Contains(c.Bs("PaymentNumber") ?? "\0"));
    item?.Remove();
    return item != null;
});
string SavePayment(Ctx c, int custNo, string label)
{
    var saved = (JArray)(Customer(c, custNo)?["SavedPayments"]);
    if (saved != null && !saved.Any(s => (string)s == label)) saved.Add(label);
    return label;
}
Post(T + "CreateACHPayment", c =>
{
    if (Customer(c, c.Bi("custNumber")) == null) return "Customer not found";
    if ((bool?)c.B("savepayment") == true) SavePayment(c, c.Bi("custNumber"), "BA," + Last4(c.Bs("bankAccountNumber")));
    AddPayment(c, JobOf(c.Bs("strJobNo")), (decimal)c.B("paymentAmount"), "EC", null);
    return "ACH payment success";
});
Post(T + "CreateCCPayment", c =>
{
    if (Customer(c, c.Bi("custNumber")) == null) return "Customer not found";
    if ((bool?)c.B("savepayment") == true) SavePayment(c, c.Bi("custNumber"), "CC," + Last4(c.Bs("CreditCardNumber")));
    AddPayment(c, JobOf(c.Bs("strJobNo")), (decimal)c.B("amount"), "CC", null);
    return "Credit card payment success";
});
Post(T + "PaymentWithExistingPayment", c =>
{
    var saved = (JArray)Customer(c, c.Bi("custNumber"))?["SavedPayments"];
    if (saved == null || !saved.Any(s => ((string)s).StartsWith(c.Bs("paymentType") ?? "\0") || (string)s == c.Bs("paymentType")))
        return "Saved payment not found";
    AddPayment(c, JobOf(c.Bs("strJobNo")), (decimal)c.B("amt"), c.Bs("paymentType").Split(',')[0].Replace("BA", "EC"), null);
    return "Payment success";
});

// ---------- Time card ----------
JObject Punch(JObject p, bool outPunch)
{
    var at = Store.Date(p[outPunch ? "OutTime" : "InTime"]).Value;
    return new JObject
    {
        ["TimeRecordID"] = p["TimeRecordID"], ["BranchID"] = p["BranchID"], ["Reason"] = p["Reason"], ["ReasonID"] = p["ReasonID"],
        ["AdditonalInformation"] = p["AdditonalInformation"], ["TimeOffSubTypeId"] = p["TimeOffSubTypeId"],
        ["AssociatedJobNumber"] = p["AssociatedJobNumber"], ["Caller"] = p["Caller"],
        ["PunchDate"] = at.ToString("M/d/yyyy", CultureInfo.InvariantCulture), ["PunchTime"] = at.ToString("h:mm tt", CultureInfo.InvariantCulture),
        ["TimeRecordPunchDate"] = Store.Iso(at.Date), ["TimeRecordPunchTime"] = at.TimeOfDay.ToString(@"hh\:mm\:ss"),
        ["EmployeeID"] = p["EmployeeID"], ["JstRelatedId"] = 0,
    };
}
DateTime At(string date, string time) => Store.ParseDate(date + " " + time) ?? DateTime.Now;
JObject NewPunch(Ctx c, DateTime outTime, DateTime? inTime, int duration) => new JObject
{
    ["TimeRecordID"] = c.S.NextId("timePunches", "TimeRecordID"), ["EmployeeID"] = c.EmpNo, ["BranchID"] = c.Tech["branch_no"],
    ["Reason"] = c.Q("reason"), ["ReasonID"] = c.Qi("reasonId"), ["AdditonalInformation"] = c.Q("additionalInformation"),
    ["TimeOffSubTypeId"] = c.Qi("timeOffSubTypeId"), ["AssociatedJobNumber"] = c.Qi("associatedJobNumber"), ["Caller"] = c.Q("caller"),
    ["Duration"] = duration, ["OutTime"] = Store.Iso(outTime), ["InTime"] = Str(inTime),
};
Get(T + "RecordOutTimePunch", c =>
{
    var p = NewPunch(c, At(c.Q("punchDate"), c.Q("punchTime")), null, c.Qi("duration"));
    c.S["timePunches"].Add(p);
    return Punch(p, true);
});
Get(T + "RecordInTimePunch", c =>
{
    var p = c.S.All("timePunches").FirstOrDefault(o => (int)o["TimeRecordID"] == c.Qi("outRecordID") && (int)o["EmployeeID"] == c.EmpNo);
    if (p == null) return null;
    p["InTime"] = Store.Iso(At(c.Q("punchDate"), c.Q("punchTime")));
    return Punch(p, false);
});
Get(T + "RecordTimePunchOutAndIn", c =>
{
    var p = NewPunch(c, At(c.Q("punchOutDate"), c.Q("punchOutTime")), At(c.Q("punchOutDate"), c.Q("punchInTime")), c.Qi("duration"));
    c.S["timePunches"].Add(p);
    return Punch(p, true);
});
Get(T + "GetTimeCardDataForEmployeeByEmpId", c =>
{
    var end = c.Qd("PPendDate").Date;
    var days = new JArray();
    for (var d = PeriodStart(end); d <= end; d = d.AddDays(1))
    {
        var day = d;
        var jobs = Jobs(c).Where(j => JobDay(j) == day).ToList();
        var acts = Activities(c, day, day).ToList();
        var other = acts.Sum(a => (a.End - a.Start).TotalMinutes);
        days.Add(new JObject
        {
            ["TCDate"] = day.ToString("M/d/yyyy", CultureInfo.InvariantCulture), ["TimeCardDate"] = Store.Iso(day),
            ["TotalJobs"] = jobs.Count.ToString(), ["TotalHours"] = Hours(jobs.Sum(JobMinutes) + other),
            ["OtherHours"] = Hours(other),
            ["ActivityInfo"] = Arr(acts.GroupBy(a => a.Reason).Select(g => new JObject { ["Name"] = g.Key, ["Count"] = g.Count() })),
        });
    }
    return days;
});
Get(T + "GetTimeCardDayDataForEmployeeByEmpId", c =>
{
    var day = c.Qd("payPeriodDate").Date;
    var rows = Jobs(c).Where(j => JobDay(j) == day && Store.Date(j["onsite_date"]) != null).Select(j => new JObject
    {
        ["JobNumber"] = ((int)j["JobNo"]).ToString(), ["TimePunchIn"] = Store.Date(j["onsite_date"])?.ToString("h:mm tt", CultureInfo.InvariantCulture),
        ["TimePunchOut"] = Store.Date(j["clear_date"])?.ToString("h:mm tt", CultureInfo.InvariantCulture), ["TotalHours"] = Hours(JobMinutes(j)), ["Comment"] = j["Sitename"],
    }).Concat(Activities(c, day, day).Select(a => new JObject
    {
        // The app names a row by its JobNumber (an activity by its name) and shows TimePunchIn as its start.
        ["JobNumber"] = a.Reason, ["TimePunchIn"] = a.Start.ToString("h:mm tt", CultureInfo.InvariantCulture),
        ["TimePunchOut"] = a.End.ToString("h:mm tt", CultureInfo.InvariantCulture), ["TotalHours"] = Hours((a.End - a.Start).TotalMinutes), ["Comment"] = a.JobNo == 0 ? "" : a.JobNo.ToString(),
    }));
    return Arr(rows);
});
Get(T + "GetPayPeriodTotalsByEmpId", c =>
{
    var minutes = PeriodMinutes(c, c.Qd("PPendDate"), out var jobs, out var other, out var activities);
    return new JObject
    {
        ["TotalHours"] = Hours(minutes + other), ["TotalJobs"] = jobs.ToString(), ["TotalActivities"] = activities.ToString(),
        ["OtherHours"] = Hours(other), ["JobHours"] = Hours(minutes), ["ActivityHours"] = Hours(other),
    };
});
Get(T + "GetPayPeriodTotalMinutesByEmpId", c => (decimal)Math.Round(PeriodMinutes(c, c.Qd("PPendDate"), out _, out _, out _)));
Get(T + "GetOtherTimeCardDetailsByEmpId", c =>
{
    var end = c.Qd("payPeriodDate").Date;
    return Arr(Activities(c, PeriodStart(end), end).GroupBy(a => a.Reason)
        .Select(g => new JObject { ["PayCodeName"] = g.Key, ["TotalHours"] = Hours(g.Sum(a => (a.End - a.Start).TotalMinutes)) }));
});
Get(T + "TimecardAlreadySubmitted", c => Submitted(c, c.Qd("PPendDate")));
Get(T + "SubmitTimeCardData", c =>
{
    var end = c.Qd("timeCardDate").Date;
    if (Submitted(c, end)) return false;
    // The client names it ptoBackfillHours but sends the PTO minutes it uses.
    var ptoHours = Math.Round(c.Qm("ptoBackfillHours") / 60, 2);
    c.S["submittedTimeCards"].Add(new JObject { ["EmpNo"] = c.EmpNo, ["PPendDate"] = Store.Iso(end), ["PtoBackfillHours"] = ptoHours });
    if (ptoHours > 0) c.Tech["PtoBalanceHours"] = (decimal)c.Tech["PtoBalanceHours"] - ptoHours;
    return true;
});
Get(T + "GetEmpAutoFillPTOFlag", c => (bool?)c.Tech["AutoFillPTO"] ?? false);
Get(T + "UpdateAutoFillPTOFlag", c => { c.Tech["AutoFillPTO"] = c.Qb("autoFillFlag"); return true; });
Get(T + "GetAccrualBalanceByEmpId", c => ((decimal)c.Tech["PtoBalanceHours"]).ToString("0.00", CultureInfo.InvariantCulture));
Get(T + "GetAccrualBalanceTotalMinutesByEmpId", c => (decimal)c.Tech["PtoBalanceHours"] * 60);
Get(T + "GetLatestPtoBalanceForEmployeeByEmpId", c => new JObject
{
    ["EmployeeNo"] = c.EmpNo, ["PtoBalance"] = c.Tech["PtoBalanceHours"], ["EffectiveDate"] = c.Tech["PtoEffectiveDate"],
});
Get(T + "UsePTOMinutes", c =>
{
    var left = (decimal)c.Tech["PtoBalanceHours"] * 60 - c.Qm("minutes");
    if (left < 0) return -1m;
    c.Tech["PtoBalanceHours"] = Math.Round(left / 60, 2);
    return left;
});
Get(T + "GetLastClearedDate", c => Str(Jobs(c).Where(j => JobDay(j) == c.Qd("myDate").Date).Max(j => Store.Date(j["clear_date"]))) ?? string.Empty);
Get(T + "GetDailyActivitiesList", c =>
{
    var from = c.Qd("startDate").Date; var to = c.Qd("endDate").Date;
    return Arr(Jobs(c).Select(j => Store.Date(j["clear_date"]) is DateTime d && d.Date >= from && d.Date <= to
            ? new JObject { ["Description"] = $"Job {j["JobNo"]} {j["Sitename"]}", ["ClearedDateTime"] = Store.Iso(d), ["ClearedTime"] = d.ToString("h:mm tt", CultureInfo.InvariantCulture) }
            : null).Where(o => o != null)
        .Concat(Activities(c, from, to).Select(a => new JObject
            { ["Description"] = a.Reason, ["ClearedDateTime"] = Store.Iso(a.End), ["ClearedTime"] = a.End.ToString("h:mm tt", CultureInfo.InvariantCulture) })));
});
Get(T + "SaveLateArrivalTime", c =>
{
    c.S["lateArrivals"].Add(new JObject { ["EmpNo"] = c.EmpNo, ["Date"] = c.Q("lateDate"), ["Time"] = c.Q("lateTime") });
    return true;
});
JObject HomeArrival(Ctx c, DateTime day, DateTime start, DateTime arrival, int stop, bool active) => new JObject
{
    ["EmpId"] = int.TryParse((string)c.Tech["emp_id"], out var id) ? id : 0, ["EmpNo"] = c.EmpNo, ["ReportDate"] = Store.Iso(day.Date),
    ["DrivingStartTime"] = Store.Iso(start), ["ArrivalTime"] = Store.Iso(arrival), ["PersonalStopDuration"] = stop, ["IsActive"] = active,
};
Get(T + "SubmitHomeArrivalTimeOff", c =>
{
    c.S["homeArrivalTimes"].Add(HomeArrival(c, c.Qd("workDay"), c.Qd("drivingStart"), c.Qd("drivingEnd"), 0, true));
    return true;
});
Get(T + "SubmitHomeArrivalTimeWithStop", c =>
{
    var start = c.Qd("drivingStartTime");
    var mine = c.S.All("homeArrivalTimes").Where(h => (int)h["EmpNo"] == c.EmpNo && Store.Date(h["ReportDate"]) == start.Date).ToList();
    var old = c.Q("oldDate") != null ? mine.FirstOrDefault(h => Store.Date(h["ArrivalTime"]) == c.Qd("oldDate")) : null;
    if (c.Qb("update") && old == null && c.Q("oldDate") != null) return false;
    old?.Remove();
    c.S["homeArrivalTimes"].Add(HomeArrival(c, start, start, c.Qd("homeArrivalTime"), c.Qi("personalStopDuration"), c.Qb("isActive")));
    c.Tech["LastHomeArrivalReportDate"] = Store.Iso(start.Date);
    return true;
});
Get(T + "GetHomeArrivalTimes", c =>
{
    var day = c.Qd("reportDate").Date;
    return Arr(c.S.All("homeArrivalTimes").Where(h => (int)h["EmpNo"] == c.EmpNo && Store.Date(h["ReportDate"]) is DateTime d
        && (c.Qb("forMonth") ? d.Year == day.Year && d.Month == day.Month : d == day)));
});
Get(T + "GetHomeArrivalReports", c =>
{
    var from = c.Qd("reportDate").Date;
    var reported = c.S.All("homeArrivalTimes").Where(h => (int)h["EmpNo"] == c.EmpNo).ToList();
    var list = new JArray();
    for (var d = from; d < DateTime.Today; d = d.AddDays(1))
    {
        var day = d;
        if (!Jobs(c).Any(j => JobDay(j) == day)) continue;
        var h = reported.FirstOrDefault(r => Store.Date(r["ReportDate"]) == day);
        list.Add(new JObject
        {
            ["ReportDate"] = Store.Iso(day), ["DrivingStartTime"] = h?["DrivingStartTime"] ?? Store.Iso(day),
            ["Status"] = h == null ? 0 : 2, // HomeArrivalReportStatus.Required / Reported ["Description"] = h == null ? "Home arrival not reported" : "Home arrival reported",
        });
    }
    return list;
});
Get(T + "GetEndOfDays", c => Arr(c.S.All("endOfDays").Where(e => (int)e["EmpNo"] == c.EmpNo && Store.Date(e["EndOfDayDate"]) == c.Qd("workDate").Date)));
Get(T + "SubmitEndOfDayTime", c =>
{
    var at = c.Qd("endOfDayTime");
    c.S["endOfDays"].Add(new JObject { ["EmpNo"] = c.EmpNo, ["EndOfDayDate"] = Store.Iso(at.Date), ["EndOfDayTime"] = at.ToString("h:mm tt", CultureInfo.InvariantCulture) });
    return true;
});
Get(T + "GetRmrCommissionForJob", c => c.S.All("rmrCommissions").FirstOrDefault(r => (int)r["EmpNo"] == c.EmpNo && (int)r["JobNo"] == c.Qi("jobNo")));
Get(T + "GetRmrCommissions", c => Arr(c.S.All("rmrCommissions").Where(r => (int)r["EmpNo"] == c.EmpNo)
    .OrderByDescending(r => Store.Date(r["CommissionDate"])).Take(c.Qi("number"))));
Get(T + "GetCertifiedTrainings", c => Arr(c.S.All("certifiedTrainings").Where(r => (int)r["EmpNo"] == c.EmpNo)
    .OrderByDescending(r => Store.Date(r["BonusDate"])).Take(c.Qi("number"))));
JObject WithEmp(Ctx c, JObject model) { model["EmpNo"] = c.EmpNo; model["EmpId"] = int.TryParse((string)c.Tech["emp_id"], out var id) ? id : 0; return model; }
Post(T + "SubmitRmrCommission", c =>
{
    var m = WithEmp(c, (JObject)c.B("model"));
    m["CommissionDateString"] ??= Store.Date(m["CommissionDate"])?.ToString("M/d/yyyy", CultureInfo.InvariantCulture);
    c.S["rmrCommissions"].Add(m);
    return true;
});
Post(T + "SubmitTrainerTime", c =>
{
    var m = (JObject)c.B("model");
    var start = Store.Date(m["StartDate"]) ?? DateTime.Now; var end = Store.Date(m["EndDate"]) ?? start;
    c.S["certifiedTrainings"].Add(new JObject
    {
        ["EmpNo"] = c.EmpNo, ["EmpId"] = WithEmp(c, new JObject())["EmpId"], ["BonusDate"] = Store.Iso(start.Date),
        ["BonusDateString"] = start.ToString("M/d/yyyy", CultureInfo.InvariantCulture), ["PunchHours"] = Math.Round((decimal)(end - start).TotalHours, 2),
        ["TrainerType"] = m["TrainerType"], ["TimeUnit"] = m["TimeUnit"],
    });
    return true;
});
Get(T + "GetTimeOffTypes", c => c.S["timeOffTypes"]);
Get(T + "GetTimeOffSubTypes", c => c.S["timeOffSubTypes"]);
Get(T + "GetTimeZones", c => c.S["timeZones"]);
Get(T + "GetTimeCardSystemState", c => (int?)c.Tech["TimeCardsSystemState"] ?? 0);
// The pay periods that have begun, from the one the technician started in; GetLastNPayPeriods keeps the last n of them.
IEnumerable<JObject> StartedPeriods(Ctx c) => c.S.All("payPeriods")
    .Where(p => Store.Date(p["Start"]) <= DateTime.Today && Store.Date(p["End"]) >= (Store.Date(c.Tech["EmployeeStartDate"]) ?? DateTime.MinValue))
    .OrderBy(p => Store.Date(p["Start"]));
Get(T + "GetPayPeriods", c => Arr(StartedPeriods(c).Select(p => new JObject
{
    ["Start"] = Store.Iso(Store.Date(p["Start"]).Value), ["End"] = Store.Iso(Store.Date(p["End"]).Value),
})));
Get(T + "GetLastNPayPeriods", c =>
{
    var periods = StartedPeriods(c).ToList();
    return Arr(periods.Skip(Math.Max(0, periods.Count - c.Qi("n"))).Select(p => new JObject
    {
        ["Start"] = Store.Iso(Store.Date(p["Start"]).Value), ["End"] = Store.Iso(Store.Date(p["End"]).Value),
        ["IsSubmitted"] = Submitted(c, Store.Date(p["End"]).Value),
    }));
});
Get(T + "GetClassesToSync", c =>
{
    var since = c.Qd("changeDate");
    var kinds = new Dictionary<string, string> { ["timeOffTypes"] = "TimeOffType" };
    return Arr(kinds.Where(k => c.S.All(k.Key).Any(o => Since(o, "ChangeDate", since))).Select(k => (JToken)k.Value));
});

// ---------- Time-off appointments ----------
IEnumerable<JObject> Appointments(Ctx c) => c.S.All("timeOffAppointments").Where(a => (int)a["EmpNo"] == c.EmpNo);
Get(T + "GetTimeOffAppointments", c => Arr(Appointments(c).Where(a => Store.Date(a["TimeOffEnd"]) >= c.Qd("startDate").Date)));
Get(T + "GetTimeOffAppointmentsByDateRange", c => Arr(Appointments(c)
    .Where(a => Store.Date(a["TimeOffStart"])?.Date <= c.Qd("endDate").Date && Store.Date(a["TimeOffEnd"])?.Date >= c.Qd("startDate").Date)));
Get(T + "GetTimeOffAppointmensDailyActivities", c => Arr(Appointments(c).Where(a => Store.Date(a["TimeOffStart"])?.Date == c.Qd("startDate").Date)));
JObject Upsert(Ctx c, JObject a)
{
    if (a == null) return Tp(null, false, "102", "Time off not found");
    a["EmpNo"] = c.EmpNo; a["EmpId"] = c.Tech["emp_id"];
    var id = (int?)a["ServerId"] ?? 0;
    var existing = Appointments(c).FirstOrDefault(o => (int)o["ServerId"] == id && id > 0);
    if (id > 0 && existing == null) return Tp(null, false, "102", "Time off not found");
    if (existing != null) existing.Merge(a);
    else { a["ServerId"] = c.S.NextId("timeOffAppointments", "ServerId"); c.S["timeOffAppointments"].Add(a); }
    return Tp(existing ?? a);
}
Post(T + "UpsertAppointment", c => Upsert(c, (JObject)c.B("appointment")));
Post(T + "UpsertTimeOffAppointment", c => Upsert(c, (JObject)c.B("timeOffAppointment")));

// ---------- Messages, environments, reports, options ----------
JArray Messages(Ctx c, string kind) => Arr(c.S.All("jobMessages")
    .Where(m => (string)m["Kind"] == kind && ((int?)m["CustNo"] ?? c.Qi("custNo")) == c.Qi("custNo") && ((int?)m["SiteNo"] ?? c.Qi("siteNo")) == c.Qi("siteNo"))
    .Select(m => m["Text"]));
Get(T + "GetInitialJobMessages", c => Messages(c, "Initial"));
Get(T + "GetClearJobMessages", c => Messages(c, "Clear"));
Get(T + "GetTimeoutJobMessages", c => Messages(c, "Timeout"));
Get(T + "GetCustomerEmailAddresses", c => Customer(c, c.Qi("custNo"))?["Emails"] ?? new JArray());
Get(T + "GetCustomerEmailAddressesBySiteNo", c => new JArray(((JArray)Customer(c, c.Qi("custNo"))?["Emails"] ?? new JArray())
    .Concat(c.S.All("sites").Where(s => (int)s["SiteNo"] == c.Qi("siteNo")).SelectMany(s => s["Emails"] ?? new JArray())).Distinct(JToken.EqualityComparer).ToArray()));
Get(T + "GetUnreadP1Messages", c => Arr(c.S.All("techMessages").Where(m => m["EmpNo"] == null || (int)m["EmpNo"] == c.EmpNo)));
// A message is handed out once: the read marks it as read for this technician.
Get(T + "GetUnreadTechMessages", c =>
{
    var read = c.S.All("readTechMessages").Where(r => (int)r["EmpNo"] == c.EmpNo).Select(r => (int)r["MessageID"]).ToList();
    var unread = c.S.All("techMessages")
        .Where(m => (m["EmpNo"] == null || (int)m["EmpNo"] == c.EmpNo) && !read.Contains((int)m["MessageID"])).ToList();
    foreach (var m in unread)
        c.S["readTechMessages"].Add(new JObject { ["EmpNo"] = c.EmpNo, ["MessageID"] = m["MessageID"], ["DateRead"] = Store.Iso(DateTime.Now) });
    return Arr(unread);
});
Get(T + "GetDocumentCodes", c => Arr(c.S.All("documentCodes").Where(d => Since(d, "ChangeDate", c.Qd("changedDate")))));
Get(T + "GetChangedBusinessOptions", c => Arr(c.S.All("businessOptions").Where(d => Since(d, "ChangeDate", c.Qd("changeDate")))));
string Receipt(Ctx c, int jobNo)
{
    var job = FindJob(c, jobNo);
    var sb = new StringBuilder($"Service receipt - job {jobNo}\n{job?["Sitename"]}\n{job?["SiteAddress"]}, {job?["siteCity"]}\n");
    foreach (var p in ByJob(c, "jobParts", jobNo, "job_no")) sb.AppendLine($"{p["item_no"]} {p["description"]} x{p["quantity"]} {p["charged_amount"]}");
    foreach (var p in ByJob(c, "jobPayments", jobNo, "job_no")) sb.AppendLine($"Paid {p["paytype_id"]} {p["amt"]}");
    return sb.ToString();
}
Get(T + "api/GetSsrsReport", c => Api(Encoding.UTF8.GetBytes(Receipt(c, c.Qi("jobNo")) + $"{c.Q("reportName")} {c.Q("reportMode")}\n")));
Get(T + "api/SendReceiptByEmail", c =>
{
    c.S["sentEmails"].Add(new JObject { ["JobNo"] = c.Qi("jobNo"), ["To"] = c.Q("emails"), ["Kind"] = c.Q("reportType"), ["Body"] = Receipt(c, c.Qi("jobNo")), ["Date"] = Store.Iso(DateTime.Now) });
    return Api(true);
});
// A one-page PDF of text lines, as the service renders a form for the phone to show.
byte[] Pdf(IEnumerable<string> lines)
{
    string Esc(string s) => s.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
    var text = "BT /F1 10 Tf 40 800 Td 12 TL " + string.Concat(lines.Select(l => $"({Esc(l)}) Tj T* ")) + "ET";
    var objects = new[]
    {
        "<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
        "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
        "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>", $"<< /Length {text.Length} >>\nstream\n{text}\nendstream",
    };
    var sb = new StringBuilder("%PDF-1.4\n");
    var offsets = objects.Select((o, i) => { var at = sb.Length; sb.Append($"{i + 1} 0 obj\n{o}\nendobj\n"); return at; }).ToList();
    var xref = sb.Length;
    sb.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n").Append(string.Concat(offsets.Select(o => $"{o:D10} 00000 n \n")));
    sb.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
    return Encoding.Latin1.GetBytes(sb.ToString());
}
Get(T + "GetLiftInspectionDocument", c =>
{
    var doc = ByJob(c, "liftInspections", c.Qi("jobNo")).Where(l => (int)l["JobSeqNo"] == c.Qi("jobSeqNo") && (c.Qi("docSeqNo") == 0 || (int)l["DocSeqNo"] == c.Qi("docSeqNo")))
        .OrderByDescending(l => (int)l["DocSeqNo"]).FirstOrDefault();
    if (doc == null) return null;
    var form = JObject.Parse((string)doc["FormContent"] ?? "{}");
    var lines = form.Properties().Where(p => !string.IsNullOrEmpty((string)p.Value)).Select(p => $"{p.Name}: {p.Value}");
    return new JObject
    {
        ["FileBytes"] = Pdf(lines.Prepend($"Aerial lift inspection - job {doc["JobNo"]}, document {doc["DocSeqNo"]}")),
        ["FileName"] = doc["FileName"], ["FileExtension"] = ".pdf",
    };
});
Post(T + "SubmitLiftInspection", c =>
{
    var m = (JObject)c.B("model");
    var jobNo = (int)m["JobNo"]; var seq = (int)m["JobSeqNo"];
    var docSeq = ByJob(c, "liftInspections", jobNo).Count(l => (int)l["JobSeqNo"] == seq) + 1;
    c.S["liftInspections"].Add(new JObject
    {
        ["JobNo"] = jobNo, ["JobSeqNo"] = seq, ["DocSeqNo"] = docSeq, ["ChangeDate"] = Store.Iso(DateTime.Now), ["ChangeUser"] = c.EmpNo,
        ["Name"] = "Lift inspection", ["FormContent"] = m.ToString(Formatting.None), ["FileName"] = $"LiftInspection_{jobNo}_{docSeq}.pdf",
    });
    return true;
});
Get(T + "SendLiftInspectionByEmail", c =>
{
    if (!ByJob(c, "liftInspections", c.Qi("jobNo")).Any(l => (int)l["JobSeqNo"] == c.Qi("jobSeqNo"))) return false;
    c.S["sentEmails"].Add(new JObject { ["JobNo"] = c.Qi("jobNo"), ["DocSeqNo"] = c.Qi("docSeqNo"), ["To"] = c.Q("emails"), ["Kind"] = "LiftInspection", ["Date"] = Store.Iso(DateTime.Now) });
    return true;
});
Post(T + "SendPackageSlipImageByEmail", c =>
{
    c.S["sentEmails"].Add(new JObject { ["JobNo"] = c.Bi("jobNo"), ["To"] = c.B("emails"), ["Kind"] = "PackageSlip", ["Date"] = Store.Iso(DateTime.Now) });
    if ((bool?)c.B("isAppliedToJob") == true)
        c.S["jobDocuments"].Add(new JObject { ["JobNo"] = c.Bi("jobNo"), ["Document"] = c.B("form"), ["Date"] = Store.Iso(DateTime.Now) });
    return true;
});
Post(T + "SubmitJobDoc", c =>
{
    var m = (JObject)c.B("model");
    c.S["jobDocuments"].Add(new JObject { ["JobNo"] = m["JobNo"], ["DocCode"] = m["DocCode"], ["Document"] = m, ["Date"] = Store.Iso(DateTime.Now) });
    return true;
});
Post(T + "SubmitJobDocument", c =>
{
    var m = (JObject)c.B("model");
    var jobNo = (int?)(m["JobNo"] ?? m["Job_No"]) ?? 0;
    if (FindJob(c, jobNo) == null) return Tp(new JObject { ["Message"] = $"Job {jobNo} not found" }, false);
    var seq = ByJob(c, "jobDocuments", jobNo).Count() + 1;
    var name = (string)(m["FileName"] ?? m["File_Name"]) ?? $"Document_{jobNo}_{seq}";
    // A site document (entity code 2) is filed under the site it names, not the job.
    var siteNo = (int?)m["EntityCodeNo"] == 2 ? (int?)m["EntityNo"] : null;
    c.S["jobDocuments"].Add(new JObject { ["JobNo"] = siteNo == null ? jobNo : null, ["SiteNo"] = siteNo ?? FindJob(c, jobNo)["SiteNo"], ["DocCode"] = c.B("docTypeId"),
        ["DocSeqNo"] = seq, ["Document"] = m, ["Date"] = Store.Iso(DateTime.Now) });
    return Tp(new JObject { ["Message"] = $"Document {name} uploaded to {(siteNo == null ? "job " + jobNo : "site " + siteNo)}", ["Doc_Seq_No"] = seq, ["File_Name"] = name });
});
Post(T + "SubmitProspect", c =>
{
    var lead = (JObject)c.Body.DeepClone();
    lead["EmpNo"] = c.EmpNo; lead["Date"] = Store.Iso(DateTime.Now);
    c.S["prospects"].Add(lead);
    return true;
});
Post(T + "SubmitClientLog", c => { foreach (var r in (JArray)c.B("records") ?? new JArray()) c.S["clientLog"].Add(r); return true; });

// ---------- Site systems, tests, zones, contacts, events ----------
// A site's jobs have systems in test while one of the site's systems is on test.
void MarkSystemsInTest(Ctx c, int sysNo)
{
    var siteNo = (int?)c.S.All("systems").FirstOrDefault(s => (int)s["SystemNo"] == sysNo)?["SiteNo"];
    var inTest = c.S.All("systems").Any(s => (int)s["SiteNo"] == siteNo && (bool?)s["InTest"] == true);
    foreach (var j in c.S.All("jobs").Where(j => (int)j["SiteNo"] == siteNo)) j["SystemsInTest"] = inTest;
}
Post(T + "SetToTestSystems", c =>
{
    var until = DateTime.Now.AddHours(c.Bi("testHours"));
    foreach (var sysNo in c.B("SystemNo") is JArray a ? a.Values<int>() : new[] { c.Bi("SystemNo") })
    {
        var sys = c.S.All("systems").FirstOrDefault(s => (int)s["SystemNo"] == sysNo);
        if (sys == null) return false;
        sys["InTest"] = true;
        c.S["systemTests"].Add(new JObject
        {
            ["system_no"] = sysNo, ["seqno"] = c.S.All("systemTests").Count(t => (int)t["system_no"] == sysNo) + 1, ["effective_date"] = Store.Iso(DateTime.Now),
            ["expire_date"] = Store.Iso(until), ["all_zones_flag"] = "Y", ["cleared_flag"] = "N", ["zone_list"] = "", ["CSNO"] = sys["CsNo"],
            ["Systype_ID"] = sys["SysTypeId"], ["testCategory"] = c.B("testCategory"),
        });
        MarkSystemsInTest(c, sysNo);
    }
    return true;
});
Post(T + "ClearAllTests", c =>
{
    foreach (var sysNo in c.B("systemNos").Values<int>())
    {
        foreach (var t in c.S.All("systemTests").Where(t => (int)t["system_no"] == sysNo)) t["cleared_flag"] = "Y";
        foreach (var s in c.S.All("systems").Where(s => (int)s["SystemNo"] == sysNo)) s["InTest"] = false;
        MarkSystemsInTest(c, sysNo);
    }
    return true;
});
Post(T + "UpdateZone", c =>
{
    var zone = c.S.All("zones").FirstOrDefault(z => (int)z["SystemNo"] == c.Bi("systemNo") && (string)z["ZoneId"] == c.Bs("zoneId"));
    if (zone == null) return false;
    zone["ZoneEquipmentLocationId"] = c.B("equipLocationId");
    return true;
});
Get(T + "GetSiteNotes", c => Arr(c.S.All("siteNotes").Where(n => (int)n["SiteNo"] == c.Qi("siteNo")).OrderByDescending(n => Store.Date(n["StartDate"]))));
Post(T + "InsertSiteNote", c =>
{
    if (!c.S.All("sites").Any(s => (int)s["SiteNo"] == c.Bi("siteNo"))) return false;
    c.S["siteNotes"].Add(new JObject
    {
        ["SiteNo"] = c.Bi("siteNo"), ["CsNo"] = c.B("csNo"),
        ["SeqNo"] = c.S.All("siteNotes").Where(n => (int)n["SiteNo"] == c.Bi("siteNo")).Select(n => (int)n["SeqNo"]).DefaultIfEmpty(0).Max() + 1,
        ["StartDate"] = Str(Store.Date(c.B("startDate")) ?? DateTime.Now), ["EndDate"] = Str(Store.Date(c.B("endDate"))),
        ["Note"] = c.B("note"), ["Author"] = string.IsNullOrEmpty(c.Bs("author")) ? c.EmpName : c.Bs("author"), ["Offline"] = c.B("offline"),
    });
    return true;
});
// An approval names its job and, when it is for one system only, that system.
Get(T + "GetSystemApproval", c => c.S.All("systemApprovals")
    .Where(a => (int)a["JobNo"] == c.Qi("jobNo") && ((int?)a["SystemNo"] == null || (int?)a["SystemNo"] == c.Qi("systemNo")))
    .OrderByDescending(a => (int?)a["SystemNo"] != null).FirstOrDefault());
Post(T + "GetSystemApprovals", c => Arr(c.S.All("systemApprovals").Where(a => c.B("jobNos").Values<int>().Contains((int)a["JobNo"]))));
Get(T + "GetEquipmentLocationsSinceChangeDate", c => Arr(c.S.All("equipmentLocations").Where(e => Since(e, "change_date", c.Qd("changedDate")))));
// No hours (since last test): the events since the system's latest test began.
DateTime? LastTest(Ctx c, int sysNo) => c.S.All("systemTests").Where(t => (int)t["system_no"] == sysNo).Max(t => Store.Date(t["effective_date"]));
Get(T + "GetEventHistory", c => Arr(c.S.All("events").Where(e => (int)e["SystemNo"] == c.Qi("systemNo")
    && Store.Date(e["EventDate"]) >= (c.Qi("numHours") > 0 ? DateTime.Now.AddHours(-c.Qi("numHours")) : LastTest(c, c.Qi("systemNo")) ?? DateTime.MinValue))));
Get(T + "GetEventHistoryByDate", c => Arr(c.S.All("events").Where(e => (int)e["SystemNo"] == c.Qi("systemNo")
    && Store.Date(e["EventDate"])?.Date == c.Qd("date").Date).Select(e => new JObject
    {
        ["SystemNo"] = e["SystemNo"], ["SeqNo"] = e["SeqNo"], ["EventDate"] = e["EventDate"], ["EmpNo"] = e["EmpNo"], ["EmpName"] = e["EmpName"],
        ["EventId"] = e["EventID"], ["EventDesc"] = e["EventDesc"], ["Comments"] = e["Comments"], ["Match"] = e["Match"], ["CsNo"] = e["CSNO"],
        ["Area"] = e["area"], ["UserId"] = e["userID"], ["ZoneId"] = e["zoneID"], ["PhoneNo"] = e["phoneNo"], ["AdditionalInfo"] = e["additional_info"],
    })));
Get(T + "GetSiteContactsWithAdditionalPhones", c => SiteContacts(c, c.Qi("siteNo")));
Get(T + "CheckContactPin", c => !c.S.All("contacts").Any(o => (int)o["SiteNo"] == c.Qi("siteNo") && (string)o["Pin"] == c.Q("pin")));
Post(T + "SubmitContactPhones", c =>
{
    var contact = c.S.All("contacts").FirstOrDefault(o => (int)o["SiteNo"] == c.Bi("siteNo") && (int)o["ContactNo"] == c.Bi("contactNumber") && c.Bi("contactNumber") > 0);
    if (contact == null)
    {
        contact = new JObject { ["SiteNo"] = c.Bi("siteNo"), ["ContactNo"] = c.S.NextId("contacts", "ContactNo"), ["CtacLinkNo"] = c.S.NextId("contacts", "CtacLinkNo"), ["PhoneNumbers"] = new JArray() };
        c.S["contacts"].Add(contact);
    }
    contact["FirstName"] = c.B("firstName"); contact["LastName"] = c.B("lastName"); contact["RelationID"] = c.B("relation");
    contact["Pin"] = c.B("pin"); contact["Authority"] = c.B("authority"); contact["Type"] = c.B("contactType");
    var phones = (JArray)contact["PhoneNumbers"];
    bool Same(JToken a, JToken b) => (int?)a["Seqno"] == (int?)b["Seqno"];
    foreach (var d in (JArray)c.B("deletedPhones") ?? new JArray()) phones.FirstOrDefault(p => Same(p, d))?.Remove();
    foreach (var u in (JArray)c.B("updatedPhones") ?? new JArray()) if (phones.FirstOrDefault(p => Same(p, u)) is JObject hit) hit.Merge(u);
    foreach (var i in (JArray)c.B("insertedPhones") ?? new JArray())
    {
        var n = (JObject)i.DeepClone();
        n["Seqno"] = phones.Select(p => (int?)p["Seqno"] ?? 0).DefaultIfEmpty(0).Max() + 1;
        phones.Add(n);
    }
    contact["PhoneNumber"] = phones.FirstOrDefault()?["Phone"]; contact["PhoneType"] = phones.FirstOrDefault()?["PhoneType"];
    return true;
});
Get(T + "GetRelationsSinceChangeDate", c => Arr(c.S.All("relations").Where(o => Since(o, "change_date", c.Qd("changedDate")))));
Get(T + "GetAuthorityLevelsSinceChangeDate", c => Arr(c.S.All("authorityLevels").Where(o => Since(o, "change_date", c.Qd("changedDate")))));
Get(T + "GetContactTypes", c => c.S["contactTypes"]);
Get(T + "GetContactTypesSinceChangeDate", c => Arr(c.S.All("contactTypes").Where(o => Since(o, "change_date", c.Qd("changedDate")))));
Get(T + "GetPhoneTypes", c => c.S["phoneTypes"]);
Get(T + "GetPhoneTypesSinceChangeDate", c => Arr(c.S.All("phoneTypes").Where(o => Since(o, "change_date", c.Qd("changedDate")))));

// ---------- Central station numbers ----------
Get(T + "GetPanelFormatDefaults", c => Arr(c.S.All("panelFormatDefaults")));
Get(T + "GetPanelFormats", c => Arr(c.S.All("panelFormats").Where(p => (bool)p["IsAlarmNet"] == c.Qb("isAlarmnet"))));
Get(T + "GetTypeAccountsForFormat", c => c.S["typeAccounts"]);
Get(T + "GetAllFormats", c => c.S["formats"]);
JObject AssignCsNo(Ctx c, string prefix)
{
    var job = FindJob(c, c.Qi("jobNo"));
    if (job == null) return null;
    var format = c.S.All("formats").FirstOrDefault(f => (int)f["FormatNo"] == c.Qi("formatId"));
    var csNo = prefix + (c.S.All("csNumbers").Count() + 1001).ToString("D6");
    var sys = c.S.All("systems").FirstOrDefault(s => (int)s["SiteNo"] == (int)job["SiteNo"] && (string)s["SysTypeId"] == c.Q("sysTypeId"));
    if (sys != null) sys["CsNo"] = csNo;
    job["csno"] = csNo;
    var detail = new JObject
    {
        ["JobNumber"] = job["JobNo"], ["CS_NO"] = csNo, ["FormatName"] = format?["FormatName"] ?? "", ["FormatID"] = c.Qi("formatId"),
        ["MonitoringCenterID"] = c.Qi("callCenterId"), ["SystemTypeID"] = c.Q("sysTypeId"), ["BranchNumber"] = job["SiteBranchNo"],
        ["PrimaryReceiverPhone"] = c.S.Settings["PrimaryReceiverPhone"], ["BackupReceiverPhone"] = c.S.Settings["BackupReceiverPhone"],
        ["SystemNo"] = sys?["SystemNo"] ?? 0,
    };
    c.S["csNumbers"].Add(detail);
    return detail;
}
Get(T + "CreateAssignCSNO", c => AssignCsNo(c, "C"));
Get(T + "CreateAssignAlarmnetCSNO", c => AssignCsNo(c, "A"));
Get(T + "CreateAssignNonMonitoredLeaseCSNO", c => AssignCsNo(c, "N"));

// ---------- Fire watch, JHA forms ----------
Get(T + "GetFireWatch", c => c.S.All("fireWatches").FirstOrDefault(f => (int)f["JobNo"] == c.Qi("jobNo") && (int)f["SeqNo"] == c.Qi("seqNo") && (int)f["EmpNo"] == c.EmpNo));
Post(T + "UpsertFireWatch", c =>
{
    var f = (JObject)c.B("fireWatch");
    var existing = c.S.All("fireWatches").FirstOrDefault(o => (int)o["Id"] == ((int?)f["Id"] ?? 0));
    if (existing != null) existing.Merge(f);
    else { f["Id"] = c.S.NextId("fireWatches", "Id"); f["EmpNo"] = c.EmpNo; c.S["fireWatches"].Add(f); }
    return true;
});
Get(T + "GetJhaFormChangedEquipmentItems", c => Arr(c.S.All("jhaEquipmentItems").Where(o => Since(o, "ChangeDate", c.Qd("changedDate")))));
Get(T + "GetJhaFormChangedEquipmentItemsGroups", c => Arr(c.S.All("jhaEquipmentGroups").Where(o => Since(o, "ChangeDate", c.Qd("changedDate")))));
Get(T + "GetJhaFormChangedTaskHazardItems", c => Arr(c.S.All("jhaTaskHazardItems").Where(o => Since(o, "ChangeDate", c.Qd("changedDate")))));
Get(T + "GetJhaForm", c =>
{
    // A form is posted as item ids and free text by group, and answered as whole groups with their items checked.
    var posted = c.S.All("jhaForms").LastOrDefault(f => (int)f["JobNo"] == c.Qi("jobNo") && (int)f["SeqNo"] == c.Qi("seqNo"));
    if (posted == null) return null;
    var form = (JObject)posted.DeepClone();
    var ids = (form["RequiredEquipmentItemsIds"] as JArray)?.Values<int>().ToList() ?? new List<int>();
    var other = form["OtherRequiredEquipmentItems"] as JArray;
    form.Remove("RequiredEquipmentItemsIds");
    form.Remove("OtherRequiredEquipmentItems");
    form["RequiredEquipmentItems"] = new JArray(c.S.All("jhaEquipmentGroups").Select(g => new JObject
    {
        ["GroupId"] = g["Id"],
        ["GroupName"] = g["Name"],
        ["CustomItems"] = other?.FirstOrDefault(o => (int)o["GroupId"] == (int)g["Id"])?["Name"],
        ["Items"] = new JArray(c.S.All("jhaEquipmentItems").Where(i => (int)i["GroupId"] == (int)g["Id"]).Select(i => new JObject
        {
            ["Id"] = i["Id"], ["GroupId"] = i["GroupId"], ["SeqNo"] = i["SeqNo"], ["Name"] = i["Name"], ["IsRequired"] = i["IsRequired"],
            ["Checked"] = ids.Contains((int)i["Id"])
        }))
    }));
    return form;
});
Get(T + "JhaFormIsSubmitted", c => c.S.All("jhaForms").Any(f => (int)f["JobNo"] == c.Qi("jobNo") && (int)f["SeqNo"] == c.Qi("seqNo")));
Post(T + "SubmitJhaForm", c =>
{
    var f = (JObject)c.B("form");
    f["EmpNo"] = c.EmpNo; f["CreateDate"] ??= Store.Iso(DateTime.Now);
    c.S["jhaForms"].Add(f);
    return true;
});

// ---------- api/Site.svc, api/Customer.svc ----------
const string Site = "api/Site.svc/", Cust = "api/Customer.svc/", Job = "api/Job.svc/", Sys = "api/SystemDetail.svc/",
    Res = "api/Resolution.svc/", Coc = "api/Coc.svc/", Doc = "api/DocPortal.svc/", Util = "api/Utilities.svc/", JDoc = "api/JobDocument.svc/";
Get(Site + "GetSite", c => Api(c.S.All("sites").FirstOrDefault(s => (int)s["SiteNo"] == c.Qi("siteNo"))));
Get(Site + "GetSitesByCustNoForNewJob", c => Api(Arr(c.S.All("sites").Where(s => (int)s["CustNo"] == c.Qi("custNo")))));
Post(Site + "UpdateSite", c =>
{
    var posted = (JObject)c.B("site");
    var site = c.S.All("sites").FirstOrDefault(s => (int)s["SiteNo"] == (int)posted["SiteNo"]);
    if (site == null) return Api(false, false);
    // The app sends only the fields it changed (e.g. SubDivision) beside its own entity fields.
    foreach (var f in posted.Properties().Where(f => f.Name != "SiteNo" && site.ContainsKey(f.Name) && f.Value.Type != JTokenType.Null))
        site[f.Name] = f.Value;
    foreach (var j in c.S.All("jobs").Where(j => (int)j["SiteNo"] == (int)site["SiteNo"]))
    {
        j["Sitename"] = site["Name"]; j["SiteAddress"] = site["Address1"]; j["SiteAddress2"] = site["Address2"]; j["siteCity"] = site["City"];
        j["SiteCrossStreet"] = site["CrossStreet"]; j["SiteSubdivision"] = site["SubDivision"];
    }
    return Api(true);
});
Get(Cust + "LookupCustomersToCreateJob", c =>
{
    var q = (c.Q("searchPhrase") ?? "").Trim();
    return Api(Arr(c.S.All("customers").Where(o => q.Length > 0 && (((string)o["Name"]).Contains(q, StringComparison.OrdinalIgnoreCase)
        || ((int)o["CustNo"]).ToString() == q || ((string)o["City"]).Contains(q, StringComparison.OrdinalIgnoreCase)
        || c.S.All("sites").Any(s => (int)s["CustNo"] == (int)o["CustNo"] && (string)s["Phone"] == q)))));
});
Get(Cust + "GetCustomerByCustNo", c => Api(Customer(c, c.Qi("customerNo"))));

// ---------- api/Job.svc ----------
Get(Job + "GetJobRequests", c => Api(Arr(c.S.All("jobRequests").Where(o => Since(o, "ChangeDate", c.Qd("changeDate"))))));
Post(Job + "CreateServiceJob", c =>
{
    var m = (JObject)c.B("jobCreation");
    var site = c.S.All("sites").FirstOrDefault(s => (int)s["SiteNo"] == (int)m["Site_No"]);
    if (site == null) return Api(null, false);
    var jobNo = Math.Max(c.S.NextId("jobs", "JobNo"), c.S.NextId("unassignedJobs", "JobNo"));
    var request = c.S.All("jobRequests").FirstOrDefault(r => (string)r["Code"] == (string)m["Job_Request_No"]);
    var assign = (bool?)m["Assign"] == true;
    var sys = c.S.All("systems").FirstOrDefault(s => (int)s["SystemNo"] == ((int?)m["Sys_No"] ?? 0));
    var empNo = (int?)m["Emp_No"] is int e && e > 0 ? e : c.EmpNo;
    var date = Store.Date(m["Assign_Date"]) ?? DateTime.Now;
    var job = new JObject
    {
        ["EmpNo"] = empNo, ["JobNo"] = jobNo, ["SiteNo"] = site["SiteNo"], ["custNo"] = site["CustNo"], ["seqNo"] = 1, ["Sitename"] = site["Name"],
        ["csno"] = sys?["CsNo"], ["JobStatus"] = assign ? "Assigned" : "Open", ["EmployeeStatus"] = assign ? "Assigned" : "Open",
        ["SiteAddress"] = site["Address1"], ["SiteAddress2"] = site["Address2"], ["siteCity"] = site["City"], ["siteState"] = site["State"],
        ["siteZip"] = site["Zip"], ["sitePhone"] = site["Phone"], ["siteType"] = site["SiteType"], ["jobType"] = "SV", ["jobTypeDescr"] = "Service",
        ["JobRequest"] = m["Job_Request_No"], ["JobRequestDescription"] = request?["Description"], ["systemNo"] = sys?["SystemNo"],
        ["sysType"] = sys?["Description"], ["SysTypeId"] = sys?["SysTypeId"], ["panelLocation"] = sys?["PanelLocation"], ["ScheduledDate"] = Store.Iso(date), ["assign_date"] = Store.Iso(date),
        ["SiteTimeUtcOffsetTotalMinutes"] = c.S.All("jobs").FirstOrDefault(j => (int)j["SiteNo"] == (int)site["SiteNo"])?["SiteTimeUtcOffsetTotalMinutes"],
        ["SiteBranchNo"] = site["BranchNo"], ["JobComment"] = m["Comment"], ["RequestedBy"] = c.EmpName, ["CustomerName"] = Customer(c, (int)site["CustNo"])?["Name"],
    };
    if (assign) c.S["jobs"].Add(job);
    else c.S["unassignedJobs"].Add(job);
    if (!string.IsNullOrEmpty((string)m["Comment"]))
        c.S["jobComments"].Add(new JObject { ["JobNo"] = jobNo, ["Date"] = Store.Iso(DateTime.Now), ["CreateDate"] = Store.Iso(DateTime.Now), ["Text"] = m["Comment"],
            ["Author"] = c.EmpName, ["ChangeUserName"] = c.EmpName, ["CommentType"] = "JobComment", ["IsImportant"] = false, ["IsVisibleForCustomer"] = false, ["EmpNo"] = c.EmpNo });
    return Api(new JObject { ["Job_No"] = jobNo, ["Is_Job_Assigned"] = assign, ["Is_Unassigned_Comment_Added"] = !assign && !string.IsNullOrEmpty((string)m["Unassigned_Reason"]) });
});

// ---------- api/SystemDetail.svc ----------
Get(Sys + "GetZoneTemplatesForSystem", c => Api(Arr(c.S.All("zones").Where(z => (int)z["SystemNo"] == c.Qi("systemNo")).Select(z =>
{
    var o = (JObject)z.DeepClone();
    o["ZoneEquipmentLocationDescription"] = c.S.All("equipmentLocations").FirstOrDefault(e => (string)e["equiploc_id"] == (string)z["ZoneEquipmentLocationId"])?["descr"];
    return o;
}))));
Get(Sys + "GetSystemsForSite", c => Api(Arr(c.S.All("systems").Where(s => (int)s["SiteNo"] == c.Qi("siteNo")))));
Get(Sys + "GetFilteredSystemsForSite", c => Api(Arr(c.S.All("systems").Where(s => (int)s["SiteNo"] == c.Qi("siteNo") && string.IsNullOrEmpty((string)s["OosCatId"])))));
Get(Sys + "GetSystemTypes", c => Api(Arr(c.S.All("systemTypes").Where(o => Since(o, "ChangeDate", c.Qd("changeDate"))))));
Get(Sys + "GetSystemsInfoForSite", c => Api(Arr(c.S.All("systems").Where(s => (int)s["SiteNo"] == c.Qi("siteNo")).Select(s => new JObject
{
    ["JobNo"] = c.Qi("jobNo"), ["SiteNo"] = s["SiteNo"], ["SystemNo"] = s["SystemNo"], ["CsNo"] = s["CsNo"], ["SysTypeId"] = s["SysTypeId"],
    ["SysType"] = c.S.All("systemTypes").FirstOrDefault(t => (string)t["SysTypeId"] == (string)s["SysTypeId"])?["Description"],
    ["PanelLocation"] = s["PanelLocation"], ["IsSysTypeUpdateRequired"] = (bool?)s["SysTypeUpdateRequired"] == true || s["NewSysTypeRequestedId"] != null,
    ["NewSysTypeRequestedId"] = s["NewSysTypeRequestedId"], ["NewSysTypeRequestedDesc"] = s["NewSysTypeRequestedDesc"],
    ["UploadedImagesCount"] = c.S.All("jobDocuments").Count(d => (int?)d["SystemNo"] == (int)s["SystemNo"]), ["EmployeeActionNo"] = null,
}))));
Post(Sys + "UpdateSystemType", c =>
{
    var r = (JObject)c.B("systemTypeChangeRequest");
    var sys = c.S.All("systems").FirstOrDefault(s => (int)s["SystemNo"] == (int)r["SystemNo"]);
    if (sys == null) return Api(false, false);
    // A free entry has no type id: its text stands as the requested id, as the app keeps it.
    sys["NewSysTypeRequestedId"] = string.IsNullOrEmpty((string)r["SystemTypeId"]) ? r["SystemType"] : r["SystemTypeId"]; sys["NewSysTypeRequestedDesc"] = r["SystemType"];
    return Api(true);
});
Post(Sys + "Update", c =>
{
    var r = (JObject)c.B("updateRequest");
    var id = (int?)(r["Entity_Id"] ?? r["EntityId"]) ?? 0;
    var entity = (string)(r["Entity_Type"] ?? r["EntityType"]) == "Site"
        ? c.S.All("sites").FirstOrDefault(s => (int)s["SiteNo"] == id)
        : c.S.All("systems").FirstOrDefault(s => (int)s["SystemNo"] == id);
    var property = (string)(r["Property_Name"] ?? r["PropertyName"]);
    if (entity == null || property == null) return Api(false, false);
    // The client names the database column (MasDbSystemFields: panel_location); the seed field is PanelLocation.
    string Bare(string name) => name.Replace("_", "").ToLowerInvariant();
    property = entity.Properties().FirstOrDefault(p => Bare(p.Name) == Bare(property))?.Name ?? property;
    entity[property] = r["Property_Value"] ?? r["PropertyValue"];
    if (property == "PanelLocation")
        foreach (var j in c.S.All("jobs").Where(j => (int?)j["systemNo"] == id)) j["panelLocation"] = entity[property];
    return Api(true);
});
Post(JDoc + "UploadSystemUpdateImage", c =>
{
    var d = (JObject)c.B("document");
    var seq = c.S.All("jobDocuments").Count(o => (int?)o["SystemNo"] == c.Bi("systemNo")) + 1;
    var name = (string)(d["File_Name"] ?? d["FileName"]) ?? $"System_{c.Bi("systemNo")}_{seq}";
    c.S["jobDocuments"].Add(new JObject { ["JobNo"] = c.Bi("jobNo"), ["SiteNo"] = c.Bi("siteNo"), ["SystemNo"] = c.Bi("systemNo"), ["DocCode"] = c.B("docCode"),
        ["DocSeqNo"] = seq, ["ClientRequestId"] = c.B("clientRequestId"), ["Document"] = d, ["Date"] = Store.Iso(DateTime.Now) });
    return Api(new JObject { ["Message"] = $"Image {name} uploaded for system {c.Bi("systemNo")}", ["Doc_Seq_No"] = seq, ["File_Name"] = name });
});
Get(JDoc + "GetLatestJobDocument", c =>
{
    var code = Enum.TryParse<TechPortal.Common.Enums.TechDocCode>(c.Q("docCode"), out var parsed) ? (int)parsed : -1;
    var doc = ByJob(c, "jobDocuments", c.Qi("jobNo")).LastOrDefault(d => ((int?)(d["DocCode"] ?? d["Document"]?["Doc_Code"]) ?? -1) == code);
    if (doc == null) return Api(null, false);
    var content = (string)(doc["Document"]?["File_Cont_String"] ?? doc["Document"]?["DocContentString"]) ?? "";
    var name = (string)(doc["Document"]?["File_Name"] ?? doc["Document"]?["FileName"]) ?? $"Document_{c.Qi("jobNo")}";
    return Api(new JObject { ["FileBytes"] = content, ["FileName"] = name, ["FileExtension"] = Path.GetExtension(name) });
});

// ---------- api/Resolution.svc (3G/MDN upgrade offers) ----------
Get(Res + "GetChangedResolutions", c => Api(Arr(c.S.All("offers").Where(o => (string)o["ResType"] == c.Q("resType") && Since(o, "ChangeDate", c.Qd("changedDate"))))));
Get(Res + "GetAnswer3GOffer", c =>
{
    var answer = ByJob(c, "offerAnswers", c.Qi("jobNo")).LastOrDefault();
    return Api(answer == null ? null : c.S.All("offers").FirstOrDefault(o => (string)o["ResId"] == (string)answer["ResId"]));
});
JObject Offer(Ctx c, bool complete)
{
    var job = ByJob(c, "jobs", c.Bi("jobNo")).ToList();
    if (!job.Any() || !c.S.All("offers").Any(o => (string)o["ResId"] == c.Bs("resId"))) return Api(false, false);
    c.S["offerAnswers"].Add(new JObject { ["JobNo"] = c.Bi("jobNo"), ["ResId"] = c.Bs("resId"), ["Completed"] = complete, ["Date"] = Store.Iso(DateTime.Now) });
    if (complete) foreach (var j in job) j["Is3GOfferCompleted"] = true;
    return Api(true);
}
Post(Res + "Update3GOffer", c => Offer(c, false));
Post(Res + "Complete3GOffer", c => Offer(c, true));

// ---------- api/Coc.svc ----------
Get(Coc + "HasCoc", c => Api(ByJob(c, "cocForms", c.Qi("jobNo")).Any()));
Get(Coc + "GetCoc", c => Api(ByJob(c, "cocForms", c.Qi("jobNo")).LastOrDefault()));
Post(Coc + "GetCocs", c => Api(Arr(c.S.All("cocForms").Where(f => c.B("jobNos").Values<int>().Contains((int?)f["JobNo"] ?? 0)))));
Post(Coc + "SubmitCoc", c =>
{
    var f = (JObject)c.B("cocForm");
    if (FindJob(c, (int?)f["JobNo"] ?? 0) == null) return Api(false, false);
    ByJob(c, "cocForms", (int)f["JobNo"]).ToList().ForEach(o => o.Remove());
    f["CocDataId"] = c.S.NextId("cocForms", "CocDataId"); f["IsSubmitted"] = true; f["CreateDate"] ??= Store.Iso(DateTime.Now);
    c.S["cocForms"].Add(f);
    // The customer's signature on the form is the job's signature, as the clearing checks ask for it.
    if (!string.IsNullOrEmpty((string)f["CustomerSignature"]))
        AddSignature(c, f["JobNo"], "JOB", f["CustomerSignature"]);
    if (!string.IsNullOrEmpty(c.Bs("emails")))
        c.S["sentEmails"].Add(new JObject { ["JobNo"] = f["JobNo"], ["To"] = c.B("emails"), ["Kind"] = "Coc", ["Date"] = Store.Iso(DateTime.Now) });
    return Api(true);
});
Get(Coc + "GetChangedCocFormItems", c => Api(Arr(c.S.All("cocFormItems").Where(o => (int)o["LangId"] == c.Qi("langId") && Since(o, "ChangeDate", c.Qd("changedDate"))))));

// ---------- api/DocPortal.svc, api/Utilities.svc ----------
Get(Doc + "GetDocPortalUrl", c => Api((string)c.S.Settings["DocPortalUrl"]));
Get(Util + "GetTechHelpGuideUrl", c => Api((string)c.S.Settings["TechHelpGuideUrl"]));
Get(Util + "GetVendorSupportLink", c => Api(Arr(c.S.All("vendorSupportLinks").Where(v => (bool)v["IsActive"]))));
Get(Util + "LogOffline", c =>
{
    c.S["offlineLog"].Add(new JObject { ["EmpNo"] = c.Qi("empNo"), ["Start"] = c.Q("startTime"), ["End"] = c.Q("endTime"), ["OffsetMinutes"] = c.Qi("offsetMinutes") });
    return Api(true);
});

// ---------- The one endpoint that dispatches them all ----------
app.Map("/TechPortalGEN2/{**path}", async (HttpContext http, string path) =>
{
    var key = $"{http.Request.Method} {path}";
    if (!routes.TryGetValue(key, out var handler))
    {
        http.Response.StatusCode = StatusCodes.Status404NotFound;
        return;
    }
    JObject body = null;
    if (HttpMethods.IsPost(http.Request.Method))
    {
        var text = await new StreamReader(http.Request.Body).ReadToEndAsync();
        body = string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
    }
    var auth = http.Request.Headers.Authorization.ToString();
    var token = auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? auth.Substring(7).Trim() : null;
    object result;
    lock (store.Sync)
    {
        var ctx = new Ctx { Req = http.Request, Body = body, S = store, Tech = store.TechByToken(token) };
        if (ctx.Tech == null && !open.Contains(key))
        {
            http.Response.StatusCode = StatusCodes.Status401Unauthorized;
            return;
        }
        result = handler(ctx);
        result = result is JToken token1 ? token1.ToString(Formatting.None) : JsonConvert.SerializeObject(result);
    }
    // "{base}" in the seed (environment and portal addresses) is this server's own address.
    http.Response.ContentType = "application/json; charset=utf-8";
    await http.Response.WriteAsync(((string)result).Replace("{base}", $"{http.Request.Scheme}://{http.Request.Host}/TechPortalGEN2/"));
});

app.Run();
