// Stand-in for App Center Analytics (package Microsoft.AppCenter.Analytics): events go to the debug output.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            var details = properties == null ? string.Empty : string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}"));
            Debug.WriteLine($"AppCenter event: {name} {details}");
        }
    }
}
