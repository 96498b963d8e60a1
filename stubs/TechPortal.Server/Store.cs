// Stands in for the TechPortal web service's database: the seed file data/seed.json, kept in memory,
// read by the routes in Program.cs and changed by the posts the app sends.
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TechPortal.Server
{
    public class Store
    {
        public readonly object Sync = new object();
        private readonly JObject _db;
        private readonly Dictionary<string, int> _tokens = new Dictionary<string, int>();

        private Store(JObject db) => _db = db;

        /// <summary>
        /// "{today}", "{today+3}", "{today-2}" in the seed become dates relative to the day the server starts.
        /// </summary>
        public static Store Load(string path)
        {
            var text = Regex.Replace(File.ReadAllText(path), @"\{today([+-]\d+)?\}", m =>
                DateTime.Today.AddDays(m.Groups[1].Success ? int.Parse(m.Groups[1].Value) : 0).ToString("yyyy-MM-dd"));
            using var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None };
            return new Store(JObject.Load(reader));
        }

        public JArray this[string name] => (JArray)(_db[name] ??= new JArray());

        public JObject Settings => (JObject)_db["settings"];

        public IEnumerable<JObject> All(string name) => this[name].OfType<JObject>();

        public int NextId(string name, string field) =>
            All(name).Select(o => (int?)o[field] ?? 0).DefaultIfEmpty(0).Max() + 1;

        public string IssueToken(int empNo)
        {
            var token = Guid.NewGuid().ToString("N");
            _tokens[token] = empNo;
            return token;
        }

        public JObject TechByToken(string token) =>
            token != null && _tokens.TryGetValue(token, out var empNo)
                ? All("technicians").FirstOrDefault(t => (int)t["emp_no"] == empNo)
                : null;

        public static DateTime? Date(JToken t)
        {
            if (t == null || t.Type == JTokenType.Null) return null;
            if (t.Type == JTokenType.Date) return (DateTime)t;
            return ParseDate((string)t);
        }

        public static DateTime? ParseDate(string s) =>
            DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : (DateTime?)null;

        public static string Iso(DateTime d) => d.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// One call: the query string, the posted JSON body, the technician the bearer token belongs to.
    /// </summary>
    public class Ctx
    {
        public HttpRequest Req;
        public JObject Body;
        public JObject Tech;
        public Store S;

        public string Q(string name) => Req.Query[name].FirstOrDefault();
        public int Qi(string name) => int.TryParse(Q(name), out var v) ? v : 0;
        public decimal Qm(string name) => decimal.TryParse(Q(name), NumberStyles.Any, CultureInfo.InvariantCulture, out var v) ? v : 0;
        public bool Qb(string name) => bool.TryParse(Q(name), out var v) && v;
        public DateTime Qd(string name) => Store.ParseDate(Q(name)) ?? DateTime.MinValue;

        public JToken B(string name) => Body?[name];
        public int Bi(string name) => B(name) is { Type: not JTokenType.Null } t && int.TryParse((string)t, out var v) ? v : 0;
        public string Bs(string name) => (string)B(name);

        public int EmpNo => (int)Tech["emp_no"];
        public string EmpName => (string)Tech["name"];
    }
}
